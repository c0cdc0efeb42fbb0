/*
 * Hosts the main content area, a ContentView whose content and subheading are chosen from a
 * SidebarPages value. The first constructor stores the page and lets SelectView place AppSetting
 * or ChooseLanguage in View. Any other page value leaves View empty.
 */
using static GemstoneExplorer.Classes.Globals;
using SidebarPages = GemstoneExplorer.Classes.Navigator.SidebarPages;
using GemstoneExplorer.Views.Screen;
using Xamarin.Forms;

namespace GemstoneExplorer.ViewModel.Views_ViewModel
{
    public class MainPageViewModel : BaseViewModel
    {
        SidebarPages _sidebarPages;

        public MainPageViewModel(SidebarPages sidebarPages)
        {
            View = new ContentView();
            NavHead = InterfaceLangModel.Horoscope.P1.GemstoneExplorer;
            _sidebarPages = sidebarPages;
            SelectView();
        }

        /// <summary>
        /// Puts ChooseLanguage into View directly without calling SelectView, so SubHead stays
        /// empty and _sidebarPages keeps its default value.
        /// </summary>
        public MainPageViewModel(SidebarPages sidebarPages, bool isAppStart)
        {
            View = new ContentView();
            NavHead = InterfaceLangModel.Horoscope.P1.GemstoneExplorer;  
            View.Content = new ChooseLanguage();
            
        }

        /// <summary>
        /// View must already exist, since each case assigns View.Content; an unmatched value
        /// changes neither SubHead nor View.
        /// </summary>
        void SelectView()
        {
            switch (_sidebarPages)
            {
                
                case SidebarPages.AppSetting:
                    SubHead = InterfaceLangModel.Horoscope.P1.Settings;
                    View.Content = new AppSetting();
                    break;
                case SidebarPages.ChooseLanguage:
                    SubHead = InterfaceLangModel.Horoscope.P1.ChooseLang;
                    View.Content = new ChooseLanguage();
                    break;

                default:
                    break;
            }
        }


        private string _navHead = string.Empty;
        private string _subHead = string.Empty;

        public string NavHead
        {
            get { return _navHead; }
            set { _navHead = value; OnPropertyChanged(nameof(NavHead)); }
        }

        public string SubHead
        {
            get { return _subHead; }
            set { _subHead = value; OnPropertyChanged(nameof(SubHead)); }
        }

        private ContentView _view;
        public ContentView View
        {
            get { return _view; }
            set { _view = value; OnPropertyChanged(nameof(View)); }
        }
    }
}
