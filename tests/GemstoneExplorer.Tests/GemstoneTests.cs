/*
 * These tests check the gemstone pages of the stored person through Phone, each starting on the
 * horoscope page reached from the person list's view icon. They check the gem chosen for each life
 * area, the text of the area and gem pages, the page order that Next and Back follow, and that
 * every Hindi page shows as many elements as its English counterpart.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace GemstoneExplorer.Tests
{
    /// <summary>Gemstones for the known person (lagna Cancer): luck 9th Pisces → Jupiter, mind 4th Libra → Venus, health 1st → Moon,
    /// family 2nd Leo → Sun, income 11th Taurus → Venus, children 5th Scorpio → Mars.</summary>
    public class GemstoneTests
    {
        static Phone Horoscope(string language = "en") => Phone.Installed(language, Phone.Asha).Tap("IconView.png");

        /// <summary>How many elements each page shows, from page 1 through Next to the last.</summary>
        static List<int> Walk(string language, string firstTile)
        {
            using var phone = Horoscope(language).Tap(firstTile);
            var counts = new List<int> { phone.Screen.Count };
            while (phone.Shows("IconNext.png"))
                counts.Add(phone.Tap("IconNext.png").Screen.Count);
            return counts;
        }

        [Fact]
        public void AuspiciousGemstonesShowEachLifeAreaWithItsGemAndOpenItsPage()
        {
            using var phone = Horoscope().Tap("Auspicious Gemstones");
            phone.Expect("Lagna : Cancer");
            // The tiles come in the order luck, health, mental peace, children, income, family
            // welfare, which differs from the order of the Next pages checked below.
            Assert.Equal(new[] { "Gemstone for luck | Yellow Sapphire (Pukhraj)", "Gemstone for health | Pearl (Moti)",
                "Gemstone for mental peace | Diamond (Heera)", "Gemstone for children | Red Coral (Moonga)", "Gemstone for income | Diamond (Heera)",
                "Gemstone for family welfare | Ruby (Manik)" }, phone.All("Tap(Frame)").Select(f => f.Value));
            phone.Tap("Gemstone for children | Red Coral (Moonga)").Expect("Red Coral (Moonga)").Expect("Red Coral (Moonga) is the gem of Mars.");
        }

        [Fact]
        public void AGemstoneForPageShowsTheGemAndTheAscendantsText()
        {
            using var phone = Horoscope().Tap("Gemstone for mental peace");
            Assert.Equal("Gemstone for mental peace", phone.Value("lblHeading"));
            phone.Expect("Gemstone : Diamond (Heera)")
                .Expect("For Cancer lagna the fourth house, which stands for mental peace, is Libra; its lord Venus gives Diamond (Heera).");
        }

        [Fact]
        public void AGemDetailPageShowsTheGemsAreasAndDetails()
        {
            using var phone = Horoscope().Tap("Gem for income in detail");
            Assert.Equal("Diamond (Heera)", phone.Value("lblHeading"));
            // The income gem's detail page names the area it serves, its planet and its wearing
            // details.
            phone.Expect("Effect on : Gemstone for income.").Expect("Diamond (Heera) is the gem of Venus.").Expect("0.5 to 1 carats.")
                .Expect("On the middle finger of the working hand.").Expect("Substitutes: white sapphire, zircon.");
        }

        [Fact]
        public void EveryPageInHindiShowsEverythingItShowsInEnglish()
        {
            var english = Walk("en", "Birth Details");
            Assert.Equal(18, english.Count);
            // Equal counts page by page mean no Hindi page drops or adds an element; the walk
            // starts from the Hindi Birth Details tile.
            Assert.Equal(english, Walk("hi", "जन्म विवरण"));
        }

        [Fact]
        public void NextAndBackWalkThePagesInTileOrder()
        {
            using var phone = Horoscope().Tap("Birth Details");
            // Screen[2] is read as each page's title.
            var titles = new List<string> { phone.Screen[2].Value };
            while (phone.Shows("IconNext.png"))
                titles.Add(phone.Tap("IconNext.png").Screen[2].Value);
            // Diamond appears twice because mental peace and income both fall to Venus; the gem
            // pages follow the order of the area pages.
            Assert.Equal(new[] { "Birth Details", "Astrology Basics", "Lagna Kundali", "Planetary Positions at Birth Time", "Auspicious Gemstones",
                "Effectiveness of Gemstones", "Gemstone for luck", "Gemstone for mental peace", "Gemstone for health", "Gemstone for family welfare",
                "Gemstone for income", "Gemstone for children", "Yellow Sapphire (Pukhraj)", "Diamond (Heera)", "Pearl (Moti)", "Ruby (Manik)",
                "Diamond (Heera)", "Red Coral (Moonga)" }, titles);
            var back = new List<string>();
            while (phone.Shows("IconBack.png"))
                back.Add(phone.Tap("IconBack.png").Screen[2].Value);
            titles.Reverse();
            // Reversed, the 18 titles start with the last page, where the Back walk begins. The 17
            // titles after it are the pages Back shows, ending on Birth Details, where no Back
            // icon is left.
            Assert.Equal(titles.GetRange(1, 17), back);
        }
    }
}
