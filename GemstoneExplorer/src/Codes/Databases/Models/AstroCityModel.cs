/*
 * Looks up rows of the astroCity table through the shared SQLite connection and maps them into
 * AstroCity: all cities, the cities of one country, and name searches. Name searches bind their
 * pattern as a parameter, while the id lookups format the number straight into the SQL text.
 */
using System.Collections.Generic;
using GemstoneExplorer.Classes;

namespace GemstoneExplorer.Models {
    public class AstroCityModel {
        public class AstroCity {
            public int Id { get; set; }
            public string Name { get; set; }
            public string Longitude { get; set; }
            public string Latitude { get; set; }
            public string LatDir { get; set; }
            public string LongDir { get; set; }
            public string GmtDiff { get; set; }
            public string CountryId { get; set; }
        }

        public static List<AstroCity> GetCityList() {
            string querystring = "SELECT * from astroCity";
            return Globals.SQLiteConnection.Query<AstroCity>(querystring);
        }

        /// <summary>
        /// The int is written inside quotes, so countryID is compared with text such as '12' for id
        /// 12.
        /// </summary>
        public static List<AstroCity> GetCityList(int id) {
            string querystring = "SELECT * FROM astroCity " +
                string.Format("WHERE countryID = '{0}'", id);
            return Globals.SQLiteConnection.Query<AstroCity>(querystring);
        }

        /// <summary>
        /// Wraps the name in % for a substring match: "Delhi" becomes "%Delhi%", which also matches
        /// "New Delhi".
        /// </summary>
        public static List<AstroCity> FindDirection(string name) {
            string querystring = "SELECT * FROM astroCity WHERE  name Like ?";
            return Globals.SQLiteConnection.Query<AstroCity>(querystring, "%" + name + "%");
        }

        /// <summary>
        /// Uses the same substring pattern as FindDirection, but yields a single matching row
        /// instead of a list.
        /// </summary>
        public static AstroCity GetCityByName(string name) {
            string querystring = "SELECT * FROM astroCity WHERE name Like ?";
            return Globals.SQLiteConnection.FindWithQuery<AstroCity>(querystring, "%" + name + "%");
        }

        public static AstroCity GetDirectionById(int id) {
            string querystring = "SELECT * FROM astroCity " + string.Format("WHERE  id ='{0}'", id);
            return Globals.SQLiteConnection.FindWithQuery<AstroCity>(querystring);
        }
    }
}
