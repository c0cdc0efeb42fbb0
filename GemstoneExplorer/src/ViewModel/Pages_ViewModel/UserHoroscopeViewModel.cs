/*
 * Turns the current user's stored birth data into a calculated chart kept in Globals.CalcObjects,
 * then builds two titled groups of tiles and opens a prediction page when a tile is tapped. The
 * constructor starts BindData without awaiting it. BindData first runs GetPersonDetails, which
 * parses date, time, timezone and coordinates into a Person. It then runs CalculateData, which
 * depends on that Person, and only after that fills the groups. Any exception in this chain, such
 * as an unparseable date, is shown as an alert popup. A tapped tile's id goes through
 * SelectHoroscopeCommand to Navigate, which maps ids 1 to 18 to prediction page kinds.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using AsyncAwaitBestPractices;
using GemstoneExplorer.Classes;
using static GemstoneExplorer.Classes.Globals;
using GemstoneExplorer.Models;
using static GemstoneExplorer.Models.HoroscopeModel;
using Horoscope = GemstoneExplorer.Models.HoroscopeModel.Horoscope;
using static GemstoneExplorer.Models.UserDataModel;
using GemstoneExplorer.Views.Pages;
using GemstoneExplorer.Views.PopUps;
using HoroCalc202x;
using RestSharp;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GemstoneExplorer.ViewModel.Pages_ViewModel
{
    public class UserHoroscopeViewModel : BaseViewModel
    {
        public INavigation Navigation { get; set; }

        public string Text;
        private const double INTERVAL = 2d;

        /// <summary>
        /// This field and the two below are written only by CalculateData in this class. They
        /// mirror the shared results in Globals.CalcObjects.
        /// </summary>
        private Person person = null;
        private CalcManager.CalculationMode calcMode = new CalcManager.CalculationMode();
        CalcManager.BasicAstroFactors baseAstro;

        private string _navHeading, _navSubheading, _userName;
        public string NavHeading
        {
            get => _navHeading;
            set
            {
                _navHeading = value;
                this.OnPropertyChanged("NavHeading");
            }
        }

        public string NavSubheading
        {
            get => _navSubheading;
            set
            {
                _navSubheading = value;
                OnPropertyChanged("NavSubheading");
            }
        }

        public string UserName
        {
            get => _userName;
            set
            {
                _userName = value;
                OnPropertyChanged("UserName");
            }
        }

        /// <summary>
        /// Replaced with an empty collection on each BindData run; the two groups are then appended
        /// to it on the main thread.
        /// </summary>
        private ObservableCollection<HoroscopeGroupModel> _horoscopeGroupModel;

        public ObservableCollection<HoroscopeGroupModel> HoroscopeGroupModel
        {
            get => _horoscopeGroupModel;
            set
            {
                _horoscopeGroupModel = value;
                OnPropertyChanged("HoroscopeGroupModel");
            }
        }


        Command<int?> _selectHoroscopeCommand;

        public Command<int?> SelectHoroscopeCommand
        {
            get
            {
                // The command is created on first read and cached, so every binding shares one
                // instance.
                return _selectHoroscopeCommand ?? (
                    _selectHoroscopeCommand = new Command<int?>(id =>
                    {

                        // A null parameter is ignored without logging. Any other id is turned into
                        // text for the string switch in Navigate.
                        if (id != null)
                        {
                            Logger.WriteLog(this, $"id : {id}");
                            Navigate(id.ToString());
                        }

                    })
                );
            }
        }

        public ThumbModel SelectedThumb;

        public UserHoroscopeViewModel(INavigation navigation)
        {
            NavHeading = string.Empty;
            NavSubheading = string.Empty;
            UserName = string.Empty;
            Navigation = navigation;
            NavHeading = InterfaceLangModel.Horoscope.P1.GemstoneExplorer;
            NavSubheading = InterfaceLangModel.Horoscope.P1.YourMantraHoroscope;
            UserName = CurrentUserInfo.Name;

            // The handler runs on whatever thread the failure surfaced on, so it marshals to the
            // main thread before pushing an AlertPopUp that shows the exception message.
            BindData().SafeFireAndForget(e => Device.BeginInvokeOnMainThread(() => PopupNavigation.Instance.PushAsync(new AlertPopUp("Alert", e.Message))));
        }
        /// <summary>
        /// The order is required: CalculateData reads Globals.CalcObjects.CurrPerson, which only
        /// GetPersonDetails sets. Group building waits until both steps have finished without
        /// throwing.
        /// </summary>
        public async Task BindData()
        {
            await GetPersonDetails(CurrentMantraModel);
            await LoadBirthDetails(CurrentMantraModel);

            await Task.Run(() =>
            {
                HoroscopeGroupModel = new ObservableCollection<HoroscopeGroupModel>();

                var chartAndCalc = new HoroscopeGroupModel();
                var PredictionMantra = new HoroscopeGroupModel();

                chartAndCalc.Heading = InterfaceLangModel.Horoscope.P1.ChartsAndCalculations;
                PredictionMantra.Heading = InterfaceLangModel.Horoscope.P1.Predictions;

                // Each group's list is filled on the worker thread, and the group is then queued
                // for the main thread. Charts are queued before predictions, so they appear first.
                HoroscopeModel.GetChartAndCalc().ForEach(item => chartAndCalc.HoroscopeList.Add(item));
                Device.BeginInvokeOnMainThread(() => HoroscopeGroupModel.Add(chartAndCalc));

                GetMantraPred().ForEach(item => PredictionMantra.HoroscopeList.Add(item));
                Device.BeginInvokeOnMainThread(() => HoroscopeGroupModel.Add(PredictionMantra));
            });
        }
        /// <summary>
        /// These hold the first active prediction of a pending pair across iterations of the loop
        /// in GetMantraPred, so they are shared instance state between calls.
        /// </summary>
        string a, b;
        int id;

        /// <summary>
        /// Pairs active predictions two per row in list order; count toggles between 1 (start a
        /// pair) and 2 (finish it). For example, active ids 3, 5 and 7 give rows (3,5) and (7). A
        /// lone last item is emitted as soon as it is seen, because it is the last active entry.
        /// </summary>
        public ObservableCollection<HoroscopeModel.Horoscope> GetMantraPred()
        {
            ObservableCollection<HoroscopeModel.Horoscope> pageList = new ObservableCollection<HoroscopeModel.Horoscope>();
            var arrList = new ObservableCollection<PredictionMahadashaModel>();
            var count = 1;

            foreach (var item in Globals.Predictions)
            {
                // Inactive entries are skipped without breaking a pending pair. For example,
                // active 1, inactive 2 and active 3 give the single row (1,3).
                if (item.Active)
                {
                    if (count == 1)
                    {
                        a = item.Title;
                        b = item.Background;
                        id = item.Id;

                        // Detects that this pending item is the last active entry, so it is added
                        // as a one-item row; without this check it would be dropped.
                        if (Globals.Predictions.LastOrDefault(x => x.Active)?.Id == item.Id)
                        {
                            arrList.Add(new PredictionMahadashaModel { Id1 = id, Title1 = a, Background1 = b });
                        }

                        count++;
                    }
                    else
                    {
                        arrList.Add(new PredictionMahadashaModel {
                            Id1 = id,
                            Id2 = item.Id,
                            Title1 = a,
                            Background1 = b,
                            Title2 = item.Title,
                            Background2 = item.Background
                        });

                        // Resets to start a new pair, so the next active item becomes a new first
                        // item.
                        count = 1;
                    }
                }
            }

            foreach (var item in arrList.ToList())
            {
                // A row whose second title is null or empty shows only its first frame. Both
                // columns always span one cell, so a lone tile keeps half the width.
                if (string.IsNullOrEmpty(item.Title2))
                {
                    pageList.Add(new Horoscope
                    {
                        FirstFrameId = item.Id1,
                        SecondFrameId = item.Id2,
                        FirstTitle = item.Title1,
                        SecondTitle = item.Title2,
                        FirstSource = item.Background1,
                        SecondSource = item.Background2,
                        FirstColumnNo = 0,
                        SecondColumnNo = 1,
                        FrameFrameVisible = true,
                        SecondFrameVisible = false,
                        FirstColumnSpanNo = 1,
                        SecondColumnSpanNo = 1
                    });


                }
                else
                {
                    pageList.Add(new Horoscope
                    {
                        FirstFrameId = item.Id1,
                        SecondFrameId = item.Id2,
                        FirstTitle = item.Title1,
                        SecondTitle = item.Title2,
                        FirstSource = item.Background1,
                        SecondSource = item.Background2,
                        FirstColumnNo = 0,
                        SecondColumnNo = 1,
                        FrameFrameVisible = true,
                        SecondFrameVisible = true,
                        FirstColumnSpanNo = 1,
                        SecondColumnSpanNo = 1
                    });

                }
            }

            return pageList;
        }

        /// <summary>
        /// Reads CurrentUserInfo on a worker thread and builds the Person stored in
        /// Globals.CalcObjects.CurrPerson. Each parse failure throws, which faults BindData and
        /// leads to the alert popup.
        /// </summary>
        private async Task GetPersonDetails(UserData userData)
        {
            await Task.Run(() =>
            {
                Person.PersonDetails usPersonalData = new Person.PersonDetails();
                usPersonalData.Country = CurrentUserInfo.Country;
                usPersonalData.Name = CurrentUserInfo.Name;
                usPersonalData.Place = CurrentUserInfo.City;

                
                Calculator202x.Calculator.Calculation.BirthDetailsStru birthDetails = new Calculator202x.Calculator.Calculation.BirthDetailsStru();

                // Both date attempts use en-US culture, so month abbreviations must be English:
                // "1990-07-15" and "15 Jul 1990" both give 15 July 1990. Any other form throws.
                DateTime parsedDate;

                //Parse the date in yyyy-MM-dd
                if (!DateTime.TryParseExact(CurrentUserInfo.Dob, "yyyy-MM-dd", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"), System.Globalization.DateTimeStyles.None, out parsedDate))
                {
                    //Parse the date in d MMM yyyy
                    if (!DateTime.TryParseExact(CurrentUserInfo.Dob, "d MMM yyyy", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"), System.Globalization.DateTimeStyles.None, out parsedDate))
                    {
                        throw new Exception("Invalid format of DOB");
                    }
                }
                birthDetails.Day = Convert.ToInt32(parsedDate.Day);

                double numberParsedValue;
                // Accepts a signed decimal offset such as "5.5" or "-4", giving GMTDiff 5.5 or -4.
                // A form like "+5:30" does not parse and throws.
                if (double.TryParse(CurrentUserInfo.Timezone, System.Globalization.NumberStyles.AllowLeadingWhite |
                                            System.Globalization.NumberStyles.AllowTrailingWhite |
                                            System.Globalization.NumberStyles.AllowLeadingSign |
                                            System.Globalization.NumberStyles.AllowDecimalPoint |
                                            System.Globalization.NumberStyles.AllowExponent, System.Globalization.CultureInfo.CreateSpecificCulture("en-US"), out numberParsedValue))
                {
                    birthDetails.GMTDiff = numberParsedValue;
                }
                else
                {
                    throw new Exception("Invalid format of timezone");
                }

                // The digits before the dot become degrees and the digits after it become minutes,
                // read as an integer: "28.36" gives 28 and 36, and "28" gives 28 and 0. Longitude
                // below follows the same rule.
                birthDetails.LatDeg = CurrentUserInfo.Latitude.Contains(".") ? Convert.ToInt32(((Object)CurrentUserInfo.Latitude.Split('.')[0]).ToString()) : Convert.ToInt32(((Object)CurrentUserInfo.Latitude).ToString());
                birthDetails.LatMT = CurrentUserInfo.Latitude.Contains(".") ? Convert.ToInt32(((Object)CurrentUserInfo.Latitude.Split('.')[1]).ToString()) : 0;
                // Only "N", in any case, gives North; every other value gives South. Longitude
                // likewise uses only "E" for East and treats everything else as West.
                birthDetails.LatNS = CurrentUserInfo.LatDir.ToUpper() == "N" ? Calculator202x.Calculator.LatitudeNorthSouth.North : Calculator202x.Calculator.LatitudeNorthSouth.South;
                birthDetails.LongDeg = CurrentUserInfo.Longitude.Contains(".") ? Convert.ToInt32(((Object)CurrentUserInfo.Longitude.Split('.')[0]).ToString()) : Convert.ToInt32(((Object)CurrentUserInfo.Longitude).ToString());
                birthDetails.LongMT = CurrentUserInfo.Longitude.Contains(".") ? Convert.ToInt32(((Object)CurrentUserInfo.Longitude.Split('.')[1]).ToString()) : 0;
                birthDetails.LongEW = CurrentUserInfo.LongDir.ToUpper() == "E" ? Calculator202x.Calculator.LongitudeEastWest.East : Calculator202x.Calculator.LongitudeEastWest.West;

                DateTime parsedTime;
                // The format "h:mm tt" has no seconds, so "7:05 PM" gives Hours 19, Minutes 5, and
                // Seconds is always 0.
                if (!DateTime.TryParseExact(CurrentUserInfo.BirthTime, "h:mm tt", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"), System.Globalization.DateTimeStyles.None, out parsedTime))
                {
                    throw new Exception("Invalid format of the birth time");
                }

                birthDetails.Hours = parsedTime.Hour;
                birthDetails.Minutes = parsedTime.Minute;
                birthDetails.Seconds = parsedTime.Second;

                birthDetails.Month = parsedDate.Month;
                birthDetails.Year = parsedDate.Year;
                // A true Gender flag maps to Male and false maps to Female.
                birthDetails.Gender = CurrentUserInfo.Gender ? Calculator202x.Calculator.Gender.Male : Calculator202x.Calculator.Gender.Female;

                // Publishing the Person here is what CalculateData depends on; it must complete
                // before LoadBirthDetails runs.
                Globals.CalcObjects.CurrPerson = new Person(usPersonalData, birthDetails);

                double tc = Convert.ToDouble(usPersonalData.TimeCorrection);
                Convert.ToInt32(tc - (int)tc);
            });
        }
        /// <summary>
        /// Moves the chart calculation off the calling thread; the userData argument is not read.
        /// </summary>
        public async Task LoadBirthDetails(UserData userData)
        {
            await Task.Run(() => CalculateData());
        }
        /// <summary>
        /// Builds each shared calculation object from the previous one: planetary positions from
        /// the birth data, basic factors from the positions, and the gemstone results from the
        /// factors plus the person. All are kept in Globals.CalcObjects for other pages.
        /// </summary>
        private void CalculateData()
        {

            CalcManager.AyanamshName ayan_name = CalcManager.AyanamshName.KpNewSystemCelestial;

            // Uses mean Rahu and Ketu with the KP new-system ayanamsha. Calculate must run before
            // BasicAstroFactors is built from this object.
            Globals.CalcObjects.CurrPlanets = new Calculator202x.Calculator.Calculation(Globals.CalcObjects.CurrPerson.BirthData, Calculator202x.Calculator.RahuMeanTrue.MeanRahuKetu, ayan_name);
            Globals.CalcObjects.CurrPlanets.Calculate();
            Globals.CalcObjects.BaseAst = new CalcManager.BasicAstroFactors(Globals.CalcObjects.CurrPlanets);

            Globals.CalcObjects.Gemstone = new Gemstone(Globals.CalcObjects.BaseAst, Globals.CalcObjects.CurrPerson, HoroCalc202x.CalcManager.CalculationMode.GemVersionI);

            baseAstro = Globals.CalcObjects.BaseAst;
            person = Globals.CalcObjects.CurrPerson;
            calcMode = HoroCalc202x.CalcManager.CalculationMode.GemVersionI;

        }

        private void Navigate(string id)
        {
            // Each id from "1" to "18" selects one prediction page kind and passes the same id as
            // the page number. Any other id matches no case, and nothing happens.
            switch (id)
            {
                case "1":
                    {
                        Navigate(Navigator.PredictionPages.BirthDetails, id, "");
                        break;
                    }
                case "2":
                    {
                        Navigate(Navigator.PredictionPages.AstrologyBasic, id, "");
                        break;
                    }
                case "3":
                    {
                        Navigate(Navigator.PredictionPages.LagnaKundali, id, "");
                        break;
                    }
                case "4":
                    {
                        Navigate(Navigator.PredictionPages.PlanetaryPositions, id, "");
                        break;
                    }
                case "5":
                    {
                        Navigate(Navigator.PredictionPages.AuspiciousGemstones, id, "");
                        break;
                    }
                case "6":
                    {
                        Navigate(Navigator.PredictionPages.EffectivenessOfGemstones, id, "");
                        break;
                    }
                case "7":
                    {
                        Navigate(Navigator.PredictionPages.GemstoneForLuck, id, "");
                        break;
                    }
                case "8":
                    {
                        Navigate(Navigator.PredictionPages.GemstoneForMentalPeace, id, "");
                        break;
                    }
                case "9":
                    {
                        Navigate(Navigator.PredictionPages.GemstoneForHealth, id, "");
                        break;
                    }
                case "10":
                    {
                        Navigate(Navigator.PredictionPages.GemstoneForFamilyWelfare, id, "");
                        break;
                    }
                case "11":
                    {
                        Navigate(Navigator.PredictionPages.GemstoneForIncome, id, "");
                        break;
                    }
                case "12":
                    {
                        Navigate(Navigator.PredictionPages.GemstoneForChildren, id, "");
                        break;
                    }
                case "13":
                    {
                        Navigate(Navigator.PredictionPages.GemsForLuck, id, "");
                        break;
                    }
                case "14":
                    {
                        Navigate(Navigator.PredictionPages.GemsForMentalPeace, id, "");
                        break;
                    }
                case "15":
                    {
                        Navigate(Navigator.PredictionPages.GemsForBody, id, "");
                        break;
                    }
                case "16":
                    {
                        Navigate(Navigator.PredictionPages.GemsForFamily, id, "");
                        break;
                    }
                case "17":
                    {
                        Navigate(Navigator.PredictionPages.GemsForIncome, id, "");
                        break;
                    }

                case "18":
                    {
                        Navigate(Navigator.PredictionPages.GemsForChild, id, "");
                        break;
                    }
            }
        }
        /// <summary>
        /// Method to navigate to a prediction page
        /// </summary>
        /// <param name="predictionPages"></param>
        private void Navigate(Navigator.PredictionPages predictionPages, string pageNum, string subheading)
        {
            // Logs the page number, then pushes a Predictions page with animation. The page number
            // text must be an integer, which the ids "1" to "18" from the switch always are.
            Logger.WriteLog(this, "pageNum : " + pageNum);
            Navigation.PushAsync(new Predictions(predictionPages, Convert.ToInt32(pageNum)), true);
        }
    }
}
