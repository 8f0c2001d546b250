/*
 * Fetches player summaries for one or more account ids with a GET to the version 2 method.
 */
using System.Linq;
using NoMansSaveEditor.Steam.Models;

namespace NoMansSaveEditor.Steam
{
    public class SteamUser : SteamClient
    {
        private const string intrface = "ISteamUser";

        public SteamUser(string apiKey) : base(apiKey)
        {
        }

        public PlayerSummariesResponse GetPlayerSummaries(params long[] ids)
        {
            // Ids {1, 2} become the single parameter steamids=1,2.
            var strIds = string.Join(",", ids.Select(id => id.ToString()));
            return Execute<PlayerSummariesResponse>(intrface, "GetPlayerSummaries", 2, RequestType.Get, new Param("steamids", strIds)).Object;
        }
    }
}
