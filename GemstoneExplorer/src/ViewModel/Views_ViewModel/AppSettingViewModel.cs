/*
 * Backs the settings view where the user picks a Kundali style, NorthIndian or SouthIndian. The
 * constructor loads localized texts and the stored style from SettingsModel, then BindKundli
 * builds one checkable item per style. Tapping an item through SelectKundaliCommad only changes
 * the in-memory code and rebuilds the list. Nothing is saved until SubmitCommand runs Submit,
 * which writes the style and opens SideBar modally.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using static GemstoneExplorer.Classes.Globals;
using GemstoneExplorer.Models;
using static GemstoneExplorer.Models.SettingsModel;
using GemstoneExplorer.Views.Forms;
using Xamarin.Forms;

namespace GemstoneExplorer.ViewModel.Views_ViewModel
{
    public class AppSettingViewModel : BaseViewModel
    {
        public AppSettingViewModel()
        {
            Heading = InterfaceLangModel.Horoscope.P1.Settings;
            SubHeading = InterfaceLangModel.Horoscope.P1.SelectKundali;
            SubmitBtnText = InterfaceLangModel.Horoscope.P1.Submit.ToUpper();

            Settings settings = SettingsModel.Get();
            _selectedKundaliCode = settings.KundaliStyle;
            BindKundli();
        }

        ObservableCollection<KundliSettigs> _kundli;
        /// <summary>
        /// Holds the code of the chosen style as an enum name. It starts as the saved value and
        /// changes with each selection.
        /// </summary>
        private string _selectedKundaliCode { get; set; }

        private string _heading = string.Empty;
        private string _subheading = string.Empty;
        private string _submitBtnText = string.Empty;

        /// <summary>
        /// Replaces Kundlis with a new collection instead of toggling flags, so only the item whose
        /// key equals _selectedKundaliCode is checked. A saved code matching neither key leaves
        /// both unchecked.
        /// </summary>
        private void BindKundli()
        {
            Kundlis = new ObservableCollection<KundliSettigs>();
            var kundalis = new System.Collections.Generic.Dictionary<string, string>();
            // The keys are the enum names, the same strings kept in settings, so they compare
            // directly with _selectedKundaliCode.
            kundalis.Add(KundaliRegionStyle.NorthIndian.ToString(), InterfaceLangModel.Horoscope.P1.NIStyle);
            kundalis.Add(KundaliRegionStyle.SouthIndian.ToString(), InterfaceLangModel.Horoscope.P1.sIStyle);
            
            foreach (var kundali in kundalis)
            {
                KundliSettigs kundliItem = new KundliSettigs()
                {
                    KundliName = kundali.Value,
                    KundliCode = kundali.Key,
                    IsChecked = kundali.Key == _selectedKundaliCode ? true : false

                };
                Kundlis.Add(kundliItem);
            }

        }

        private Command<KundliSettigs> _selectKundali;

        public async void Submit()
        {
            // Any code other than the NorthIndian name, including null, is saved as SouthIndian.
            if (_selectedKundaliCode == KundaliRegionStyle.NorthIndian.ToString())
            {
                SettingsModel.UpdateKundali(new Settings { KundaliStyle = KundaliRegionStyle.NorthIndian.ToString() });
            }
            else
            {
                SettingsModel.UpdateKundali(new Settings { KundaliStyle = KundaliRegionStyle.SouthIndian.ToString() });
            }

            // Because Submit is async void, an exception from the modal push doesn't reach the
            // command that called it.
            await Application.Current.MainPage.Navigation.PushModalAsync(new SideBar(), true);
        }



        public string Heading
        {
            get { return _heading; }
            set { _heading = value; OnPropertyChanged(nameof(Heading)); }
        }
        public string SubHeading
        {
            get { return _subheading; }
            set { _subheading = value; OnPropertyChanged(nameof(SubHeading)); }
        }

        public string SubmitBtnText
        {
            get { return _submitBtnText; }
            set { _submitBtnText = value; OnPropertyChanged(nameof(SubmitBtnText)); }
        }

        public ObservableCollection<KundliSettigs> Kundlis
        {
            get { return _kundli; }
            set { _kundli = value; OnPropertyChanged(nameof(Kundlis)); }
        }

        public Command<KundliSettigs> SelectKundaliCommad
        {
            get
            {
                // Null items are ignored. A valid tap stores the item's code and rebuilds the list
                // so the check mark moves to that item.
                return _selectKundali ?? (_selectKundali = new Command<KundliSettigs>((item) =>
                {
                    if (item != null)
                    {
                        _selectedKundaliCode = item.KundliCode;
                        BindKundli();
                    }
                }));
            }
        }
        /// <summary>
        /// Each read of this property returns a new Command that calls Submit.
        /// </summary>
        public ICommand SubmitCommand => new Command(() => { Submit(); });


    }
}
