/*
 * Reads the astroCountry table through the shared SQLite connection, listing all countries or
 * those whose name matches, and resolving a country id to its name.
 */
using System.Collections.Generic;
using GemstoneExplorer.Classes;

namespace GemstoneExplorer.Models {
    public class AstroCountryModel {
        public class AstroCountry {
            public int Id { get; set; }
            public string Name { get; set; }
            public double GmtDiff { get; set; }
        }

        public static List<AstroCountry> GetCountryList() {
            string querystring = "SELECT * FROM astroCountry;";
            return Globals.SQLiteConnection.Query<AstroCountry>(querystring);
        }

        /// <summary>
        /// The name is wrapped in % on both sides, so any country whose name contains it matches.
        /// </summary>
        public static List<AstroCountry> GetCountryList(string name) {
            string querystring = "SELECT * FROM astroCountry WHERE name LIKE ?";
            return Globals.SQLiteConnection.Query<AstroCountry>(querystring, "%" + name + "%");
        }

        public static string GetCountryName(int countryid) {
            string querystring = string.Format("SELECT name FROM astroCountry Where id={0}", countryid);
            // Only the name column is selected, so Id and GmtDiff in this object are not filled
            // from the row.
            AstroCountry country = Globals.SQLiteConnection.FindWithQuery<AstroCountry>(querystring);
            if (country != null)
                return country.Name;
            return null;
        }
    }
}
