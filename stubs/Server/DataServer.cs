// Stand-in for the game's data server (the ".example" hosts behind FileMgr.URL): serves the shipped tables and the commands the game posts, on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs
{
    /// <summary>
    /// Answers GET gamedata/&lt;table&gt;.json from the shipped tables folder and the posted commands
    /// from a game record kept in memory per OpenID. A failure is answered as "{err: ...}" with
    /// status 200, which the game's checkResponse treats as a failed request. Every real-money
    /// purchase is answered unpaid.
    /// </summary>
    public sealed class DataServer : LoopbackServer
    {
        // Silver one "addsilver" request adds to the record.
        const int SilverGift = 100;
        // The shipped tables name the code's own China data host (video urls, the carrier-billing
        // host); this server serves them with its own address in its place.
        const string DataHost = "data-cn.example:21000";
        // Bytes of the blank placeholder video served for video/<name>.mp4.
        const int VideoLength = 65536;

        readonly string folder;
        readonly Dictionary<string, Record> records = new Dictionary<string, Record>();
        // Tables served with this start's address are newer than any copy kept from before: its version
        // is the start's second, and past the last start's, which a file in the temp folder keeps for
        // later processes.
        static readonly string versionFile = Path.Combine(Path.GetTempPath(), "Stubs.DataServer.version");
        static readonly object versionGate = new object();
        readonly int startVersion = NextVersion();
        int orders;

        public DataServer(string gameDataFolder)
        {
            folder = gameDataFolder;
        }

        static int NextVersion()
        {
            lock (versionGate)
            {
                int last;
                int.TryParse(File.Exists(versionFile) ? File.ReadAllText(versionFile) : "", out last);
                int version = Math.Max((int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(), last + 1);
                File.WriteAllText(versionFile, version.ToString(CultureInfo.InvariantCulture));
                return version;
            }
        }

        protected override void Answer(HttpListenerContext context, string path)
        {
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            NameValueCollection form = HttpUtility.ParseQueryString(body.Length > 0 ? body : context.Request.Url.Query.TrimStart('?'));

            if (path.StartsWith("gamedata/", StringComparison.Ordinal))
            {
                string file = path.Substring("gamedata/".Length);
                string full = Path.Combine(folder, file);
                if (file.EndsWith(".json", StringComparison.Ordinal) && file.IndexOfAny(new[] { '/', '\\' }) < 0 && File.Exists(full))
                {
                    Reply(context, 200, File.ReadAllText(full).Replace(DataHost, new Uri(Url).Authority));
                }
                else
                {
                    Reply(context, 404, "Not Found");
                }
                return;
            }

            if (path.StartsWith("video/", StringComparison.Ordinal) && path.EndsWith(".mp4", StringComparison.Ordinal))
            {
                ServeVideo(context);
                return;
            }

            string reply;
            lock (gate)
            {
                reply = Command(path, form);
            }
            if (reply == null)
            {
                Reply(context, 404, "Not Found");
            }
            else
            {
                Reply(context, 200, reply);
            }
        }

        // The reply to a command, or null for an unknown path.
        string Command(string name, NameValueCollection form)
        {
            switch (name)
            {
                case "dataversion":
                    return DataVersions();
                case "gamerecord":
                    return Json(RecordOf(form));
                case "buystage":
                    return Spend(form, "stage.json", true);
                case "buyvideo":
                    return Spend(form, "video.json", false);
                case "addsilver":
                {
                    Record record = RecordOf(form);
                    record.Silver += SilverGift;
                    return Json(record);
                }
                case "uploadstagescore":
                {
                    // The game uploads only a new best (lower or higher is better by game), so the
                    // uploaded score becomes the stage's best.
                    Record record = RecordOf(form);
                    int id = Int(form["StageID"]);
                    StageRecord stage;
                    if (!record.Stages.TryGetValue(id, out stage))
                    {
                        stage = new StageRecord();
                        record.Stages.Add(id, stage);
                    }
                    stage.BestScore = float.Parse(form["Score"] ?? "0", CultureInfo.InvariantCulture);
                    return Json(record);
                }
                case "buyproduct":
                case "buymobileproduct":
                case "buygold":
                    return Error("Not paid.");
                case "followwechat":
                    // The only failure UIPay shows a hint for.
                    return Error("Key error.");
                case "api/single/smscode":
                    // Carrier billing (UIMobilePoint, MobilePointIP): a code is "sent" for one new order.
                    return "{\"resultCode\":200,\"data\":[{\"order_id\":\"MP" + (++orders) + "\"}]}";
                case "api/single/consume":
                    // The carrier charges nothing: every consume is refused as unpaid.
                    return "{\"resultCode\":402,\"message\":\"Not paid.\"}";
                default:
                    return null;
            }
        }

        // The shipped versions, with the newer versions this server holds (its dataversion.json)
        // in place of the shipped ones, so those tables are downloaded.
        string DataVersions()
        {
            JArray own;
            using (Stream stream = typeof(DataServer).Assembly.GetManifestResourceStream("Stubs.dataversion.json"))
            using (var reader = new StreamReader(stream))
            {
                own = JArray.Parse(reader.ReadToEnd());
            }
            string shippedPath = Path.Combine(folder, "dataversion.json");
            JArray versions = File.Exists(shippedPath) ? JArray.Parse(File.ReadAllText(shippedPath)) : new JArray();
            foreach (JToken row in versions)
            {
                string table = Path.Combine(folder, (string)row["FileName"] + ".json");
                if (File.Exists(table) && File.ReadAllText(table).Contains(DataHost))
                {
                    own.Add(new JObject { ["FileName"] = row["FileName"], ["Version"] = startVersion });
                }
            }
            foreach (JToken newer in own)
            {
                JToken shipped = null;
                foreach (JToken row in versions)
                {
                    if ((string)row["FileName"] == (string)newer["FileName"])
                    {
                        shipped = row;
                    }
                }
                if (shipped == null)
                {
                    versions.Add(newer);
                }
                else
                {
                    shipped["Version"] = newer["Version"];
                }
            }
            return versions.ToString(Formatting.None);
        }

        /// <summary>
        /// buystage / buyvideo: Kind 0 pays the table row's Silver, 1 its Gold (ECoinType). Enough
        /// coins: deducted and the stage opened / video added; else the failure reply.
        /// </summary>
        string Spend(NameValueCollection form, string table, bool stage)
        {
            Record record = RecordOf(form);
            int id = Int(form["ID"]);
            bool gold = Int(form["Kind"]) == 1;

            JToken row = null;
            string tablePath = Path.Combine(folder, table);
            if (File.Exists(tablePath))
            {
                foreach (JToken item in JArray.Parse(File.ReadAllText(tablePath)))
                {
                    if ((int?)item["ID"] == id)
                    {
                        row = item;
                    }
                }
            }
            if (row == null)
            {
                return Error("ID error.");
            }

            bool owned = stage ? record.Stages.ContainsKey(id) && record.Stages[id].Open : record.Videos.ContainsKey(id);
            if (owned)
            {
                return Json(record);
            }

            int price = (int?)row[gold ? "Gold" : "Silver"] ?? 0;
            if ((gold ? record.Gold : record.Silver) < price)
            {
                return Error(gold ? "Not enough gold." : "Not enough silver.");
            }
            if (gold)
            {
                record.Gold -= price;
            }
            else
            {
                record.Silver -= price;
            }

            if (stage)
            {
                if (!record.Stages.ContainsKey(id))
                {
                    record.Stages.Add(id, new StageRecord());
                }
                record.Stages[id].Open = true;
            }
            else
            {
                record.Videos[id] = 1;
            }
            return Json(record);
        }

        // A new OpenID gets a fresh record: no coins, nothing unlocked, no notice.
        Record RecordOf(NameValueCollection form)
        {
            string openID = form["OpenID"] ?? string.Empty;
            Record record;
            if (!records.TryGetValue(openID, out record))
            {
                record = new Record();
                records.Add(openID, record);
            }
            return record;
        }

        static int Int(string text)
        {
            int value;
            int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            return value;
        }

        static string Json(Record record)
        {
            return JsonConvert.SerializeObject(record);
        }

        // The game's checkResponse fails any body containing "{err:" and reads the text between
        // "{err: " and "}".
        static string Error(string message)
        {
            return "{err: " + message + "}";
        }

        // A blank placeholder video; a "Range: bytes=N-" request gets the rest from N (206), as a
        // resumed download asks.
        static void ServeVideo(HttpListenerContext context)
        {
            string range = context.Request.Headers["Range"];
            int from = 0;
            if (range != null && range.StartsWith("bytes=", StringComparison.Ordinal))
            {
                from = Math.Min(Int(range.Substring(6).TrimEnd('-')), VideoLength);
                context.Response.StatusCode = 206;
                context.Response.AddHeader("Content-Range", "bytes " + from + "-" + (VideoLength - 1) + "/" + VideoLength);
            }
            context.Response.ContentType = "video/mp4";
            context.Response.ContentLength64 = VideoLength - from;
            byte[] blank = new byte[VideoLength - from];
            context.Response.OutputStream.Write(blank, 0, blank.Length);
            context.Response.OutputStream.Close();
        }

        // The game record as the game's TGameRecord reads it.
        sealed class Record
        {
            public int Gold;
            public int Silver;
            public Notice Notice = new Notice();
            public Dictionary<int, StageRecord> Stages = new Dictionary<int, StageRecord>();
            public Dictionary<int, int> Videos = new Dictionary<int, int>();
        }

        sealed class Notice
        {
            public string TW = string.Empty;
            public string CN = string.Empty;
            public string EN = string.Empty;
        }

        sealed class StageRecord
        {
            public bool Open;
            public float BestScore;
        }
    }
}
