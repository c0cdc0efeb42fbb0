/*
 * Shows a popup asking the user to rate the app, with heading, subheading and button texts taken
 * from the global interface language model. Choosing No sets a stored never-show flag on the
 * Applike record and closes the popup. Choosing Yes closes the popup, then opens the Google Play
 * listing for the running app's package name.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GemstoneExplorer.PopUps
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RateAppPopUp : PopupPage
    {
        public RateAppPopUp()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because the labels and buttons it fills are
            // created there.
            LoadInterface();
        }

        public void LoadInterface()
        {
           lblHeading.Text = GemstoneExplorer.Classes.Globals.InterfaceLangModel.Horoscope.P1.GemstoneExplorer;
            lblSubheading.Text = GemstoneExplorer.Classes.Globals.InterfaceLangModel.Horoscope.P1.RateSubheading;
            btnYes.Text = GemstoneExplorer.Classes.Globals.InterfaceLangModel.Horoscope.P1.Yes.ToUpper();
            btnNo.Text = GemstoneExplorer.Classes.Globals.InterfaceLangModel.Horoscope.P1.No.ToUpper();
        }

        async void btnNo_Clicked(object sender, System.EventArgs e)
        {
            var Applike = GemstoneExplorer.Models.ApplikeModel.Get();

            // The record is only written when the flag is not already set, so repeated No clicks
            // skip the update.
            if (!Applike.IsNeverShow)
            {
              
                Applike.IsNeverShow = true;
                GemstoneExplorer.Models.ApplikeModel.Update(Applike);
               
            }
            
            await PopupNavigation.Instance.PopAsync();
        }

        async void btnYes_Clicked(object sender, System.EventArgs e)
        {
            // Closing first means the popup is gone before the store page opens.
            await PopupNavigation.Instance.PopAsync();

            // AppInfo.PackageName makes the link point at whichever app package is running.
            await Launcher.OpenAsync(new Uri("http://play.google.com/store/apps/details?id=" + AppInfo.PackageName));

           
        }
    }
}
