/*
 * Confirmation popup for deleting one user: the constructor keeps the id and fills the labels and
 * buttons with interface-language text. "No" only closes the popup; "Yes" closes it, then raises
 * OnClick with the stored id so a subscriber can act on it.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Services;

using GemstoneExplorer.Classes;

namespace GemstoneExplorer.Views.PopUps
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeleteUserPopUp : Rg.Plugins.Popup.Pages.PopupPage
    {
        int _userId;

        public delegate void DeleteUserHandler(int _userId);
        public event DeleteUserHandler OnClick;

        public DeleteUserPopUp(int userId)
        {
            _userId = userId;
            // LoadInterface must run after InitializeComponent, which creates the labels and
            // buttons it writes to.
            InitializeComponent();

            LoadInterface();
        }

        public void LoadInterface()
        {
            lblHeading.Text = Globals.InterfaceLangModel.Horoscope.P1.DeleteHeading;
            lblSubheading.Text = Globals.InterfaceLangModel.Horoscope.P1.DeleteSubheading;
            btnYes.Text = Globals.InterfaceLangModel.Horoscope.P1.Yes.ToUpper();
            btnNo.Text = Globals.InterfaceLangModel.Horoscope.P1.No.ToUpper();
        }
       
        private async void btnNo_Clicked(object sender, EventArgs e)
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
        }

        private async void btnYes_Clicked(object sender, EventArgs e)
        {
            // The popup is popped before OnClick fires, so handlers run after dismissal; with no
            // subscriber nothing else happens.
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();

            if (OnClick != null)
                OnClick(_userId);
        }
    }
}
