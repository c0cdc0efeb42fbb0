/*
 * These tests check the list of stored persons through Phone: its rows, the name search, deleting,
 * the alerts for invalid stored fields, and the back press with the like-app popup.
 */
using System.Linq;
using Xunit;

namespace GemstoneExplorer.Tests
{
    /// <summary>The person list (SelectUser).</summary>
    public class PersonListTests
    {
        /// <summary>
        /// Builds a person's values in the order Installed takes them, with female gender 0 and New
        /// Delhi's coordinates and zone by default; one argument is overridden to make a field
        /// invalid.
        /// </summary>
        static object[] Person(string name, string dob = "1990-07-15", string time = "6:30 AM", string longitude = "77.12", string latitude = "28.36", string zone = "5.5") =>
            new object[] { name, dob, time, 0, "New Delhi", "India", longitude, "E", latitude, "N", zone, 1 };

        [Fact]
        public void ListsSearchesByNamePrefixAndOpensAHoroscope()
        {
            using var phone = Phone.Installed("en", Phone.Asha, Person("Bhavesh"), Person("asmita"));
            // Rows are numbered from 1 in the order given, with no sorting by name.
            Assert.Equal(new[] { "1 | Asha | 1990-07-15 | 6:30 AM", "2 | Bhavesh | 1990-07-15 | 6:30 AM", "3 | asmita | 1990-07-15 | 6:30 AM" },
                phone.All("Row").Select(r => r.Value));
            phone.Expect("Login");
            phone.Type("txtSearchBox", "AS");
            // The search matches a name prefix without regard to case: AS finds Asha and asmita
            // but not Bhavesh.
            Assert.Equal(new[] { "Asha", "asmita" }, phone.All("Row").Select(r => r.Value.Split(" | ")[1]));
            phone.Type("txtSearchBox", "");
            Assert.Equal(3, phone.All("Row").Count());
            // The index picks the view icon of the second row, counting from 0.
            phone.Tap("IconView.png", 1).Expect("Your Horoscope").Expect("Bhavesh");
        }

        [Fact]
        public void DeleteAsksAndRemovesOnlyOnYes()
        {
            using var phone = Phone.Installed("en", Phone.Asha, Person("Bhavesh"));
            phone.Tap("IconDelete.png").Expect("Do you want to delete this person?").Tap("NO");
            Assert.Equal(2, phone.All("Row").Count());
            phone.Tap("IconDelete.png").Tap("YES");
            Assert.Equal(new[] { "1 | Bhavesh | 1990-07-15 | 6:30 AM" }, phone.All("Row").Select(r => r.Value));
            using var db = phone.Database();
            // The database confirms that the row is deleted, not just hidden.
            Assert.Equal(new[] { "Bhavesh" }, db.QueryScalars<string>("SELECT Name FROM UserEnteries"));
        }

        [Fact]
        public void StoredPersonsWithAnInvalidFieldGetTheirAlertAndNoHoroscope()
        {
            // Each invalid field brings its own alert. The row with 15 Jul 1990 and 06:30 gets the
            // birth-time alert, and a zone of 5:30 gets a different alert from a zone of -.
            var persons = new[]
            {
                (Person("Zone", zone: "-"), "Please enter the Time Zone again."),
                (Person("Latitude", latitude: ".5"), "Please enter the Latitude again."),
                (Person("Longitude", longitude: "5."), "Please enter the Longitude again."),
                (Person("Date", dob: "15/07/1990"), "Please enter the Date of Birth again."),
                (Person("Time", dob: "15 Jul 1990", time: "06:30"), "Sorry! Something went wrong, please enter the birth time again."),
                (Person("Zone text", zone: "5:30"), "Something went wrong, please enter the timezone again"),
            };
            using var phone = Phone.Installed("en", persons.Select(p => p.Item1).ToArray());
            for (int i = 0; i < persons.Length; i++)
            {
                // Row i's view icon opens row i's alert; closing the alert leaves the list shown.
                phone.Tap("IconView.png", i).Expect(persons[i].Item2).Tap("Close");
                phone.Expect("Choose a person");
            }
        }

        [Fact]
        public void BackShowsTheLikeAppPopupAfterSixStartsOtherwiseClosesTheApp()
        {
            // With likeCount already at 5, this back press shows the like-app popup instead of
            // closing the app.
            using (var phone = Phone.Installed("en", db => db.Execute("UPDATE applike SET likeCount = 5"), Phone.Asha))
                phone.Back().Expect("Do you like this app?");
            using (var phone = Phone.Installed("en", db => db.Execute("UPDATE applike SET likeCount = 5, isNeverShow = 1"), Phone.Asha))
            {
                // With isNeverShow set, the popup is skipped: back closes the app and leaves a
                // thank-you toast.
                phone.Back();
                Assert.True(phone.Closed);
                Assert.Contains("[toast] Thank you for using Obralin Gemstone Kundali", phone.Log);
            }
        }
    }
}
