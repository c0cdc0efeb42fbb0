/*
 * Tests sign-up, sign-in, password recovery, birth-record sync and feedback by pointing the app at
 * a Service process, or at a FixedReply server, through the environment given to Phone.Installed.
 * Accounts and records are mostly created directly on the service with Account and Send. The app
 * is then driven, and its effects are checked on three sides: the screen, the app's database, and
 * the service's printed lines or HTTP answers. FixedReply covers a fixed failing answer and, with
 * its gate closed, a delayed one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xunit;

namespace GemstoneExplorer.Tests
{
    /// <summary>Accounts, birth-record sync and feedback against the web-service stand-in.</summary>
    public class ServiceTests
    {
        /// <summary>"secret" as SignIn and SignUp encrypt it.</summary>
        const string Secret = "awzhkxTAuIXfWjLCyCAp2c==";

        /// <summary>
        /// Taps Login on the start page. An environment passed by the caller replaces the service's
        /// own, which lets the same helper aim the app at a FixedReply.
        /// </summary>
        static Phone LoginPage(Service service, Dictionary<string, string> environment = null) =>
            Phone.Installed("en", null, environment ?? service.Environment, Phone.Asha).Tap("Login");

        /// <summary>
        /// Returns the same phone, so a following Expect checks what tapping EmailLogIn led to.
        /// </summary>
        static Phone SignIn(Phone phone, string email, string password) =>
            phone.Type("txtEmail", email).Type("txtPassword", password).Tap("EmailLogIn");

        [Fact]
        public void SignUpThenSignInAfterFollowingTheVerificationLink()
        {
            using var service = new Service();
            using var phone = LoginPage(service).Tap("Sign Up");
            phone.Type("txtName", "Ravi").Type("txtEmail", "ravi@example.com").Type("txtPassword", "secret").Tap("ButtonContinue");
            phone.Expect("Thank you for signing up with Obralin.com.").Tap("Close");
            // FollowLink finds the link in the last mail printed for this address and returns the
            // page body. This verifies the account before the sign-in below.
            Assert.Equal("Your account is verified.", service.FollowLink("ravi@example.com"));
            SignIn(phone.Tap("Sign In"), "ravi@example.com", "secret");
            phone.Expect("Sync").Menu().Expect("Ravi").Expect("ravi@example.com").Expect("Logout");
            using var db = phone.Database();
            // Name, e-mail and Active are joined with '|', so one scalar query checks all three
            // stored login fields.
            Assert.Equal("Ravi|ravi@example.com|1", db.ExecuteScalar<string>("SELECT Name||'|'||EmailId||'|'||Active FROM UserLoginDetails"));
        }

        [Fact]
        public void SignUpWithAUsedEmailAndSignInWithAWrongPasswordOrUnverifiedAccountAreRefused()
        {
            using var service = new Service();
            // Both accounts get the encrypted form of "secret". Uma's stays unverified because
            // Account follows the mail link only when verified is true.
            service.Account("Ravi", "ravi@example.com", Secret);
            service.Account("Uma", "uma@example.com", Secret, verified: false);
            using var phone = LoginPage(service).Tap("Sign Up");
            phone.Type("txtName", "Ravi").Type("txtEmail", "ravi@example.com").Type("txtPassword", "other").Tap("ButtonContinue");
            phone.Expect("Someone's already using that email.").Tap("Close");
            // The same phone is reused for each attempt, and Type fails through Find unless the
            // login fields are still on the screen after a refusal.
            SignIn(phone.Tap("Sign In"), "ravi@example.com", "wrong").Expect("The password is not correct");
            SignIn(phone, "uma@example.com", "secret").Expect("Your account is not verified, please check the verification mail.").Tap("Close");
            SignIn(phone, "nobody@example.com", "secret").Expect("This Email id is not associated with a Obralin account.");

            // a service that answers that creating the account failed
            using var failing = new FixedReply(200, "{\"error\":true,\"data\":false}");
            // FixedReply answers every request with status 200 and an error body, so the refusal
            // comes from the body rather than the status.
            using var second = LoginPage(service, failing.Environment).Tap("Sign Up");
            second.Type("txtName", "Ravi").Type("txtEmail", "ravi@example.com").Type("txtPassword", "secret").Tap("ButtonContinue");
            // Find throws unless ButtonContinue is still shown, which confirms that Close returns
            // to the sign-up form.
            second.Expect("Something went wrong, please try again after sometime").Tap("Close").Find("ButtonContinue");
        }

        [Fact]
        public void ForgotPasswordMailsAKnownAddressAndRefusesAnUnknownOne()
        {
            using var service = new Service();
            service.Account("Ravi", "ravi@example.com", Secret);
            using var phone = LoginPage(service).Tap("Forget");
            phone.Type("txtEmail", "ravi@example.com").Tap("ButtonRecoverPassoword").Expect("We processed your password recovery request!").Tap("Close");
            // The mailed reset link carries the address URL-encoded, with '@' written as %40.
            Assert.Contains("/users/reset?Email=ravi%40example.com", service.Mail("ravi@example.com"));
            phone.Tap("Forget").Type("txtEmail", "nobody@example.com").Tap("ButtonRecoverPassoword").Expect("* This email id does not exist. Please sign up.");
        }

        [Fact]
        public void SyncSendsThePersonsHereAndBringsTheMembersOthers()
        {
            using var service = new Service();
            service.Account("Ravi", "ravi@example.com", Secret);
            // Meera exists only on the service, filed under Ravi's e-mail. Gender is sent as the
            // text False.
            service.Send(HttpMethod.Post, "birthrecords", ("Email", "ravi@example.com"), ("Name", "Meera"), ("City", "Mumbai"), ("Country", "India"),
                ("Latitude", "19.0667"), ("Longitude", "72.8833"), ("GMT", "5.5"), ("Gender", "False"), ("BirthDate", "1985-03-02 11:45 PM"));
            // The inserted UserLoginDetails row has the form sign-in leaves, so the app starts as
            // Ravi with Sync available.
            using var phone = Phone.Installed("en", db => db.Execute("INSERT INTO UserLoginDetails VALUES ('Ravi', 'ravi@example.com', 1)"),
                service.Environment, Phone.Asha);
            phone.Tap("Sync");
            // Asha, stored locally, is row 1. Meera, brought from the service, is row 2.
            Assert.Equal(new[] { "1 | Asha | 1990-07-15 | 6:30 AM", "2 | Meera | 1985-03-02 | 11:45 PM" }, phone.All("Row").Select(r => r.Value));
            // Decimal degrees from the service are stored as degree-minute values with a
            // direction. For example, 19.0667 becomes 19.04 N (0.0667 × 60 ≈ 4 minutes) and
            // 72.8833 becomes 72.53 E (0.8833 × 60 ≈ 53 minutes).
            using (var db = phone.Database())
                Assert.Equal("Mumbai|19.04|N|72.53|E|5.5", db.ExecuteScalar<string>(
                    "SELECT City||'|'||Latitude||'|'||LatDir||'|'||Longitude||'|'||LongDir||'|'||Timezone FROM UserEnteries WHERE Name = 'Meera'"));
            // The service must now hold Asha under Ravi's e-mail, with date and time joined into
            // one BirthDate.
            var records = service.Send(HttpMethod.Get, "birthrecords?Email=ravi@example.com");
            Assert.Contains("\"Name\":\"Asha\"", records);
            Assert.Contains("\"BirthDate\":\"1990-07-15 6:30 AM\"", records);
            // Deleting Asha on the phone and confirming with YES must remove the record from the
            // service too.
            phone.Tap("IconDelete.png").Tap("YES");
            Assert.DoesNotContain("\"Name\":\"Asha\"", service.Send(HttpMethod.Get, "birthrecords?Email=ravi@example.com"));
        }

        [Fact]
        public void FeedbackIsStoredByTheServiceOrTheErrorIsShown()
        {
            using var service = new Service();
            using var phone = Phone.Installed("en", null, service.Environment, Phone.Asha);
            // Submitting with the box empty is refused with a message.
            phone.Menu().Tap("Send Feedback").Tap("btnSubmit").Expect("Please enter the feedback first").Tap("Close");
            phone.Type("txtFeedback", "More gems, please").Tap("btnSubmit").Expect("Thanks for your Suggestion").Tap("Close");
            // Printed collects the service's output until 200 ms pass with no new line, so the
            // stored feedback line is included.
            Assert.Contains("[feedback] ObralinGemstoneKundali: More gems, please", service.Printed());
            // After the thanks popup is closed, no Button element remains on the screen.
            Assert.Empty(phone.All("Button"));

            // a slow service that then answers with a server error page: the screen is not held up meanwhile, and the error is shown
            using var failing = new FixedReply(500, "<html>Internal Server Error</html>");
            // Resetting the gate holds FixedReply's answer for up to ten seconds, so the screen
            // can be seen while the request is still pending.
            failing.Gate.Reset();
            using var second = Phone.Installed("en", null, failing.Environment, Phone.Asha);
            second.Menu().Tap("Send Feedback").Type("txtFeedback", "More gems, please").Tap("btnSubmit");
            // The first screen after the tap is the loading popup, which shows the app drew it
            // before any reply came.
            Assert.StartsWith("popup: LoadScreen", second.ScreenText);
            failing.Gate.Set();
            // Expect asks for the screen again while a Loading element shows, up to 25 times,
            // which gives the released reply time to arrive.
            second.Expect("Something went wrong, please try again after sometime");
        }

        [Fact]
        public void WithTheServiceDownTheAppShowsItsErrorAlert()
        {
            // Both addresses use port 9 on loopback, where the test relies on nothing answering.
            var down = new Dictionary<string, string> { ["HOROSCOPE_SERVICE_URL"] = "http://127.0.0.1:9/", ["FEEDBACK_SERVICE_URL"] = "http://127.0.0.1:9" };
            using var phone = Phone.Installed("en", null, down, Phone.Asha).Tap("Login");
            SignIn(phone, "ravi@example.com", "secret").Expect("Error").Expect("The service could not be reached").Tap("Close");
            phone.Back().Menu().Tap("Send Feedback").Type("txtFeedback", "Hello").Tap("btnSubmit").Expect("Error");
            // Neither failure closed or crashed the app.
            Assert.False(phone.Closed);
        }
    }
}
