/*
 * Provides a sign-in view for email and password: the submit handler checks connectivity and the
 * inputs, then runs a two-step sign-in against AstroAPI. SignInStep1 shows a loading popup and
 * checks the credentials (or only that the user exists, for Gmail and Facebook). SignInStep2 loads
 * the user record, accepts only verified accounts, and stores the session in Globals.LoginModel
 * and in the persisted login info. Every failure path closes the loading popup before showing a
 * message. On success, the caller closes it and opens the SideBar modal.
 */
using System;
using GemstoneExplorer.Classes;
using GemstoneExplorer.Models;
using GemstoneExplorer.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using GemstoneExplorer.API;
using static GemstoneExplorer.Models.UserLoginInfoModel;
using Rg.Plugins.Popup.Services;
using GemstoneExplorer.Views.PopUps;
using Xamarin.Essentials;
using System.Linq;

namespace GemstoneExplorer.Views.Screen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignIn : ContentView
    {
        public SignIn()
        {
            // The XAML-generated controls are null until InitializeComponent runs, so it must come
            // before LoadInterface, which writes to them.
            InitializeComponent();
            LoadInterface();
        }
        
        /// <summary>
        /// Fills every label, placeholder and error text from the current interface-language model.
        /// The sign-in button text is upper-cased.
        /// </summary>
        public void LoadInterface()
        {
            signInHeadingLbl.Text = Globals.InterfaceLangModel.Horoscope.P1.SignInHeading;
            EmailId.Text = Globals.InterfaceLangModel.Horoscope.P1.Email;
            txtEmail.Placeholder = Globals.InterfaceLangModel.Horoscope.P1.Email;
            Pass.Text = Globals.InterfaceLangModel.Horoscope.P1.Password;
            txtPassword.Placeholder = Globals.InterfaceLangModel.Horoscope.P1.Password;
            Forget.Text = Globals.InterfaceLangModel.Horoscope.P1.ForgotPassword;
            EmailLogIn.Text = Globals.InterfaceLangModel.Horoscope.P1.SignIn.ToUpper();
            lblEmail.Text = Globals.InterfaceLangModel.Horoscope.P1.EmailRequired;
            lblPassword.Text = Globals.InterfaceLangModel.Horoscope.P1.PasswordRequired;
        }
        
        #region Email Authentication
        /// <summary>
        /// Click handler for the sign-in button.
        /// </summary>
        async void ButtonEmail_Clicked(object sender, EventArgs e)
        {
            var current = Connectivity.NetworkAccess;

            var profiles = Connectivity.ConnectionProfiles;
            // A Wi-Fi profile alone is enough to go on, even when NetworkAccess is not Internet.
            if (current == NetworkAccess.Internet || profiles.Contains(ConnectionProfile.WiFi))
            {
                UserLoginInfo userLoginInfo = new UserLoginInfo();
                string emailId = txtEmail.Text;
                string passwordEntry = txtPassword.Text;

                // IsValidEmail sets the email error label itself, so this only needs to return.
                if (!IsValidEmail(emailId))
                    return;
                else if (string.IsNullOrEmpty(passwordEntry))
                {
                    lblPassword.Text = Globals.InterfaceLangModel.Horoscope.P1.PasswordRequired;
                    lblPassword.IsVisible = true;
                    return;
                }

                userLoginInfo.EmailId = emailId.Trim();
                // Both the email and the password are trimmed before use, and the password is
                // encrypted before it is sent.
                userLoginInfo.Password = Encryption.Encrypt(passwordEntry.Trim(), "ENCRYPTION_KEY_PLACEHOLDER");
                userLoginInfo.Platform = AuthPlatform.Email;

                // SignInStep1 leaves the loading popup open on success, so it is closed here
                // before navigating.
                if (await SignInStep1(userLoginInfo))
                {
                    Globals.ClosePopup();
                    await App.Current.MainPage.Navigation.PushModalAsync(new SideBar(), true);
                }
            }
            else
                await PopupNavigation.Instance.PushAsync(new AlertPopUp("Alert", "There is no network connection."), true);
        }

        async void ForgotPassword(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PushAsync(new PopUps.ForgotPassword(), true);
        }


        /// <summary>
        /// Returns true only when SignInStep2 succeeds. Each false result has already closed the
        /// loading popup and shown a message, either here or in SignInStep2. Exceptions, including
        /// those from SignInStep2, land in the catch block.
        /// </summary>
        async Task<bool> SignInStep1(UserLoginInfo userLoginInfo)
        {
            try
            {
                bool userExist = false;
                bool isPasswordValid = false;
                await PopupNavigation.Instance.PushAsync(new LoadScreen(), true);
                isPasswordValid = false;

                if (userLoginInfo.Platform == AuthPlatform.Email)
                {
                    // For email, a response whose error field converts to true is treated as an
                    // unknown user. Otherwise the data field says whether the password matched.
                    var post = await AstroAPI.IsPasswordValid(userLoginInfo.EmailId, userLoginInfo.Password);
                    if (Convert.ToBoolean(post.error))
                    {
                        userExist = false;
                        isPasswordValid = false;
                    }
                    else
                    {
                        userExist = true;
                        isPasswordValid = Convert.ToBoolean(post.data);
                    }
                }
                else
                    userExist = await AstroAPI.IsUserExist(userLoginInfo.EmailId.Trim());

                if (userExist)
                {
                    // An email user with a wrong password, or a platform that is neither Email,
                    // Gmail nor Facebook, falls through to the password error label below.
                    if (isPasswordValid && userLoginInfo.Platform == AuthPlatform.Email)
                    {
                        if (await SignInStep2(userLoginInfo))
                            return true;
                    }
                    else if (userLoginInfo.Platform == AuthPlatform.Gmail || userLoginInfo.Platform == AuthPlatform.Facebook)
                    {
                        if (await SignInStep2(userLoginInfo))
                            return true;
                    }
                    else
                    {
                        Globals.ClosePopup();
                        lblPassword.Text = Globals.InterfaceLangModel.Horoscope.P1.PasswordValid;
                        lblPassword.IsVisible = true;
                    }
                }
                else
                {
                    Globals.ClosePopup();
                    string tag = null;
                    // The platform name comes from the enum's ToString. For the Email platform,
                    // the message reads "This Email id is not associated…".
                    if (userLoginInfo.Platform == AuthPlatform.Gmail || userLoginInfo.Platform == AuthPlatform.Facebook)
                        tag = "account";
                    else
                        tag = "id";
                    await PopupNavigation.Instance.PushAsync(new AlertPopUp("Alert", $"This {userLoginInfo.Platform} {tag} is not associated with a Obralin account. " +
                        $"Please try using a different {userLoginInfo.Platform} {tag}."), true);
                }
            }
            catch (Exception ex)
            {
                Globals.ClosePopup();
                await PopupNavigation.Instance.PushAsync(new AlertPopUp("Error", ex.Message), true);
            }
            return false;
        }

        /// <summary>
        /// Fetches the user by trimmed email and accepts the login only when the record has an
        /// email and is marked verified.
        /// </summary>
        async Task<bool> SignInStep2(UserLoginInfo userLoginInfo)
        {
            // A null get or get.Data would throw here or on the next line, and SignInStep1's catch
            // block would handle it.
            var get = await AstroAPI.GetUser(userLoginInfo.EmailId.Trim());

            string emailId = get.Data.Email;
            bool verified = get.Data.Verified;

            if (emailId != null && verified)
            {
                // Replaces any previous session object. The persisted record is then updated if
                // one already exists, or inserted otherwise.
                Globals.LoginModel = new LoginModel.Login();
                Globals.LoginModel.Name = get.Data.Name;
                Globals.LoginModel.EmailId = get.Data.Email;
                Globals.LoginModel.Active = true;

                if (LoginModel.GetUserLoginInfo() != null)
                {
                    // Update
                    LoginModel.UpdateUserLoginInfo();
                }
                else
                {
                    // Insert
                    LoginModel.InsertUserLoginInfo();
                }

                return true;
            }
            else
            {
                // The verification alert is shown for a null email as well as for an unverified
                // account.
                Globals.ClosePopup();
                await PopupNavigation.Instance.PushAsync(new AlertPopUp("Alert", "Your account is not verified, please check the verification mail."), true);
                return false;
            }
        }

        /// <summary>
        /// TextChanged handler shared by both entries and told apart by ClassId. Entries with any
        /// other ClassId are ignored.
        /// </summary>
        void Validate(object sender, TextChangedEventArgs e)
        {
            var id = ((Entry)sender).ClassId;
            if (id == "Email")
            {
                if (!string.IsNullOrEmpty(e.NewTextValue))
                {
                    // Hidden first, then shown again below only when the text fails the format
                    // check. For example, "a@" shows the EmailValid message.
                    lblEmail.IsVisible = false;
                    if (!Globals.IsValidEmail(e.NewTextValue))
                    {
                        lblEmail.Text = Globals.InterfaceLangModel.Horoscope.P1.EmailValid;
                        lblEmail.IsVisible = true;
                    }
                    else
                        lblEmail.IsVisible = false;
                }
                else
                {
                    lblEmail.IsVisible = true;
                    lblEmail.Text = Globals.InterfaceLangModel.Horoscope.P1.EmailRequired;
                }
            }
            else if (id == "Password")
            {
                if (!string.IsNullOrEmpty(e.NewTextValue))
                    lblPassword.IsVisible = false;
                else
                {
                    lblPassword.IsVisible = true;
                    lblPassword.Text = Globals.InterfaceLangModel.Horoscope.P1.PasswordRequired;
                }
            }
        }
        
        /// <summary>
        /// The submit-time check. Unlike Validate, it also flags a field that was never edited,
        /// whose text may be null. It returns false and shows the matching message for empty or
        /// badly formatted input.
        /// </summary>
        bool IsValidEmail(string emailId)
        {
            if (string.IsNullOrEmpty(emailId))
            {
                lblEmail.IsVisible = true;
                lblEmail.Text = Globals.InterfaceLangModel.Horoscope.P1.EmailRequired;
                return false;
            }
            else if (!Globals.IsValidEmail(emailId))
            {
                lblEmail.Text = Globals.InterfaceLangModel.Horoscope.P1.EmailValid;
                lblEmail.IsVisible = true;
                return false;
            }
            else
                return true;
        }
        #endregion
    }
}
