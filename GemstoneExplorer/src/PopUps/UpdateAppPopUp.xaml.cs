/*
 * Prompts the user to update the app: labels and button captions come from the current interface
 * language model, Later only closes the popup, and Update closes it and then opens the app's store
 * listing.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GemstoneExplorer.Classes;

namespace GemstoneExplorer.PopUps
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateAppPopUp : PopupPage
    {
        public UpdateAppPopUp()
        {
            InitializeComponent();
            
            // Must run after InitializeComponent, because the named controls it fills are created
            // there.
            LoadInterface();
        }

        public void LoadInterface()
        {
            lblHeading.Text = Globals.InterfaceLangModel.Horoscope.P1.UpdateHeading;
            lblSubheading.Text = Globals.InterfaceLangModel.Horoscope.P1.UpdateSubheading;
                        
            btnUpdate.Text = Globals.InterfaceLangModel.Horoscope.P1.UpdateNow.ToUpper();
            btnLater.Text = Globals.InterfaceLangModel.Horoscope.P1.Later.ToUpper();
        }

        async void btnLater_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync(true);
        }

        async void btnUpdate_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync(true);
            // The listing is built from the running app's package name, so it matches whichever
            // build is installed.
            await Launcher.OpenAsync(new Uri("http://play.google.com/store/apps/details?id=" + AppInfo.PackageName));
        }
    }
}
