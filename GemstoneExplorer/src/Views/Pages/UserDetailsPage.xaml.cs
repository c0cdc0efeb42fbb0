/*
 * Shows user details bound to a UserDetailsPageViewModel, built either empty or from a given
 * UserData, and reports setup errors to App Center instead of throwing them.
 */
using GemstoneExplorer.Models;
using static GemstoneExplorer.Models.UserDataModel;
using GemstoneExplorer.ViewModel.Pages_ViewModel;
using Microsoft.AppCenter.Crashes;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GemstoneExplorer.Views.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserDetailsPage : ContentPage
    {
        public UserDetailsPage()
        { 
            try
            {
                InitializeComponent();
                BindingContext = new UserDetailsPageViewModel();

            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }

        /// <summary>
        /// The chained constructor loads the XAML and sets a default view model first, which this
        /// body then replaces with one built from userData.
        /// </summary>
        public UserDetailsPage(UserData userData) : this ()
        {
            this.BindingContext = new UserDetailsPageViewModel(userData);
        }

    }
}
