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
            foreach (var (unicode, krutiDev) in new[] { ("कमल", "dey"), ("राम", "jke"), ("किताब", "fdrkc"), ("भारत", "Hkkjr"), ("", "") })
            {
                Assert.Equal(krutiDev, Replacer(FontName.Unicode, FontName.KurtiDev, unicode));
                Assert.Equal(unicode, Replacer(FontName.KurtiDev, FontName.Unicode, krutiDev));
            }
        }
    }
}
