/*
 * Keeps a like count and a never-show flag in the applike table through the shared SQLite
 * connection, with insert, update and read methods shaped like those of AppUpdateModel.
 */
using GemstoneExplorer.Classes;

namespace GemstoneExplorer.Models {
    public class ApplikeModel {
        public class Applike {
            public int LikeCount { get; set; }
            public bool IsNeverShow { get; set; }
        }

        /// <summary>
        /// VALUES is positional, so the args order, LikeCount then IsNeverShow, must match the
        /// table's column order.
        /// </summary>
        public static int Insert(Applike applike) {
            string queryString = "INSERT INTO applike VALUES(@LikeCount, @IsNeverShow);";
            object[] args = {
                    applike.LikeCount,
                    applike.IsNeverShow
                };
            return Globals.SQLiteConnection.Execute(queryString, args);
        }

        /// <summary>
        /// No WHERE clause, so both columns change on every row of applike.
        /// </summary>
        public static int Update(Applike applike) {
            string queryString = null;
            queryString = "UPDATE applike SET likeCount=@LikeCount, isNeverShow=@IsNeverShow";
            object[] args = {
                    applike.LikeCount,
                    applike.IsNeverShow
                };
            return Globals.SQLiteConnection.Execute(queryString, args);
        }

        public static Applike Get() {
            string queryString = "SELECT * FROM applike";
            return Globals.SQLiteConnection.FindWithQuery<Applike>(queryString);
        }
    }
}
