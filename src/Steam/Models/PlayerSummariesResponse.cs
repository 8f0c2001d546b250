/*
 * Json.NET models for the GetPlayerSummaries reply: a list holding one summary per account
 * returned, each field bound to the JSON key named in its attribute.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NoMansSaveEditor.Steam.Models
{
    public class PlayerSummariesResponse : ISteamResponse
    {
        /// <summary>
        /// SaveDirectory treats an empty list as an unknown player and otherwise reads only the
        /// first entry.
        /// </summary>
        [JsonProperty("players")]
        public IList<PlayerSummary> Players { get; set; }
    }
    public class PlayerSummary
    {
        /// <summary>
        /// Kept as a string, and compared case-insensitively by SaveDirectory.
        /// </summary>
        [JsonProperty("steamid")]
        public string SteamId { get; set; }
        [JsonProperty("communityvisibilitystate")]
        public int CommunityVisibilityState { get; set; }
        [JsonProperty("profilestate")]
        public int ProfileState { get; set; }
        [JsonProperty("personaname")]
        public string PersonaName { get; set; }
        /// <summary>
        /// Time and state fields are plain integers with no conversion applied during
        /// deserialization.
        /// </summary>
        [JsonProperty("lastlogoff")]
        public int LastLogOff { get; set; }
        [JsonProperty("profileurl")]
        public string ProfileUrl { get; set; }
        [JsonProperty("avatar")]
        public string Avatar { get; set; }
        [JsonProperty("avatarmedium")]
        public string AvatarMedium { get; set; }
        [JsonProperty("avatarfull")]
        public string AvatarFull { get; set; }
        [JsonProperty("personastate")]
        public int PersonaState { get; set; }
        [JsonProperty("realname")]
        public string RealName { get; set; }
        [JsonProperty("primaryclanid")]
        public string PrimaryClanId { get; set; }
        [JsonProperty("timecreated")]
        public int TimeCreated { get; set; }
        [JsonProperty("personastateflags")]
        public int PersonaStateFlags { get; set; }
    }
}
