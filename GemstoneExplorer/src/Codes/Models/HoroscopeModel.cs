/*
 * Supplies rows of horoscope entries: each Horoscope row describes two frames placed side by side,
 * and GetChartAndCalc builds the chart-and-calculation rows with titles taken from the loaded
 * interface language. HoroscopeGroupModel lets a heading travel together with its list of rows.
 */
using System.Collections.ObjectModel;
using GemstoneExplorer.Classes;
using static GemstoneExplorer.Classes.Navigator;

namespace GemstoneExplorer.Models {
    public class HoroscopeModel {
        public string text, title;
        /// <summary>
        /// Is itself the collection; HoroscopeList returns this, so the same items can also be
        /// reached through a named property.
        /// </summary>
        public class HoroscopeGroupModel : ObservableCollection<Horoscope> {
            public string Heading { get; set; }
            public ObservableCollection<Horoscope> HoroscopeList => this;
        }

        /// <summary>
        /// First members describe one frame and Second members the other; GetChartAndCalc places
        /// them in columns 0 and 1, each spanning one column.
        /// </summary>
        public class Horoscope {
            public int FirstFrameId { get; set; }
            public int SecondFrameId { get; set; }
            public string FirstTitle { get; set; }
            public string SecondTitle { get; set; }
            public string FirstSource { get; set; }
            public string SecondSource { get; set; }
            public int FirstColumnNo { get; set; }
            public int SecondColumnNo { get; set; }
            /// <summary>
            /// Visibility flag for the first frame, paired with SecondFrameVisible.
            /// </summary>
            public bool FrameFrameVisible { get; set; }
            public bool SecondFrameVisible { get; set; }
            public int FirstColumnSpanNo { get; set; }
            public int SecondColumnSpanNo { get; set; }
            /// <summary>
            /// Not set by GetChartAndCalc, so those rows carry the enum's default value.
            /// </summary>
            public PredictionPages PredictionPage { get; set; }
        }

        public ThumbModel SelectedThumb;

        /// <summary>
        /// Reads titles from Globals.InterfaceLangModel at call time, so the language model,
        /// including its Horoscope.P1 part, must be loaded before this is called. Frame ids run 1
        /// to 6 across three rows, and the third row hides its second frame and leaves that frame's
        /// title and source empty.
        /// </summary>
        public static ObservableCollection<Horoscope> GetChartAndCalc() {
            var horoscopes = new ObservableCollection<Horoscope> {
                new Horoscope {
                    FirstFrameId = 1,
                    SecondFrameId = 2,
                    FirstTitle = Globals.InterfaceLangModel.Horoscope.P1.BirthDetails,
                    SecondTitle = Globals.InterfaceLangModel.Horoscope.P1.AstrologyBasics,
                    FirstSource = "GraphicBirth",
                    SecondSource = "GraphicAstrology",
                    FirstColumnNo = 0,
                    SecondColumnNo = 1,
                    FrameFrameVisible = true,
                    SecondFrameVisible = true,
                    FirstColumnSpanNo = 1,
                    SecondColumnSpanNo = 1
                },
                new Horoscope {
                    FirstFrameId = 3,
                    SecondFrameId = 4,
                    FirstTitle = Globals.InterfaceLangModel.Horoscope.P1.LagnaKundali,
                    SecondTitle = Globals.InterfaceLangModel.Horoscope.P1.PlanetaryPositions,
                    FirstSource = "GraphicKundali",
                    SecondSource = "GraphicPositions",
                    FirstColumnNo = 0,
                    SecondColumnNo = 1,
                    FrameFrameVisible = true,
                    SecondFrameVisible = true,
                    FirstColumnSpanNo = 1,
                    SecondColumnSpanNo = 1
                },
                new Horoscope {
                    FirstFrameId = 5,
                    SecondFrameId = 6,
                    FirstTitle = Globals.InterfaceLangModel.Horoscope.P1.AuspiciousGemstones,
                    SecondTitle = "",
                    FirstSource = "GraphicAus",
                    SecondSource = "",
                    FirstColumnNo = 0,
                    SecondColumnNo = 1,
                    FrameFrameVisible = true,
                    SecondFrameVisible = false,
                    FirstColumnSpanNo = 1,
                    SecondColumnSpanNo = 1
                }
            };
            // A new collection is built on each call, so one caller's changes never reach
            // another's.
            return horoscopes;
        }
    }
}
