/*
 * Json.NET models for the GetPublishedFileDetails reply: a status code and count, then one
 * PublishedFileInfo per requested file, carrying its creator, file and preview locations, text,
 * timestamps, visibility and ban state, usage counters and tags.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NoMansSaveEditor.Steam.Models
{
    public class PublishedFileResponse : ISteamResponse
    {
        [JsonProperty("result")]
        public int Result { get; set; }
        [JsonProperty("resultcount")]
        public int ResultCount { get; set; }
        [JsonProperty("publishedfiledetails")]
        public IList<PublishedFileInfo> PublishedFileDetails { get; set; }
    }
    /// <summary>
    /// Each tag arrives as an object with a single "tag" string rather than a bare string, so the
    /// Tags list holds these wrappers.
    /// </summary>
    public class PublishedFileTag
    {
        [JsonProperty("tag")]
        public string Tag { get; set; }
    }
    public class PublishedFileInfo
    {
        [JsonProperty("publishedfileid")]
        public string PublishedFileId { get; set; }
        [JsonProperty("result")]
        public int Result { get; set; }
        [JsonProperty("creator")]
        public string Creator { get; set; }
        /// <summary>
        /// CreatorAppId and ConsumerAppId are separate app ids from the reply, kept as integers.
        /// </summary>
        [JsonProperty("creator_app_id")]
        public int CreatorAppId { get; set; }
        [JsonProperty("consumer_app_id")]
        public int ConsumerAppId { get; set; }
        [JsonProperty("filename")]
        public string Filename { get; set; }
        [JsonProperty("file_size")]
        public int FileSize { get; set; }
        [JsonProperty("file_url")]
        public string FileUrl { get; set; }
        [JsonProperty("hcontent_file")]
        public string HcontentFile { get; set; }
        [JsonProperty("preview_url")]
        public string PreviewUrl { get; set; }
        [JsonProperty("hcontent_preview")]
        public string HcontentPreview { get; set; }
        [JsonProperty("title")]
        public string Title { get; set; }
        [JsonProperty("description")]
        public string Description { get; set; }
        /// <summary>
        /// TimeCreated and TimeUpdated are kept as the raw integers sent, with no conversion to
        /// DateTime.
        /// </summary>
        [JsonProperty("time_created")]
        public int TimeCreated { get; set; }
        [JsonProperty("time_updated")]
        public int TimeUpdated { get; set; }
        [JsonProperty("visibility")]
        public int Visibility { get; set; }
        /// <summary>
        /// Banned is an integer flag, with BanReason as its accompanying text.
        /// </summary>
        [JsonProperty("banned")]
        public int Banned { get; set; }
        [JsonProperty("ban_reason")]
        public string BanReason { get; set; }
        /// <summary>
        /// The four counters separate current subscriptions and favorites from their lifetime
        /// totals.
        /// </summary>
        [JsonProperty("subscriptions")]
        public int Subscriptions { get; set; }
        [JsonProperty("favorited")]
        public int Favorited { get; set; }
        [JsonProperty("lifetime_subscriptions")]
        public int LifetimeSubscriptions { get; set; }
        [JsonProperty("lifetime_favorited")]
        public int LifetimeFavorited { get; set; }
        [JsonProperty("views")]
        public int Views { get; set; }
        [JsonProperty("tags")]
        public IList<PublishedFileTag> Tags { get; set; }
    }
}
