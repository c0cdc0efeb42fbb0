/*
 * Account calls to the horoscope web service over RestSharp, each one built through
 * AstroAPIHelper: a GET or POST request is given form parameters, sent to an endpoint under the
 * helper's base URL, and the JSON reply is read as dynamic. Send is the shared path for the calls
 * that return the raw reply or a flag taken from it, while GetUser uses the helper's own user
 * parsing. The boolean results come either from the reply's data field (IsUserExist) or from the
 * inverse of its error field (ForgotPassword, CreateUser).
 */
using System;
using System.Threading.Tasks;
using RestSharp;
using static GemstoneExplorer.Models.AstroAPIModel;
using static GemstoneExplorer.Models.UserLoginInfoModel;

namespace GemstoneExplorer.API
{
    /// <summary>The account calls of the horoscope service.</summary>
    public static class AstroAPI
    {
        /// <summary>The reply's JSON ({"error": .., "data": ..}); an unreachable service is an exception.</summary>
        static async Task<dynamic> Send(string endpoint, Method method, params (string Name, string Value)[] parameters)
        {
            var helper = new AstroAPIHelper();
            // Only Method.POST gives a POST request; any other Method value, DELETE included,
            // gives a GET.
            var request = method == Method.POST ? helper.CreatePostRequest() : helper.CreateGetRequest();
            foreach (var (name, value) in parameters)
                request.AddParameter(name, value);
            var response = await helper.GetResponse(helper.SetUrl(endpoint), request);
            // Only a request that RestSharp reports as failed throws here; a reply whose own error
            // field is true is returned to the caller as is.
            if (response.ErrorException != null)
                throw new Exception("The service could not be reached: " + response.ErrorMessage);
            return helper.GetContent(response);
        }

        public static async Task<dynamic> IsPasswordValid(string email, string encryptedPassword)
        {
            return await Send("users/password", Method.POST, ("Email", email), ("Password", encryptedPassword));
        }

        public static async Task<bool> IsUserExist(string email)
        {
            // The answer is the reply's data field, not its error flag: for example
            // {"error":false,"data":true} gives true.
            return (bool)(await Send("users/exists", Method.GET, ("Email", email))).data;
        }

        public static async Task<UserLoginModel> GetUser(string email)
        {
            var helper = new AstroAPIHelper();
            var request = helper.CreateGetRequest();
            request.AddParameter("Email", email);
            // The helper's user call runs on a thread-pool thread, and its result is returned as
            // the UserLoginModel.
            return await Task.Run(() => helper.GetResponseForUser(helper.SetUrl("users"), request));
        }

        public static async Task<bool> ForgotPassword(string email)
        {
            // Success is the negation of the error field, so {"error":false} gives true.
            return !(bool)(await Send("users/forgotpassword", Method.POST, ("Email", email))).error;
        }

        public static async Task<bool> CreateUser(UserLoginInfo userLoginInfo)
        {
            // The password is sent exactly as it is held in UserLoginInfo.Password.
            return !(bool)(await Send("users", Method.POST, ("Name", userLoginInfo.Name), ("Email", userLoginInfo.EmailId), ("Password", userLoginInfo.Password))).error;
        }
    }
}
