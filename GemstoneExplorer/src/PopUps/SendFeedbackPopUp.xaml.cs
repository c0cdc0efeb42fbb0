/*
 * Shows a feedback popup with localized labels, then sends the typed text to a remote endpoint and
 * reports the outcome in an alert popup. The submit handler first checks for text and connectivity
 * and pushes a loading screen. It then calls GetLocalIPAddress so that IpAdress is filled before
 * load reads it. load forwards the text to Sendfeedback, which posts form parameters and reads a
 * boolean "result" from the JSON reply. The handler maps the returned ApiProperty to a success or
 * error alert.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using GemstoneExplorer.Classes;
using GemstoneExplorer.Views.Forms;
using GemstoneExplorer.Views.PopUps;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using RestSharp;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;

namespace GemstoneExplorer.PopUps
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendFeedbackPopUp : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Holds the last "result" flag parsed by Sendfeedback.
        /// </summary>
        public bool Value;
        /// <summary>
        /// Filled by GetLocalIPAddress and read by load when building the request.
        /// </summary>
        public string IpAdress;

        public SendFeedbackPopUp()
        {
            InitializeComponent();
            LoadInterface();
        }

        #region LoadInterface
        /// <summary>
        /// Takes every label from the Horoscope.P1 section of the global language model, and
        /// upper-cases the button captions.
        /// </summary>
        public void LoadInterface()
        {
            lblHeading.Text = Globals.InterfaceLangModel.Horoscope.P1.GemstoneExplorer;
            lblSubheading.Text = Globals.InterfaceLangModel.Horoscope.P1.TellUs;
            txtFeedback.Placeholder = Globals.InterfaceLangModel.Horoscope.P1.Suggestion;
            btnSubmit.Text = Globals.InterfaceLangModel.Horoscope.P1.Submit.ToUpper();
            btnClose.Text = Globals.InterfaceLangModel.Horoscope.P1.Close.ToUpper();
        }
        #endregion

        public void GetLocalIPAddress()
        {
            var host = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());
            // Takes the first address resolved for the device's host name, whatever its family. If
            // none resolves, IpAdress keeps its earlier value, which is null on a fresh popup.
            var ip = System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName()).FirstOrDefault();
            if (ip != null)
            {
                IpAdress = ip.ToString();
            }
        }

        /// <summary>
        /// Returns null for empty text without calling the service, so callers must handle a null
        /// result.
        /// </summary>
        public async Task<ApiProperty> load()
        {
            if (!string.IsNullOrEmpty(txtFeedback.Text))
            {
                string feedback = txtFeedback.Text;
                string appname = "ObralinGemstoneKundali";
                return await Sendfeedback(feedback, appname, IpAdress);
            }
            return null;
        }

        #region BUTTON EVENTS
        private async void btnSubmit_Clicked(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(txtFeedback.Text))
            {
                var current = Connectivity.NetworkAccess;
                var profiles = Connectivity.ConnectionProfiles;
                // Passes with confirmed internet access, or whenever a WiFi profile exists even if
                // internet access is not confirmed.
                if (current == NetworkAccess.Internet || profiles.Contains(ConnectionProfile.WiFi))
                {

                    // The loading screen pushed here sits on top of this popup, so each result
                    // branch below pops it before showing its alert.
                    feedback.IsVisible = false;
                    await PopupNavigation.Instance.PushAsync(new LoadScreen(), true);

                    ApiProperty p = new ApiProperty();
                    GetLocalIPAddress();
                    p = await load();
                    if (p != null)
                    {
                        // Splits results three ways. Posted with no error means success, and not
                        // posted with an error text shows that text. Anything else gets the
                        // generic message. For example, a reply whose "result" is false gives
                        // Posted false with a null Error, so it takes the generic branch.
                        if (p.Posted && string.IsNullOrEmpty(p.Error))
                        {
                            await PopupNavigation.Instance.PopAsync(true);
                            await PopupNavigation.Instance.PushAsync(new AlertPopUp("Success", "Thanks for your Suggestion"), true);
                        }
                        else if (!p.Posted && !string.IsNullOrEmpty(p.Error))
                        {
                            await PopupNavigation.Instance.PopAsync(true);
                            await PopupNavigation.Instance.PushAsync(new AlertPopUp("Error", p.Error), true);
                        }
                        else
                        {
                            await PopupNavigation.Instance.PopAsync(true);
                            await PopupNavigation.Instance.PushAsync(new AlertPopUp("Error", "Something went wrong, please try again after sometime"), true);
                        }
                    }
                    else
                    {
                        await PopupNavigation.Instance.PopAsync(true);
                        await PopupNavigation.Instance.PushAsync(new AlertPopUp("Error", "Something went wrong, please try again after sometime"), true);
                    }
                }
                else
                {
                    // No loading screen was pushed on this path, so nothing is popped before the
                    // alert.
                    await PopupNavigation.Instance.PushAsync(new AlertPopUp("Alert", "There is no network connection."), true);
                }
            }
            else
            {
                await PopupNavigation.Instance.PushAsync(new AlertPopUp("Alert", "Please enter the feedback first"), true);
            }
        }

        /// <summary>
        /// Every AddParameter on this POST request is sent as a form field. An unsuccessful
        /// response returns its ErrorMessage, which can be empty when the server answered with an
        /// error status.
        /// </summary>
        public async Task<ApiProperty> Sendfeedback(string message, string appname, string IpAdress)
        {
            var baseUrl = Environment.GetEnvironmentVariable("FEEDBACK_SERVICE_URL") ?? "https://valtevia.example";
            var client = new RestClient(baseUrl);
            RestRequest request = new RestRequest(baseUrl + "/api/feedback");
            request.Method = RestSharp.Method.POST;
            request.AddParameter("secret", "YOUR_FEEDBACK_SECRET");
            request.AddParameter("message", message);
            request.AddParameter("appname", appname);
            request.AddParameter("ip", IpAdress);
            IRestResponse response = await client.ExecuteAsync(request);
            if (!response.IsSuccessful)
            {
                return new ApiProperty { Posted = false, Error = response.ErrorMessage };
            }
            // Expects the body to be a JSON object with a "result" entry that converts to bool.
            JObject content = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(response.Content);
            Value = (bool)content["result"];
           return new ApiProperty { Posted = Value, Error = null };
        }

        private void btnClose_Clicked(object sender, EventArgs e)
        {
           // Pops the topmost popup, which is this one when no other popup is open above it.
           PopupNavigation.Instance.PopAsync(true);
        }

        /// <summary>
        /// Carries the outcome of one submission from Sendfeedback to the click handler.
        /// </summary>
        public class ApiProperty
        {
            public bool Posted { get; set; }
            public string Error { get; set; }
        }

        #endregion
    }
}
