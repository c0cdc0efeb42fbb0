/*
 * Holds the same city fields as Citylist, except that CountryID is capitalised; coordinates and
 * GMT difference remain strings.
 */
namespace GemstoneExplorer.Models {
    public class GetDirection
    {
        public int id { get; set; }
        public string name { get; set; }
        public string longitude { get; set; }
        public string latitude { get; set; }
        public string latDir { get; set; }
        public string longDir { get; set; }
        public string gmtdiff { get; set; }
        public string CountryID { get; set; }
    }
}
