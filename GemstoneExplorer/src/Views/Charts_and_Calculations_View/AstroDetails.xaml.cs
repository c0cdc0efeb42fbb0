/*
 * Code-behind for a XAML content view: it builds the layout from markup, then binds it to a new
 * astro details view model.
 */
using Calculator202x;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GemstoneExplorer.Views.Charts_and_Calculations_View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AstroDetails : ContentView
    {
        #region --Constructor--
        public AstroDetails()
        {
            InitializeComponent();

            // Each view instance creates its own view model, so no state is shared between views.
            BindingContext = new ViewModel.Charts_and_Calculations_ViewModel.AstroDetailsViewModel();
        }
        #endregion
    }
}
