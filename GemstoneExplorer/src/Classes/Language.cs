/*
 * Loads the texts of a selected language into shared static lists. Each Language constructor call
 * replaces fourteen static lists of Entry (a text plus its item type) through out arguments of one
 * GetLanguage call, so all code reading those lists sees the language built last. The static
 * GetValue, GetGen and GetSymbol helpers do not use the lists; they look up single terms by topic,
 * category and head through the LanguageInterface dependency service.
 */
using GemstoneExplorer.Models;
using GemstoneExplorer.Classes;
using GemstoneExplorer.Interfaces;
using Xamarin.Forms;

namespace GemstoneExplorer.Classes
{
    public class Language
    {
        /// <summary>
        /// A display text paired with the item type it belongs to. Its own ItemTypes list is
        /// separate from the static Language.ItemTypes and is not filled by the constructor below.
        /// </summary>
        public class Entry
        {
            public System.Collections.Generic.List<string> ItemTypes = new System.Collections.Generic.List<string>();
            public string Text { get; set; }
            public string ItemType { get; set; }
            public Entry(string text, string itemType)
            {
                this.Text = text;
                this.ItemType = itemType;
            }
        }

        /// <summary>
        /// Each list starts empty, so code that reads it before any Language is built gets an empty
        /// list rather than null.
        /// </summary>
        public static System.Collections.Generic.List<Entry> ItemTypes = new System.Collections.Generic.List<Entry>();

        public static System.Collections.Generic.List<Entry> ParameterTypes = new System.Collections.Generic.List<Entry>();

        public static System.Collections.Generic.List<Entry> ParameterSubTypes = new System.Collections.Generic.List<Entry>();

        public static System.Collections.Generic.List<Entry> Shapes = new System.Collections.Generic.List<Entry>();

        public static System.Collections.Generic.List<Entry> Clarities = new System.Collections.Generic.List<Entry>();

        public static System.Collections.Generic.List<Entry> Colors = new System.Collections.Generic.List<Entry>();

        public static System.Collections.Generic.List<Entry> Provenances = new System.Collections.Generic.List<Entry>();

        public static System.Collections.Generic.List<Entry> Starts = new System.Collections.Generic.List<Entry>();

        public static System.Collections.Generic.List<Entry> Cut_Grade_Symmetries = new System.Collections.Generic.List<Entry>();

        public static System.Collections.Generic.List<Entry> Results = new System.Collections.Generic.List<Entry>();

        public static System.Collections.Generic.List<Entry> Birthstones = new System.Collections.Generic.List<Entry>();

        public static System.Collections.Generic.List<Entry> Labels = new System.Collections.Generic.List<Entry>();

        public static System.Collections.Generic.List<Entry> More = new System.Collections.Generic.List<Entry>();

        public static System.Collections.Generic.List<Entry> Gem_Information = new System.Collections.Generic.List<Entry>();

        /// <summary>The tables of the language database: general astrology terms, and the gemstone texts.</summary>
        public enum AstroTopic { General, Gemstone }

        /// <summary>A term of the current language database, by category and head.</summary>
        public static string GetValue(AstroTopic topic, string category, string head)
        {
            // The enum member's name is passed as a string, so "General" or "Gemstone" selects the
            // table; renaming a member changes the lookup key.
            return DependencyService.Get<LanguageInterface>().GetValueCat(topic.ToString(), category, head);
        }

        public static string GetGen(string category, string head)
        {
            return GetValue(AstroTopic.General, category, head);
        }

        public static string GetSymbol(string symbol)
        {
            // Looks up the symbol in the "Symbols" category of the General table.
            return GetGen("Symbols", symbol);
        }

        public Language(string lang)
        {
            LanguageModel language = new LanguageModel();

            // During App construction MainPage is still null, so the first load asks the
            // dependency service for ISQLite. Later loads, for example after a language change,
            // reuse the connection stored in Globals.
            if (Application.Current.MainPage != null)
            {
                // The out arguments assign the static fields directly, so the previous lists are
                // dropped and the new ones take their place.
                language = Globals.SQLiteConnection.GetLanguage(lang, out ItemTypes, out ParameterTypes, out ParameterSubTypes, out Shapes, out Clarities, out Colors, out Provenances, out Starts, out Cut_Grade_Symmetries, out Results, out Birthstones, out Labels, out More, out Gem_Information);
            }
            else
            {
                language = DependencyService.Get<ISQLite>().GetLanguage(lang, out ItemTypes, out ParameterTypes, out ParameterSubTypes, out Shapes, out Clarities, out Colors, out Provenances, out Starts, out Cut_Grade_Symmetries, out Results, out Birthstones, out Labels, out More, out Gem_Information);
            }
        }
    }
}
