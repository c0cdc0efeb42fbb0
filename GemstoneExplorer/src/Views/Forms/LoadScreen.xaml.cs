/*
 * A popup page whose content comes entirely from its compiled XAML.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GemstoneExplorer.Views.Forms
{
    /// <summary>
    /// Mostra Caricamento 
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadScreen : PopupPage
    {
        public LoadScreen()
        {
            // Must run first so the XAML-declared content exists.
            InitializeComponent();
        }
    }
}
