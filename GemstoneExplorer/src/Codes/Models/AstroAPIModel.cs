/*
 * Describes JSON responses of the astrology API for Newtonsoft.Json: each response pairs an
 * "error" flag with a "data" payload, which is a single user for login and a list of birth records
 * otherwise. The JsonProperty names carry the payload's own keys, such as "ID" and "MemberID",
 * while the C# members follow their own casing.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace GemstoneExplorer.Models {
    public class AstroAPIModel {
        public class UserLoginModel {
            [JsonProperty("error")]
            public bool Error { get; set; }

            [JsonProperty("data")]
            public UserLoginData Data { get; set; }
        }

        public class UserLoginData {
            [JsonProperty("Name")]
            public string Name { get; set; }

            [JsonProperty("Email")]
            public string Email { get; set; }

            [JsonProperty("Password")]
            public string Password { get; set; }

            [JsonProperty("Verified")]
            public bool Verified { get; set; }
        }

        public class BirthRecordsModel {
            [JsonProperty("error")]
            public bool Error { get; set; }

            [JsonProperty("data")]
            public List<BirthRecordsData> Data { get; set; }
        }

        /// <summary>
        /// One birth record; ID and MemberID are longs, and latitude, longitude and GMT arrive as
        /// numbers, unlike the string fields of AstroCity.
        /// </summary>
        public class BirthRecordsData {
            [JsonProperty("ID")]
            public long Id { get; set; }

            [JsonProperty("Name")]
            public string Name { get; set; }

            [JsonProperty("City")]
            public string City { get; set; }

            [JsonProperty("Country")]
            public string Country { get; set; }

            [JsonProperty("Latitude")]
            public double Latitude { get; set; }

            [JsonProperty("Longitude")]
            public double Longitude { get; set; }

            [JsonProperty("GMT")]
            public double GMT { get; set; }

            [JsonProperty("MemberID")]
            public long MemberId { get; set; }

            [JsonProperty("Gender")]
            public bool Gender { get; set; }

            [JsonProperty("TimeCorrection")]
            public long TimeCorrection { get; set; }

            /// <summary>
            /// BirthDate keeps the raw string from the payload; any parsing happens elsewhere.
            /// </summary>
            [JsonProperty("BirthDate")]
            public string BirthDate { get; set; }
        }
    }
}
