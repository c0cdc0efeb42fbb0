/*
 * Backs a page that lists saved people and lets the user search, add, edit, view and delete them,
 * showing either a login panel or a sync panel depending on whether a login is active. The
 * constructor fills the interface strings from the global language model, reads the stored entries
 * into _userEntries and starts LoadData without awaiting it. LoadData either numbers the entries
 * and publishes them as UserDetails or, when there are none, opens the details page. Search, sync
 * and delete all rebuild UserDetails from _userEntries, so that list is the source the displayed
 * collection is derived from. Viewing a horoscope first validates the chosen entry's time zone,
 * coordinates, birth date and birth time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Windows.Input;
using AsyncAwaitBestPractices;
using GemstoneExplorer.Models;
using static GemstoneExplorer.Models.UserDataModel;
using GemstoneExplorer.Views.Other_Views;
using GemstoneExplorer.Views.Pages;
using GemstoneExplorer.Views.PopUps;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Globals = GemstoneExplorer.Classes.Globals;

namespace GemstoneExplorer.ViewModel.Pages_ViewModel
{
    public class SelectUserViewModel : BaseViewModel
    {
        #region Private Variable
        private string _navHead;
        private string _subHead;
        private string _textSearchBox;
        private string _nameHeading;
        private string _dateHeading;
        private string _actionHeading;
        private bool _loginGridVisible;
        private bool _syncGridVisible;
        private string _loginHead;
        private string _syncHead;
        private string _loginSubHead;
        private Command<UserData> _viewUserHoroscopeCommand;
        private Command<UserData> _editUserHoroscopeCommand;
        private Command<UserData> _deleteUserHoroscopeCommand;
        public ObservableCollection<UserData> _userDetails;
        #endregion

        #region Constructor
        /// <summary>
        /// Navigation must be assigned before LoadData runs, because the empty-list branch pushes a
        /// page through it. LoadData is started without awaiting, so the constructor returns at
        /// once and the caller never sees failures from that call.
        /// </summary>
        public SelectUserViewModel(INavigation navigation)
        {
            _navHead = String.Empty;
            _subHead = String.Empty;
            _textSearchBox = String.Empty;
            _nameHeading = String.Empty;
            _dateHeading = String.Empty;
            _actionHeading = String.Empty;
            _loginHead = string.Empty;
            _syncHead = string.Empty;
            _loginSubHead = string.Empty;
            Navigation = navigation;
            LoadInterface();

            _userEntries = UserDataModel.GetUserDataInfo();
            LoadData().SafeFireAndForget();
        }

        #endregion

        /// <summary>
        /// Full list of stored entries. UserDetails is always built from this list, either whole or
        /// filtered, so changes to the displayed rows have to go through it.
        /// </summary>
        public List<UserData> _userEntries { get; set; }

        #region Methods/Functions
        /// <summary>
        /// Picks one of two panels. When a login model exists and is active, the sync panel is
        /// shown; otherwise the login panel is shown. Both branches write LoginSubHead, so that
        /// single label serves whichever panel is visible. The search placeholder gets "..."
        /// appended to its text.
        /// </summary>
        public void LoadInterface()
        {
            NavHead = Classes.Globals.InterfaceLangModel.Horoscope.P1.GemstoneExplorer;
            SubHead = Classes.Globals.InterfaceLangModel.Horoscope.P1.ChoosePerson;
            TextSearchBox = Classes.Globals.InterfaceLangModel.Horoscope.P1.SearchUser + "...";
            NameHeading = Classes.Globals.InterfaceLangModel.Horoscope.P1.Name;
            DateHeading = Classes.Globals.InterfaceLangModel.Horoscope.P1.Date;
            ActionHeading = Classes.Globals.InterfaceLangModel.Horoscope.P1.Action;
            if (Classes.Globals.LoginModel != null && Classes.Globals.LoginModel.Active)
            {
                LoginGridVisible = false;
                SyncGridVisible = true;
                SyncHead = Classes.Globals.InterfaceLangModel.Horoscope.P1.Sync;
                LoginSubHead = Classes.Globals.InterfaceLangModel.Horoscope.P1.SyncDetails;
            }
            else
            {
                LoginGridVisible = true;
                SyncGridVisible = false;
                LoginHead = Classes.Globals.InterfaceLangModel.Horoscope.P1.Login;
                LoginSubHead = Classes.Globals.InterfaceLangModel.Horoscope.P1.PleaseLogin;
            }
        }
        /// <summary>
        /// Numbering is 1-based and follows list order, so three entries get Num 1, 2 and 3.
        /// Renumbering on every call keeps the numbers contiguous after a deletion: if entry 2 of 3
        /// is removed, the former third entry becomes 2. When the list is empty, UserDetails is
        /// left untouched and the add-person page opens instead.
        /// </summary>
        public async ValueTask LoadData()
        {
            if (_userEntries.Count > 0)
            {
                int count = 1;
                foreach (var dd in _userEntries)
                {
                    dd.Num = count;
                    count++;
                }

                // A new collection replaces the old one instead of being edited in place, so the
                // setter's change notification is what refreshes bound views.
                UserDetails = new ObservableCollection<UserData>(_userEntries);
            }
            else
            {
                await Navigation.PushAsync(new UserDetailsPage(), true);
            }
        }
        #endregion

        #region Variable
        public INavigation Navigation { get; set; }
        public string NavHead
        {
            get { return _navHead; }
            set { _navHead = value; OnPropertyChanged("NavHead"); }
        }
        public string SubHead
        {
            get { return _subHead; }
            set { _subHead = value; OnPropertyChanged("SubHead"); }
        }
        public string TextSearchBox
        {
            get { return _textSearchBox; }
            set { _textSearchBox = value; OnPropertyChanged("TextSearchBox"); }
        }
        public string NameHeading
        {
            get { return _nameHeading; }
            set { _nameHeading = value; OnPropertyChanged("NameHeading"); }
        }
        public string DateHeading
        {
            get { return _dateHeading; }
            set { _dateHeading = value; OnPropertyChanged("DateHeading"); }
        }
        public string ActionHeading
        {
            get { return _actionHeading; }
            set { _actionHeading = value; OnPropertyChanged("ActionHeading"); }
        }
        public bool LoginGridVisible
        {
            get { return _loginGridVisible; }
            set { _loginGridVisible = value; OnPropertyChanged("LoginGridVisible"); }
        }
        public bool SyncGridVisible
        {
            get { return _syncGridVisible; }
            set { _syncGridVisible = value; OnPropertyChanged("SyncGridVisible"); }
        }
        public string LoginHead
        {
            get { return _loginHead; }
            set { _loginHead = value; OnPropertyChanged("LoginHead"); }
        }
        public string SyncHead
        {
            get { return _syncHead; }
            set { _syncHead = value; OnPropertyChanged("SyncHead"); }
        }
        public string LoginSubHead
        {
            get { return _loginSubHead; }
            set { _loginSubHead = value; OnPropertyChanged("LoginSubHead"); }
        }
        /// <summary>
        /// Displayed list. LoadData and SearchCommand replace it as a whole, and the view, edit and
        /// delete commands look entries up in it by Id.
        /// </summary>
        public ObservableCollection<UserData> UserDetails
        {
            get => _userDetails;
            set
            {
                _userDetails = value;
                OnPropertyChanged("UserDetails");
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Every read of this property creates a new Command, and the page push is not awaited.
        /// </summary>
        public ICommand AddUserCommand => new Command(() =>
        {
            Navigation.PushAsync(new UserDetailsPage(), true);
        });

        /// <summary>
        /// Sync goes ahead when the device reports internet access, or when it has a WiFi profile
        /// even without reported access. Globals.SyncBirthDetails runs first, then AddBirthSync
        /// runs whatever that call returned. Only a true result causes the entries to be re-read
        /// from the model and the list rebuilt.
        /// </summary>
        public async Task SynchronizeUser()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet || Connectivity.ConnectionProfiles.Contains(ConnectionProfile.WiFi))
            {
                var result = await Globals.SyncBirthDetails();
                await AddBirthSync();
                if (result)
                {
                    _userEntries = UserDataModel.GetUserDataInfo();
                    await LoadData();
                }
            }
            else
            {
                Globals.TostMessage("There is no network, please try again");
            }
        }

        /// <summary>
        /// Reads the stored entries afresh instead of using _userEntries. Each record is awaited in
        /// turn, so the records are passed to Globals.AddBirthRecord one after another in stored
        /// order.
        /// </summary>
        public async Task AddBirthSync()
        {
            var birthDetails = UserDataModel.GetUserDataInfo();
            foreach (var item in birthDetails)
            {
                await Globals.AddBirthRecord(item);
            }
        }

        /// <summary>
        /// Case-insensitive prefix match on Name across the whole of _userEntries. For example, the
        /// query "an" matches "Anna" but not "Joanna", and an empty query matches everyone, which
        /// restores the full list. Filtered rows keep the Num values from the last LoadData.
        /// </summary>
        public ICommand SearchCommand => new Command<string>((query) =>
        {
            var result = _userEntries.Where(s => s.Name.ToLower().StartsWith(query.ToLower())).ToList();
            UserDetails = new ObservableCollection<UserData>(result);
        });

        public ICommand OpenLoginPageCommand => new Command(() =>
        {
            Navigation.PushAsync(new Login(), true);
        });

        /// <summary>
        /// The async lambda runs as a fire-and-forget handler, so the command returns before
        /// syncing finishes.
        /// </summary>
        public ICommand SyncUserCommand => new Command(async () =>
        {
            await SynchronizeUser();
        });

        /// <summary>
        /// Created on first read and cached in the field, so later reads return the same instance.
        /// </summary>
        public Command<UserData> ViewUserHoroscopeCommand
        {
            get
            {
                return _viewUserHoroscopeCommand ?? (_viewUserHoroscopeCommand = new Command<UserData>(async (item) =>
                {
                    if (item != null)
                    {
                        // The entry is looked up again by Id in the displayed list and stored in
                        // Globals.CurrentUserInfo before any validation, so it stays set even when
                        // a check below fails.
                        Globals.CurrentUserInfo = UserDetails.FirstOrDefault(u => u.Id == item.Id);
                        var TimeZone = Globals.CurrentUserInfo.Timezone;
                        var Lat = Globals.CurrentUserInfo.Latitude;
                        var Long = Globals.CurrentUserInfo.Longitude;

                        // Each of these strings is rejected if it is empty, a lone "-", starts or
                        // ends with ".", or contains "-.". For example, "5." and "-.5" fail while
                        // "5.5" passes. The checks run in the order time zone, latitude, longitude
                        // and stop at the first failure, each with its own alert.
                        if (string.IsNullOrEmpty(TimeZone) || TimeZone == "-" || TimeZone.StartsWith(".") || TimeZone.EndsWith(".") || TimeZone.Contains("-."))
                        {
                            await PopupNavigation.Instance.PushAsync(new AlertPopUp("Alert", "Please enter the Time Zone again."));
                            return;
                        }
                        else if (string.IsNullOrEmpty(Lat) || Lat == "-" || Lat.StartsWith(".") || Lat.EndsWith(".") || Lat.Contains("-."))
                        {
                            await PopupNavigation.Instance.PushAsync(new AlertPopUp("Alert", "Please enter the Latitude again."));
                            return;
                        }
                        else if (string.IsNullOrEmpty(Long) || Long == "-" || Long.StartsWith(".") || Long.EndsWith(".") || Long.Contains("-."))
                        {
                            await PopupNavigation.Instance.PushAsync(new AlertPopUp("Alert", "Please enter the Longitude again."));
                            return;
                        }
                        // The date of birth is accepted in either of two formats, such as
                        // "1990-04-23" or "3 Apr 1990". A null provider means the current culture
                        // is used, so month names must follow it.
                        var dt1 = DateTime.TryParseExact(Globals.CurrentUserInfo.Dob, "yyyy-MM-dd", null, System.Globalization.DateTimeStyles.None, out var date1);
                        var dt2 = DateTime.TryParseExact(Globals.CurrentUserInfo.Dob, "d MMM yyyy", null, System.Globalization.DateTimeStyles.None, out var date2);
                        if (dt1 || dt2)
                        {
                            // The birth time must be in 12-hour form with a designator, such as
                            // "7:05 PM". The parsed date and time values are thrown away, because
                            // these calls only validate.
                            var tm = DateTime.TryParseExact(Globals.CurrentUserInfo.BirthTime, "h:mm tt", null, System.Globalization.DateTimeStyles.None, out var time);
                            if (tm)
                            {
                                // The time zone must also parse as a number under en-US rules, so
                                // "5.5" passes but "5,5" fails; the earlier string checks alone do
                                // not guarantee this.
                                var isTimeZone = double.TryParse(TimeZone, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CreateSpecificCulture("en-US"), out var tmzone);
                                if (isTimeZone)
                                {
                                    // Globals.LoadAd runs only when every check has passed, just
                                    // before navigating.
                                    Globals.LoadAd();
                                    await Navigation.PushAsync(new UserHoroscope(), true);
                                }
                                else
                                {
                                    await PopupNavigation.Instance.PushAsync(new AlertPopUp("Alert", "Something went wrong, please enter the timezone again"));
                                }                                
                            }
                            else
                            {
                                await PopupNavigation.Instance.PushAsync(new AlertPopUp("Alert", "Sorry! Something went wrong, please enter the birth time again."));
                            }
                        }
                        else
                        {
                            await PopupNavigation.Instance.PushAsync(new AlertPopUp("Alert", "Please enter the Date of Birth again."));
                        }
                    }
                }));
            }
        }

        /// <summary>
        /// Navigates only if the item's Id is still in the displayed list, and the page receives
        /// that list entry rather than the item that was passed in.
        /// </summary>
        public Command<UserData> EditUserHoroscopeCommand
        {
            get
            {
                return _editUserHoroscopeCommand ?? (_editUserHoroscopeCommand = new Command<UserData>((item) =>
                {
                    if (item != null)
                    {
                        UserData UserInfo = UserDetails.FirstOrDefault(u => u.Id == item.Id);
                        if (UserInfo != null)
                        {
                            Navigation.PushAsync(new UserDetailsPage(UserInfo), true);
                        }
                    }
                }));
            }
        }

        /// <summary>
        /// A new popup is created for each delete, and its OnClick passes the Id back to
        /// DeleteUserPopUp_OnClick.
        /// </summary>
        public Command<UserData> DeleteUserHoroscopeCommand
        {
            get
            {
                return _deleteUserHoroscopeCommand ?? (_deleteUserHoroscopeCommand = new Command<UserData>((item) =>
                {
                    if (item != null)
                    {
                        var page = new DeleteUserPopUp(item.Id);
                        page.OnClick += DeleteUserPopUp_OnClick;
                        PopupNavigation.Instance.PushAsync(page);
                    }
                }));
            }
        }

        /// <summary>
        /// Deletes only when the model reports a count above zero for the Id. The entry is taken
        /// from UserDetails before LoadData rebuilds that list, because its Name is still needed
        /// afterwards for Globals.DeleteBirthRecord. It is removed from _userEntries before
        /// LoadData so that the numbering closes the gap.
        /// </summary>
        public async void DeleteUserPopUp_OnClick(int id)
        {
            var result = UserDataModel.GetUserCount(id);
            if (result > 0)
            {
                UserDataModel.DeleteUserInfo(Convert.ToInt32(id));
                var currentUser = UserDetails.FirstOrDefault(u => u.Id == Convert.ToInt32(id));
                _userEntries.Remove(currentUser);
                await LoadData();
                await Globals.DeleteBirthRecord(currentUser.Name);
            }
        }
        #endregion
    }
}
