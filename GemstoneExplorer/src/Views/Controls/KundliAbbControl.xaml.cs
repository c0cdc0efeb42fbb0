/*
 * Code-behind for a XAML content view that builds its compiled markup and binds it to a new view
 * model.
 */
using GemstoneExplorer.ViewModel.Control_ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace GemstoneExplorer.Views.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KundliAbbControl : ContentView
    {
        public KundliAbbControl()
        {
            InitializeComponent();
            // Each control instance gets its own view model, assigned after the markup exists so
            // its bindings resolve against it.
            BindingContext = new KundliAbbControlViewModel();
        }
    }
}
