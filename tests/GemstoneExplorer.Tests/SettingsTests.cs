/*
 * Checks the kundali style setting from end to end. South Indian is chosen in Settings, and the
 * test checks the radio marks, the stored kundaliStyle value and the BgImage on the Lagna Kundali
 * page. It then switches back to North Indian.
 */
using System.Linq;
using Xunit;

namespace GemstoneExplorer.Tests
{
    /// <summary>Settings: the kundali style.</summary>
    public class SettingsTests
    {
        [Fact]
        public void TheChosenStyleIsStoredAndDrawnOnTheLagnaKundali()
        {
            using var phone = Phone.Installed("en", Phone.Asha);
            phone.Menu().Tap("Settings");
            // The element listed just before the South Indian label is tapped by its index.
            phone.Do($"tap {phone.Find("( ) South Indian").Index - 1}");
            Assert.Equal(new[] { "( ) North Indian", "(x) South Indian" }, phone.All("Radio").Select(r => r.Value));
            // A skip of 0 takes the first touchable Lagna Kundali entry.
            phone.Tap("SUBMIT").Tap("IconView.png").Tap("Lagna Kundali", 0);
            phone.Expect("Lagna Kundali");
            Assert.Equal("ImageSouth", phone.Value("BgImage"));
            using (var db = phone.Database())
                Assert.Equal("SouthIndian", db.ExecuteScalar<string>("SELECT kundaliStyle FROM settings"));

            phone.Menu().Tap("Settings").Tap("( ) North Indian").Tap("SUBMIT");
            phone.Tap("IconView.png").Tap("Lagna Kundali", 0);
            Assert.Equal("ImageNorth", phone.Value("BgImage"));
        }
    }
}
