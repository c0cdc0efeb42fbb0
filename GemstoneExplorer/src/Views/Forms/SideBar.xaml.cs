/*
 * Builds the side drawer menu from the current interface language and login state, and hosts the
 * app's content in its Detail area. Load fills the menu, switches between the logged-in and
 * logged-out header, and resets Detail to a navigation stack rooted at SelectUser. Load runs in
 * the constructor, on every Appearing and after logout, so titles and login state are read again
 * from Globals each time. A tapped item is dispatched on its numeric id to replace or push pages,
 * open outside links, share, show a feedback popup or log out, after which the selection is
 * cleared and the drawer closed.
 */
using System;
using System.Collections.Generic;
using GemstoneExplorer.Classes;
using GemstoneExplorer.Models;
using GemstoneExplorer.PopUps;
using GemstoneExplorer.Views.Pages;
using GemstoneExplorer.Views.Screen;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GemstoneExplorer.Views.Forms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SideBar : MasterDetailPage
    {

        /// <summary>
        /// Rebuilt on every Load, and its insertion order is the order shown in the drawer.
        /// </summary>
        public List<MasterPageItem> _menuList { get; set; }
        public SideBar()
        {
            InitializeComponent();
            // Load touches named XAML controls, so it must run after InitializeComponent has
            // created them.
            Load();
        }

        public void Load()
        {
            // Loads the language model first, because every title below is read from
            // Globals.InterfaceLangModel.
            Globals.GetInterfaceLanguage();

            _menuList = new List<MasterPageItem>();
            // The id values are what Handle_ItemTapped switches on, so an id changed here must be
            // changed in the matching case too.
            MasterPageItem home = new MasterPageItem { id = 1, Title = Globals.InterfaceLangModel.Horoscope.P1.Home, Icon = "IconHome.png" };

            MasterPageItem settings = new MasterPageItem { id = 2, Title = Globals.InterfaceLangModel.Horoscope.P1.Settings, Icon = "IconSetting" };

            MasterPageItem language = new MasterPageItem { id = 3, Title = Globals.InterfaceLangModel.Horoscope.P1.ChangeLanguage, Icon = "IconLang.png" };

            MasterPageItem webSite = new MasterPageItem { id = 4, Title = Globals.InterfaceLangModel.Horoscope.P1.ObralinWebsite, Icon = "IconWebsite.png" };

            MasterPageItem youTube = new MasterPageItem { id = 5, Title = Globals.InterfaceLangModel.Horoscope.P1.YouTubeChannel, Icon = "IconYoutube.png" };

            MasterPageItem fb = new MasterPageItem { id = 6, Title = Globals.InterfaceLangModel.Horoscope.P1.FacebookPage, Icon = "IconFb.png" };

            MasterPageItem others = new MasterPageItem
                { id = 7, Title = Globals.InterfaceLangModel.Horoscope.P1.OtherApps, Icon = "IconOthers.png" };

            MasterPageItem SharApp = new MasterPageItem { id = 8, Title = Globals.InterfaceLangModel.Horoscope.P1.ShareApplication, Icon = "IconShare.png" };

            MasterPageItem rateUs = new MasterPageItem { id = 9, Title = Globals.InterfaceLangModel.Horoscope.P1.RateUs, Icon = "IconRate.png" };

            MasterPageItem sendFeedback = new MasterPageItem { id = 10, Title = Globals.InterfaceLangModel.Horoscope.P1.SendFeedback, Icon = "IconSendFeed.png" };

            // Created on every Load but added to the list only when a user is logged in.
            MasterPageItem logout = new MasterPageItem { id = 11, Title = Globals.InterfaceLangModel.Horoscope.P1.Logout, Icon = "IconLogOut.png" };

            _menuList.Add(home);
            _menuList.Add(settings);
            _menuList.Add(language);
            _menuList.Add(webSite);
            _menuList.Add(youTube);
            _menuList.Add(fb);
            _menuList.Add(others);
            _menuList.Add(SharApp);
            _menuList.Add(rateUs);
            _menuList.Add(sendFeedback);

            // The null check comes first so that Active is read only when a login model exists.
            if (Globals.LoginModel != null && Globals.LoginModel.Active)
            {
                BeforeLogin.IsVisible = false;
                AfterLogin.IsVisible = true;
                lblName.Text = Globals.LoginModel.Name;
                lblEmail.Text = Globals.LoginModel.EmailId;
                _menuList.Add(logout);
            }
            else
            {
                BeforeLogin.IsVisible = true;
                AfterLogin.IsVisible = false;
            }
            // A new list is assigned on each Load rather than appended to, so repeated loads do
            // not duplicate entries.
            navigationDrawerList.ItemsSource = _menuList;

            // Replacing Detail also drops any pages pushed onto the previous navigation stack,
            // including when Load runs from Appearing.
            Detail = new NavigationPage(new SelectUser());
        }

  
        private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // An id with no matching case skips the switch and only runs the cleanup below.
            switch ((e.Item as MasterPageItem).id)
            {
                case 1:
                    Detail = new NavigationPage(new SelectUser());
                    break;

                case 2:
                    // Pushing onto the Detail stack lets Back return to the previous page, and
                    // depends on Detail being the NavigationPage set by Load or case 1.
                    await (Detail as NavigationPage).PushAsync(new MainPage(Navigator.SidebarPages.AppSetting));
                    break;

                case 3:
                    await (Detail as NavigationPage).PushAsync(new MainPage(Navigator.SidebarPages.ChooseLanguage));
                    break;

                case 4:
                    await Browser.OpenAsync("https://obralin.com/");
                    break;

                case 5:
                    await Browser.OpenAsync("https://www.youtube.com/channel/ExampleChannelId");
                    break;

                case 6:
                    await Browser.OpenAsync("https://www.facebook.com/obralin");
                    break;

                case 7:
                    await Browser.OpenAsync("https://play.google.com/store/apps/developer?id=Obralin.com");
                    break;

                case 8:
                    await Plugin.Share.CrossShare.Current.Share(new Plugin.Share.Abstractions.ShareMessage
                    {
                        Text = "I liked this app 'Obralin Gemstone Kundali' for Android phones! Click on the link below to try it out" +
                               Environment.NewLine + "URL:",
                        Title = "Obralin Gemstone Kundali",
                        Url = @"https://play.google.com/store/apps/details?id=com.obralin.gemstoneexplorer"
                    });
                    break;

                case 9:
                    // The store address is built from the running package name, so it follows the
                    // installed app's identifier.
                    await Launcher.OpenAsync(new Uri("http://play.google.com/store/apps/details?id=" + AppInfo.PackageName));
                    break;


                case 10:
                    await PopupNavigation.Instance.PushAsync(new SendFeedbackPopUp(), true);
                    break;
                case 11:
                    // Logout finishes by calling Load, which rebuilds the menu without this entry.
                    Logout();
                    break;
            }

            ((ListView) sender).SelectedItem = null;

            // Runs only after the awaited action finishes, so the drawer stays open while a
            // browser, share sheet or popup is being opened.
            IsPresented = false;
        }

        private void MasterDetailPage_Appearing(object sender, EventArgs e)
        {
            // Reloading here shows language or login changes made on other pages.
            Load();
        }

        void Logout()
        {
            // Reached only through the logout item, which Load adds only when LoginModel is
            // non-null and active.
            Globals.LoginModel.Active = false;
            // The inactive state is saved before Load reads Globals again to rebuild the menu.
            Models.LoginModel.UpdateUserLoginInfo();
            Load();
        }
    }
}
