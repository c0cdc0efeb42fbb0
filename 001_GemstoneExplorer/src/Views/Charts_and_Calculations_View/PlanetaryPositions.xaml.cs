using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GemstoneExplorer.Views.Charts_and_Calculations_View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanetaryPositions : ContentView
    {
        public PlanetaryPositions()
        {
            InitializeComponent();

            this.BindingContext = new ViewModel.Charts_and_Calculations_ViewModel.PlanetaryPositionsViewModel();
        }
    }
}
