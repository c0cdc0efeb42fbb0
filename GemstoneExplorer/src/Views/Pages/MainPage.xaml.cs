/*
 * Creates the main page; every constructor runs the XAML setup through the parameterless one, then
 * may bind a MainPageViewModel for the chosen sidebar page.
 */
using GemstoneExplorer.Classes;
using static GemstoneExplorer.Classes.Navigator;
using GemstoneExplorer.ViewModel.Views_ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GemstoneExplorer.Views.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();
        }

        public MainPage(SidebarPages sidebarPages) : this()
        {
            this.BindingContext = new MainPageViewModel(sidebarPages);
        }

        public MainPage(SidebarPages sidebarPages, bool isAppStart) : this()
        {
            // Only ChooseLanguage gets the navigation bar hidden and a view model here; any other
            // page is left without a binding context.
            if (sidebarPages == SidebarPages.ChooseLanguage)
            {
                NavigationPage.SetHasNavigationBar(this, false);
                this.BindingContext = new MainPageViewModel(sidebarPages, isAppStart);
            }
        }
    }
}
