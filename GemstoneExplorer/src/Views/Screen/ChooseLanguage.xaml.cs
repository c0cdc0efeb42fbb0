/*
 * Compiled XAML view that loads its markup, then binds itself to a new ChooseLanguageViewModel.
 */
using System.Runtime.CompilerServices;
using GemstoneExplorer.Classes;
using GemstoneExplorer.ViewModel.Views_ViewModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GemstoneExplorer.Views.Screen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChooseLanguage : ContentView
    {
        public ChooseLanguage()
        {
            InitializeComponent();
            // Each view instance gets its own view model, which the XAML bindings resolve against.
            BindingContext = new ChooseLanguageViewModel();
        }
    }
}
