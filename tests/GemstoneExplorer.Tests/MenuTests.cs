/*
 * These tests tap menu items through Phone and check the screen each item opens, the messages
 * handed to the browser, share and launcher, and the logout of a stored login.
 */
using System.Linq;
using Xunit;

namespace GemstoneExplorer.Tests
{
    /// <summary>The menu page (SideBar).</summary>
    public class MenuTests
    {
        [Fact]
        public void HomeSettingsAndLanguageOpenTheirScreensAndCloseTheMenu()
        {
            using var phone = Phone.Installed("en", Phone.Asha);
            phone.Menu().Tap("Settings").Expect("Select Kundali");
            // Opening Settings closes the menu, so its Home item is gone from the screen.
            Assert.DoesNotContain(phone.Screen, i => i.Value == "Home");
            phone.Menu().Tap("Change Language").Expect("Choose Language");
            phone.Menu().Tap("Home").Expect("Choose a person").Expect("Asha");
        }

        [Fact]
        public void ExternalItemsHandTheirAddressesToTheBrowserShareAndLauncher()
        {
            using var phone = Phone.Installed("en", Phone.Asha);
            foreach (var item in new[] { "Obralin Website", "YouTube Channel", "Facebook Page", "Other Apps", "Share Application", "Rate Us" })
                phone.Menu().Tap(item);
            // The log lines are checked in tap order. The share message spans two entries, and
            // lines marked [appcenter] are left out.
            Assert.Equal(new[]
            {
                "[browser] https://obralin.com/",
                "[browser] https://www.youtube.com/channel/ExampleChannelId",
                "[browser] https://www.facebook.com/obralin",
                "[browser] https://play.google.com/store/apps/developer?id=Obralin.com",
                "[share] Obralin Gemstone Kundali | I liked this app 'Obralin Gemstone Kundali' for Android phones! Click on the link below to try it out",
                "URL: | https://play.google.com/store/apps/details?id=com.obralin.gemstoneexplorer",
                "[launcher] http://play.google.com/store/apps/details?id=com.obralin.gemstoneexplorer",
            }, phone.Log.Where(l => !l.StartsWith("[appcenter]")));
        }

        [Fact]
        public void LogoutIsListedOnlyWhileLoggedInAndMarksTheLoginInactive()
        {
            using var phone = Phone.Installed("en", db => db.Execute("INSERT INTO UserLoginDetails VALUES ('Ravi', 'ravi@example.com', 1)"), Phone.Asha);
            // The login row is inserted with Active 1, so the menu shows its email and Logout.
            // After Logout the row holds Active 0, and both are gone from the menu.
            phone.Menu().Expect("ravi@example.com").Tap("Logout");
            using (var db = phone.Database())
                Assert.Equal(0, db.ExecuteScalar<int>("SELECT Active FROM UserLoginDetails"));
            phone.Menu();
            Assert.False(phone.Shows("Logout"));
            Assert.False(phone.Shows("ravi@example.com"));
        }
    }
}
