/*
 * Backs a city search that writes location data into a UserData supplied by the caller.
 * SearchCommand passes the typed text to GetSearchResults, which queries AstroCityModel, resolves
 * each country id to a name and returns the list for SearchCity. StackMainVisible shows or hides
 * the results area. Selecting a city runs GetData, which loads the full record by id, fills the
 * UserData and raises OnClick2 with it.
 */
using static GemstoneExplorer.Classes.Globals;
using GemstoneExplorer.Models;
using static GemstoneExplorer.Models.AstroCityModel;
using UserData = GemstoneExplorer.Models.UserDataModel.UserData;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Xamarin.Forms;

namespace GemstoneExplorer.ViewModel.Views_ViewModel
{
    public class SelectCityPageViewModel : BaseViewModel
    {
        public SelectCityPageViewModel(UserData userData)
        {
            _userData = userData;
            StackMainVisible = false;
            LoadInterface();
        }

        public void LoadInterface()
        {
            NavHead = InterfaceLangModel.Horoscope.P1.GemstoneExplorer;
            SubHead = InterfaceLangModel.Horoscope.P1.SelectCity;
            TextSearchBox = InterfaceLangModel.Horoscope.P1.SelectCityNav;
            LblCityHeading = InterfaceLangModel.Horoscope.P1.YourCityDetails;

        }

        private Command<AstroCity> _selectCityCommand;
        List<AstroCity> _cityList = new List<AstroCity>();
        /// <summary>
        /// The constructor overwrites this with the caller's object, and GetData fills that object.
        /// </summary>
        UserData _userData = new UserData();

        private string _textSearchBox = string.Empty;
        private string _lblCityHeading = string.Empty;
        private bool _stackMainVisible;
        private string _navHead = string.Empty;
        private string _subHead = string.Empty;

        public string TextSearchBox
        {
            get { return _textSearchBox; }
            set { _textSearchBox = value; OnPropertyChanged(nameof(TextSearchBox)); }
        }

        public string LblCityHeading
        {
            get { return _lblCityHeading; }
            set { _lblCityHeading = value; OnPropertyChanged(nameof(LblCityHeading)); }
        }

        public bool StackMainVisible
        {
            get { return _stackMainVisible; }
            set { _stackMainVisible = value; OnPropertyChanged(nameof(StackMainVisible)); }
        }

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

        ObservableCollection<AstroCity> _searchCity;

        public ObservableCollection<AstroCity> SearchCity
        {
            get { return _searchCity; }
            set { _searchCity = value; OnPropertyChanged(nameof(SearchCity)); }
        }

        /// <summary>
        /// Returns results only for three or more ASCII letters: "Del" searches, while "De" hides
        /// the results area and returns null. A space, digit or other character fails the regex, so
        /// "New York" returns null, as does blank input.
        /// </summary>
        public ObservableCollection<AstroCity> GetSearchResults(string query)
        {
            try
            {
                bool isLetter = !string.IsNullOrWhiteSpace(query) && Regex.IsMatch(query, @"^[A-Za-z]+$");

                if (isLetter)
                {

                    if (query.ToCharArray().Count() > 2)
                    {
                        StackMainVisible = true;
                        // The matches are kept in _cityList. Each CountryId is passed through
                        // Convert.ToInt32 before the country lookup.
                        _cityList = FindDirection(query);
                        var searchList = new ObservableCollection<AstroCity>();

                        foreach (var item in _cityList)
                        {

                            var countryName = AstroCountryModel.GetCountryName(Convert.ToInt32(item.CountryId));

                            if (!string.IsNullOrEmpty(countryName))
                            {
                                // The new item reuses CountryId to carry the country name for
                                // display. Cities whose country name is null or empty are left
                                // out.
                                searchList.Add(new AstroCity()
                                {
                                    Id = item.Id,
                                    Name = item.Name,
                                    CountryId = countryName
                                });
                            }
                        }
                        return searchList;
                    }

                    #region Validate on clear

                    // Reached only for one- or two-letter queries, which hide the results area.
                    if (query.ToCharArray().Count() < 3)
                    {
                        StackMainVisible = false;
                    }

                    #endregion
                }

                return null;
            }
            catch (Exception ex)
            {
                // The error is reported to App Center Crashes, and the search returns null instead
                // of throwing.
                Crashes.TrackError(ex);
                return null;
            }


        }

        /// <summary>
        /// Subscribers receive the filled UserData after a city is chosen.
        /// </summary>
        public delegate void UserDetailsPageHandler(UserData _userData);
        public event UserDetailsPageHandler OnClick2;

        /// <summary>
        /// index is the city Id. The country name is looked up again from the full record. If
        /// _userData is null, nothing is filled and no event is raised.
        /// </summary>
        public void GetData(int index)
        {
            var cityData = AstroCityModel.GetDirectionById(index);

            if (_userData != null)
            {
                _userData.Country = AstroCountryModel.GetCountryName(Convert.ToInt32(cityData.CountryId));
                _userData.City = cityData.Name;
                _userData.Latitude = cityData.Latitude;
                _userData.LatDir = cityData.LatDir;
                _userData.Longitude = cityData.Longitude;
                _userData.LongDir = cityData.LongDir;
                _userData.Timezone = cityData.GmtDiff;

                OnClick2?.Invoke(_userData);

            }
        }

        /// <summary>
        /// Null or empty text is skipped, so the previous SearchCity stays. Other text replaces it,
        /// possibly with null. A new Command is built on each read.
        /// </summary>
        public ICommand SearchCommand => new Command<string>((query) =>
        {
            if (!string.IsNullOrEmpty(query))
            {
                SearchCity = GetSearchResults(query);
            }
        });

        public Command<AstroCity> SelectCityCommand
        {
            get
            {
                return _selectCityCommand ?? (_selectCityCommand = new Command<AstroCity>((item) =>
                {
                    if (item != null)
                    {
                        // The string Id goes through Convert.ToInt32 before GetData fetches the
                        // record.
                        var index = Convert.ToInt32(item.Id);
                        GetData(index);
                    }
                }));
            }
        }
    }
}
