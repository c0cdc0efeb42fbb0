/*
 * Holds a country's id, name and numeric GMT difference under lowercase names.
 */
namespace GemstoneExplorer.Models {
    public class CountryList {
        public int id { get; set; }
        public string name { get; set; }
        public double gmtDiff { get; set; }
    }
}
