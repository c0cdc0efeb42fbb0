/*
 * Reads and updates the appStart table through the shared SQLite connection in Globals, keeping
 * each query text in one static field.
 */
using GemstoneExplorer.Classes;

namespace GemstoneExplorer.Models {
    public static class AppStartManager {
        public class AppStart {
            public int AppStartCount { get; set; }
        }

        static string Query;

        /// <summary>
        /// With no WHERE clause, this sets appStartCount on every row of appStart.
        /// </summary>
        public static int Update(AppStart appStart) {
            Query = "UPDATE appStart SET appStartCount=@AppStartCount";
            object[] args = { appStart.AppStartCount };
            return Globals.SQLiteConnection.Execute(Query, args);
        }

        public static AppStart Get() {
            Query = "SELECT * FROM appStart";
            return Globals.SQLiteConnection.FindWithQuery<AppStart>(Query);
        }
    }
}
