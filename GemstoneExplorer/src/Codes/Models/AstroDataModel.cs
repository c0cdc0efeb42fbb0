/*
 * Holds astrology result shapes: a struct of named chart attributes as strings, a header and value
 * pair, and a single-value holder.
 */
namespace GemstoneExplorer.Models {
    public class AstroDataModel {
        /// <summary>
        /// A struct with public fields, so assigning it copies all of its string values, and any
        /// field left unset stays null.
        /// </summary>
        public struct AstroPlanetData {
            public string Lagna;
            public string LagnaLord;
            public string Rashi;
            public string RashiLord;
            public string Nakshatra;
            public string NakshatraLord;
            public string Charan;
            public string Nadi;
            public string NadiPada;
            public string Tithi;
            public string Paya;
            public string Yoga;
            public string Karan;
            public string Varna;
            public string Tatwa;
            public string Vashya;
            public string Yoni;
            public string Vihaga;
            public string Gana;
            public string Firstletter;
            public string Sunsign;
        }

        /// <summary>
        /// One labeled line of output: Header names the attribute and Value holds its text.
        /// </summary>
        public class AstroData {
            public string Header
            {
                get;
                set;
            }
            public string Value
            {
                get;
                set;
            }
        }

        public class GetValueModel {
            public string Val { get; set; }
        }
    }
}
