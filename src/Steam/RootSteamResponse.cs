/*
 * Unwraps the "response" envelope that holds each reply's payload object.
 */
using Newtonsoft.Json;

namespace NoMansSaveEditor.Steam
{
    public class RootSteamResponse<T> where T : ISteamResponse
    {
        [JsonProperty("response")]
        public T Object { get; set; }
    }
}
