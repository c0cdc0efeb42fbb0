/*
 * Provides the app's main SQLite data access on Android. It covers country and city lookups, saved
 * user entries with birth details, the app start counter, language and kundaliStyle settings, and
 * login details. GetConnection copies the bundled database asset into place on first run, opens
 * it, and stores the connection in the con field and in Globals.SQLiteConnection. Every other
 * method queries con, so GetConnection has to run on this instance before them. Update methods
 * return the number of rows changed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GemstoneExplorer.Classes;
using GemstoneExplorer.Interfaces;
using GemstoneExplorer.Models;
using static GemstoneExplorer.Models.AppStartManager;
using static GemstoneExplorer.Models.UserDataModel;
using GemstoneExplorer.Droid;
using Android.Content.Res;
using SQLite;
using Android.OS;
using Xamarin.Forms;

[assembly: Dependency(typeof(GemstoneExplorer.Droid.ISQLite_Android))]
namespace GemstoneExplorer.Droid
{
    public class ISQLite_Android : ISQLite
    {
        /// <summary>
        /// This field is static, so every instance and every method that assigns it share one
        /// string. Methods that declare a local Query leave it untouched.
        /// </summary>
        public static string Query;
        SQLiteConnection con = null;
        public static string chogadiacolor;
        public string countryname;
        public SQLiteConnection GetConnection()
        {
            // The asset named Globals.DbName is copied only when no file exists at
            // Globals.DbAndroidPath, so user data written later survives restarts.
            if (!File.Exists(Globals.DbAndroidPath))
            {
                using (var Db = new FileStream(Globals.DbAndroidPath, FileMode.Create, FileAccess.Write))
                {
                    AssetManager assets = global::Android.App.Application.Context.Assets;
                    using (var asset = assets.Open(Globals.DbName))
                        asset.CopyTo(Db);
                }
            }
            // A repeat call closes the old connection and replaces it, so a caller still holding
            // the previous connection is left with a closed one.
            con?.Close();
            // The true argument is sqlite-net's storeDateTimeAsTicks flag.
            con = new SQLiteConnection(Globals.DbAndroidPath, true);
            Globals.SQLiteConnection = con;
            return con;
        }

        public int GetVersion()
        {
            try
            {
                var Query = "SELECT * FROM Version";
                var versionModel = con.FindWithQuery<VersionModel>(Query);
                return versionModel.LongVersionCode;
            }
            catch (Exception Ex)
            {
                // Returns 0 on any failure, including an empty Version table or a null connection.
                return 0;
            }
        }

        public List<CountryList> GetCountryList()
        {
            var Query = @"SELECT id, name, gmtDiff FROM astrocountry;";
            var p = con.Query<CountryList>(Query);
            return p;
        }
        public List<CountryList> GetCountryList(string str)
        {
            Query = "SELECT id, name,gmtDiff FROM astrocountry " +
                "WHERE name LIKE ?";
            // Appending % makes the text a name prefix, so "In" finds every country whose name
            // starts with "In", ignoring ASCII case.
            var p = con.Query<CountryList>(Query, str + "%");
            return p;
        }

        public List<CountryList> GetCityList()
        {
            var Query = @"SELECT id, name, longitude, latitude,  countryID, gmtdiff FROM astrocity; ";
            var p = con.Query<CountryList>(Query);
            return p;
        }
        public List<Citylist> GetCityList(int id)
        {
            var Query = @"SELECT id,name,longitude,longDir,latitude,latDir,countryID,gmtdiff FROM astrocity WHERE  countryID ='" + id.ToString() + "'";
            var p = con.Query<Citylist>(Query);
            return p;
        }
        public List<GetDirection> FindDirection(string str)
        {
            Query = "SELECT id, CountryID, name,longitude,latitude,latDir,longDir,gmtdiff FROM astrocity " +
                "WHERE  name Like ?";
            // Wrapping the text in % on both sides matches the city name anywhere, so "pur" finds
            // every city whose name contains "pur".
            var p = con.Query<GetDirection>(Query, "%" + str + "%");
            return p;
        }
        public GetDirection GetCityByName(string str)
        {
            Query = "SELECT id, CountryID, name,longitude,latitude,latDir,longDir,gmtdiff FROM astrocity " +
                "WHERE  name Like ?";
            // Uses the same substring match as FindDirection but returns only the first matching
            // row, or null when none matches.
            var p = con.FindWithQuery<GetDirection>(Query, "%" + str + "%");
            return p;
        }

        public GetDirection GetDirectionById(int Id)
        {
            Query = "SELECT id, CountryID,name,longitude,latitude,latDir,longDir,gmtdiff FROM astrocity WHERE  id ='" + Id.ToString() + "'";
            // Returns null when no city has this id.
            var p = con.FindWithQuery<GetDirection>(Query);
            return p;
        }
        public string GetCountryName(int countryid)
        {
            countryname = null;
            Query = "SELECT name FROM astrocountry Where id=" + countryid.ToString();
            var p = con.Query<CountryList>(Query);
            // Keeps the name from the last row read. With no matching row, countryname stays null,
            // which is why it is reset first.
            foreach (var counrtyname in p)
            {
                countryname = counrtyname.name;
            }
            return countryname;
        }
        public int DeleteUser(int id)
        {
            Query = " DELETE FROM userenteries WHERE id=" + id.ToString();
            // Returns the number of deleted rows, which is 0 when no entry has this id.
            int count = con.Execute(Query);
            return count;
        }
        public List<UserData> GetUser()
        {
            try
            {
                var Query = @"SELECT * FROM UserEnteries;";
                var userDB = con.Query<UserData>(Query);
                return userDB;
            }
            catch (Exception)
            {
                throw;
            }
        }
        public bool InsertUser(UserData userData)
        {
            try
            {
                // sqlite-net binds the array by position, and SQLite numbers named parameters in
                // the order they first appear. The queryParam values must therefore follow the
                // order of the @ names in the SQL.
                var Query = @"INSERT INTO UserEnteries(Name,Dob,BirthTime,Gender,City,Country,Longitude,LongDir,Latitude,LatDir,Timezone,Active)VALUES(@Name,@Dob,@BirthTime,@Gender,@City,@Country,@Longitude,@LongDir,@Latitude,@LatDir,@Timezone,@Active);";
                object[] queryParam = { userData.Name, userData.Dob, userData.BirthTime, userData.Gender, userData.City, userData.Country, userData.Longitude, userData.LongDir, userData.Latitude, userData.LatDir, userData.Timezone, userData.Active };
                con.Execute(Query, queryParam);
                // Returns true on success; a failure is rethrown rather than reported as false.
                return true;
            }
            catch (Exception Ex)
            {
                throw;
            }
        }

        public bool UpdateUser(UserData userData)
        {
            try
            {
                // Only the row with a matching Id is changed. The bound values follow the same
                // order as the SET list.
                var Query = @"UPDATE UserEnteries SET Name=@Name,Dob=@Dob,BirthTime=@BirthTime,Gender=@Gender,City=@City,Country=@Country,Longitude=@Longitude,LongDir=@LongDir,Latitude=@Latitude,LatDir=@LatDir,Timezone=@Timezone,Active=@Active WHERE Id='" + userData.Id.ToString() + "'";
                object[] queryParam = { userData.Name, userData.Dob, userData.BirthTime, userData.Gender, userData.City, userData.Country, userData.Longitude, userData.LongDir, userData.Latitude, userData.LatDir, userData.Timezone, userData.Active };
                con.Execute(Query, queryParam);
                return true;
            }
            catch (Exception Ex)
            {
                throw;
            }
        }

        public int Update(AppStart appStart)
        {
            string Query = null;
            // With no WHERE clause, this writes the count into every appStart row.
            Query = "UPDATE appStart SET appStartCount=@AppStartCount";
            object[] queryParam = { appStart.AppStartCount };
            int numberRows = con.Execute(Query, queryParam);
            return numberRows;
        }

        public AppStart Get()
        {
            String Query = "SELECT * FROM appStart";
            // Returns the first appStart row, or null if the table is empty.
            var p = con.FindWithQuery<AppStart>(Query);
            return p;
        }

        public int UpdateLang(SettingsModel.Settings settings)
        {
            string Query = null;
            // With no WHERE clause, this changes selectedLanguageCode in every settings row.
            Query = "UPDATE settings SET selectedLanguageCode=@SelectedLanguageCode";
            object[] queryParam = { settings.SelectedLanguageCode };
            int numberRows = con.Execute(Query, queryParam);
            return numberRows;
        }

        public SettingsModel.Settings GetLang()
        {
            String Query = "SELECT * FROM settings";
            var p = con.FindWithQuery<SettingsModel.Settings>(Query);
            return p;
        }

        public int UpdateKundali(SettingsModel.Settings settings)
        {
            string Query = null;
            // Follows the same pattern as UpdateLang, for the kundaliStyle column.
            Query = "UPDATE settings SET kundaliStyle=@KundaliStyle";
            object[] queryParam = { settings.KundaliStyle };
            int numberRows = con.Execute(Query, queryParam);
            return numberRows;
        }

        public int InsertUserLoginInfo()
        {
            var Query = @"INSERT INTO UserLoginDetails(Name,EmailId,Active)VALUES(@Name,@EmailId,@Active);";
            // The values come from Globals.LoginModel, so that model must be filled before this is
            // called.
            object[] queryParam = { Globals.LoginModel.Name, Globals.LoginModel.EmailId, Globals.LoginModel.Active };
            int numberRows = con.Execute(Query, queryParam);
            return numberRows;
        }

        public int UpdateUserLoginInfo()
        {
            string Query = null;
            // With no WHERE clause, this overwrites every UserLoginDetails row with the current
            // Globals.LoginModel values.
            Query = "UPDATE UserLoginDetails SET Name=@Name, EmailId=@EmailId, Active=@Active";
            object[] queryParam = { Globals.LoginModel.Name, Globals.LoginModel.EmailId, Globals.LoginModel.Active };
            int numberRows = con.Execute(Query, queryParam);
            return numberRows;
        }

        public LanguageModel GetLanguage(string lang, out List<Language.Entry> itemTypes, out List<Language.Entry> parameterTypes, out List<Language.Entry> parameterSubTypes, out List<Language.Entry> shapes, out List<Language.Entry> clarities, out List<Language.Entry> colors, out List<Language.Entry> provenances, out List<Language.Entry> starts, out List<Language.Entry> cutGradeSymmetries, out List<Language.Entry> results, out List<Language.Entry> birthstones, out List<Language.Entry> labels, out List<Language.Entry> more, out List<Language.Entry> gemInformation)
        {
            // Calls GetConnection first, which reopens the database and replaces con. It then
            // passes every out list straight through to the GetLanguage call on that connection.
            return GetConnection().GetLanguage(lang, out itemTypes, out parameterTypes, out parameterSubTypes, out shapes, out clarities, out colors, out provenances, out starts, out cutGradeSymmetries, out results, out birthstones, out labels, out more, out gemInformation);
        }

        public Models.LoginModel.Login GetUserLoginInfo()
        {
            String Query = "SELECT * FROM UserLoginDetails";
            // Returns the first login row, or null when none is stored.
            var p = con.FindWithQuery<Models.LoginModel.Login>(Query);
            return p;
        }
    }
}
