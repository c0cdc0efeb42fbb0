/*
 * Code-behind for a compiled XAML content view that loads its markup and binds it to a new
 * birth-details view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GemstoneExplorer.ViewModel.Charts_and_Calculations_ViewModel;

namespace GemstoneExplorer.Views.Charts_and_Calculations_View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BirthDetails : ContentView
    {
        public BirthDetails()
        {
            InitializeComponent();
            // Each view instance creates its own view model, so instances share no binding state.
            BindingContext = new BirthDetailsViewModel();
        }
    }
}
