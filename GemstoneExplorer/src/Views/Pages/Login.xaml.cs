/*
 * Code-behind that builds the XAML login page and gives it a new LoginViewModel as its binding
 * context each time the page is constructed.
 */
using GemstoneExplorer.ViewModel.Pages_ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GemstoneExplorer.Views.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Login : ContentPage
    {
        public Login()
        {
            InitializeComponent();
            BindingContext = new LoginViewModel();
        }
    }
}
