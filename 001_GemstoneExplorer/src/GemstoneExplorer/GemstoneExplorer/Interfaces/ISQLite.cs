using System.Collections.Generic;
using GemstoneExplorer.Models;
using GemstoneExplorer.Models.LoginModel;
using GemstoneExplorer.Models.SettingsModel;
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

        int InsertUserLoginInfo();
        int UpdateUserLoginInfo();
        Login GetUserLoginInfo();
    }
}
