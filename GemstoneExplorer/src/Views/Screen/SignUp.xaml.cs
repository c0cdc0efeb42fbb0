/*
 * Drives a sign-up form: it fills the labels from the localized interface strings, checks the
 * fields as the user types, and on submit validates the input and registers the user through
 * AstroAPI. The click handler checks connectivity and validates, then calls SignUpStep1.
 * SignUpStep1 shows a loading popup, rejects emails that are already in use and creates the
 * account. It then hands off to SignUpStep2, which accepts the login only for a verified email.
 * Results reach the user through Rg.Plugins popups, and a successful sign-up leaves its state in
 * Globals.LoginModel.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using GemstoneExplorer.API;
using GemstoneExplorer.Classes;
using GemstoneExplorer.Models;
using static GemstoneExplorer.Models.AstroAPIModel;
using GemstoneExplorer.Views.Forms;
using GemstoneExplorer.Views.PopUps;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GemstoneExplorer.Views.Screen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignUp
    {
        public SignUp()
        {
            InitializeComponent();
            LoadInterface();
        }

        /// <summary>
        /// Sets all visible text from Globals.InterfaceLangModel. The three error labels get their
        /// "required" texts here, but lblEmail's text is later switched between the required and
        /// the invalid-format message.
        /// </summary>
        public void LoadInterface()
        {
            signUpHeadingLbl.Text = Globals.InterfaceLangModel.Horoscope.P1.SignUpHeading;
            Name.Text = Globals.InterfaceLangModel.Horoscope.P1.Name;
            EmailId.Text = Globals.InterfaceLangModel.Horoscope.P1.Email;
            Pass.Text = Globals.InterfaceLangModel.Horoscope.P1.Password;
            txtName.Placeholder = Globals.InterfaceLangModel.Horoscope.P1.Name;
            txtEmail.Placeholder = Globals.InterfaceLangModel.Horoscope.P1.Email;
            txtPassword.Placeholder = Globals.InterfaceLangModel.Horoscope.P1.Password;
            ButtonContinue.Text = Globals.InterfaceLangModel.Horoscope.P1.SignUp.ToUpper();

            lblName.Text = Globals.InterfaceLangModel.Horoscope.P1.NameRequired;
            lblEmail.Text = Globals.InterfaceLangModel.Horoscope.P1.EmailRequired;
            lblPassword.Text = Globals.InterfaceLangModel.Horoscope.P1.PasswordRequired;
        }

        private async void ButtonContinue_Clicked(object sender, EventArgs e)
        {
            // Either an Internet-level NetworkAccess or an active WiFi profile is enough to
            // proceed.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet || Connectivity.ConnectionProfiles.Contains(ConnectionProfile.WiFi))
            {
                UserLoginInfoModel.UserLoginInfo userLoginInfo = new UserLoginInfoModel.UserLoginInfo();

                string name = txtName.Text;
                string emailId = txtEmail.Text;
                string pswd = txtPassword.Text;

                // Validation stops at the first failing field, so only that field's error label is
                // shown. For example, an empty name leaves the email and password labels
                // unchanged.
                if (string.IsNullOrEmpty(name))
                {
                    lblName.IsVisible = true;
                    return;
                }

                // IsValidEmail sets and shows lblEmail itself, so no label work is needed here.
                if (!IsValidEmail(emailId))
                {
                    return;
                }

                if (string.IsNullOrEmpty(pswd))
                {
                    lblPassword.IsVisible = true;
                    return;
                }

                userLoginInfo.Name = name.Trim();
                userLoginInfo.EmailId = emailId.Trim();
                // The password is trimmed before encryption, so leading or trailing spaces the
                // user typed are not part of the stored value.
                userLoginInfo.Password = Encryption.Encrypt(pswd.Trim(), "ENCRYPTION_KEY_PLACEHOLDER");
                userLoginInfo.Platform = AuthPlatform.Email;

                // SignUpStep1 leaves the loading popup open on success. ClosePopup removes it
                // before the modal SideBar page is pushed.
                if (await SignUpStep1(userLoginInfo))
                {
                    Globals.ClosePopup();
                    await Application.Current.MainPage.Navigation.PushModalAsync(new SideBar());
                }
            }
            else
            {
                await PopupNavigation.Instance.PushAsync(new AlertPopUp("Alert", "There is no network connection."));
            }
        }

        /// <summary>
        /// Returns true only when the account is created and SignUpStep2 accepts a verified login.
        /// Every false path has already closed the loading popup and shown an alert. Exceptions
        /// thrown inside SignUpStep2 are also caught here, because it is awaited within this try.
        /// </summary>
        private async Task<bool> SignUpStep1(UserLoginInfoModel.UserLoginInfo userLoginInfo)
        {
            try
            {
                await PopupNavigation.Instance.PushAsync(new LoadScreen());

                // Checking for an existing user first keeps CreateUser from being called for an
                // email that is already registered.
                if (await AstroAPI.IsUserExist(userLoginInfo.EmailId.Trim()))
                {
                    Globals.ClosePopup();
                    await PopupNavigation.Instance.PushAsync(new AlertPopUp("Alert", "Someone's already using that email."));
                    return false;
                }

                bool result = await AstroAPI.CreateUser(userLoginInfo);

                if (result)
                {
                    // If SignUpStep2 returns false, it has already closed the popup and shown the
                    // verification message, so execution falls through to the final return false.
                    if (await SignUpStep2(userLoginInfo))
                    {
                        return true;
                    }                
                }
                else
                {
                    Globals.ClosePopup();
                    await PopupNavigation.Instance.PushAsync(new AlertPopUp("Error", "Something went wrong, please try again after sometime"));
                }
            }
            catch (Exception ex)
            {
                Globals.ClosePopup();
                await PopupNavigation.Instance.PushAsync(new AlertPopUp("Error", ex.Message));
            }

            return false;
        }

        /// <summary>
        /// Reads the account back by email. It treats the sign-up as complete only when the server
        /// reports a non-null email and Verified is true. Otherwise it tells the user to confirm
        /// the address by email and returns false.
        /// </summary>
        private async Task<bool> SignUpStep2(UserLoginInfoModel.UserLoginInfo userLoginInfo)
        {
            UserLoginModel userLoginModel = await AstroAPI.GetUser(userLoginInfo.EmailId.Trim());
            string emailId = userLoginModel.Data.Email;
            bool isVarified = userLoginModel.Data.Verified;

            if (emailId != null && isVarified)
            {
                // Builds a fresh active login in Globals.LoginModel, which is then saved locally.
                Globals.LoginModel = new LoginModel.Login();
                Globals.LoginModel.Name = userLoginModel.Data.Name;
                Globals.LoginModel.EmailId = userLoginModel.Data.Email;
                Globals.LoginModel.Active = true;

                // Updates the saved login record if one exists, otherwise inserts one, so at most
                // one record is kept.
                if (LoginModel.GetUserLoginInfo() != null)
                {
                    LoginModel.UpdateUserLoginInfo();
                }
                else
                {
                  LoginModel.InsertUserLoginInfo();
                }

                return true;                
            }

            Globals.ClosePopup();
            await PopupNavigation.Instance.PushAsync(new AlertPopUp("Alert", "Thank you for signing up with Obralin.com. We have sent you an email to validate your Email ID. The Email has the verification link which will activate your memberships." + Environment.NewLine + Environment.NewLine +
                                                                "The email should reach you within 5 minutes. Just check your inbox and if it is not there also check your SPAM/JUNK mail folder as sometimes the mail gets deposited there instead of the inbox." + Environment.NewLine + Environment.NewLine +
                                                                "Once you activate your account you can enjoy the benefits of membership."));

           return false;
        }

        /// <summary>
        /// Returns false for two cases, each with its own message: an empty input shows
        /// EmailRequired, and a format rejected by Globals.IsValidEmail shows EmailValid. The text
        /// is set on every failure because Validate may have left the other message in the label.
        /// </summary>
        bool IsValidEmail(string emailId)
        {
            if (string.IsNullOrEmpty(emailId))
            {
                lblEmail.IsVisible = true;
                lblEmail.Text = Globals.InterfaceLangModel.Horoscope.P1.EmailRequired;
                return false;
            }

            if (!Globals.IsValidEmail(emailId))
            {
                lblEmail.Text = Globals.InterfaceLangModel.Horoscope.P1.EmailValid;
                lblEmail.IsVisible = true;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Live handler for text changes. It picks the field by the Entry's ClassId ("Name",
        /// "Email" or "Password"), and any other ClassId is ignored. Clearing a field shows its
        /// error and typing hides it.
        /// </summary>
        private void Validate(object sender, TextChangedEventArgs e)
        {
            switch (((Entry)sender).ClassId)
            {
                case "Name":
                    if (!string.IsNullOrEmpty(e.NewTextValue))
                    {
                        lblName.IsVisible = false;
                    }
                    else
                    {
                        lblName.IsVisible = true;
                    }
                    break;
                case "Email":
                    if (!string.IsNullOrEmpty(e.NewTextValue))
                    {
                        // Hidden first, then shown again with EmailValid if the format check
                        // fails. So the label ends visible only for a non-empty, badly formed
                        // address.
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
                        // An emptied email field restores the EmailRequired text, replacing any
                        // invalid-format message left from earlier typing.
                        lblEmail.IsVisible = true;
                        lblEmail.Text = Globals.InterfaceLangModel.Horoscope.P1.EmailRequired;
                    }
                    break;
                case "Password":
                    if (!string.IsNullOrEmpty(e.NewTextValue))
                    {
                        lblPassword.IsVisible = false;
                    }
                    else
                    {
                        lblPassword.IsVisible = true;
                    }
                    break;
            }
        }
    }
}
