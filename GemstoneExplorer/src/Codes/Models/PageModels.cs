/*
 * Plain models behind the screens: prediction tiles, side menu items, kundali styles, planetary
 * table rows and the kundali legend. HomePageModel builds the home tiles from a fixed table of
 * title keys and images, numbered to match the prediction page ids.
 */
using System.Collections.Generic;
using GemstoneExplorer.Classes;

namespace GemstoneExplorer.Models {
    /// <summary>A prediction page's tile.</summary>
    public class ThumbModel {
        /// <summary>
        /// A prediction page id, in the numbering of Navigator.PredictionPages.
        /// </summary>
        public int Id { get; set; }
        public bool Active { get; set; }
        public string Title { get; set; }
        /// <summary>The tile's image.</summary>
        public string Background { get; set; }
    }

    /// <summary>Two prediction tiles side by side.</summary>
    public class PredictionMahadashaModel {
        /// <summary>
        /// The fields ending in 1 describe one tile of the pair and those ending in 2 the other.
        /// </summary>
        public int Id1 { get; set; }
        public int Id2 { get; set; }
        public string Title1 { get; set; }
        public string Title2 { get; set; }
        public string Background1 { get; set; }
        public string Background2 { get; set; }
    }

    public static class HomePageModel {
        /// <summary>The prediction pages 6 to 18 (the pages after the charts), titled in the current language.</summary>
        public static IEnumerable<ThumbModel> GetPredicionId() {
            // Each entry is a title key and an image name; its position sets the page id.
            var pages = new[] {
                ("IntroHead", "GraphicEffective"), ("Luck", "GraphicLuck"), ("Mind", "GraphicMental"), ("Body", "GraphicHealth"),
                ("Family", "GraphicWelfare"), ("Income", "GraphicIncome"), ("Child", "GraphicChildren"), ("GemsLuck", "GraphicDiamond"),
                ("GemsMind", "GraphicEmerald"), ("GemsBody", "GraphicEmerald"), ("GemsFamily", "GraphicYellow"), ("GemsIncome", "GraphicHassonite"),
                ("GemsChild", "GraphicEye")
            };
            var thumbs = new List<ThumbModel>();
            // The id is the index plus 6, so "IntroHead" gets 6 (EffectivenessOfGemstones) and
            // "GemsChild", the 13th entry, gets 18 (GemsForChild); inserting or reordering entries
            // shifts every id after that point.
            for (int i = 0; i < pages.Length; i++) {
                thumbs.Add(new ThumbModel {
                    Id = i + 6,
                    Active = true,
                    Title = Language.GetValue(Language.AstroTopic.Gemstone, "Gen", pages[i].Item1),
                    Background = pages[i].Item2
                });
            }
            return thumbs;
        }
    }

    /// <summary>An item of the side menu.</summary>
    public class MasterPageItem {
        public int id { get; set; }
        public string Title { get; set; }
        public string Icon { get; set; }
    }

    /// <summary>A kundali style on the settings screen.</summary>
    public class KundliSettigs {
        public string KundliName { get; set; }
        /// <summary>A KundaliRegionStyle name.</summary>
        public string KundliCode { get; set; }
        public bool IsChecked { get; set; }
    }
}

namespace GemstoneExplorer.Models.PlanetaryModel {
    /// <summary>
    /// The column headings of the planetary table; each one pairs with the field of the same stem
    /// in PlanetaryData.
    /// </summary>
    public class PlanetaryHeader {
        public string PlanetsHeader { get; set; }
        public string DirHeader { get; set; }
        public string RashiHeader { get; set; }
        public string Lord1Header { get; set; }
        public string DegreesHeader { get; set; }
        public string NakshatraHeader { get; set; }
        public string Lord2Header { get; set; }
        public string KarakHeader { get; set; }
        public string OtherHeader { get; set; }
    }

    public class PlanetaryData {
        public string PlanetsData { get; set; }
        public string DirData { get; set; }
        public string RashiData { get; set; }
        public string Lord1Data { get; set; }
        public string DegreesData { get; set; }
        public string NakshatraData { get; set; }
        public string Lord2Data { get; set; }
        public string KarakData { get; set; }
        public string OtherData { get; set; }
    }
}

namespace GemstoneExplorer.Models.KundliModel {
    /// <summary>A row of the kundali's abbreviation legend.</summary>
    public class KundliAbbData {
        /// <summary>
        /// The three cells of one legend row.
        /// </summary>
        public string Data1 { get; set; }
        public string Data2 { get; set; }
        public string Data3 { get; set; }
    }
}
