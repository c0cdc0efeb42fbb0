/*
 * Covers a fresh install with no prepared database: the language page first, then the
 * birth-details page, the values stored on the first start, and what a restart on the same data
 * shows. It then covers a Hindi-to-English round trip through the menu and the files the app holds
 * open afterwards.
 */
using System.Linq;
using Xunit;

namespace GemstoneExplorer.Tests
{
    /// <summary>First start and the language choice.</summary>
    public class StartTests
    {
        [Fact]
        public void FirstStartInEnglishThenTheMenuPageOnTheNextStart()
        {
            // No using here, because Restart disposes this phone before copying its files.
            var phone = new Phone();
            phone.Expect("Choose Language");
            // The radios carry no text of their own, and the first one is marked as chosen.
            Assert.Equal(new[] { "(x) ", "( ) " }, phone.All("Radio").Select(r => r.Value));
            phone.Tap("SUBMIT");
            Assert.Equal("Enter your birth details", phone.Value("lblBirthDetails"));
            Assert.Empty(phone.All("Loading"));
            using (var db = phone.Database())
            {
                Assert.Equal(1, db.ExecuteScalar<int>("SELECT appStartCount FROM appStart"));
                Assert.Equal("en", db.ExecuteScalar<string>("SELECT selectedLanguageCode FROM settings"));
            }

            // On the second start the update popup comes first, and the like counter has reached
            // 1.
            using var again = phone.Restart();
            again.Expect("A new version of the app is available.").Tap("LATER").Expect("Enter your birth details").Menu().Expect("Home");
            using (var db = again.Database())
                Assert.Equal(1, db.ExecuteScalar<int>("SELECT likeCount FROM applike"));
        }

        [Fact]
        public void HindiThenEnglishAgainFromTheMenu()
        {
            using var phone = new Phone();
            phone.Tap("Hindi").Tap("SUBMIT");
            Assert.Equal("अपना जन्म विवरण दर्ज करें", phone.Value("lblBirthDetails"));
            phone.Back().Menu();
            phone.Expect("भाषा बदलें");
            phone.Tap("भाषा बदलें");
            phone.Expect("भाषा चुनें");
            phone.Tap("English").Tap("जमा करें");
            phone.Expect("Enter your birth details");
            phone.Menu();
            phone.Expect("Change Language");
            // one connection to each database in use, and the shipped copies closed once copied
            var files = phone.OpenFiles();
            // Assert.Single with a predicate needs exactly one match, so a second open handle on
            // this database fails the test.
            Assert.Single(files, f => f.EndsWith("Documents/GemstoneExplorer.db"));
            // This matches a second database whose name begins with Gemstone. rather than
            // GemstoneExplorer, and it too must be open exactly once.
            Assert.Single(files, f => f.Contains("Documents/Gemstone."));
            Assert.DoesNotContain(files, f => f.Contains("/Assets/"));
        }
    }
}
