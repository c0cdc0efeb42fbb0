/*
 * Page whose appearance reloads Globals.Predictions and binds a new SelectUserViewModel each time;
 * the back button is intercepted to show a like-app popup or end the app.
 */
using System;
using GemstoneExplorer.Classes;
using GemstoneExplorer.Interfaces;
using GemstoneExplorer.Models;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GemstoneExplorer.Views.Screen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectUser : ContentPage
    {
        public SelectUser()
        {
            InitializeComponent();
        }
        private void ContentPage_Appearing(object sender, EventArgs e)
        {
            Classes.Globals.Predictions = HomePageModel.GetPredicionId();
            BindingContext = new ViewModel.Pages_ViewModel.SelectUserViewModel(Navigation);
        }

        protected override bool OnBackButtonPressed()
        {
            var count = ApplikeModel.Get();
            // The popup needs both IsNeverShow unset and LikeCount at least 6; with a count of 5,
            // the app closes instead.
            if (!count.IsNeverShow && count.LikeCount >= 6)
            {
                PopupNavigation.Instance.PushAsync(new GemstoneExplorer.PopUps.LikeAppPopUp());
            }
            else
                DependencyService.Get<IAndroidMethods>().CloseAppWithToast();
            // Returning true consumes the press, so default back navigation is skipped on both
            // branches.
            return true;
        }
    }
}
