using Xunit;
using static ConvertHindi;

namespace GemstoneExplorer.Tests
{
    /// <summary>Hindi text between Unicode and the KrutiDev font encoding, by the conversion table.</summary>
    public class ConvertHindiTests
    {
        [Fact]
        public void UnicodeToKrutiDevAndBack()
        {
            // KrutiDev writes the i-matra before a conjunct (स्थिति) or a nukta letter's neighbour (लड़कियां), and the reph after a conjunct (अर्घ्य)
            foreach (var (unicode, krutiDev) in new[] { ("कमल", "dey"), ("राम", "jke"), ("किताब", "fdrkc"), ("भारत", "Hkkjr"), ("", ""),
                ("स्थिति", "fLFkfr"), ("लड़कियां", "yM+fd;ka"), ("अर्घ्य", "v?;Z") })
            {
                Assert.Equal(krutiDev, Replacer(FontName.Unicode, FontName.KurtiDev, unicode));
                Assert.Equal(unicode, Replacer(FontName.KurtiDev, FontName.Unicode, krutiDev));
            }
        }

        [Fact]
        public void AnIMatraBeforeAHalfConsonantAfterTheStartOrAtTheEndOfTheText()
        {
            // the conjunct with tra is joined where it stands, keeping the letters before it
            Assert.StartsWith("मन्त्रि", Replacer(FontName.KurtiDev, FontName.Unicode, "efU="));
            // Only the start is checked. An i-matra and a half consonant that close the text must
            // not fail or disturb the word before them.
            Assert.StartsWith("किताब", Replacer(FontName.KurtiDev, FontName.Unicode, "fdrkc fL"));
        }

        [Fact]
        public void ARephOnTheFirstLetterAndAJoinerAtTheEndOfTheText()
        {
            Assert.Equal("र्का", Replacer(FontName.KurtiDev, FontName.Unicode, "dkZ"));
            // A joiner with nothing after it must leave the letter before it in place. What the
            // joiner itself becomes is not checked.
            Assert.StartsWith("क", Replacer(FontName.KurtiDev, FontName.Unicode, "dÆ"));
        }
    }
}
