/*
 * These tests check the stored person's Lagna Kundali chart, first in the North Indian style and
 * then, with the settings row set to SouthIndian, in the South Indian style.
 */
using System.Linq;
using Xunit;

namespace GemstoneExplorer.Tests
{
    /// <summary>The Lagna kundali of the known person: lagna Cancer; Sun, Venus, Jupiter in Gemini; Mercury, Ketu in Cancer;
    /// Mars in Aries; Moon in Pisces; Saturn in Sagittarius; Rahu in Capricorn.</summary>
    public class KundaliTests
    {
        /// <summary>
        /// Joins, with spaces and in screen order, the values of all items named after the box plus
        /// Planet.
        /// </summary>
        static string Box(Phone phone, string box) => string.Join(" ", phone.Screen.Where(i => i.Name == box + "Planet").Select(i => i.Value));

        [Fact]
        public void NorthIndianHousesCountFromTheLagna()
        {
            using var phone = Phone.Installed("en", Phone.Asha);
            phone.Tap("IconView.png").Tap("Lagna Kundali");
            // North Indian house h (counting from 0) shows sign (h + 3) % 12 + 1: First gives 4,
            // Cancer, and Twelfth gives 3, Gemini.
            Assert.Equal(Enumerable.Range(0, 12).Select(h => (h + 3) % 12 + 1).Select(s => s.ToString()),
                new[] { "First", "Second", "Third", "Fourth", "Fifth", "Sixth", "Seventh", "Eighth", "Ninth", "Tenth", "Eleventh", "Twelfth" }
                    .Select(h => phone.Value(h + "House")));
            Assert.Equal("Asc", phone.Value("AscLabel"));
            Assert.Equal(("Mer Ket", "Sun Ven Jup", "Moon", "Mar", "Sat", "Rah"), (Box(phone, "FirstHouse"), Box(phone, "TwelfthHouse"),
                Box(phone, "NinthHouse"), Box(phone, "TenthHouse"), Box(phone, "SixthHouse"), Box(phone, "SeventhHouse")));
            phone.Expect("Ket - Ketu");
        }

        [Fact]
        public void SouthIndianBoxesAreTheSigns()
        {
            using var phone = Phone.Installed("en", db => db.Execute("UPDATE settings SET kundaliStyle = 'SouthIndian'"), Phone.Asha);
            phone.Tap("IconView.png").Tap("Lagna Kundali");
            Assert.Equal("ImageSouth", phone.Value("BgImage"));
            // In the South Indian chart each box is a fixed sign, First being Aries, so Asc sits
            // with Cancer's planets in the fourth box.
            Assert.Equal(("Mar", "Sun Ven Jup", "Asc Mer Ket", "Sat", "Rah", "Moon"), (Box(phone, "FirstHouse"), Box(phone, "ThirdHouse"),
                Box(phone, "FourthHouse"), Box(phone, "NinthHouse"), Box(phone, "TenthHouse"), Box(phone, "TwelfthHouse")));
        }
    }
}
