/*
 * Shows a popup page with a heading and subheading given to the constructor, and closes it when
 * the close control is clicked.
 */
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace GemstoneExplorer.Views.PopUps
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlertPopUp : Rg.Plugins.Popup.Pages.PopupPage
    {
        public string Heading
        {
            get;set;
        }
        public string SubHeading
        {
            get;set;
        }
        public AlertPopUp(string heading, string subHeading)
        {
            Heading = heading;
            SubHeading = subHeading;
            InitializeComponent();
            // Bind must follow InitializeComponent, which creates HeadingLbl and SubHeadingLbl; it
            // runs only once, so setting Heading or SubHeading later leaves the labels unchanged.
            Bind();
        }

        private void Bind()
        {
            HeadingLbl.Text = Heading;
            SubHeadingLbl.Text = SubHeading;
        }

        private void Close_Clicked(object sender, EventArgs e)
        {
            // The task is not awaited, and this pops the topmost popup on the stack.
            PopupNavigation.Instance.PopAsync();
        }
    }
}
