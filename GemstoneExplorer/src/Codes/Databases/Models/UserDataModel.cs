/*
 * Static wrappers over the platform's ISQLite for stored persons, resolved through
 * DependencyService on each call; the count helper reads the whole list and counts in memory.
 */
using System.Collections.Generic;
using System.Linq;
using GemstoneExplorer.Interfaces;
using Xamarin.Forms;

namespace GemstoneExplorer.Models {
    /// <summary>The persons whose birth details are stored (table UserEnteries), kept through the platform's ISQLite.</summary>
    public class UserDataModel {
        public class UserData {
            /// <summary>
            /// The key that DeleteUserInfo and GetUserCount match on.
            /// </summary>
            public int Id { get; set; }
            /// <summary>Position in the shown list.</summary>
            public int Num { get; set; }
            public string Name { get; set; }
            /// <summary>
            /// Globals.SyncBirthDetails writes "yyyy-MM-dd", and Globals.AddBirthRecord also reads
            /// "d MMM yyyy".
            /// </summary>
            public string Dob { get; set; }
            /// <summary>
            /// Written and read as "h:mm tt", for example "6:30 AM".
            /// </summary>
            public string BirthTime { get; set; }
            /// <summary>True for male.</summary>
            public bool Gender { get; set; }
            public string City { get; set; }
            public string Country { get; set; }
            /// <summary>
            /// Degree.minute text without a sign, for example "77.12"; LongDir holds "E" or "W".
            /// </summary>
            public string Longitude { get; set; }
            public string LongDir { get; set; }
            /// <summary>
            /// The same form as Longitude; LatDir holds "N" or "S".
            /// </summary>
            public string Latitude { get; set; }
            public string LatDir { get; set; }
            /// <summary>
            /// The GMT offset as text, sent to the service unchanged.
            /// </summary>
            public string Timezone { get; set; }
            public bool Active { get; set; }
        }

        public static List<UserData> GetUserDataInfo() {
            return DependencyService.Get<ISQLite>().GetUser();
        }

        public static bool InsertUserDataInfo(UserData userData) {
            return DependencyService.Get<ISQLite>().InsertUser(userData);
        }

        public static bool UpdatetUserDataInfo(UserData userData) {
            return DependencyService.Get<ISQLite>().UpdateUser(userData);
        }

        public static int GetUserCount(int id) {
            // The full list is read and its entries with this id are counted, so an id that is not
            // stored gives 0.
            return GetUserDataInfo().Count(u => u.Id == id);
        }

        public static int DeleteUserInfo(int id) {
            return DependencyService.Get<ISQLite>().DeleteUser(id);
        }
    }
}
