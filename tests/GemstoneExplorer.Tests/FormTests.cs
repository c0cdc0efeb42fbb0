/*
 * Each test drives the birth-details form end to end through Phone, starting from a fresh install.
 * Typing, tapping, the date and time pickers and the city search fill the fields, and submitting
 * either opens the horoscope or shows one field's message. Some tests read the saved row back from
 * UserEnteries to check what was stored.
 */
using System.Linq;
using Xunit;

namespace GemstoneExplorer.Tests
{
    /// <summary>The birth-details form, the city search and saving.</summary>
    public class FormTests
    {
        /// <summary>
        /// Tapping the field opens its picker. A command naming the picker's Index, as Find reports
        /// it, then sets the value, and the phone is returned so calls can chain.
        /// </summary>
        static Phone PickDateAndTime(Phone phone, string date, string time)
        {
            phone.Tap("txtDate").Do($"date {phone.Find("DatePicker").Index} {date}");
            return phone.Tap("txtTime").Do($"time {phone.Find("BirthPicker").Index} {time}");
        }

        [Fact]
        public void ACompleteEntryThroughTheCitySearchOpensTheHoroscope()
        {
            using var phone = Phone.Installed("en");
            phone.Expect("Enter your birth details").Type("txtName", "Meera").Tap("radioBtnFemale");
            PickDateAndTime(phone, "1985-03-02", "11:45 PM");
            phone.Tap("txtBirthPlace").Expect("Select City").Type("txtSearchBox", "mu");
            // Two letters list no cities; the third letter ("mum") brings up the Mumbai row.
            Assert.Empty(phone.All("Row"));
            phone.Type("txtSearchBox", "mum").Tap("Mumbai | India");
            Assert.Equal("Meera", phone.Value("txtName"));
            Assert.Equal(("1985-03-02", "11:45 PM", "(x) Female"), (phone.Value("txtDate"), phone.Value("txtTime"), phone.Value("radioBtnFemale")));
            // Picking the city fills the country, the coordinates with their directions and the
            // zone, so the form is ready to submit.
            Assert.Equal(("India", "Mumbai", "72.53", "E", "19.04", "N", "5.5"), (phone.Value("txtCountry"), phone.Value("txtCity"),
                phone.Value("txtLong"), phone.Value("LongDir"), phone.Value("txtLat"), phone.Value("LatDir"), phone.Value("txtTimeZone")));
            phone.Tap("btnSubmit").Expect("Your Horoscope").Expect("Meera");
            using var db = phone.Database();
            // Female is stored as Gender 0, and the latitude is stored as the form showed it,
            // 19.04 with N.
            Assert.Equal("Meera|1985-03-02|11:45 PM|0|Mumbai|19.04|N", db.ExecuteScalar<string>(
                "SELECT Name||'|'||Dob||'|'||BirthTime||'|'||Gender||'|'||City||'|'||Latitude||'|'||LatDir FROM UserEnteries"));
        }

        [Fact]
        public void EditingUpdatesThePersonAndShowsTheMenuPage()
        {
            using var phone = Phone.Installed("en", Phone.Asha);
            phone.Tap("IconEdit.png");
            Assert.Equal(("Asha", "1990-07-15", "6:30 AM", "New Delhi,India"), (phone.Value("txtName"), phone.Value("txtDate"), phone.Value("txtTime"), phone.Value("txtBirthPlace")));
            // Tapping FrameLatDir turns Asha's N into S. The query below finds a single row with S
            // and 7:15 AM, so the edit updated Asha in place instead of adding a person.
            phone.Tap("txtTime").Do($"time {phone.Find("BirthPicker").Index} 7:15 AM").Tap("FrameLatDir").Tap("btnSubmit");
            phone.Expect("Choose a person");
            // The submit returns to the person list, whose only row now carries the new time.
            Assert.Equal(new[] { "1 | Asha | 1990-07-15 | 7:15 AM" }, phone.All("Row").Select(r => r.Value));
            using var db = phone.Database();
            Assert.Equal("1|7:15 AM|S", db.ExecuteScalar<string>("SELECT count(*)||'|'||max(BirthTime)||'|'||max(LatDir) FROM UserEnteries"));
        }

        [Fact]
        public void EachFieldCheckShowsItsMessageUntilTheFieldIsCorrected()
        {
            using var phone = Phone.Installed("en");
            phone.Tap("btnSubmit").Expect("Please enter the name");
            phone.Type("txtName", "Kiran");
            Assert.False(phone.Shows("Please enter the name"));
            phone.Tap("btnSubmit").Expect("Please enter a valid date of birth");
            phone.Type("txtDate", "1990-13-45").Tap("btnSubmit").Expect("Please enter a valid date of birth");
            // A 24-hour time such as 18:30, typed over the picked time, fails the birth-time
            // check.
            PickDateAndTime(phone, "1990-07-15", "6:30 AM").Type("txtTime", "18:30").Tap("btnSubmit").Expect("Please enter a valid birth time");
            phone.Tap("txtTime").Do($"time {phone.Find("BirthPicker").Index} 6:30 AM").Tap("btnSubmit").Expect("Select City");
            phone.Type("txtSearchBox", "Delhi").Tap("New Delhi | India");
            // A longitude needs digits on both sides of a point: a bare sign, a leading point and
            // a trailing point all fail.
            foreach (var longitude in new[] { "-", ".5", "5.", "-.5" })
                phone.Type("txtLong", longitude).Tap("btnSubmit").Expect("Please enter a valid longitude");
            // The latitude message appears as soon as the field is emptied, without a submit.
            phone.Type("txtLong", "77.12").Type("txtLat", "").Expect("Please enter a valid latitude").Type("txtLat", "28.36");
            phone.Type("txtTimeZone", "5.").Tap("btnSubmit").Expect("Please enter a valid time zone");
            phone.Type("txtTimeZone", "5.5").Tap("btnSubmit").Expect("Your Horoscope");
        }

        [Fact]
        public void AZoneTheCalculationCannotReadIsReportedOnTheHoroscope()
        {
            using var phone = Phone.Installed("en");
            PickDateAndTime(phone.Type("txtName", "Kiran"), "1990-07-15", "6:30 AM").Tap("txtBirthPlace").Type("txtSearchBox", "Delhi").Tap("New Delhi | India");
            // 5:30 passes the form's checks and is only rejected when the horoscope is worked out.
            phone.Type("txtTimeZone", "5:30").Tap("btnSubmit").Expect("Invalid format of timezone");
        }
    }
}
