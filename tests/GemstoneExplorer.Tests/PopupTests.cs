/*
 * Drives the like-app, rate-app and update-app popups by changing the prepared database before the
 * app starts, then tapping through each popup and checking both the screen and the stored values.
 * Started stores one person and runs one SQL statement so that a popup is due. LikeCount reads the
 * like counter, and can overwrite it, between steps, so each choice can be checked for resetting
 * it. A visit to the store shows only as a launcher line in the phone's log, not on the screen.
 */
using System;
using Xunit;

namespace GemstoneExplorer.Tests
{
    /// <summary>The like-app, rate-app and update-app popups.</summary>
    public class PopupTests
    {
        const string StoreLink = "[launcher] http://play.google.com/store/apps/details?id=com.obralin.gemstoneexplorer";

        static Phone Started(string setup) => Phone.Installed("en", db => db.Execute(setup), Phone.Asha);

        /// <summary>
        /// A given value is written before the read, so the returned count is the one just set. A
        /// new connection is opened on each call.
        /// </summary>
        static int LikeCount(Phone phone, int? set = null)
        {
            using var db = phone.Database();
            if (set != null) db.Execute("UPDATE applike SET likeCount = ?", set);
            return db.ExecuteScalar<int>("SELECT likeCount FROM applike");
        }

        [Fact]
        public void LikeAppChoicesOpenRateOrFeedbackOrCloseAndResetTheCount()
        {
            // With the count at 5, Back on the start page raises the like-app popup instead of
            // leaving the app.
            using var phone = Started("UPDATE applike SET likeCount = 5");
            phone.Back().Expect("Do you like this app?").Tap("Can't decide").Expect("Choose a person");
            Assert.Equal(0, LikeCount(phone));
            // The count is put back above zero before each further Back, because the previous
            // choice set it to 0.
            LikeCount(phone, 6);
            phone.Back().Tap("YES").Expect("Would you rate us on the Play Store?");
            Assert.Equal(0, LikeCount(phone));
            LikeCount(phone, 6);
            phone.Tap("YES").Expect("Choose a person");
            // Opening the store leaves only this launcher line in Log.
            Assert.Contains(StoreLink, phone.Log);
            phone.Back().Tap("NO").Expect("Tell us what you think");
            Assert.Equal(0, LikeCount(phone));
        }

        [Fact]
        public void RateAppNoIsStoredAndTheLikeAppPopupNoLongerAppears()
        {
            using var phone = Started("UPDATE applike SET likeCount = 5");
            phone.Back().Tap("YES").Tap("NO").Expect("Choose a person");
            using (var db = phone.Database())
                Assert.Equal(1, db.ExecuteScalar<int>("SELECT isNeverShow FROM applike"));
            // Even with a count of 9, Back now leaves the app once isNeverShow is 1, so Closed
            // turns true.
            LikeCount(phone, 9);
            phone.Back();
            Assert.True(phone.Closed);
        }

        [Fact]
        public void UpdateAppOpensOnceADayAndLeadsToTheStore()
        {
            // The date uses the same dd/MM/yyyy form that Installed writes. Yesterday's date makes
            // the update popup due, while Installed alone stores today's date.
            var yesterday = DateTime.Now.AddDays(-1).ToString("dd/MM/yyyy");
            using var phone = Started($"UPDATE appUpdate SET showDate = '{yesterday}'");
            phone.Expect("Update available").Tap("UPDATE NOW").Expect("Choose a person");
            Assert.Contains(StoreLink, phone.Log);
            // Restart copies this phone's files, so anything the first run stored about the popup
            // carries over to the second start.
            using (var again = phone.Restart())
            {
                again.Expect("Choose a person");
                Assert.False(again.Shows("Update available"));
            }
            // A separate fresh install with the same due date checks the LATER choice on its own.
            using var later = Started($"UPDATE appUpdate SET showDate = '{yesterday}'");
            later.Tap("LATER").Expect("Choose a person");
        }
    }
}
