/*
 * Asks the user whether they like the app, with heading and button labels taken from the global
 * interface language model. Each of the three buttons resets the stored like counter and closes
 * this popup. "No" then opens a feedback popup, "Yes" opens a rating popup, and "can't decide"
 * simply closes.
 */
using static GemstoneExplorer.Classes.Globals;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GemstoneExplorer.PopUps
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LikeAppPopUp : PopupPage
    {
        public LikeAppPopUp()
        {
            InitializeComponent();
            // Must run after InitializeComponent, which creates the labels and buttons it sets.
            LoadInterface();
        }

        public void LoadInterface()
        {
            lblHeading.Text = InterfaceLangModel.Horoscope.P1.GemstoneExplorer;
            lblSubheading.Text = InterfaceLangModel.Horoscope.P1.LikeSubheading;
            // Yes and No are shown upper-cased, while CantDecide keeps its original casing.
            btnYes.Text = InterfaceLangModel.Horoscope.P1.Yes.ToUpper();
            btnNo.Text = InterfaceLangModel.Horoscope.P1.No.ToUpper();
            btnCantDecide.Text = InterfaceLangModel.Horoscope.P1.CantDecide;
        }

        async void btnNo_Clicked(object sender, EventArgs e)
        {
            UpdateLikeCount();
            // The popup is popped first so that it is off the stack before the next popup is
            // pushed.
            await PopupNavigation.Instance.PopAsync(true);
            await PopupNavigation.Instance.PushAsync(new SendFeedbackPopUp(), true);
        }

        async void btnYes_Clicked(object sender, EventArgs e)
        {
            UpdateLikeCount();
            await PopupNavigation.Instance.PopAsync(true);
            await PopupNavigation.Instance.PushAsync(new RateAppPopUp(), true);
        }

        async void btnCantDecide_Clicked(object sender, EventArgs e)
        {
            UpdateLikeCount();
            await PopupNavigation.Instance.PopAsync(true);
        }

        /// <summary>
        /// Sets LikeCount to 0 and saves it only when IsNeverShow is false; otherwise the record is
        /// neither changed nor written.
        /// </summary>
        private void UpdateLikeCount()
        {
            var applike = Models.ApplikeModel.Get();
            if (!applike.IsNeverShow)
            {
                applike.LikeCount = 0;
                Models.ApplikeModel.Update(applike);
            }
        }
    }
}
