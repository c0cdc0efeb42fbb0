/*
 * Backs the language chooser. The constructor loads localized texts and the saved language code,
 * and BindCategory turns LangManager's language list into checkable items. SelectLanguageCommand
 * changes only the in-memory code and rebuilds the list. SubmitCommand runs Submit, which shows a
 * loading popup, records the first app start, saves and applies the language, opens SideBar and
 * then closes the popup.
 */
using Rg.Plugins.Popup.Pages;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Rg.Plugins.Popup.Services;
using GemstoneExplorer.Classes;
using static GemstoneExplorer.Classes.Globals;
using GemstoneExplorer.Models;
using static GemstoneExplorer.Models.AppStartManager;
using Language = GemstoneExplorer.Models.LanguageModel.Language;
using static GemstoneExplorer.Models.SettingsModel;
using GemstoneExplorer.Views.Forms;
using GemstoneExplorer.Views.Screen;
using Xamarin.Forms;

namespace GemstoneExplorer.ViewModel.Views_ViewModel
{
    public class ChooseLanguageViewModel : BaseViewModel
    {
        public ChooseLanguageViewModel()
        {
            Heading = InterfaceLangModel.Horoscope.P1.ChooseLang;
            SubmitBtnText = InterfaceLangModel.Horoscope.P1.Submit.ToUpper();

            Settings settings = SettingsModel.Get();
            _selectedLangCode = settings.SelectedLanguageCode;
            BindCategory();
        }

        ObservableCollection<Language> _language;
        private string _selectedLangCode { get; set; }

        private string _heading = string.Empty;
        private string _submitBtnText = string.Empty;

        /// <summary>
        /// Rebuilds Languages from scratch so only the item whose code equals _selectedLangCode is
        /// checked. A code matching no language leaves every item unchecked.
        /// </summary>
        private void BindCategory()
        {
            var langList = LangManager.GetAllLanguageNames();

            Languages = new ObservableCollection<Language>();
            foreach (var lang in langList)
            {
                Language langItem = new Language()
                {
                    LanguageName = lang.Name,
                    LanguageCode = lang.Code,
                    IsChecked = lang.Code == _selectedLangCode ? true : false

                };
                Languages.Add(langItem);
            }
        }

        /// <summary>
        /// Maps "English" and "Hindi" to their localized labels; any other input, null included,
        /// falls to default and returns null.
        /// </summary>
        public string GetLang(string lang)
        {
            switch (lang)
            {
                case "English":
                    var en = InterfaceLangModel.Horoscope.P1.English;
                    return en;
                case "Hindi":
                    var hi = InterfaceLangModel.Horoscope.P1.Hindi;
                    return hi;

                default:
                    return null;
            }
        }

        private Command<Language> _selectLanguage;

        /// <summary>
        /// The order of steps matters. The loading popup appears first, and the language is stored
        /// and applied to Globals.CurrentLanguage before SideBar is created. The popup is closed
        /// last, after the modal push completes.
        /// </summary>
        public async void Submit()
        {

            await PopupNavigation.Instance.PushAsync(new LoadScreen(), true);

            AppStart _appStart = AppStartManager.Get();

            // The count is raised by one only while it is below 1, so a first submit takes it from
            // 0 to 1 and later submits leave it unchanged.
            if (_appStart.AppStartCount < 1)
            {
                AppStartManager.Update(new AppStart { AppStartCount = _appStart.AppStartCount + 1 });
            }
            SettingsModel.UpdateLanguage(new Settings { SelectedLanguageCode = _selectedLangCode });
            // Globals.CurrentLanguage gets a new Classes.Language built from the chosen code; this
            // type is separate from the LanguageModel.Language items in the list.
            Globals.CurrentLanguage = new Classes.Language(_selectedLangCode);

            await Application.Current.MainPage.Navigation.PushModalAsync(new SideBar(), true);
            Globals.ClosePopup();


        }

        public string Heading
        {
            get { return _heading; }
            set { _heading = value; OnPropertyChanged(nameof(Heading)); }
        }

        public string SubmitBtnText
        {
            get { return _submitBtnText; }
            set { _submitBtnText = value; OnPropertyChanged(nameof(SubmitBtnText)); }
        }

        public ObservableCollection<Language> Languages
        {
            get { return _language; }
            set { _language = value; OnPropertyChanged(nameof(Languages)); }
        }


        public Command<Language> SelectLanguageCommand
        {
            get
            {
                // Null items are ignored. A tap stores the item's code and rebuilds the list so
                // the check mark moves.
                return _selectLanguage ?? (_selectLanguage = new Command<Language>((item) =>
                {
                    if (item != null)
                    {
                        _selectedLangCode = item.LanguageCode;
                        BindCategory();
                    }
                }));
            }
        }
        public ICommand SubmitCommand => new Command(() => { Submit(); });


    }
}
