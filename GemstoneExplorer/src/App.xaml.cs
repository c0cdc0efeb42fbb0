/*
 * Sets up the app at launch. The constructor stores the SQLite connection, login info and language
 * in Globals, then upgrades the database if needed. It then picks the first page: on a first
 * launch it shows a language chooser inside a NavigationPage. On later launches it updates the
 * like counter, may queue the update popup, and shows the SideBar. CheckDbVersion repeats the same
 * loading on a background thread, and OnStart starts App Center and sets the thread culture.
 */
using Plugin.InputKit.Shared.Configuration;
using GemstoneExplorer.Classes;
using GemstoneExplorer.Interfaces;
using GemstoneExplorer.Models;
using GemstoneExplorer.Views.Forms;
using GemstoneExplorer.Views.Pages;
using GemstoneExplorer.PopUps;
using Rg.Plugins.Popup.Services;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GemstoneExplorer
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            // The connection goes into Globals first, before any of the calls below read stored
            // data.
            Globals.SQLiteConnection = DependencyService.Get<ISQLite>().GetConnection();
            Globals.LoginModel = LoginModel.GetUserLoginInfo();
           
            // MainPage is still null at this point, so the Language constructor loads through the
            // ISQLite dependency service instead of Globals.SQLiteConnection.
            Globals.CurrentLanguage = new Language(SettingsModel.Get().SelectedLanguageCode);
            UpgradeDB();

            // Returns true only when the stored start count is below 1, which marks a first
            // launch; the count itself is not changed here.
            if (UpdateAppStartCount())
            {
                Globals.GetInterfaceLanguage();

                MainPage = new NavigationPage(new MainPage(Navigator.SidebarPages.ChooseLanguage, true));
            }
            else
            {
                // The like counter and the update popup only apply to launches after the first.
                UpdateLikeAndUpdateTable();
                MainPage = new SideBar();
            }
        }

        public async Task CheckDbVersion()
        {
            // Everything inside runs on a pool thread, which is why UpdateLikeAndUpdateTable sends
            // its popup to the main thread.
            await Task.Run(() =>
            {
                DependencyService.Get<ISQLite>().GetConnection();
                UpgradeDB();
                UpdateLikeAndUpdateTable();
                Globals.CurrentLanguage = new Language(DependencyService.Get<ISQLite>().GetLang().SelectedLanguageCode);
                Globals.LoginModel = DependencyService.Get<ISQLite>().GetUserLoginInfo();
            });
        }
        private bool UpdateAppStartCount()
        {
            if (AppStartManager.Get().AppStartCount < 1)
            {
                return true;
            }

            return false;
        }

        private void UpgradeDB()
        {
            // A stored version of 0.9 triggers the upgrade; 1.0 or higher skips it.
            if (Globals.GetDatabaseVersion() < 1.0)
            {
                Globals.UpgradeDB();
            }
        }

        private void UpdateLikeAndUpdateTable()
        {
            ApplikeModel.Applike applike = ApplikeModel.Get();

            // Once IsNeverShow is set, the counter stops growing.
            if (applike.IsNeverShow == false)
            {
                applike.LikeCount = applike.LikeCount + 1;
                ApplikeModel.Update(applike);
            }

            AppUpdateModel.AppUpdate appUpdate = AppUpdateModel.Get();
            // The date is compared as dd/MM/yyyy text, so the popup shows at most once per local
            // calendar day. ShowDate is saved before the popup is queued.
            string now = DateTime.Now.ToString("dd/MM/yyyy");
            if (appUpdate.ShowDate != now)
            {
                appUpdate.ShowDate = now;
                AppUpdateModel.Update(appUpdate);
                // Pages may only be pushed from the UI thread, and this method can run inside
                // Task.Run.
                Device.BeginInvokeOnMainThread(() => PopupNavigation.Instance.PushAsync(new UpdateAppPopUp()));
            }
        }

        protected override void OnStart()
        {
            AppCenter.Start("android=APP_CENTER_SECRET"
                        , typeof(Microsoft.AppCenter.Analytics.Analytics)
                        , typeof(Microsoft.AppCenter.Crashes.Crashes)
                        );

            // Only the current thread is changed, so its number and date formatting follow en-US
            // whatever the device's region is.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
