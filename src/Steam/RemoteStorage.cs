/*
 * Calls two remote storage methods, version 1 by POST, turning an id list into indexed parameters
 * and returning the unwrapped reply; the async forms run the same calls on the thread pool.
 */
using System.Collections.Generic;
using NoMansSaveEditor.Steam.Models;
using System.Threading.Tasks;

namespace NoMansSaveEditor.Steam
{
    public class RemoteStorage : SteamClient
    {
        private const string intrface = "ISteamRemoteStorage";

        public RemoteStorage(string apiKey) : base(apiKey)
        {
        }

        public PublishedFileResponse GetPublishedFileDetails(params int[] ids)
        {
            var parameters = new List<Param>();
            // For ids {5, 9} this sends itemcount=2, publishedfileids[0]=5 and
            // publishedfileids[1]=9; an empty array sends only itemcount=0.
            parameters.Add(new Param("itemcount", ids.Length));
            for (int i = 0; i < ids.Length; i++)
            {
                parameters.Add(new Param($"publishedfileids[{i}]", ids[i]));
            }

            return Execute<PublishedFileResponse>(intrface, "GetPublishedFileDetails", 1, RequestType.Post, parameters.ToArray()).Object;
        }

        public CollectionResponse GetCollectionDetails(params int[] ids)
        {
            var parameters = new List<Param>();
            // Same indexed pattern as above, but the count goes in collectioncount.
            parameters.Add(new Param("collectioncount", ids.Length));
            for (int i = 0; i < ids.Length; i++)
            {
                parameters.Add(new Param($"publishedfileids[{i}]", ids[i]));
            }

            return Execute<CollectionResponse>(intrface, "GetCollectionDetails", 1, RequestType.Post, parameters.ToArray()).Object;
        }

        public Task<PublishedFileResponse> GetPublishedFileDetailsAsync(params int[] ids)
        {
            // Task.Run moves the call off the calling thread; the HTTP request itself still blocks
            // a pool thread.
            return Task.Run(() => GetPublishedFileDetails(ids));
        }

        public Task<CollectionResponse> GetCollectionDetailsAsync(params int[] ids)
        {
            return Task.Run(() => GetCollectionDetails(ids));
        }
    }
}
