/*
 * Builds the lagna chart view in the North or South Indian layout chosen in the settings. The
 * constructor starts LoadPage without awaiting it, so UserKundali is an empty ContentView until
 * loading finishes. CreateKundali first fills houseDict, mapping each house to the number of the
 * sign that occupies it, counting from the lagna sign. It then builds the chart control on a
 * worker thread, adds it to _grid, and sets the grid as UserKundali's content on the UI thread.
 */
using AsyncAwaitBestPractices;
using GemstoneExplorer.Classes;
using GemstoneExplorer.Models;
using GemstoneExplorer.Views.Controls;
using ManglikYoga.Views.Controls;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using static GemstoneExplorer.Models.SettingsModel;
using static HoroCalc202x.CalcManager;

namespace GemstoneExplorer.ViewModel.Charts_and_Calculations_ViewModel
{
    public class LagnaKundaliViewModel:BaseViewModel
    {
        public LagnaKundaliViewModel()
        {
            houseDict = new Dictionary<House, string>();
            _lK2Head = string.Empty;
            LK2Head = Language.GetGen("Kundlis", "Lagna");
            _grid = new Grid();
            UserKundali = new ContentView();            
            LoadPage().SafeFireAndForget();
        }

        Dictionary<House, string> houseDict;
        public async Task LoadPage()
        {
            await CreateKundali();
        }

        private async Task CreateKundali()
        {
            Settings r = Get();
            GetHouseDict();

            // Any style value other than the NorthIndian enum name, including null, selects the
            // South layout.
            if (r.KundaliStyle == KundaliRegionStyle.NorthIndian.ToString())
                await AddNorthKundali();
            else
                await AddSouthKundali();
        }

        

        private void GetHouseDict()
        {
           
            Sign vSig = Globals.CalcObjects.BaseAst.GetPlanetSign(PlanetEnu.Lagna);
           

            // House One gets the lagna sign and each following house the next sign, wrapping from
            // Pisces to Aries, so with the lagna in Leo, house Nine holds Aries. Dictionary.Add
            // throws on a key already present, so this relies on houseDict being empty, as it is
            // after the constructor.
            for (House i = House.One; i <= House.Twelve; i++)
            {
                
                houseDict.Add(i, Convert.ToString((int)vSig));

                if (vSig == Sign.Pisces)
                {
                    vSig = Sign.Aries;
                }
                else
                {
                    vSig = (Sign)((int)(vSig) + 1);
                }
            }
           
        }

        public async Task AddNorthKundali()
        {
            await Task.Run(() =>
            {
                KundaliCtrl kundaliGrid = new KundaliCtrl();

                foreach (KeyValuePair<House, string> r in houseDict)
                {
                    // Enum.TryParse accepts the stored numeric text, so "5" gives the Sign whose
                    // value is 5. A failed parse leaves sg as the default Sign.
                    Enum.TryParse(r.Value,out Sign sg);
                    kundaliGrid.AddSignToHouse(r.Key, sg);
                }
                
                

                for (PlanetEnu i = PlanetEnu.Lagna; i <= PlanetEnu.Ketu; i++)
                {
                    
                    House vHouse =Globals.CalcObjects.BaseAst.GetPlanetHouse(i);
                    string vText = Globals.GetPlanetNameInShort(i);
                    kundaliGrid.AddPlanetToHouse(vHouse, vText, i);
                    
                }
                _grid.Children.Add(kundaliGrid);
                // Have to be this way because of try and catch exception error while LockBuffer error
                Device.BeginInvokeOnMainThread(() =>
                {                    
                    UserKundali.Content = _grid;
                });
            });
        }

        public async Task AddSouthKundali()
        {
            await Task.Run(() =>
            {
                SouthKundali r = new SouthKundali();
                for (PlanetEnu i = PlanetEnu.Lagna; i <= PlanetEnu.Ketu; i++)
                {

                    
                    House vHouse =Globals.CalcObjects.BaseAst.GetPlanetHouse(i);
                    string vText = Globals.GetPlanetNameInShort(i);


                    // The South control is addressed by sign, so the sign number stored for the
                    // planet's house is parsed as a House value. For example, a house holding sign
                    // value 7 places the planet at House value 7.
                    houseDict.TryGetValue(vHouse, out string value);
                    Enum.TryParse(value, out House hDest);
                    r.AddPlanetToHouse(hDest, vText, i);
                }
               
                _grid.Children.Add(r);
                // Have to be this way because of try and catch exception error while viewer LockBuffer error
                Device.BeginInvokeOnMainThread(() =>
                {
                    UserKundali.Content = _grid;
                });
            });
        }

        private Grid _grid;
        private ContentView _view;
        private string _lK2Head;

        public string LK2Head
        {
            get => _lK2Head;
            set
            {
                _lK2Head = value;
                OnPropertyChanged("LK2Head");
            }
        }

        public ContentView UserKundali
        {
            get => _view;
            set
            {
                _view = value;
                OnPropertyChanged("UserKundali");
            }
        }
    }
}
