/*
 * Loads the compiled XAML content view and binds it to a new AppSettingViewModel.
 */
using GemstoneExplorer.ViewModel.Views_ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GemstoneExplorer.Views.Screen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppSetting : ContentView
    {
        public AppSetting()
        {
            InitializeComponent();
            // Each view instance creates its own view model, so settings state is not shared
            // between instances.
            this.BindingContext = new AppSettingViewModel();
        }
       
    }
}
