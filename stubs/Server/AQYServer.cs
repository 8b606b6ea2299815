// Stand-in for the AQY (iQiyi) open API that AQYPlayer calls (authorize, videoListForExternal), on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs
{
    /// <summary>
    /// Answers GET api/iqiyi/authorize with an access token, and GET api/file/videoListForExternal
    /// (with that token) with the videos it serves: the video table's IQY file ids as the data server
    /// serves them, each with its play count, the times the data server was asked for that file.
    /// </summary>
    public sealed class AQYServer : LoopbackServer
    {
        const string Success = "A00000";
        const string Token = "stand-in-access-token";

        readonly string videoTable;
        readonly DataServer videos;

        // The video table (GameData/video.json) and the data server that serves its files.
        public AQYServer(string gameDataFolder, DataServer videos)
        {
            videoTable = Path.Combine(gameDataFolder, "video.json");
            this.videos = videos;
        }

        protected override void Answer(HttpListenerContext context, string path)
        {
            string reply = Answer(path, context.Request.QueryString["access_token"]);
            Reply(context, reply == null ? 404 : 200, reply ?? "Not Found");
        }

        string Answer(string path, string token)
        {
            switch (path)
            {
                case "api/iqiyi/authorize":
                    return new JObject
                    {
                        ["code"] = Success,
                        ["msg"] = "success",
                        ["data"] = new JObject { ["access_token"] = Token },
                    }.ToString(Formatting.None);
                case "api/file/videoListForExternal":
                    if (token != Token)
                    {
                        return new JObject { ["code"] = "A00001", ["msg"] = "invalid access_token" }.ToString(Formatting.None);
                    }
                    return new JObject { ["code"] = Success, ["msg"] = "success", ["data"] = VideoList() }.ToString(Formatting.None);
                default:
                    return null;
            }
        }

        // Each distinct IQY file id of the table (its url as the data server serves it) with its plays.
        JArray VideoList()
        {
            string authority = new Uri(videos.Url).Authority;
            var asked = new Dictionary<string, int>();
            foreach (string path in videos.Requests)
            {
                int n;
                asked.TryGetValue(path, out n);
                asked[path] = n + 1;
            }
            var list = new JArray();
            var seen = new HashSet<string>();
            foreach (JToken row in JArray.Parse(File.ReadAllText(videoTable)))
            {
                foreach (string field in new[] { "IQYVideoIDEN", "IQYVideoIDCN", "IQYVideoIDTW" })
                {
                    string id = (string)row[field];
                    Uri uri;
                    if (string.IsNullOrEmpty(id) || !Uri.TryCreate(id, UriKind.Absolute, out uri)) continue;
                    string fileId = id.Replace(uri.Authority, authority);
                    if (!seen.Add(fileId)) continue;
                    int plays;
                    asked.TryGetValue(uri.AbsolutePath.TrimStart('/'), out plays);
                    list.Add(new JObject { ["fileId"] = fileId, ["playCount"] = plays });
                }
            }
            return list;
        }
    }
}
