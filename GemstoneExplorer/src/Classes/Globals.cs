/*
 * App-wide static state and helpers: the database path and connection, the current language,
 * interface strings, login and person, and the chart objects of the person on show. Language
 * files, the database version and toasts and ads go through platform services from
 * DependencyService. The birth-record calls move persons between local storage, which keeps
 * positions as degree.minute text with N/S or E/W letters and date and time as separate texts, and
 * the web service, which uses signed decimal degrees and one date-time string. Every birth-record
 * call does nothing unless a login is set and active.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using GemstoneExplorer.API;
using GemstoneExplorer.Interfaces;
using GemstoneExplorer.Models;
using GemstoneExplorer.Views.Forms;
using HoroCalc202x;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using SQLite;
using Xamarin.Forms;
using static GemstoneExplorer.Models.AstroAPIModel;
using static GemstoneExplorer.Models.UserDataModel;

namespace GemstoneExplorer.Classes
{
    public static class Globals
    {
        /// <summary>The main database, shipped as an asset and copied to the app's folder on the first start.</summary>
        public const string DbName = "GemstoneExplorer.db";
        /// <summary>
        /// SpecialFolderOption.Create makes the folder if it does not exist yet.
        /// </summary>
        public static string PersonalPath => Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create);
        public static string DbAndroidPath => Path.Combine(PersonalPath, DbName);
        public static string InterfaceAndroidPath { get; set; }

        public static SQLiteConnection SQLiteConnection { get; set; }
        public static InterfaceLanguage InterfaceLangModel { get; set; }
        public static LoginModel.Login LoginModel { get; set; }
        public static Language CurrentLanguage { get; set; }
        public static UserData CurrentUserInfo { get; set; }
        public static UserData CurrentMantraModel { get; set; }
        public static IEnumerable<ThumbModel> Predictions { get; set; }
        /// <summary>
        /// Get-only, so one instance lasts for the app's life and only its members are replaced.
        /// </summary>
        public static CalculationObjects CalcObjects { get; } = new CalculationObjects();

        /// <summary>The chart of the person on show: birth data, planets, the factors read from them, and the gems.</summary>
        public class CalculationObjects
        {
            public Person CurrPerson { get; set; }
            public Calculator202x.Calculator.Calculation CurrPlanets { get; set; }
            public CalcManager.BasicAstroFactors BaseAst { get; set; }
            public Gemstone Gemstone { get; set; }
        }

        /// <summary>
        /// Null when the stored language code matches none of the shipped languages.
        /// </summary>
        public static string CurrentLangName =>
            LangManager.GetAllLanguageNames().FirstOrDefault(l => l.Code == SettingsModel.Get().SelectedLanguageCode)?.Name;

        /// <summary>Reads the interface strings of the stored language.</summary>
        public static void GetInterfaceLanguage()
        {
            // The file name is built from the stored code, so "en" reads Interface.en.json.
            var json = DependencyService.Get<LanguageInterface>().ReadFile($"Interface.{SettingsModel.Get().SelectedLanguageCode}.json");
            InterfaceLangModel = JsonConvert.DeserializeObject<InterfaceLanguage>(json);
        }

        /// <summary>Opens the language database of a language (the platform copies it from the assets).</summary>
        public static LanguageModel GetLanguage(this SQLiteConnection connection, string lang, out List<Language.Entry> itemTypes, out List<Language.Entry> parameterTypes,
            out List<Language.Entry> parameterSubTypes, out List<Language.Entry> shapes, out List<Language.Entry> clarities, out List<Language.Entry> colors,
            out List<Language.Entry> provenances, out List<Language.Entry> starts, out List<Language.Entry> cutGradeSymmetries, out List<Language.Entry> results,
            out List<Language.Entry> birthstones, out List<Language.Entry> labels, out List<Language.Entry> more, out List<Language.Entry> gemInformation)
        {
            DependencyService.Get<LanguageInterface>().GetInterfaceConnection(lang);
            itemTypes = new List<Language.Entry>(); parameterTypes = new List<Language.Entry>(); parameterSubTypes = new List<Language.Entry>();
            shapes = new List<Language.Entry>(); clarities = new List<Language.Entry>(); colors = new List<Language.Entry>();
            provenances = new List<Language.Entry>(); starts = new List<Language.Entry>(); cutGradeSymmetries = new List<Language.Entry>();
            results = new List<Language.Entry>(); birthstones = new List<Language.Entry>(); labels = new List<Language.Entry>();
            more = new List<Language.Entry>(); gemInformation = new List<Language.Entry>();
            return new LanguageModel();
        }

        public static int GetDatabaseVersion()
        {
            return DependencyService.Get<ISQLite>().GetVersion();
        }

        /// <summary>A database older than the versioned one is replaced by the shipped database.</summary>
        public static void UpgradeDB()
        {
            // The connection is closed before the file is deleted; GetConnection then opens the
            // database again at the same path.
            SQLiteConnection.Close();
            File.Delete(DbAndroidPath);
            DependencyService.Get<ISQLite>().GetConnection();
        }

        /// <summary>Closes the loading popup, if it is the one on top.</summary>
        public static void ClosePopup()
        {
            // Only a LoadScreen on top of the stack is popped, and PopAsync is not awaited, so the
            // method returns before the popup has gone.
            if (PopupNavigation.Instance.PopupStack.LastOrDefault() is LoadScreen)
                PopupNavigation.Instance.PopAsync();
        }

        public static bool IsValidEmail(string email)
        {
            return !string.IsNullOrWhiteSpace(email) && Regex.IsMatch(email.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }

        public static string GetPlanetNameInShort(CalcManager.PlanetEnu planet)
        {
            // The key is the planet's enum number as text, so a planet with value 2 is looked up
            // as "2" under PLNTABB.
            return Language.GetGen("PLNTABB", ((int)planet).ToString());
        }

        public static void TostMessage(string message)
        {
            DependencyService.Get<IAndroidMethods>().ShowToast(message);
        }

        public static void LoadAd()
        {
            DependencyService.Get<IAdInterstitial>().ShowAd();
        }

        /// <summary>
        /// A fixed culture keeps dates, AM/PM and decimal points the same whatever the device's
        /// locale is.
        /// </summary>
        static readonly CultureInfo EnUs = CultureInfo.CreateSpecificCulture("en-US");

        /// <summary>"deg.min" text and its N/S or E/W to signed decimal degrees.</summary>
        static double ToDegrees(string degreesMinutes, bool negative)
        {
            // Both parts are read as integers: "28.30" is 28 + 30/60 = 28.5, and "28.5" means
            // 28°05' (28.083). Text without a dot gives whole degrees, and non-numeric text throws
            // a FormatException.
            var parts = degreesMinutes.Split('.');
            double value = Convert.ToInt32(parts[0]) + (parts.Length > 1 ? Convert.ToInt32(parts[1]) / 60d : 0);
            return negative ? -value : value;
        }

        static string ToDegreesMinutes(double degrees)
        {
            // Rounded to the nearest minute and without its sign, which the direction letter
            // carries: 28.5 gives 1710 minutes, shown as "28.30", and -77.2 gives 4632 minutes,
            // shown as "77.12".
            int minutes = (int)Math.Round(Math.Abs(degrees) * 60);
            return $"{minutes / 60}.{minutes % 60:00}";
        }

        /// <summary>Brings the signed-in member's birth records from the service into the persons stored here (those not here by name).</summary>
        public static async Task<bool> SyncBirthDetails()
        {
            // Without an active login, false is returned and no request is sent.
            if (LoginModel == null || !LoginModel.Active)
                return false;
            var helper = new AstroAPIHelper();
            var request = helper.CreateGetRequest();
            request.AddParameter("Email", LoginModel.EmailId);
            var records = await Task.Run(() => helper.GetResponseForBirthRecord(helper.SetUrl("birthrecords"), request));
            // False on no reply or an error reply; otherwise true, even when nothing new is
            // inserted.
            if (records == null || records.Error)
                return false;
            var stored = UserDataModel.GetUserDataInfo();
            // Matched by name, ignoring case, against the list read once before the loop, so two
            // new records with the same name in one reply are both inserted.
            foreach (var record in records.Data.Where(r => !stored.Any(u => string.Equals(u.Name, r.Name, StringComparison.OrdinalIgnoreCase))))
            {
                // The service's date-time must match exactly, for example "1990-05-14 6:30 AM";
                // any other form throws.
                var birth = DateTime.ParseExact(record.BirthDate, "yyyy-MM-dd h:mm tt", EnUs);
                // Stored in the local forms: date "yyyy-MM-dd", time "h:mm tt", positions as
                // degree.minute text with their letters.
                UserDataModel.InsertUserDataInfo(new UserData
                {
                    Name = record.Name,
                    Dob = birth.ToString("yyyy-MM-dd", EnUs),
                    BirthTime = birth.ToString("h:mm tt", EnUs),
                    Gender = record.Gender,
                    City = record.City,
                    Country = record.Country,
                    Latitude = ToDegreesMinutes(record.Latitude),
                    LatDir = record.Latitude < 0 ? "S" : "N",
                    Longitude = ToDegreesMinutes(record.Longitude),
                    LongDir = record.Longitude < 0 ? "W" : "E",
                    Timezone = record.GMT.ToString(EnUs),
                    Active = true
                });
            }
            return true;
        }

        /// <summary>Sends a stored person to the signed-in member's birth records.</summary>
        public static async Task AddBirthRecord(UserData userData)
        {
            if (LoginModel == null || !LoginModel.Active)
                return;
            // Either "1990-05-14" or "14 May 1990" is accepted; the parse result is not checked,
            // so an unreadable date falls back to DateTime's default value.
            DateTime.TryParseExact(userData.Dob, new[] { "yyyy-MM-dd", "d MMM yyyy" }, EnUs, DateTimeStyles.None, out var date);
            DateTime.TryParseExact(userData.BirthTime, "h:mm tt", EnUs, DateTimeStyles.None, out var time);
            var helper = new AstroAPIHelper();
            var request = helper.CreatePostRequest();
            request.AddParameter("Email", LoginModel.EmailId);
            request.AddParameter("Name", userData.Name);
            request.AddParameter("City", userData.City);
            request.AddParameter("Country", userData.Country);
            // "S" and "W" make the value negative; any other letter leaves it positive.
            request.AddParameter("Latitude", ToDegrees(userData.Latitude, userData.LatDir == "S").ToString(EnUs));
            request.AddParameter("Longitude", ToDegrees(userData.Longitude, userData.LongDir == "W").ToString(EnUs));
            request.AddParameter("GMT", userData.Timezone);
            request.AddParameter("Gender", userData.Gender.ToString());
            // The date plus the time of day gives the form that SyncBirthDetails parses, for
            // example "1990-05-14 6:30 AM".
            request.AddParameter("BirthDate", date.Add(time.TimeOfDay).ToString("yyyy-MM-dd h:mm tt", EnUs));
            // The reply is neither read nor checked.
            await helper.GetResponse(helper.SetUrl("birthrecords"), request);
        }

        /// <summary>Removes a person from the signed-in member's birth records.</summary>
        public static async Task DeleteBirthRecord(string name)
        {
            if (LoginModel == null || !LoginModel.Active)
                return;
            var helper = new AstroAPIHelper();
            // The record is named by the member's email and the person's name only.
            var request = helper.CreateDeleteRequest();
            request.AddParameter("Email", LoginModel.EmailId);
            request.AddParameter("Name", name);
            await helper.GetResponse(helper.SetUrl("birthrecords"), request);
        }
    }
}
