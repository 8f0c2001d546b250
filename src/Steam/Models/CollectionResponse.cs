/*
 * Json.NET models for the GetCollectionDetails reply: a status code and count, then one detail per
 * requested collection listing its child items.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NoMansSaveEditor.Steam.Models
{
    public class CollectionResponse : ISteamResponse
    {

        [JsonProperty("result")]
        public int Result { get; set; }
        [JsonProperty("resultcount")]
        public int ResultCount { get; set; }
        [JsonProperty("collectiondetails")]
        public IList<CollectionDetail> CollectionDetails { get; set; }
    }
    public class CollectionDetail
    {
        [JsonProperty("publishedfileid")]
        public string PublishedFileId { get; set; }
        [JsonProperty("result")]
        public int Result { get; set; }
        [JsonProperty("children")]
        public IList<CollectionChild> Children { get; set; }
    }
    /// <summary>
    /// Each child is one item in the collection, with SortOrder and FileType kept as the raw
    /// integers from the reply.
    /// </summary>
    public class CollectionChild
    {
        [JsonProperty("publishedfileid")]
        public string PublishedFileId { get; set; }
        [JsonProperty("sortorder")]
        public int SortOrder { get; set; }
        [JsonProperty("filetype")]
        public int FileType { get; set; }
    }
}
