// Stand-in for the Steam Web API (https://api.steampowered.com), which cannot be reached here:
// a small HTTP server on 127.0.0.1 that answers the calls of the editor's Steam client from a
// data file of players, published files and collections (steam-data.json).
// Run: mono SteamWebApi.exe [port] [data file]; the editor finds it through [Steam] ApiUrl.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace SteamWebApi
{
    public class SteamWebApiServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly JObject _data;

        public SteamWebApiServer(string dataFile, int port)
        {
            _data = JObject.Parse(File.ReadAllText(dataFile));
            Url = $"http://127.0.0.1:{port}";
            _listener.Prefixes.Add(Url + "/");
        }

        public string Url { get; }

        public static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 27080;
            var dataFile = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "steam-data.json");
            using (var server = new SteamWebApiServer(dataFile, port))
            {
                server.Start();
                Console.WriteLine($"Steam Web API stand-in on {server.Url}");
                Thread.Sleep(Timeout.Infinite);
            }
        }

        public void Start()
        {
            _listener.Start();
            new Thread(() =>
            {
                while (_listener.IsListening)
                {
                    try
                    {
                        Answer(_listener.GetContext());
                    }
                    catch (HttpListenerException)
                    {
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var values = Parse(request.Url.Query.TrimStart('?'));
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                foreach (var pair in Parse(reader.ReadToEnd())) values[pair.Key] = pair.Value;
            }

            JObject payload = null;
            int status = 200;
            // Only the presence of a key parameter is checked, and any value passes, whereas the
            // real service answers 403 to a key it did not issue.
            if (!values.ContainsKey("key"))
            {
                status = 403;
            }
            else
            {
                switch (request.HttpMethod + " " + request.Url.AbsolutePath)
                {
                    case "GET /ISteamUser/GetPlayerSummaries/v2/":
                        var ids = values.TryGetValue("steamids", out var list) ? list.Split(',') : new string[0];
                        payload = new JObject { ["players"] = new JArray(_data["players"].Where(p => ids.Contains((string)p["steamid"]))) };
                        break;
                    case "POST /ISteamRemoteStorage/GetPublishedFileDetails/v1/":
                        payload = Details(values, "itemcount", "publishedfiles", "publishedfiledetails");
                        break;
                    case "POST /ISteamRemoteStorage/GetCollectionDetails/v1/":
                        payload = Details(values, "collectioncount", "collections", "collectiondetails");
                        break;
                    default:
                        status = 404;
                        break;
                }
            }

            context.Response.StatusCode = status;
            if (payload != null)
            {
                var body = Encoding.UTF8.GetBytes(new JObject { ["response"] = payload }.ToString());
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            context.Response.Close();
        }

        /// <summary>
        /// The records of publishedfileids[0] up to the count, in request order; an id the data
        /// does not hold gets result 9.
        /// </summary>
        private JObject Details(Dictionary<string, string> values, string countKey, string table, string listName)
        {
            var items = new JArray();
            var count = values.TryGetValue(countKey, out var text) ? int.Parse(text) : 0;
            for (int i = 0; i < count; i++)
            {
                values.TryGetValue($"publishedfileids[{i}]", out var id);
                var record = _data[table].FirstOrDefault(r => (string)r["publishedfileid"] == id);
                items.Add(record ?? new JObject { ["publishedfileid"] = id, ["result"] = 9 });
            }
            return new JObject { ["result"] = 1, ["resultcount"] = items.Count, [listName] = items };
        }

        private static Dictionary<string, string> Parse(string form)
        {
            var values = new Dictionary<string, string>();
            foreach (var pair in form.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = pair.Split(new[] { '=' }, 2);
                values[Decode(parts[0])] = parts.Length > 1 ? Decode(parts[1]) : "";
            }
            return values;
        }

        private static string Decode(string text) => Uri.UnescapeDataString(text.Replace('+', ' '));
    }
}
