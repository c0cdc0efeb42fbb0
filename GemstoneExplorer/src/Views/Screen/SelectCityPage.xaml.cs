/*
 * Builds a Xamarin.Forms view whose XAML binds to a view model created from the supplied user
 * data.
 */
using GemstoneExplorer.Classes;
using static GemstoneExplorer.Models.UserDataModel;
using GemstoneExplorer.ViewModel.Views_ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GemstoneExplorer.Views.Screen
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SelectCityPage : ContentView
	{
		public SelectCityPageViewModel ViewModel { get; set; }
		public SelectCityPage(UserData userData)
		{
			InitializeComponent();
			// One instance serves as both ViewModel and BindingContext, so code using ViewModel
			// sees the XAML's bound object.
			BindingContext = ViewModel = new SelectCityPageViewModel(userData);
		}
	}
}
