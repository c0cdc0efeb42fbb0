using IXRERA.Utility;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Calculator202x;
using HoroCalc202x;
using Microsoft.AppCenter.Crashes;
using GemstoneExplorer.ConstFiles;
using GemstoneExplorer.LanguageResources;

namespace GemstoneExplorer.Views.Charts_and_Calculations_View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanetaryPositions : ContentView
    {
        public PlanetaryPositions()
        {
            InitializeComponent();
        }
    }
}
