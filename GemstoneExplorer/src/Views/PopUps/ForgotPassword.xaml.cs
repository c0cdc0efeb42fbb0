/*
 * A popup page that lets a user ask for a password-reset link by email. The constructor fills the
 * labels, placeholder and button captions from the localized text in Globals.InterfaceLangModel.
 * Validate handles text changes and IsValidEmail runs on submit, and both use lblEmail to show a
 * "required" or "invalid" message. On submit, the page checks connectivity, closes itself, shows
 * LoadScreen, asks AstroAPI whether the account exists and then to send the link, and ends by
 * pushing an AlertPopUp with the outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GemstoneExplorer.API;
using GemstoneExplorer.Classes;
using GemstoneExplorer.Views.Forms;
using Rg.Plugins.Popup.Services;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GemstoneExplorer.Views.PopUps
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPassword : Rg.Plugins.Popup.Pages.PopupPage
    {
        public ForgotPassword()
        {
            // InitializeComponent must run first because it creates the named controls that
            // LoadInterface assigns to.
            InitializeComponent();

            //Call LoadInterface
            LoadInterface();
        }

        public void LoadInterface()
        {
            //Load UI content dynamically
            Heading.Text = Globals.InterfaceLangModel.Horoscope.P1.ForgotPasswordPage;
            SubHeading.Text = Globals.InterfaceLangModel.Horoscope.P1.RecoverPasswordHeading;
            Steps.Text = Globals.InterfaceLangModel.Horoscope.P1.RecoverPasswordSubheading;
            Email.Text = Globals.InterfaceLangModel.Horoscope.P1.Email;
            txtEmail.Placeholder = Globals.InterfaceLangModel.Horoscope.P1.Email;
            // Button captions are upper-cased with the current culture's rules.
            ButtonRecoverPassoword.Text = Globals.InterfaceLangModel.Horoscope.P1.RecoverPassword.ToUpper();
            ButtonClose.Text = Globals.InterfaceLangModel.Horoscope.P1.Close.ToUpper();
            // Only the default message text is set here; IsValidEmail and Validate later decide
            // whether it is visible.
            lblEmail.Text = Globals.InterfaceLangModel.Horoscope.P1.EmailRequired;

        }

        /// <summary>
        /// On button close clicked, close the popup.
        /// </summary>
        private async void ButtonClose_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
        }

        /// <summary>
        /// On Recover password button clicked, send email to the email address associated with the account to reset the password.
        /// </summary>
        private async void ButtonRecoverPassoword_Clicked(object sender, EventArgs e)
        {
            try
            {
                NetworkAccess accessType = Connectivity.NetworkAccess;
                IEnumerable<ConnectionProfile> profiles = Connectivity.ConnectionProfiles;

                // The request goes ahead if full internet access is reported, or if a WiFi profile
                // exists even when access is not Internet.
                if (accessType == NetworkAccess.Internet || profiles.Contains(ConnectionProfile.WiFi))
                {
                    var emailId = txtEmail.Text;

                    // Invalid input returns before any popup is touched, so this page stays open
                    // with lblEmail showing the reason.
                    if(!IsValidEmail(emailId))
                    {
                        return;
                    }

                    // This page is popped before LoadScreen is pushed, and each result branch
                    // below calls Globals.ClosePopup before showing its alert.
                    await PopupNavigation.Instance.PopAsync();
                    await PopupNavigation.Instance.PushAsync(new LoadScreen());

                    // The address is trimmed for both API calls, but IsValidEmail checked the
                    // untrimmed text as typed.
                    if(await AstroAPI.IsUserExist(emailId.Trim()))
                    {
                        var passwordResetResult = await AstroAPI.ForgotPassword(emailId.Trim());

                        if(passwordResetResult)
                        {
                            Globals.ClosePopup();
                            await PopupNavigation.Instance.PushAsync(new AlertPopUp("Success", 
                                "We processed your password recovery request!" + Environment.NewLine + Environment.NewLine +
                                "A password recovery link has been sent to your email id. Please check your email in a few minutes" + Environment.NewLine + Environment.NewLine + 
                                "If you don't find the email in your inbox, please look in the Updates, Promotions & the Spam folders too."));
                        }
                        else
                        {
                            Globals.ClosePopup();
                            await PopupNavigation.Instance.PushAsync(new AlertPopUp("Error", "Sorry! We couldn't send you a password retrieval link"));
                        }

                    }
                    else
                    {
                        Globals.ClosePopup();
                        await PopupNavigation.Instance.PushAsync(new AlertPopUp("Error", "Sorry! We couldn't send you a password retrieval link" + Environment.NewLine + "We ran into an error trying to send you the link. The error we encountered is below" + Environment.NewLine + Environment.NewLine + "* This email id does not exist. Please sign up."));
                    }

                }
                else
                {
                    // Nothing was popped on this path, so the alert opens on top of this
                    // still-open page and Globals.ClosePopup is not called.
                    await PopupNavigation.Instance.PushAsync(new AlertPopUp("Alert", "There is no network connection."));
                }

            }
            catch (Exception ex)
            {
                // Any exception from the connectivity checks, validation or API calls lands here,
                // and its message is shown to the user as it stands.
                Globals.ClosePopup();
                await PopupNavigation.Instance.PushAsync(new AlertPopUp("Error", ex.Message));
            }
        }

        /// <summary>
        /// Each false result makes lblEmail visible: the "required" text for null or empty input,
        /// the "valid" text when Globals.IsValidEmail rejects it. A true result leaves lblEmail as
        /// it was.
        /// </summary>
        private bool IsValidEmail(string emailId)
        {
            if(string.IsNullOrEmpty(emailId))
            {
                lblEmail.IsVisible = true;
                lblEmail.Text = Globals.InterfaceLangModel.Horoscope.P1.EmailRequired;
                return false;
            }

            if(!Globals.IsValidEmail(emailId))
            {
                lblEmail.Text = Globals.InterfaceLangModel.Horoscope.P1.EmailValid;
                lblEmail.IsVisible = true;
                return false;
            }

            return true;
        }


        /// <summary>
        /// Only an Entry whose ClassId is "Email" is handled. Clearing the field shows the
        /// "required" text, a partial value such as "a" shows the "valid" text if
        /// Globals.IsValidEmail rejects it, and accepted text hides the label.
        /// </summary>
        private void Validate(object sender, TextChangedEventArgs e)
        {
            if (((Entry)sender).ClassId == "Email")
            {
                if (!string.IsNullOrEmpty(e.NewTextValue))
                {
                    lblEmail.IsVisible = false;
                    if (!Globals.IsValidEmail(e.NewTextValue))
                    {
                        lblEmail.Text = Globals.InterfaceLangModel.Horoscope.P1.EmailValid;
                        lblEmail.IsVisible = true;
                    }
                    else
                    {
                        lblEmail.IsVisible = false;
                    }
                }
                else
                {
                    lblEmail.IsVisible = true;
                    lblEmail.Text = Globals.InterfaceLangModel.Horoscope.P1.EmailRequired;
                }
            }
        }
    }
}
