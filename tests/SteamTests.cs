/*
 * Checks profile naming and the Steam Web API calls against the local server that FreshSettings
 * puts into the settings; the constructor resets them before every test. A folder named st_ plus a
 * Steam ID takes that ID as its key, and the owner's name when the server knows it, or "Unknown"
 * if not. DefaultUser is named GOG and has no key.
 */
using System.Linq;
using System.Threading.Tasks;
using NoMansSaveEditor.NMS;
using NoMansSaveEditor.Steam;
using Xunit;
using IoPath = System.IO.Path;

namespace NoMansSaveEditor.Tests
{
    public class SteamTests
    {
        public SteamTests()
        {
            TestEnvironment.FreshSettings();
        }

        [Fact]
        public void ProfileFoldersGetTheirOwnersNames()
        {
            var known = new SaveDirectory(IoPath.Combine(TestEnvironment.AppData, "st_76561198000000001"));
            Assert.Equal("Traveller One", known.ProfileName);
            Assert.Equal(76561198000000001UL, known.ProfileKey);

            var unknown = new SaveDirectory(IoPath.Combine(TestEnvironment.AppData, "st_76561198000000099"));
            Assert.Equal("Unknown", unknown.ProfileName);
            Assert.Equal(76561198000000099UL, unknown.ProfileKey);

            var gog = new SaveDirectory(IoPath.Combine(TestEnvironment.AppData, "DefaultUser"));
            Assert.Equal("GOG", gog.ProfileName);
            Assert.Null(gog.ProfileKey);
        }

        [Fact]
        public void PublishedFileDetailsInRequestOrder()
        {
            // The two IDs asked for, 100001 then 999, come back in that order; the second has
            // result 9, not 1.
            var details = new RemoteStorage("test-key").GetPublishedFileDetails(100001, 999).PublishedFileDetails;

            Assert.Equal(new[] { "100001", "999" }, details.Select(d => d.PublishedFileId));
            Assert.Equal(new[] { 1, 9 }, details.Select(d => d.Result));
            Assert.Equal("Freighter base", details[0].Title);
            Assert.Equal("Base", details[0].Tags.Single().Tag);
        }

        [Fact]
        public async Task CollectionDetailsWithTheirChildren()
        {
            // The collection's children come back with their sort orders, 1 and 2.
            var response = await new RemoteStorage("test-key").GetCollectionDetailsAsync(200001);

            var collection = response.CollectionDetails.Single();
            Assert.Equal(1, collection.Result);
            Assert.Equal(new[] { "100001", "100002" }, collection.Children.Select(c => c.PublishedFileId));
            Assert.Equal(new[] { 1, 2 }, collection.Children.Select(c => c.SortOrder));
        }
    }
}
