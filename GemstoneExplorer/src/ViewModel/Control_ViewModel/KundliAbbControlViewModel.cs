/*
 * Builds five display rows, each holding up to three "short name - full name" labels for chart
 * bodies, for a kundli legend control. The constructor sets the heading from interface language
 * text and starts BindKundliAbb without awaiting it. BindKundliAbb builds rows 1 to 5 on a worker
 * thread through GetKundliAbbData, then publishes the finished collection on the main thread.
 * Which label text is used depends on Globals.CurrentLangName at the moment the rows are built.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using AsyncAwaitBestPractices;
using GemstoneExplorer.Classes;
using static GemstoneExplorer.Classes.Globals;
using GemstoneExplorer.Models.KundliModel;
using Xamarin.Forms;

namespace GemstoneExplorer.ViewModel.Control_ViewModel
{
    public class KundliAbbControlViewModel : BaseViewModel
    {
        #region Constructor
        /// <summary>
        /// Backing field for Heading; the setter always raises PropertyChanged, even when the value
        /// is unchanged.
        /// </summary>
        string _heading;

        public KundliAbbControlViewModel()
        {
            Heading = string.Empty;
            Heading = InterfaceLangModel.Horoscope.P1.Note;
            // Not awaited, so KundliAbbData stays null until the worker has built all five rows
            // and the main-thread assignment has run; anything bound to it must cope with a null
            // collection at first.
            BindKundliAbb().SafeFireAndForget();
        }
        #endregion

        #region Binding Properties
        public string Heading
        {
            get => _heading;
            set
            {
                _heading = value;
                OnPropertyChanged("Heading");
            }
        }

        /// <summary>
        /// Backing field for KundliAbbData; it is replaced as a whole rather than edited in place,
        /// so bound views refresh through the property change.
        /// </summary>
        ObservableCollection<KundliAbbData> _getKundliAbbData;
        public ObservableCollection<KundliAbbData> KundliAbbData
        {
            get => _getKundliAbbData;
            set
            {
                _getKundliAbbData = value;
                OnPropertyChanged("KundliAbbData");
            }
        }
        #endregion

        #region Binding Filters
        /// <summary>
        /// Fills a local collection completely before assigning it, so the view gets one property
        /// change with all five rows instead of five separate additions.
        /// </summary>
        public async Task BindKundliAbb()
        {
            await Task.Run(() =>
            {
                var kundliAbbDatas = new ObservableCollection<KundliAbbData>();

                // Each index from 1 to 5 gives exactly one row. Rows 1 to 4 carry three labels
                // each and row 5 carries one, so thirteen bodies are listed in all.
                for (int i = 1; i <= 5; i++)
                    kundliAbbDatas.Add(GetKundliAbbData(i));

                // The assignment is marshalled to the main thread because its PropertyChanged
                // event drives bound views, which must be updated there.
                Device.BeginInvokeOnMainThread(() => KundliAbbData = kundliAbbDatas);
            });
        }
        #endregion

        #region Local Methods
        /// <summary>
        /// Maps a row index to a fixed group of bodies: 1 is Lagna, Sun, Mercury; 2 is Venus, Mars,
        /// Jupiter; 3 is Saturn, Moon, MeanRahu; 4 is MeanKetu, Indra, Varun. Any other index,
        /// including 0, negatives and values above 5, falls to the last branch and gives a row with
        /// only Data1 set to Rudra, leaving Data2 and Data3 unset.
        /// </summary>
        public KundliAbbData GetKundliAbbData(int index)
        {
            var displayData = new KundliAbbData();

            // This is an exact, case-sensitive comparison. Any other language name, including
            // differently cased text, takes the Devanagari branch below.
            if (Globals.CurrentLangName == "English")
            {
                if (index == 1)
                {
                    var planetEnu1 = HoroCalc202x.CalcManager.PlanetEnu.Lagna;
                    var planetEnu2 = HoroCalc202x.CalcManager.PlanetEnu.Sun;
                    var planetEnu3 = HoroCalc202x.CalcManager.PlanetEnu.Mercury;
                    var planetShortName1 = Globals.GetPlanetNameInShort(planetEnu1);
                    var planetShortName2 = Globals.GetPlanetNameInShort(planetEnu2);
                    var planetShortName3 = Globals.GetPlanetNameInShort(planetEnu3);

                    // The full name is the enum member's own name through interpolation. For
                    // example, Sun gives "<short> - Sun", and MeanRahu appears as "MeanRahu"
                    // rather than a spaced name.
                    displayData.Data1 = $"{planetShortName1} - {planetEnu1}";
                    displayData.Data2 = $"{planetShortName2} - {planetEnu2}";
                    displayData.Data3 = $"{planetShortName3} - {planetEnu3}";
                }
                else if (index == 2)
                {
                    var planetEnu1 = HoroCalc202x.CalcManager.PlanetEnu.Venus;
                    var planetEnu2 = HoroCalc202x.CalcManager.PlanetEnu.Mars;
                    var planetEnu3 = HoroCalc202x.CalcManager.PlanetEnu.Jupiter;
                    var planetShortName1 = Globals.GetPlanetNameInShort(planetEnu1);
                    var planetShortName2 = Globals.GetPlanetNameInShort(planetEnu2);
                    var planetShortName3 = Globals.GetPlanetNameInShort(planetEnu3);

                    displayData.Data1 = $"{planetShortName1} - {planetEnu1}";
                    displayData.Data2 = $"{planetShortName2} - {planetEnu2}";
                    displayData.Data3 = $"{planetShortName3} - {planetEnu3}";
                }
                else if (index == 3)
                {
                    var planetEnu1 = HoroCalc202x.CalcManager.PlanetEnu.Saturn;
                    var planetEnu2 = HoroCalc202x.CalcManager.PlanetEnu.Moon;
                    var planetEnu3 = HoroCalc202x.CalcManager.PlanetEnu.MeanRahu;
                    var planetShortName1 = Globals.GetPlanetNameInShort(planetEnu1);
                    var planetShortName2 = Globals.GetPlanetNameInShort(planetEnu2);
                    var planetShortName3 = Globals.GetPlanetNameInShort(planetEnu3);

                    displayData.Data1 = $"{planetShortName1} - {planetEnu1}";
                    displayData.Data2 = $"{planetShortName2} - {planetEnu2}";
                    displayData.Data3 = $"{planetShortName3} - {planetEnu3}";
                }
                else if (index == 4)
                {
                    var planetEnu1 = HoroCalc202x.CalcManager.PlanetEnu.MeanKetu;
                    var planetEnu2 = HoroCalc202x.CalcManager.PlanetEnu.Indra;
                    var planetEnu3 = HoroCalc202x.CalcManager.PlanetEnu.Varun;
                    var planetShortName1 = Globals.GetPlanetNameInShort(planetEnu1);
                    var planetShortName2 = Globals.GetPlanetNameInShort(planetEnu2);
                    var planetShortName3 = Globals.GetPlanetNameInShort(planetEnu3);

                    displayData.Data1 = $"{planetShortName1} - {planetEnu1}";
                    displayData.Data2 = $"{planetShortName2} - {planetEnu2}";
                    displayData.Data3 = $"{planetShortName3} - {planetEnu3}";
                }
                else
                {
                    // Reached for index 5 and for any index outside 1 to 4, so an out-of-range
                    // index never throws and returns a one-label row.
                    var planetEnu1 = HoroCalc202x.CalcManager.PlanetEnu.Rudra;
                    var planetShortName1 = Globals.GetPlanetNameInShort(planetEnu1);

                    displayData.Data1 = $"{planetShortName1} - {planetEnu1}";
                }
            }
            else
            {
                // Uses the same bodies in the same order as the English branch, but the full names
                // are fixed Devanagari literals instead of enum names. When a row's bodies change,
                // both branches must be edited together or the two languages will disagree.
                if (index == 1)
                {
                    // The enum values here only feed GetPlanetNameInShort for the short part; the
                    // long part comes from the literals below.
                    var planetEnu1 = HoroCalc202x.CalcManager.PlanetEnu.Lagna;
                    var planetEnu2 = HoroCalc202x.CalcManager.PlanetEnu.Sun;
                    var planetEnu3 = HoroCalc202x.CalcManager.PlanetEnu.Mercury;
                    var planetShortName1 = Globals.GetPlanetNameInShort(planetEnu1);
                    var planetShortName2 = Globals.GetPlanetNameInShort(planetEnu2);
                    var planetShortName3 = Globals.GetPlanetNameInShort(planetEnu3);

                    displayData.Data1 = $"{planetShortName1} - लग्न";
                    displayData.Data2 = $"{planetShortName2} - सूर्य";
                    displayData.Data3 = $"{planetShortName3} - बुध";
                }
                else if (index == 2)
                {
                    var planetEnu1 = HoroCalc202x.CalcManager.PlanetEnu.Venus;
                    var planetEnu2 = HoroCalc202x.CalcManager.PlanetEnu.Mars;
                    var planetEnu3 = HoroCalc202x.CalcManager.PlanetEnu.Jupiter;
                    var planetShortName1 = Globals.GetPlanetNameInShort(planetEnu1);
                    var planetShortName2 = Globals.GetPlanetNameInShort(planetEnu2);
                    var planetShortName3 = Globals.GetPlanetNameInShort(planetEnu3);

                    displayData.Data1 = $"{planetShortName1} - शुक्र";
                    displayData.Data2 = $"{planetShortName2} - मंगल";
                    displayData.Data3 = $"{planetShortName3} - गुरु";
                }
                else if (index == 3)
                {
                    var planetEnu1 = HoroCalc202x.CalcManager.PlanetEnu.Saturn;
                    var planetEnu2 = HoroCalc202x.CalcManager.PlanetEnu.Moon;
                    var planetEnu3 = HoroCalc202x.CalcManager.PlanetEnu.MeanRahu;
                    var planetShortName1 = Globals.GetPlanetNameInShort(planetEnu1);
                    var planetShortName2 = Globals.GetPlanetNameInShort(planetEnu2);
                    var planetShortName3 = Globals.GetPlanetNameInShort(planetEnu3);

                    displayData.Data1 = $"{planetShortName1} - शनि";
                    displayData.Data2 = $"{planetShortName2} - चंद्र";
                    displayData.Data3 = $"{planetShortName3} - राहु";
                }
                else if (index == 4)
                {
                    var planetEnu1 = HoroCalc202x.CalcManager.PlanetEnu.MeanKetu;
                    var planetEnu2 = HoroCalc202x.CalcManager.PlanetEnu.Indra;
                    var planetEnu3 = HoroCalc202x.CalcManager.PlanetEnu.Varun;
                    var planetShortName1 = Globals.GetPlanetNameInShort(planetEnu1);
                    var planetShortName2 = Globals.GetPlanetNameInShort(planetEnu2);
                    var planetShortName3 = Globals.GetPlanetNameInShort(planetEnu3);

                    displayData.Data1 = $"{planetShortName1} - केतु";
                    displayData.Data2 = $"{planetShortName2} - इंद्रा";
                    displayData.Data3 = $"{planetShortName3} - वरूण";
                }
                else
                {
                    var planetEnu1 = HoroCalc202x.CalcManager.PlanetEnu.Rudra;
                    var planetShortName1 = Globals.GetPlanetNameInShort(planetEnu1);

                    displayData.Data1 = $"{planetShortName1} - रुद्र";
                }
            }

            // Always returns a new object, so callers can add it to a collection without sharing
            // state between rows.
            return displayData;
        }
        #endregion
    }
}
