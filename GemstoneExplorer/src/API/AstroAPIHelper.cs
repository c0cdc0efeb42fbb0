/*
 * Builds RestSharp clients and requests for a remote HTTP service and runs them. A caller gets a
 * client from SetUrl and a verb-specific request from a Create method, then passes both to a
 * response method. The async method returns the raw response; the sync methods map the body into a
 * birth-record or user-login model. GetContent parses a raw body into untyped JSON.
 */
using GemstoneExplorer.Models;
using static GemstoneExplorer.Models.AstroAPIModel;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace GemstoneExplorer.API
{
    public class AstroAPIHelper
    {
        #region declare
        /// <summary>
        /// The environment variable, when set, overrides the built-in address; it is read once per
        /// helper instance.
        /// </summary>
        public string baseUrl = Environment.GetEnvironmentVariable("HOROSCOPE_SERVICE_URL") ?? "https://horoscope-service.example/";
        public RestClient restClient;
        public RestRequest restRequest;
        #endregion
        public RestClient SetUrl(string endpoint)
        {
            // Path.Combine treats an endpoint that starts with a separator as rooted and then
            // drops baseUrl.
            return new RestClient(Path.Combine(baseUrl, endpoint));
        }
        public RestRequest CreatePostRequest()
        {
            return new RestRequest(Method.POST);
        }
        public RestRequest CreateGetRequest()
        {
            return new RestRequest(Method.GET);
        }
        public RestRequest CreateDeleteRequest()
        {
            return new RestRequest(Method.DELETE);
        }
        public async Task<IRestResponse> GetResponse(RestClient client, RestRequest request)
        {
            return await client.ExecuteAsync(request);
        }
        public BirthRecordsModel GetResponseForBirthRecord(RestClient client, RestRequest request)
        {
            var result = client.Execute<BirthRecordsModel>(request);
            var data = result.Data;

            return data;
        }
        public UserLoginModel GetResponseForUser(RestClient client, RestRequest request)
        {
            var result = client.Execute<UserLoginModel>(request);
            var data = result.Data;

            return data;
        }
        public Object GetContent(IRestResponse response)
        {
            var content = JsonConvert.DeserializeObject(response.Content);
            return content;
        }
    }
}
