/*
 * Platform contract for the app's local SQLite store; LoginModel's static helpers resolve it
 * through DependencyService. It covers country, city and direction lookups, saved user profiles,
 * the app-start and settings rows, the signed-in member, and loading a language's text.
 */
using System.Collections.Generic;
using GemstoneExplorer.Models;
using static GemstoneExplorer.Models.LoginModel;
using static GemstoneExplorer.Models.SettingsModel;
using static GemstoneExplorer.Models.UserDataModel;
using static GemstoneExplorer.Models.AppStartManager;
using SQLite;

namespace GemstoneExplorer.Interfaces
{
    public interface ISQLite
    {
        SQLiteConnection GetConnection();
        int GetVersion();
        List<CountryList> GetCountryList();
        string GetCountryName(int id);
        List<CountryList> GetCountryList(string str);
        List<Citylist> GetCityList(int id);
        List<GetDirection> FindDirection(string str);
        GetDirection GetCityByName(string str);        
        GetDirection GetDirectionById(int Id);       
        int DeleteUser(int id);
        List<UserData> GetUser();
        bool InsertUser(UserData userData);
        bool UpdateUser(UserData userData);
        int Update(AppStart appStart);
        AppStart Get();
        int UpdateLang(Settings settings);
        Settings GetLang();
        int UpdateKundali(Settings settings);

        /// <summary>
        /// These take no arguments, unlike InsertUser and UpdateUser, so the implementation decides
        /// which row to write.
        /// </summary>
        int InsertUserLoginInfo();
        int UpdateUserLoginInfo();
        Login GetUserLoginInfo();
        /// <summary>
        /// Returns the language model and fills fourteen entry lists through out parameters, one
        /// per text category; C# requires every out list to be assigned before the implementation
        /// returns.
        /// </summary>
        LanguageModel GetLanguage(string lang, out List<Classes.Language.Entry> itemTypes, out List<Classes.Language.Entry> parameterTypes, out List<Classes.Language.Entry> parameterSubTypes, out List<Classes.Language.Entry> shapes, out List<Classes.Language.Entry> clarities, out List<Classes.Language.Entry> colors, out List<Classes.Language.Entry> provenances, out List<Classes.Language.Entry> starts, out List<Classes.Language.Entry> cutGradeSymmetries, out List<Classes.Language.Entry> results, out List<Classes.Language.Entry> birthstones, out List<Classes.Language.Entry> labels, out List<Classes.Language.Entry> more, out List<Classes.Language.Entry> gemInformation);
    }
}
