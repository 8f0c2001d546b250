/*
 * Base for Steam Web API clients: holds the API key and one RestClient for the base URL from
 * Settings, and builds each call's request.
 */
using Newtonsoft.Json;
using RestSharp;

namespace NoMansSaveEditor.Steam
{
    public abstract class SteamClient
    {
        private readonly string _apiKey;
        private readonly RestClient _client;

        protected SteamClient(string apiKey)
        {
            _apiKey = apiKey;
            _client = new RestClient(Settings.SteamApiUrl);
        }

        protected RootSteamResponse<T> Execute<T>(string intrface, string method, int version, RequestType reqType, params Param[] parameters) where T : ISteamResponse
        {
            // For ("ISteamUser", "GetPlayerSummaries", 2) this gives
            // /ISteamUser/GetPlayerSummaries/v2/.
            var endpoint = $"/{intrface}/{method}/v{version}/";
            var request = new RestRequest(endpoint, reqType == RequestType.Get ? Method.GET : Method.POST);

            // The key and format=json go on every request before the caller's own parameters.
            request.AddParameter("key", _apiKey);
            request.AddParameter("format", "json");

            foreach (var p in parameters)
            {
                request.AddParameter(p.Key, p.Value);
            }
            var response = _client.Execute(request);
            // Content is parsed straight into RootSteamResponse<T>, whose Object property holds
            // the payload.
            return JsonConvert.DeserializeObject<RootSteamResponse<T>>(response.Content);
        }
    }
}
