using System.Globalization;

using Xamarin.Forms;
using Calculator202x;
using Xamarin.Forms.Xaml;

namespace GemstoneExplorer.Views.Charts_and_Calculations_View
{   
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PlanetaryPositions : ContentView
	{
        Calculator202x.GeneralMethods GenMtd = new Calculator202x.GeneralMethods();
        CultureInfo culture = new CultureInfo("en-US");


		public PlanetaryPositions ()
		{
			InitializeComponent ();
			

		}
	}     
}
