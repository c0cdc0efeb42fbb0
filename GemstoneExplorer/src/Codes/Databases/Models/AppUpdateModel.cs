/*
 * Stores one ShowDate string in the appUpdate table through the shared SQLite connection: Insert
 * adds a row, Update rewrites it, and Get reads a row back into AppUpdate.
 */
using GemstoneExplorer.Classes;

namespace GemstoneExplorer.Models {
    public class AppUpdateModel {
        public class AppUpdate {
            public string ShowDate { get; set; }
        }

        /// <summary>
        /// VALUES is positional, so ShowDate lands in whichever column comes first in the table.
        /// </summary>
        public static int Insert(AppUpdate appUpdate) {
            string queryString = "INSERT INTO appUpdate VALUES(@ShowDate);";
            object[] args = {
                    appUpdate.ShowDate
                };
            return Globals.SQLiteConnection.Execute(queryString, args);
        }

        /// <summary>
        /// No WHERE clause, so every row's showDate is replaced.
        /// </summary>
        public static int Update(AppUpdate appUpdate) {
            string queryString = null;
            queryString = "UPDATE appUpdate SET showDate=@ShowDate";
            object[] args = {
                    appUpdate.ShowDate
                };
            return Globals.SQLiteConnection.Execute(queryString, args);
        }

        public static AppUpdate Get() {
            string queryString = "SELECT * FROM appUpdate";
            return Globals.SQLiteConnection.FindWithQuery<AppUpdate>(queryString);
        }
    }
}
