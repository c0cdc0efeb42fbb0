/*
 * Drives the login screen, which switches between a sign-in form and a sign-up form inside one
 * host ContentView. The constructor loads localized headings, creates LoginView and opens the
 * sign-in form. After that, the two cached commands call ShowSignIn or ShowSignUp. Each of these
 * sets the subheading, disables the tab of the form now shown and enables the other, swaps text
 * and background colors between the two tabs, and replaces LoginView.Content with a new form.
 * Every value lives in a property that raises PropertyChanged, so bound buttons and labels refresh
 * on each switch.
 */
using static GemstoneExplorer.Classes.Globals;
using GemstoneExplorer.Views.Screen;
using Xamarin.Forms;

namespace GemstoneExplorer.ViewModel.Pages_ViewModel
{
    public class LoginViewModel : BaseViewModel
    {
        public LoginViewModel()
        {

            NavHead = InterfaceLangModel.Horoscope.P1.GemstoneExplorer;
            SignInText = InterfaceLangModel.Horoscope.P1.SignIn;
            SignUpText = InterfaceLangModel.Horoscope.P1.SignUp;
            // LoginView must exist before ShowSignIn runs, because ShowSignIn assigns
            // LoginView.Content; calling it first would throw a NullReferenceException.
            LoginView = new ContentView();
            ShowSignIn();
        }

        Command _showSignInCommand;
        Command _showSignUpCommand;

        /// <summary>
        /// Enabled flags for the two tab buttons; after construction exactly one is true, the one
        /// for the form not on screen.
        /// </summary>
        bool _signInEnabled;
        bool _signUpEnabled;

        /// <summary>
        /// ShowSignIn and ShowSignUp always set all four colors together, so the active and
        /// inactive tabs trade the same two text and background values.
        /// </summary>
        Color _signInEnabledTextColor;
        Color _signUpEnabledTextColor;
        Color _signInEnabledBgColor;
        Color _signUpEnabledBgColor;
        private string _navHead = string.Empty;
        private string _subHead = string.Empty;
        private string _signInText = string.Empty;
        private string _signUpText = string.Empty;

        public string NavHead
        {
            get { return _navHead; }
            set { _navHead = value; OnPropertyChanged(nameof(NavHead)); }
        }

        public string SubHead
        {
            get { return _subHead; }
            set { _subHead = value; OnPropertyChanged(nameof(SubHead)); }
        }

        public string SignInText
        {
            get { return _signInText; }
            set { _signInText = value; OnPropertyChanged(nameof(SignInText)); }
        }

        public string SignUpText
        {
            get { return _signUpText; }
            set { _signUpText = value; OnPropertyChanged(nameof(SignUpText)); }
        }



        public bool SignInEnabled
        {
            get { return _signInEnabled; }
            set
            {
                _signInEnabled = value;
                OnPropertyChanged("SignInEnabled");
            }
        }
        public bool SignUpEnabled
        {
            get { return _signUpEnabled; }
            set
            {
                _signUpEnabled = value;
                OnPropertyChanged("SignUpEnabled");
            }
        }
        public Color SignInEnabledTextColor
        {
            get { return _signInEnabledTextColor; }
            set
            {
                _signInEnabledTextColor = value;
                OnPropertyChanged(nameof(SignInEnabledTextColor));
            }
        }

        public Color SignInEnabledBgColor
        {
            get { return _signInEnabledBgColor; }
            set
            {
                _signInEnabledBgColor = value;
                OnPropertyChanged(nameof(SignInEnabledBgColor));
            }
        }

        public Color SignUpEnabledTextColor
        {
            get { return _signUpEnabledTextColor; }
            set
            {
                _signUpEnabledTextColor = value;
                OnPropertyChanged(nameof(SignUpEnabledTextColor));
            }
        }

        public Color SignUpEnabledBgColor
        {
            get { return _signUpEnabledBgColor; }
            set
            {
                _signUpEnabledBgColor = value;
                OnPropertyChanged(nameof(SignUpEnabledBgColor));
            }
        }
        private ContentView _view;
        public ContentView LoginView
        {
            get { return _view; }
            set { _view = value; OnPropertyChanged(nameof(LoginView)); }
        }

        /// <summary>
        /// Disables the sign-in tab so it can't be tapped again while active. Each call creates a
        /// fresh SignIn view, so the previous form and its input are discarded.
        /// </summary>
        void ShowSignIn()
        {
            SubHead = InterfaceLangModel.Horoscope.P1.SignInPage;
            SignInEnabled = false;
            SignUpEnabled = true;

            SignInEnabledTextColor = Color.FromHex("3d3d3d");
            SignUpEnabledTextColor = Color.FromHex("ffffff");
            SignInEnabledBgColor = Color.FromHex("eef1f3");
            SignUpEnabledBgColor = Color.FromHex("006fff");

            LoginView.Content = new SignIn();
        }

        /// <summary>
        /// Mirrors ShowSignIn with every value swapped; keep the two in step when changing colors
        /// or adding state.
        /// </summary>
        void ShowSignUp()
        {
            SubHead = InterfaceLangModel.Horoscope.P1.SignUpPage;
            SignInEnabled = true;
            SignUpEnabled = false;

            SignInEnabledTextColor = Color.FromHex("ffffff");
            SignUpEnabledTextColor = Color.FromHex("3d3d3d");
            SignInEnabledBgColor = Color.FromHex("006fff");
            SignUpEnabledBgColor = Color.FromHex("eef1f3");

            LoginView.Content = new SignUp();
        }

        /// <summary>
        /// Created on first read and then cached, so every binding gets the same Command instance.
        /// </summary>
        public Command ShowSignInCommand
        {
            get => _showSignInCommand ?? (_showSignInCommand = new Command(() => ShowSignIn()));
        }

        public Command ShowSignUpCommand
        {
            get => _showSignUpCommand ?? (_showSignUpCommand = new Command(() => ShowSignUp()));
        }
    }

}
