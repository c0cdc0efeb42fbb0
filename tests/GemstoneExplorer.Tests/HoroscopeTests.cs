/*
 * These tests read the stored person's horoscope pages through Phone and compare them with fixed
 * expected text; planet degrees only need to fall within Tolerance. Open installs the app with the
 * person, then taps the view icon and a tile. Degrees turns a shown degree-minute-second value
 * into decimal degrees for those range checks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace GemstoneExplorer.Tests
{
    /// <summary>
    /// The horoscope page and its calculation pages, for the known person (Phone.Asha). Reference positions come from the
    /// astronomy-engine ephemeris (geocentric ecliptic longitudes of date, 1990-07-15 01:00 UT, 28°36' N 77°12' E), less the
    /// KP ayanamsa of that date (23.628°); they must agree within 0.1°.
    /// </summary>
    public class HoroscopeTests
    {
        const double Tolerance = 0.1;

        static Phone Open(string tile, string language = "en")
        {
            var phone = Phone.Installed(language, Phone.Asha);
            return phone.Tap("IconView.png").Tap(tile);
        }

        /// <summary>
        /// The whole text must have the form d°m's", e.g. 9°56'10" gives 9 + 56/60 + 10/3600 =
        /// 9.936. Any other form leaves the groups empty, and int.Parse then throws.
        /// </summary>
        static double Degrees(string text)
        {
            var m = Regex.Match(text, @"^(\d+)°(\d+)'(\d+)""$");
            return int.Parse(m.Groups[1].Value) + int.Parse(m.Groups[2].Value) / 60d + int.Parse(m.Groups[3].Value) / 3600d;
        }

        [Fact]
        public void TheHoroscopePageListsItsTilesAndBackGoesToTheMenuPage()
        {
            using var phone = Phone.Installed("en", Phone.Asha);
            phone.Tap("IconView.png").Expect("Your Horoscope").Expect("Asha").Expect("Charts and Calculations").Expect("Predictions");
            var tiles = phone.All("Tap(Frame)").Select(t => t.Value).ToList();
            Assert.Equal(new[] { "Birth Details", "Astrology Basics", "Lagna Kundali", "Planetary Positions", "Auspicious Gemstones",
                "Effectiveness of Gemstones", "Gemstone for luck" }, tiles.Take(7));
            Assert.Equal(18, tiles.Count);
            phone.Back().Expect("Choose a person");
        }

        [Fact]
        public void BirthDetails()
        {
            using var phone = Open("Birth Details");
            Assert.Equal("Asha", phone.After("Name"));
            Assert.Equal("15 July 1990, Sunday", phone.After("Date of Birth"));
            // The birth time is shown with its zone in brackets.
            Assert.Equal("06:30:00 AM(5.5)", phone.After("Time of Birth"));
            Assert.Equal("New Delhi, India", phone.After("Place of Birth"));
            Assert.Equal("77° 12' E", phone.After("Longitude"));
            Assert.Equal("28° 36' N", phone.After("Latitude"));
            // 1.656 hours is about 1:39:22, checked to within 0.01 hour (36 seconds).
            Assert.InRange(TimeSpan.Parse(phone.After("Sidereal Time")).TotalHours, 1.656 - 0.01, 1.656 + 0.01);
            // Zone 5.5 puts the time meridian at 82.5° E. 77°12' E lies 5.3° west of it, which at
            // 4 minutes a degree is 21 min 12 s, so 6:30:00 becomes 06:08:48; that is the
            // correction expected below.
            Assert.Equal("06:08:48", phone.After("Local Mean Time"));
            Assert.Equal("KP New (Krishnamurti)", phone.After("Ayanamsha"));
            Assert.Equal("-00:21:12", phone.After("Local Time Correction"));
            Assert.Equal("23.44", phone.After("Obliquity"));
        }

        [Fact]
        public void AstrologyBasics()
        {
            using var phone = Open("Astrology Basics");
            var expected = new Dictionary<string, string>
            {
                ["Lagna"] = "Cancer", ["Lagna Lord"] = "Moon", ["Rashi"] = "Pisces", ["Rashi Lord"] = "Jupiter", ["Nakshatra"] = "Revati",
                ["Nakshatra Lord"] = "Mercury", ["Charan"] = "2", ["Nadi"] = "Antya", ["Tithi"] = "Krishna Ashtami", ["Yoga"] = "Sukarma",
                ["Karan"] = "Balava", ["Varna"] = "Brahmin", ["Tatwa"] = "Water", ["Vashya"] = "Jalachara (water)", ["Yoni"] = "Elephant",
                ["Gana"] = "Deva", ["First Letters"] = "Do", ["Sun Sign"] = "Gemini", ["Decanate"] = "1",
            };
            // The whole dictionary is compared so that one failure reports every label that
            // differs.
            Assert.Equal(expected, expected.ToDictionary(e => e.Key, e => phone.After(e.Key)));
        }

        [Fact]
        public void PlanetaryPositions()
        {
            using var phone = Open("Planetary Positions");
            var labels = phone.All("Label").Select(l => l.Value).ToList();
            // The table's values start two labels after the Nakshatra-Pada heading. Each planet
            // row is its name plus 6 values and the Asc row its name plus 5, so stepping at by 7
            // or 6 must land on each name in turn.
            int at = labels.IndexOf("Nakshatra-Pada") + 2;
            var rows = new Dictionary<string, List<string>>();
            foreach (var planet in new[] { "Asc", "Sun", "Mer", "Ven", "Mar", "Jup", "Sat", "Moon", "Rah", "Ket", "Ura", "Nep", "Plu" })
            {
                Assert.Equal(planet, labels[at]);
                int count = planet == "Asc" ? 6 : 7;
                rows[planet] = labels.Skip(at + 1).Take(count - 1).ToList();
                at += count;
            }
            void Check(string planet, string sign, double degrees, string nakshatraPada)
            {
                var row = rows[planet];
                // Counting from the end, ^5 is the sign, ^3 the degrees and ^2 the nakshatra-pada,
                // which fits both row lengths.
                Assert.Equal(sign, row[^5]);
                Assert.InRange(Degrees(row[^3]), degrees - Tolerance, degrees + Tolerance);
                Assert.Equal(nakshatraPada, row[^2]);
            }
            Check("Asc", "Cancer", 9.936, "Pushya-2");
            Check("Sun", "Gemini", 28.681, "Punarvasu-3");
            Check("Moon", "Pisces", 23.221, "Revati-2");
            Check("Mar", "Aries", 8.006, "Ashwini-3");
            Check("Sat", "Sagittarius", 28.369, "Uttara Ashadha-1");
            Check("Plu", "Libra", 21.375, "Vishakha-1");
            Assert.Equal(new[] { "Direct", "Retro" }, new[] { rows["Sun"][0], rows["Sat"][0] });
            // A planet row's first value is its motion. The Asc row has no such column, so its 5
            // values start with the sign.
            Assert.Equal(new[] { "Moon", "Sat" }, new[] { rows["Asc"][1], rows["Asc"][4] });
        }

        [Fact]
        public void AstrologyBasicsInHindi()
        {
            using var phone = Open("ज्योतिष मूल बातें", "hi");
            Assert.Equal("कर्क", phone.After("लग्न"));
            Assert.Equal("रेवती", phone.After("नक्षत्र"));
        }
    }
}
