/*
 * Runs a localized birth-details form that gathers a person's name, gender, birth date and time,
 * place, coordinates and time zone into one shared UserData object. Text-change handlers copy
 * entries into that object as the user types, the date and time pickers write formatted text into
 * their display fields, and the direction frames toggle N/S and E/W. On submit, IsValidate checks
 * the fields in a fixed order; then the record is updated if a stored user has the same name
 * ignoring case, or inserted otherwise, and the app navigates modally onward. Focusing the
 * birth-place entry snapshots the form and raises OnFocus; the second constructor pre-fills the
 * form from an existing record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GemstoneExplorer.Classes;
using GemstoneExplorer.Models;
using GemstoneExplorer.Views.Forms;
using GemstoneExplorer.Views.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GemstoneExplorer.Views.Other_Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserDetailsView : ContentView
    {
        /// <summary>
        /// Single record that every handler reads and writes; submit saves this same instance, and
        /// OnFocus hands it out by reference.
        /// </summary>
        UserDataModel.UserData _userData = new UserDataModel.UserData();

        public delegate void SelectCityHandler(UserDataModel.UserData userData);
        /// <summary>
        /// Raised from txtBirthPlace_Focused with the current form snapshot; with no subscriber
        /// nothing happens.
        /// </summary>
        public event SelectCityHandler OnFocus;
        
        /// <summary>
        /// Set only by the record-taking constructor, and gates LoadPageData so a blank form is
        /// never overwritten.
        /// </summary>
        bool _isUserData = false;
        List<AstroCityModel.AstroCity> _cityList = new List<AstroCityModel.AstroCity>();
        List<AstroCountryModel.AstroCountry> _countryList = new List<AstroCountryModel.AstroCountry>();

        public UserDetailsView()
        {
            InitializeComponent();
            LoadInterface();
        }

        /// <summary>
        /// Chaining to this() runs InitializeComponent and LoadInterface first, so the stored
        /// values written by LoadPageData replace the localized placeholder text rather than being
        /// replaced by it.
        /// </summary>
        public UserDetailsView(UserDataModel.UserData userData) : this()
        {
            _isUserData = true;
            _userData = userData;
            LoadPageData();
        }

        /// <summary>
        /// txtDate and txtTime receive their hint through Text, not Placeholder, so until a picker
        /// writes a value they hold the localized hint string, which IsValidate then tests as the
        /// date or time.
        /// </summary>
        public void LoadInterface()
        {
            lblBirthDetails.Text = Globals.InterfaceLangModel.Horoscope.P1.EnterYourBirthDetails;
            lblUserDetails.Text = Globals.InterfaceLangModel.Horoscope.P1.PersonDetails;
            lblName.Text = Globals.InterfaceLangModel.Horoscope.P1.Name;
            txtName.Placeholder = Globals.InterfaceLangModel.Horoscope.P1.NamePlaceholer;
            lblGender.Text = Globals.InterfaceLangModel.Horoscope.P1.Gender;
            radioBtnMale.Text = Globals.InterfaceLangModel.Horoscope.P1.Male;
            radioBtnFemale.Text = Globals.InterfaceLangModel.Horoscope.P1.Female;
            lblBirthTimeDetails.Text = Globals.InterfaceLangModel.Horoscope.P1.BirthDetails;
            txtBirthPlace.Placeholder = Globals.InterfaceLangModel.Horoscope.P1.SelectBirthPlace;
            lblDate.Text = Globals.InterfaceLangModel.Horoscope.P1.Date;
            txtDate.Text = Globals.InterfaceLangModel.Horoscope.P1.DatePlaceholer;
            lblTime.Text = Globals.InterfaceLangModel.Horoscope.P1.BirthTime;
            txtTime.Text = Globals.InterfaceLangModel.Horoscope.P1.TimePlaceholer;
            lblBirthPlace.Text = Globals.InterfaceLangModel.Horoscope.P1.BirthPlace;            

            lblCountry.Text = Globals.InterfaceLangModel.Horoscope.P1.Country;
            txtCountry.Placeholder = Globals.InterfaceLangModel.Horoscope.P1.Country;

            lblCity.Text = Globals.InterfaceLangModel.Horoscope.P1.Place;
            txtCity.Placeholder = Globals.InterfaceLangModel.Horoscope.P1.Place;

            lblLong.Text = Globals.InterfaceLangModel.Horoscope.P1.Long;
            txtLong.Placeholder = Globals.InterfaceLangModel.Horoscope.P1.LongPlaceholer;
            lblLat.Text = Globals.InterfaceLangModel.Horoscope.P1.Lati;
            txtLat.Placeholder = Globals.InterfaceLangModel.Horoscope.P1.LatPlaceholer;
            lblTimeZone.Text = Globals.InterfaceLangModel.Horoscope.P1.TimeZone;
            txtTimeZone.Placeholder = Globals.InterfaceLangModel.Horoscope.P1.TimeZonePlaceholer;
            // Country and city reuse one localized string for both label and placeholder; only the
            // submit caption is upper-cased.
            btnSubmit.Text = Globals.InterfaceLangModel.Horoscope.P1.Submit.ToUpper();

            // Validation messages are filled here but stay hidden until IsValidate or Validate
            // shows them.
            lblNameValidate.Text = Globals.InterfaceLangModel.Horoscope.P1.NameValidateMsg;
            lblDateValidate.Text = Globals.InterfaceLangModel.Horoscope.P1.BirthDateValidateMsg;
            lblTimeValidate.Text = Globals.InterfaceLangModel.Horoscope.P1.TimeValidateMsg;
            lblBirthPlaceValidate.Text = Globals.InterfaceLangModel.Horoscope.P1.BirthPlaceValidateMsg;
            lblCountryValidate.Text = Globals.InterfaceLangModel.Horoscope.P1.BirthCountryValidateMsg;
            lblCityValidate.Text = Globals.InterfaceLangModel.Horoscope.P1.BirthCityValidateMsg;
            lblLongValidate.Text = Globals.InterfaceLangModel.Horoscope.P1.LongValidateMsg;
            lblLatValidate.Text = Globals.InterfaceLangModel.Horoscope.P1.LatValidateMsg;
            lblTimeZoneValidate.Text = Globals.InterfaceLangModel.Horoscope.P1.TimeZoneValidateMsg;
        }

        /// <summary>
        /// Tapping the date field opens the hidden DatePicker; the field itself only displays the
        /// chosen value.
        /// </summary>
        private void txtDate_Tapped(object sender, EventArgs e)
        {
            DatePicker.Focus();
        }

        private void DatePicker_Unfocused(object sender, FocusEventArgs e)
        {
            DatePicker.Unfocus();
            // Writes yyyy-MM-dd, the exact format IsValidate parses, e.g. 7 March 1990 becomes
            // "1990-03-07"; the colour change marks the text as a real value instead of the hint.
            txtDate.Text = DatePicker.Date.ToString("yyyy-MM-dd");
            txtDate.TextColor = Color.FromHex("#491c36");
        }

        private void TimePicker_Unfocused(object sender, FocusEventArgs e)
        {
            // BirthPicker.Time is a TimeSpan; its "hh:mm:ss" text is parsed as a time of today and
            // reformatted, so 14:05 becomes "2:05 PM", matching the "h:mm tt" pattern IsValidate
            // expects.
            txtTime.Text = Convert.ToDateTime(BirthPicker.Time.ToString()).ToString("h:mm tt").ToUpper();
            txtTime.TextColor = Color.FromHex("#491c36");
        }

        private void txtTime_Tapped(object sender, EventArgs e)
        {
            BirthPicker.Focus();
        }

        /// <summary>
        /// IsValidate returns true for an invalid form, so the save path runs only when every check
        /// passed.
        /// </summary>
        async void btnSubmit_Clicked(object sender, EventArgs e)
        {
            if (!IsValidate())
            {
                // Looks up an existing record by name ignoring letter case, so a name typed in
                // different casing updates that record instead of adding a second one.
                var user = UserDataModel.GetUserDataInfo().FirstOrDefault(u => u.Name.ToLower() == _userData.Name.ToLower());

                if (user != null)
                {
                    // Copying the stored Id makes the update target the matched record.
                    _userData.Id = user.Id;

                    if (radioBtnMale.IsChecked)
                        _userData.Gender = true;
                    else
                        _userData.Gender = false;

                    _userData.LongDir = LongDir.Text;
                    _userData.LatDir = LatDir.Text;
                    // Dob is set again from the field here; on the insert path it was already set
                    // by IsValidate.
                    _userData.Dob = txtDate.Text;

                    UserDataModel.UpdatetUserDataInfo(_userData);

                    await Application.Current.MainPage.Navigation.PushModalAsync(new SideBar());
                }
                else
                {
                    if (radioBtnMale.IsChecked)
                        _userData.Gender = true;
                    else
                        _userData.Gender = false;

                    _userData.LongDir = LongDir.Text;
                    _userData.LatDir = LatDir.Text;

                    UserDataModel.InsertUserDataInfo(_userData);
                    // Only the insert path sets Globals.CurrentUserInfo before opening the
                    // horoscope page inside a new NavigationPage.
                    Globals.CurrentUserInfo = _userData;

                    await Application.Current.MainPage.Navigation.PushModalAsync(new NavigationPage(new UserHoroscope()));
                }
            }
        }

        /// <summary>
        /// Checks whether the form is valid or not.
        /// </summary>
        /// <returns>
        /// true if invalid and false if valid 
        /// </returns>
        private bool IsValidate()
        {            
            // Checks run in a fixed order and stop at the first failure, which shows that field's
            // message and focuses it; passing date and time checks also store those values into
            // _userData.
            string name = txtName.Text;
            string birthDate = txtDate.Text;
            string birthTime = txtTime.Text;
            string birthPlace = txtBirthPlace.Text;
            string country = txtCountry.Text;
            string city = txtCity.Text;
            string longitude = txtLong.Text;
            string latitude = txtLat.Text;
            string timezone = txtTimeZone.Text;

            if (string.IsNullOrEmpty(name))
            {
                lblNameValidate.IsVisible = true;
                txtName.Focus();                
                return true;
            }

            if (string.IsNullOrEmpty(birthDate))
            {
                lblDateValidate.IsVisible = true;
                txtDate.Focus();
                return true;
            }
            else
            {
                // A null format provider means the current culture, which also decides the AM/PM
                // designators accepted for the time check below.
                if (DateTime.TryParseExact(birthDate, "yyyy-MM-dd", null, System.Globalization.DateTimeStyles.None, out var result))
                    _userData.Dob = txtDate.Text;
                else
                {
                    lblDateValidate.IsVisible = true;
                    txtDate.Focus();
                    return true;
                }
            }             

            if (string.IsNullOrEmpty(birthTime))
            {
                lblTimeValidate.IsVisible = true;
                txtTime.Focus();
                return true;
            }
            else
            {
                if (DateTime.TryParseExact(birthTime, "h:mm tt", null, System.Globalization.DateTimeStyles.None, out var result))
                    _userData.BirthTime = txtTime.Text;
                else
                {
                    lblTimeValidate.IsVisible = true;
                    txtTime.Focus();
                    return true;
                }
            } 

            if (string.IsNullOrEmpty(birthPlace))
            {
                lblBirthPlaceValidate.IsVisible = true;
                txtBirthPlace.Focus();
                return true;
            }

            if (string.IsNullOrEmpty(country))
            {
                lblCountryValidate.IsVisible = true;
                txtCountry.Focus();
                return true;
            }

            if (string.IsNullOrEmpty(city))
            {
                lblCityValidate.IsVisible = true;
                txtCity.Focus();
                return true;
            }

            // Only the shape is checked, not that the text is a number: "-73.9" passes, while "",
            // "-", ".5", "12." and "-.5" are rejected; latitude and time zone use the same rules.
            if (string.IsNullOrEmpty(longitude) || longitude == "-" || longitude.StartsWith(".") || longitude.EndsWith(".") || longitude.Contains("-."))
            {
                lblLongValidate.IsVisible = true;
                txtLong.Focus();
                return true;
            }

            if (string.IsNullOrEmpty(latitude) || latitude == "-" || latitude.StartsWith(".") || latitude.EndsWith(".") || latitude.Contains("-."))
            {
                lblLatValidate.IsVisible = true;
                txtLat.Focus();
                return true;
            }

            if (string.IsNullOrEmpty(timezone) || timezone == "-" || timezone.StartsWith(".") || timezone.EndsWith(".") || timezone.Contains("-."))
            {
                lblTimeZoneValidate.IsVisible = true;
                txtTimeZone.Focus();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Binds each fied/text input with corresponding jsone object while user typing its value
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Validate(object sender, TextChangedEventArgs e)
        {
            // The Entry's ClassId, set in the markup, picks which field of _userData receives the
            // new text.
            Entry clickedPageElement = (Entry)sender;

            switch (clickedPageElement.ClassId)
            {
                case "Name":
                    // A non-empty value is stored and hides the message; an emptied entry only
                    // shows the message, so _userData keeps the last non-empty value.
                    if (!string.IsNullOrEmpty(e.NewTextValue))
                    {
                        _userData.Name = e.NewTextValue;
                        lblNameValidate.IsVisible = false;
                    }
                    else
                        lblNameValidate.IsVisible = true;
                    break;
                case "Date":
                    if (!string.IsNullOrEmpty(e.NewTextValue))
                    {
                        _userData.Dob = e.NewTextValue;
                        lblDateValidate.IsVisible = false;
                    }
                    else
                        lblDateValidate.IsVisible = true;
                    break;
                case "Time":
                    if (!string.IsNullOrEmpty(e.NewTextValue))
                    {
                        _userData.BirthTime = e.NewTextValue;
                        lblTimeValidate.IsVisible = false;
                    }
                    else
                        lblTimeValidate.IsVisible = true;
                    break;
                case "BirthPlace":
                    // Birth place text is never stored here; LoadPageData builds it from city and
                    // country.
                    if (!string.IsNullOrEmpty(e.NewTextValue))
                        lblBirthPlaceValidate.IsVisible = false;
                    else
                        lblBirthPlaceValidate.IsVisible = true;
                    break;
                case "Country":
                    if (!string.IsNullOrEmpty(e.NewTextValue))
                    {
                        _userData.Country = e.NewTextValue;
                        lblCountryValidate.IsVisible = false;
                    }
                    else
                        lblCountryValidate.IsVisible = true;
                    break;
                case "City":
                    if (!string.IsNullOrEmpty(e.NewTextValue))
                    {
                        _userData.City = e.NewTextValue;
                        lblCityValidate.IsVisible = false;
                    }
                    else
                        lblCityValidate.IsVisible = true;
                    break;
                case "Long":
                    if (!string.IsNullOrEmpty(e.NewTextValue))
                    {
                        _userData.Longitude = e.NewTextValue;
                        lblLongValidate.IsVisible = false;
                    }
                    else
                        lblLongValidate.IsVisible = true;
                    break;
                case "Lat":
                    if (!string.IsNullOrEmpty(e.NewTextValue))
                    {
                        _userData.Latitude = e.NewTextValue;
                        lblLatValidate.IsVisible = false;
                    }
                    else
                        lblLatValidate.IsVisible = true;
                    break;
                case "TimeZone":
                    if (!string.IsNullOrEmpty(e.NewTextValue))
                    {
                        _userData.Timezone = e.NewTextValue;
                        lblTimeZoneValidate.IsVisible = false;
                    }
                    else
                        lblTimeZoneValidate.IsVisible = true;
                    break;
            }
        }

        private void LatDir_Tapped(object sender, EventArgs e)
        {
            // The frame's ClassId holds the current direction: "N" switches to "S", and any other
            // value, including an unset one, switches to "N".
            Frame clickedPageElement = (Frame)sender;

            // The current state is read from the tapped frame but written to FrameLatDir, which
            // agree when this handler belongs to that frame.
            switch (clickedPageElement.ClassId)
            {
                case "N":
                    FrameLatDir.ClassId = "S";
                    LatDir.Text = "S";
                    break;
                default:
                    FrameLatDir.ClassId = "N";
                    LatDir.Text = "N";
                    break;
            }
        }

        private void LongDir_Tapped(object sender, EventArgs e)
        {
            Frame clickedPageElement = (Frame)sender;

            // Same toggle for longitude: "E" switches to "W", anything else to "E".
            switch (clickedPageElement.ClassId)
            {
                case "E":
                    FrameLongDir.ClassId = "W";
                    LongDir.Text = "W";
                    break;
                default:
                    FrameLongDir.ClassId = "E";
                    LongDir.Text = "E";
                    break;
            }
        }

        private async void txtBirthPlace_Focused(object sender, FocusEventArgs e)
        {
            // The snapshot and the OnFocus call run on a thread-pool thread through Task.Run, so
            // subscribers are invoked on that thread.
            await System.Threading.Tasks.Task.Run(() => 
            {
                // Every field is re-read from the controls, so values the Validate handler
                // skipped, such as emptied entries, are replaced by the current text.
                _userData.Name = txtName.Text;

                if (radioBtnMale.IsChecked)
                    _userData.Gender = true;
                else
                    _userData.Gender = false;

                _userData.Dob = txtDate.Text;
                _userData.BirthTime = txtTime.Text;
                _userData.Country = txtCountry.Text;
                _userData.City = txtCity.Text;
                _userData.Longitude = txtLong.Text;
                _userData.LongDir = LongDir.Text;
                _userData.Latitude = txtLat.Text;
                _userData.LatDir = LatDir.Text;
                _userData.Timezone = txtTimeZone.Text;
                // The snapshot is marked inactive before it is handed to listeners.
                _userData.Active = false;

                // Passes the shared _userData instance itself, so a listener that edits it changes
                // what submit later saves.
                if (OnFocus != null)
                    OnFocus(_userData);                
            });
        }

        public void LoadPageData()
        {
            if (_isUserData)
            {
                txtName.Text = _userData.Name;
                // The colour is set with the value because these fields otherwise show the hint
                // text in the default colour.
                txtDate.TextColor = Color.FromHex("#491c36");
                txtDate.Text = _userData.Dob;
                txtTime.TextColor = Color.FromHex("#491c36");
                txtTime.Text = _userData.BirthTime;
                txtLong.Text = _userData.Longitude;
                txtTimeZone.Text = _userData.Timezone;
                // A blank stored direction keeps whatever direction and ClassId the frame already
                // has; a stored one also becomes the ClassId so the next tap toggles from it.
                if (!string.IsNullOrWhiteSpace(_userData.LongDir))
                {
                    LongDir.Text = _userData.LongDir;
                    FrameLongDir.ClassId = _userData.LongDir;
                }
                txtLat.Text = _userData.Latitude;
                if (!string.IsNullOrWhiteSpace(_userData.LatDir))
                {
                    LatDir.Text = _userData.LatDir;
                    FrameLatDir.ClassId = _userData.LatDir;
                }
                // Birth place is shown as "City,Country", e.g. "Pune,India", only when both parts
                // are non-blank.
                if (!string.IsNullOrWhiteSpace(_userData.City) && !string.IsNullOrWhiteSpace(_userData.Country))
                   txtBirthPlace.Text = _userData.City + "," + _userData.Country;
                txtCountry.Text = _userData.Country;
                txtCity.Text = _userData.City;

                // Any value other than true, including an unset one, selects the female button.
                if (_userData.Gender == true)
                    radioBtnMale.IsChecked = true;
                else
                    radioBtnFemale.IsChecked = true;
            }
        }
    }
}
