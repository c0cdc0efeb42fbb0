/*
 * Fills the planetary-positions table from the chart held in Globals.CalcObjects.BaseAst. The
 * constructor sets the localized heading and empty collections, then starts two background jobs:
 * one builds the single column-header row, the other builds thirteen data rows, one per planet
 * index 0 to 12, from localized lookups. Each job assigns its finished collection on the main
 * thread, so the bound properties raise their change notifications there.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using AsyncAwaitBestPractices;
using HoroCalc202x;
using static HoroCalc202x.CalcManager;
using GemstoneExplorer.Classes;
using GemstoneExplorer.Models.PlanetaryModel;

namespace GemstoneExplorer.ViewModel.Charts_and_Calculations_ViewModel {
    public class PlanetaryPositionsViewModel : BaseViewModel {
        ObservableCollection<PlanetaryHeader> _getPlanetariesHeader;
        ObservableCollection<PlanetaryData> _getPlanetariesData;

        /// <summary>
        /// The collections start empty so bindings have something before the loads finish; the two
        /// loads are not awaited and may complete in either order.
        /// </summary>
        public PlanetaryPositionsViewModel() {
            heading = string.Empty;
            Heading = Language.GetValue(Language.AstroTopic.General, "Kundlis", "PPosAtBTime");
            PlanetaryHeader = new ObservableCollection<PlanetaryHeader>();
            PlanetaryData = new ObservableCollection<PlanetaryData>();
            BindHeader().SafeFireAndForget();
            BindData().SafeFireAndForget();
        }

        string heading;

        /// <summary>
        /// Header texts are fetched on a worker thread, and the collection is then swapped in whole
        /// rather than filled in place.
        /// </summary>
        public async Task BindHeader() {
            await Task.Run(() => {
                var getPlanetHeader = new ObservableCollection<PlanetaryHeader> {
                    new PlanetaryHeader {
                        PlanetsHeader = Language.GetGen("Gen", "Tplanets"),
                        DirHeader = Language.GetGen("Kundlis", "Direction"),
                        RashiHeader = Language.GetGen("Gen", "Rashi"),
                        Lord1Header = Language.GetGen("Gen", "Lord"),
                        DegreesHeader = Language.GetGen("GEN", "Degrees"),
                        NakshatraHeader = Language.GetGen("Gen", "Nak") +
                              Language.GetSymbol("-") +
                              Language.GetGen("Gen", "NakQtr"),
                        Lord2Header = Language.GetGen("Gen", "Lord"),
                        KarakHeader = Language.GetGen("GEN", "Karak"),
                        OtherHeader = Language.GetGen("Symbols", "---")
                    }
                };
                Device.BeginInvokeOnMainThread(() => {
                    PlanetaryHeader = getPlanetHeader;
                });
            });
        }

        public async Task BindData() {
            await Task.Run(() => {
                ObservableCollection<PlanetaryData> planetaryDatas = new ObservableCollection<PlanetaryData>();
                // Inclusive bound: indices 0 to 12 give 13 rows, each index cast to PlanetEnu.
                for (int i = 0; i <= 12; i++) {
                    PlanetEnu planetid = (PlanetEnu) i;
                    PlanetaryData getPlanetaryData = new PlanetaryData {
                        PlanetsData = Language.GetGen("PLNTABB", i.ToString())
                    };
                    // The lagna row gets no direction, so its DirData stays null.
                    if (planetid != PlanetEnu.PLANET_LAGNA) {
                        if (Globals.CalcObjects.BaseAst.GetPlanetDirection(planetid) == DirRetro.DIR_DIRECT)
                            getPlanetaryData.DirData = Language.GetGen("Gen", "Direct");
                        else
                            getPlanetaryData.DirData = Language.GetGen("Gen", "Retro");
                    }

                    // The sign enum's number is the lookup key, so sign 5 reads key "5" under
                    // "Rashi".
                    getPlanetaryData.RashiData = Language.GetGen("Rashi",
                        ((int) Globals.CalcObjects.BaseAst.GetPlanetSign(planetid)).ToString());
                    // Lord1 is the lord of the sign the planet occupies, shown with the same
                    // planet-abbreviation keys as the row's first column.
                    getPlanetaryData.Lord1Data = Language.GetGen("PLNTABB",
                        ((int)Globals.CalcObjects.BaseAst.GetSignLord(
                        Globals.CalcObjects.BaseAst.GetPlanetSign(planetid))).ToString());
                    // Degrees text is formatted from what Functions.Expunger returns for the
                    // planet position and 30d.
                    getPlanetaryData.DegreesData =
                        BasicAstroFactors.GetDegreesText(
                            Functions.Expunger(Globals.CalcObjects.BaseAst.CalcBase.GetPlanetPos(planetid), 30d));
                    // Nakshatra name, a separator symbol, then the pada number computed from the
                    // same planet position.
                    getPlanetaryData.NakshatraData = 
                        Language.GetGen("Nakshatra", 
                        ((int) Globals.CalcObjects.BaseAst.GetPlanetNakshatra(planetid)).ToString()) +
                        Language.GetGen("Symbols", "-") +
                        Globals.CalcObjects.BaseAst.GetNakshatraPad(
                        Globals.CalcObjects.BaseAst.CalcBase.GetPlanetPos(planetid)).ToString();
                    // Lord2 is the lord of the planet's nakshatra, not of its sign.
                    getPlanetaryData.Lord2Data = Language.GetGen("PLNTABB",
                        ((int) Globals.CalcObjects.BaseAst.GetNakshatraLord(
                        Globals.CalcObjects.BaseAst.GetPlanetNakshatra(planetid))).ToString());
                    getPlanetaryData.KarakData = Language.GetGen("SthiraKarak",
                        ((int) Globals.CalcObjects.BaseAst.GetPlanetSthiraKaraka(planetid)).ToString());
                        
                    // A normal placement leaves the column blank; any other state uses its enum
                    // name as a key under "Gen".
                    string getOtherString = "";
                    PlanetPlacementState placementState = 
                        Globals.CalcObjects.BaseAst.GetPlanetPlacementState(planetid);
                    if (placementState == PlanetPlacementState.PLANET_NORMAL) {
                        getOtherString = string.Empty;
                    } else {
                        getOtherString = Language.GetGen("Gen", placementState.ToString());
                    }
                    getPlanetaryData.OtherData = getOtherString;
                    planetaryDatas.Add(getPlanetaryData);
                }
                // Replaces the empty collection from the constructor in one assignment, raising
                // PlanetaryData's change notification on the UI thread.
                Device.BeginInvokeOnMainThread(() => {
                    PlanetaryData = planetaryDatas;
                });
            });
        }

        public string Heading {
            get => heading;
            // Notifies on every set, even when the value is unchanged.
            set {
                heading = value;
                OnPropertyChanged("Heading");
            }
        }

        /// <summary>
        /// Bindings see new header rows only through this setter, because BindHeader swaps the
        /// collection rather than adding to it.
        /// </summary>
        public ObservableCollection<PlanetaryHeader> PlanetaryHeader {
            get => _getPlanetariesHeader;
            set {
                _getPlanetariesHeader = value;
                OnPropertyChanged("PlanetaryHeader");
            }
        }

        public ObservableCollection<PlanetaryData> PlanetaryData {
            get => _getPlanetariesData;
            set {
                _getPlanetariesData = value;
                OnPropertyChanged("PlanetaryData");
            }
        }
    }
}
