/*
 * Static wrappers that resolve the platform's ISQLite through DependencyService on each call. Get
 * reads the settings row, and each update passes the whole Settings object and returns the int
 * that ISQLite gives.
 */
using GemstoneExplorer.Interfaces;
using Xamarin.Forms;

namespace GemstoneExplorer.Models {
    /// <summary>The app's settings row (table settings), kept through the platform's ISQLite.</summary>
    public class SettingsModel {
        public class Settings {
            public string SelectedLanguageCode { get; set; }
            public string KundaliStyle { get; set; }
        }

        public static Settings Get() {
            return DependencyService.Get<ISQLite>().GetLang();
        }

        /// <summary>
        /// Both update calls take the whole Settings object; which column each one writes is left
        /// to ISQLite.
        /// </summary>
        public static int UpdateLanguage(Settings settings) {
            return DependencyService.Get<ISQLite>().UpdateLang(settings);
        }

        public static int UpdateKundali(Settings settings) {
            return DependencyService.Get<ISQLite>().UpdateKundali(settings);
        }
    }
}
