/*
 * Opens per-language SQLite databases and XML files that ship as app assets. Each asset is copied
 * into the personal folder the first time it is needed, and later calls read from that copy.
 * GetInterfaceConnection must run first because it sets the Con field that GetVersion, GetValueCat
 * and GetValueHead query. ReadFile reads an asset directly without copying it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content.Res;
using Android.OS;
using GemstoneExplorer.Classes;
using GemstoneExplorer.Droid;
using GemstoneExplorer.Models;
using static GemstoneExplorer.Models.LanguageModel;
using static GemstoneExplorer.Models.AstroDataModel;
using SQLite;
using Xamarin.Forms;

[assembly: Dependency(typeof(GemstoneExplorer.Interfaces.Droid.ILanguage_Android))]
namespace GemstoneExplorer.Interfaces.Droid
{
    public class ILanguage_Android : LanguageInterface
    {
        public static string Query;
        SQLiteConnection Con = null;
        public string countryname;

        public SQLiteConnection GetInterfaceConnection(string languageID)
        {
            // The file name comes from the language ID, so "en" gives Gemstone.en. The full path
            // is also published in Globals.InterfaceAndroidPath.
            Globals.InterfaceAndroidPath = System.IO.Path.Combine(Globals.PersonalPath , $"Gemstone.{languageID}");
            // The asset is copied only when no file exists yet, so an existing copy is kept as it
            // is and is not refreshed from the asset.
            if (!File.Exists(Globals.InterfaceAndroidPath))
            {
                using (var Db = new FileStream(Globals.InterfaceAndroidPath, FileMode.Create, FileAccess.Write))
                {
                    AssetManager assets = global::Android.App.Application.Context.Assets;
                    using (var asset = assets.Open($"Gemstone.{languageID}"))
                        asset.CopyTo(Db);
                }
            }
            // Closing the previous connection first means that switching languages leaves only one
            // interface database open.
            Con?.Close();
            Con = new SQLiteConnection(Globals.InterfaceAndroidPath, true);
            return Con;
        }

        /// <summary>
        /// Returns the path of the copied XML file, not a database connection.
        /// </summary>
        public string GetXmlConnection(string xmlfile)
        {
            string languageFilePath = System.IO.Path.Combine(Globals.PersonalPath, xmlfile);
            if (!File.Exists(languageFilePath))
            {
                using (var languageFile = new FileStream(languageFilePath, FileMode.OpenOrCreate, FileAccess.Write))
                {
                    AssetManager assets = global::Android.App.Application.Context.Assets;
                    using (var asset = assets.Open(xmlfile))
                        asset.CopyTo(languageFile);
                }
            }
            return languageFilePath;
        }

        public int GetVersion()
        {
            try
            {
                var Query = "SELECT * FROM Version";
                var versionModel = Con.FindWithQuery<VersionModel>(Query);
                return versionModel.LongVersionCode;
            }
            catch (Exception Ex)
            {
                // Any failure yields 0, including no connection yet, a missing Version table or an
                // empty one.
                return 0;
            }
        }

        public string GetValueCat(string tableName, string cat, string head)
        {
            // The table name is concatenated into the SQL, while cat and head are bound. LIKE
            // without wildcards acts as a case-insensitive match for ASCII text. Returns null when
            // no row matches or when Val is empty.
            string query = "SELECT Val FROM " + tableName + " WHERE Category Like(?) AND Head Like(?)";
            GetValueModel getValueModel = Con.FindWithQuery<GetValueModel>(query, cat, head);
            if (getValueModel != null && !string.IsNullOrEmpty(getValueModel.Val))
            {
                return getValueModel.Val;
            }
            return null;
        }

        public string GetValueHead(string tableName, string head)
        {
            // Unlike GetValueCat, the = operator compares Head exactly and case-sensitively.
            string query = "SELECT Val FROM " + tableName + " WHERE Head=?";
            GetValueModel getValueModel = Con.FindWithQuery<GetValueModel>(query, head);
            if (getValueModel != null && !string.IsNullOrEmpty(getValueModel.Val))
            {
                return getValueModel.Val;
            }
            return null;
        }

        public string ReadFile(string lang)
        {
            string text;
            AssetManager assets = global::Android.App.Application.Context.Assets;
            using (var reader = new StreamReader(assets.Open(lang)))
            {
                text = reader.ReadToEnd();
            }
            return text;
        }
    }
}
