/*
 * Page code-behind that gives its view model the page's Navigation and turns the hardware back
 * button into opening SideBar modally.
 */
using GemstoneExplorer.ViewModel.Pages_ViewModel;
using GemstoneExplorer.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GemstoneExplorer.Views.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserHoroscope : ContentPage
    {
        public UserHoroscope()
        {
            InitializeComponent();
            BindingContext = new UserHoroscopeViewModel(this.Navigation);
        }

        protected override bool OnBackButtonPressed()
        {
            Application.Current.MainPage.Navigation.PushModalAsync(new SideBar(), true);
            // True marks the press handled, so the system does not pop this page.
            return true;
        }
    }
}
