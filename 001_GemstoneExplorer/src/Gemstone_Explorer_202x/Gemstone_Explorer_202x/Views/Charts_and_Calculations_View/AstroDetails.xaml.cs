using Calculator202x;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GemstoneExplorer.Views.Charts_and_Calculations_View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AstroDetails : ContentView
    {
        public AstroDetails()
        {
            InitializeComponent();
        }
    }
}
