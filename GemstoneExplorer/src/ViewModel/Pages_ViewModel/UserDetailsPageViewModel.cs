/*
 * Hosts a page whose content switches between a person-details form and a city picker.
 * Construction loads either a blank form or a form filled from an existing entry. When the form
 * raises OnFocus, View is replaced by a city selection page for that entry. When that page's view
 * model raises OnClick2, a fresh details form is built from the returned entry and subscribed
 * again, so the cycle can repeat, with the headings reset on every switch.
 */
using static GemstoneExplorer.Models.UserDataModel;
using GemstoneExplorer.Views.Other_Views;
using Xamarin.Forms;

namespace GemstoneExplorer.ViewModel.Pages_ViewModel
{
    public class UserDetailsPageViewModel : BaseViewModel
    {
        #region Private Variable
        private ContentView _view;
        private string _navHead = string.Empty;
        private string _subHead = string.Empty;
        #endregion

        #region Constructor
        public UserDetailsPageViewModel()
        {
            View = new ContentView();
            LoadInterface();
        }
        public UserDetailsPageViewModel(UserData userData)
        {
            View = new ContentView();
            LoadInterface(userData);
        }
        #endregion

        #region Methods/Functions

        /// <summary>
        /// A null argument means a new person is being added. The first form is placed in the
        /// existing View's Content, whereas later switches replace View itself.
        /// </summary>
        public void LoadInterface(UserData userData = null)
        {
            NavHead = Classes.Globals.InterfaceLangModel.Horoscope.P1.GemstoneExplorer;
            SubHead = Classes.Globals.InterfaceLangModel.Horoscope.P1.YourDetails;
            if (userData == null)
            {
                var gemstoneUser=new UserDetailsView();
                gemstoneUser.OnFocus += UserDetailsView_OnFocus;
                View.Content = gemstoneUser;
            }
            else
            {
                var gemstoneEditUser = new UserDetailsView(userData);
                gemstoneEditUser.OnFocus += UserDetailsView_OnFocus;
                View.Content = gemstoneEditUser;
            }
        }

        private void UserDetailsView_OnFocus(UserData _userData)
        {
            NavHead = Classes.Globals.InterfaceLangModel.Horoscope.P1.GemstoneExplorer;
            SubHead = Classes.Globals.InterfaceLangModel.Horoscope.P1.SelectCity;
            var city = new Views.Screen.SelectCityPage(_userData);
            city.ViewModel.OnClick2 += SelectCityPage_OnClick2;
            View = city;
        }

        private void SelectCityPage_OnClick2(UserData _userData)
        {
            NavHead = Classes.Globals.InterfaceLangModel.Horoscope.P1.GemstoneExplorer;
            SubHead = Classes.Globals.InterfaceLangModel.Horoscope.P1.YourDetails;
            var gemstoneUser = new UserDetailsView(_userData);
            gemstoneUser.OnFocus += UserDetailsView_OnFocus;
            View = gemstoneUser;
        }
        #endregion

        #region Variable
        public string NavHead
        {
            get { return _navHead; }
            set { _navHead = value; OnPropertyChanged("NavHead"); }
        }
        public string SubHead
        {
            get { return _subHead; }
            set { _subHead = value; OnPropertyChanged("SubHead"); }
        }
        /// <summary>
        /// Replaced as a whole on every switch, and the setter's notification lets the page bind to
        /// the new content.
        /// </summary>
        public ContentView View
        {
            get => _view;
            set
            {
                _view = value;
                OnPropertyChanged("View");
            }
        }
        #endregion
    }
}
