/*
 * Reusable view that loads its compiled XAML layout and binds it to its own newly created
 * LagnaKundaliViewModel.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GemstoneExplorer.Views.Controls;
using GemstoneExplorer.ViewModel.Charts_and_Calculations_ViewModel;
namespace GemstoneExplorer.Views.Charts_and_Calculations_View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BirthKundali : ContentView
    {
        public BirthKundali()
        {
            InitializeComponent();
            // Child elements without their own context inherit this one, so each instance of the
            // view shows separate state.
            BindingContext = new LagnaKundaliViewModel();
        }
    }
}
