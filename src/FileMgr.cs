/*
 * Keeps the game's JSON data tables current and parses each one into GameData or a related table.
 * On start it copies bundled tables from Resources into persistent storage when they are missing,
 * binds one parse handler per table name, and reads the saved client version list. After
 * LoadServerDataVersion supplies the server list, CheckServerDataVersion queues each table whose
 * server version is newer or unknown locally. FixedUpdate starts that queue and enforces a
 * timeout, while waitForDownload parses, saves and advances one file at a time. When the queue
 * empties, DownloadFinish saves the version list and LoadFileResource parses local copies of the
 * tables not fetched this session, then runs the finish callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


public class FileMgr : Singleton<FileMgr>
{
    public const VersionMode NowMode = VersionMode.Release;
    /// <summary>
    /// Seconds FixedUpdate lets one download run before it counts the file as failed and requeues
    /// or drops it.
    /// </summary>
    const int FileDownloadLimitTime = 15;
	/// <summary>
	/// Both the path prefix passed to ResourceMgr.LoadGameData and the folder under
	/// persistentDataPath where downloads are saved; names are appended directly, so the trailing
	/// slash is needed.
	/// </summary>
	const string ClientFilePath = "GameData/";

    /// <summary>
    /// Name of the version list table, saved next to the other tables as dataversion.json.
    /// </summary>
    const string FN_DataVersion = "dataversion";

    /// <summary>
    /// Table names without the .json extension. Awake binds handlers by index, so this order must
    /// match the registrations there, and LoadFileResource parses the tables in this order.
    /// </summary>
    static string[] downloadFiles = {
        "sorting"
        , "channellist"
        , "househunt"
        , "textconst"
        , "quacksnacks"
        , "nightlightanimals"
        , "nightlighthidingspots"
        , "stage"
        , "video"
        , "shop"
        , "paintsplat"
        , "shadowshapeslevel"
        , "roundandround"
        , "shadowshapesobject"
        , "quacksapples"
        , "stagetab"
        , "statisticevent"
        , "news"
        , "parameters"
    };

    /// <summary>
    /// Set by LoadServerDataVersion; while it is null, CheckServerDataVersion queues nothing.
    /// </summary>
    TDataVersion[] serverDataVersions;
    /// <summary>
    /// Used as a set (key equals value) of tables downloaded successfully, so LoadFileResource does
    /// not parse them again from disk.
    /// </summary>
    Dictionary<string, string> DDownloadedData = new Dictionary<string, string>();

    /// <summary>
    /// Local version per table name; with duplicate names, the first entry read wins.
    /// </summary>
    Dictionary<string, TDataVersion> DClientDataVersion = new Dictionary<string, TDataVersion>();
    /// <summary>
    /// Download queue whose head is the file in flight; a failed file moves to the back until its
    /// third failure.
    /// </summary>
    List<string> downloadList = new List<string>();
    Dictionary<string, DownloadFileText> CallBackFun = new Dictionary<string, DownloadFileText>();
    /// <summary>
    /// Kept only when CheckServerDataVersion queued files; DownloadFinish runs it after the last
    /// one and then clears it.
    /// </summary>
    DownloadFinish finishCallback;
    EventDelegate.Callback OnLoadedBillboard;
    /// <summary>
    /// Current request; each DoDownload replaces it, which lets waitForDownload recognise a request
    /// that a timeout retry has superseded.
    /// </summary>
    WWW wwwDownload;
    float downloadTime;
    /// <summary>
    /// Failure count per table name, kept across retries and cleared in DownloadFinish.
    /// </summary>
    Dictionary<string, int> failuresData = new Dictionary<string, int>();

    /// <summary>
    /// FixedUpdate treats an empty FileName as meaning no request has started yet, and measures the
    /// timeout from StartTime.
    /// </summary>
    TDownloadTimeRecord nowDownload = new TDownloadTimeRecord(0);

    /// <summary>
    /// The override is checked first; without it, the region flag in GameData chooses between the
    /// two data servers.
    /// </summary>
    public static string URL
    {
        get
        {
            // A setting (the environment variable GAME_DATA_URL) points the game at another data server.
            string setting = Environment.GetEnvironmentVariable("GAME_DATA_URL");
            if (!string.IsNullOrEmpty(setting))
            {
                return setting;
            }
            if (GameData.IsChinaVersion)
            {
                return "https://data-cn.example:21000/";
            }
            else
            {
                return "https://data.example/";
            }
        }
    }

    /// <summary>
    /// For example, the table "shop" is fetched from URL + "gamedata/shop.json".
    /// </summary>
    static string ServerFilePath
    {
        get
        {
            return FileMgr.URL + "gamedata/";
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // Copying runs before loadClientDataVersion, which on a device reads from the persistent
        // folder that the copy fills.
        CheckGameDataFile();

        //Add download file function --//
        CallBackFun.Add(downloadFiles[0], parseSortingData);
        CallBackFun.Add(downloadFiles[1], parseChannelListData);
        CallBackFun.Add(downloadFiles[2], parseHouseHuntData);
        CallBackFun.Add(downloadFiles[3], parseTextConst);
        CallBackFun.Add(downloadFiles[4], parseQuackSnacks);
        CallBackFun.Add(downloadFiles[5], parseNightLightAnimals);
        CallBackFun.Add(downloadFiles[6], parseNightLightHidingSpots);
        CallBackFun.Add(downloadFiles[7], parseGames);
        CallBackFun.Add(downloadFiles[8], parseVideos);
        CallBackFun.Add(downloadFiles[9], parseShop);
        CallBackFun.Add(downloadFiles[10], parsePaintSplat);
        CallBackFun.Add(downloadFiles[11], parseShadowShapesLevel);
        CallBackFun.Add(downloadFiles[12], parseRoundAndRound);
        CallBackFun.Add(downloadFiles[13], parseShadowShapesObject);
        CallBackFun.Add(downloadFiles[14], parseQuacksApplesLevel);
        CallBackFun.Add(downloadFiles[15], parseStageTab);
        CallBackFun.Add(downloadFiles[16], parseStatisticEvent);
        CallBackFun.Add(downloadFiles[17], parseNews);
        CallBackFun.Add(downloadFiles[18], parseParameters);
        //Add download file function --//

        // Load existing dataVersion file
        loadClientDataVersion();
    }

    /// <summary>
    /// Drives the download queue. The first fixed step after CheckServerDataVersion fills the queue
    /// starts the head file. Later steps compare elapsed time with FileDownloadLimitTime: a request
    /// started at Time.time 10 times out at about 25.02, when downloadTime is 15.02.
    /// </summary>
    void FixedUpdate()
    {
        if (downloadList.Count > 0)
        {
            downloadTime = Time.time - nowDownload.StartTime;
            if (nowDownload.FileName == string.Empty)
            {
                // start Download
                DoStartDownload();
            }
            else if (downloadTime > FileDownloadLimitTime)
            {
                // A timeout is counted like a network error: the head is removed and then
                // requeued, or dropped at its third failure.
                string _name = downloadList[0];
                downloadList.RemoveAt(0);

                if (failuresData.ContainsKey(_name))
                {
                    failuresData[_name] += 1;
                }
                else
                {
                    failuresData.Add(_name, 1);
                }

                if (failuresData[_name] >= 3)
                {
                    Debug.LogWarning("Please check your Internet connection, [" + _name + "] downland error");
                }
                else
                {
                    downloadList.Add(_name);
                }

                if (downloadList.Count > 0)
                {
                    // DoDownload disposes the timed-out request and replaces wwwDownload, so its
                    // coroutine later exits without touching the queue.
                    DoStartDownload();
                }
                else
                {
                    // With no argument, DownloadFinish still runs the stored finishCallback.
                    DownloadFinish();
                }
            }
        }
        // Play time accumulates only while a non-video scene is recorded; in FixedUpdate,
        // Time.deltaTime returns the fixed timestep.
        if (GameData.LastScene != null && GameData.LastScene.IsVideo == false)
        {
            GameData.PlayingSecond += Time.deltaTime;
        }
    }

    // Load UI
    public GameObject LoadUI(string path, Transform parent)
    {
        // Returns null when no prefab exists at path.
        GameObject go = Resources.Load<GameObject>(path);
        if (go != null)
        {
            go = GameObject.Instantiate(go);
            // Setting parent keeps the world position, so the local values are reset afterwards to
            // put the clone at the parent's origin at unit scale.
            go.transform.parent = parent;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            return go;
        }
        return null;
    }

    public void CheckGameDataFile()
    {
        try
        {
            // In the Editor, LoadGameData reads tables straight from Resources, so nothing is
            // copied.
            if (Platform.IsEditor)
            {
                return;
            }

            string gameDataPath = Path.Combine(Application.persistentDataPath, "GameData");
            if (!Directory.Exists(gameDataPath))
            {
                Directory.CreateDirectory(gameDataPath);
            }
            string gameVideoPath = Path.Combine(gameDataPath, "Subtitle");
            if (!Directory.Exists(gameVideoPath))
            {
                Directory.CreateDirectory(gameVideoPath);
            }
            // Each bundled table is written as <name>.json; names containing "Video_" go to the
            // Subtitle subfolder.
            TextAsset[] textAssets = Resources.LoadAll<TextAsset>("GameData");
            for (int i = 0; i < textAssets.Length; i++)
            {
                string path = string.Empty;
                if (textAssets[i].name.Contains("Video_"))
                {
                    path = string.Format("{0}/{1}.json", gameVideoPath, textAssets[i].name);
                }
                else
                {
                    path = string.Format("{0}/{1}.json", gameDataPath, textAssets[i].name);
                }
                // An existing file is never overwritten, so a newer downloaded table survives
                // restarts.
                if (File.Exists(path))
                {
                    continue;
                }
                using (FileStream fs = File.Open(path, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                {
                    using (StreamWriter writer = new StreamWriter(fs))
                    {
                        writer.Write(textAssets[i].text);
                        writer.Close();
                    }
                    fs.Close();
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception ends the copy loop; files already written stay in place.
            Debug.Log(ex.ToString());
        }
    }

    /// <summary>
    /// Must run before CheckServerDataVersion, which compares against this list.
    /// </summary>
    public void LoadServerDataVersion(string jsonStr)
    {
        serverDataVersions = JsonConvertWrapper.DeserializeObject<TDataVersion[]>(jsonStr);
    }

    /// <summary>
    /// A missing or empty dataversion leaves the dictionary as it is, so every server table counts
    /// as unknown and is queued.
    /// </summary>
    void loadClientDataVersion()
    {
        string dataVersion = Singleton<ResourceMgr>.Get.LoadGameData(FileMgr.ClientFilePath + FileMgr.FN_DataVersion);

        if (!string.IsNullOrEmpty(dataVersion))
        {
            TDataVersion[] clientDataVersions = JsonConvertWrapper.DeserializeObject<TDataVersion[]>(dataVersion);
            // make sure dicationary hasn't already been filled
            DClientDataVersion.Clear();
            for (int i = 0; i < clientDataVersions.Length; ++i)
            {
                if (!DClientDataVersion.ContainsKey(clientDataVersions[i].FileName))
                {
                    DClientDataVersion.Add(clientDataVersions[i].FileName, clientDataVersions[i]);
                }
            }
        }
    }

    // Compare loaded dataversion
    public void CheckServerDataVersion(DownloadFinish callback = null)
    {
        // clear the download list
        downloadList.Clear();
        // Without a server list, nothing is queued, and the local tables are parsed at once.
        if (serverDataVersions != null)
        {
            for (int i = 0; i < serverDataVersions.Length; ++i)
            {
                // A table is queued when it is unknown locally or its server version is strictly
                // greater: client 3 against server 4 is queued, while 4 against 4 is not.
                if (!DClientDataVersion.ContainsKey(serverDataVersions[i].FileName) || DClientDataVersion[serverDataVersions[i].FileName].Version < serverDataVersions[i].Version)
                {
                    downloadList.Add(serverDataVersions[i].FileName);
                }
            }
        }
        // With files queued, the callback waits for DownloadFinish; otherwise it runs
        // synchronously after the local tables are parsed.
        if (downloadList.Count > 0)
        {
            this.finishCallback = callback;
        }
        else
        {
            LoadFileResource(callback);
        }
    }

    void loadData(string fileName)
    {
        string jsonStr = Singleton<ResourceMgr>.Get.LoadGameData(FileMgr.ClientFilePath + fileName);

        // An empty text means the file was missing or unreadable, and that table is skipped
        // without an error.
        if (!string.IsNullOrEmpty(jsonStr))
        {
            if (CallBackFun.ContainsKey(fileName))
            {
                CallBackFun[fileName](jsonStr);
            }
            else
            {
                Debug.LogError("No handle function : " + fileName);
            }
        }
    }

    IEnumerator waitLoadData(string fileName)
    {
        // Parsing is delayed to the end of the current frame.
        yield return new WaitForEndOfFrame();
        loadData(fileName);
    }

    public void LoadClientData(string fileName)
    {
        StartCoroutine(this.waitLoadData(fileName));
    }

    /// <summary>
    /// Parses every table not downloaded this session from its local copy, then calls callback
    /// synchronously.
    /// </summary>
    public void LoadFileResource(DownloadFinish callback = null)
    {
        for (int i = 0; i < downloadFiles.Length; ++i)
        {
            if (!DDownloadedData.ContainsKey(downloadFiles[i]))
            {
                loadData(downloadFiles[i]);
            }
        }

        if (callback != null)
        {
            callback();
        }
    }

    void DoStartDownload()
    {
        if (downloadList.Count > 0)
        {
            // The queue holds bare names, and the server file carries the .json extension.
            DoDownload(downloadList[0] + ".json");
        }
    }

    void DoDownload(string FileName)
    {
        if (this.wwwDownload != null)
        {
            this.wwwDownload.Dispose();
            this.wwwDownload = null;
        }
        this.wwwDownload = new WWW(ServerFilePath + FileName);

        // FileName includes ".json", so it is never empty once a download has started.
        nowDownload.FileName = FileName;
        nowDownload.StartTime = Time.time;
        StartCoroutine(waitForDownload(this.wwwDownload));
    }

    void SaveJson(string text, string fileName)
    {
        try
        {
            // The folder is created by CheckGameDataFile; in the Editor it may be absent, and then
            // nothing is saved.
            string dirPath = Application.persistentDataPath + "/" + ClientFilePath;
            if (Directory.Exists(dirPath))
            {
                dirPath = dirPath + fileName + ".json";

                // FileMode.Create truncates an existing file, so the new text fully replaces the
                // old table.
                using (FileStream fs = File.Open(dirPath, FileMode.Create, FileAccess.ReadWrite))
                {
                    using (StreamWriter writer = new StreamWriter(fs))
                    {
                        writer.Write(text);
                        writer.Close();
                    }
                    fs.Close();
                }
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex.ToString());
        }
    }

    /// <summary>
    /// The queue head is assumed to be the file this request fetched; the handler runs before the
    /// save, so a text that fails to parse is still saved. A request that a retry replaced is
    /// ignored.
    /// </summary>
    IEnumerator waitForDownload(WWW www)
    {
        yield return www;
        if (www != this.wwwDownload)
        {
            yield break;
        }

        // An empty queue here means that nothing was expecting this response; it is logged and
        // ignored.
        if (downloadList != null && downloadList.Count > 0)
        {
            if (string.IsNullOrEmpty(www.error))
            {
                string _name = downloadList[0];
                downloadList.RemoveAt(0);
                if (CallBackFun.ContainsKey(_name))
                {
                    CallBackFun[_name](www.text);
                }

                SaveJson(www.text, _name);

                // This marks the table as fresh, so LoadFileResource will not parse the older copy
                // on disk.
                if (!DDownloadedData.ContainsKey(_name))
                {
                    DDownloadedData.Add(_name, _name);
                }
            }
            else
            {
                string _name = downloadList[0];
                downloadList.RemoveAt(0);

                if (failuresData.ContainsKey(_name))
                {
                    failuresData[_name] += 1;
                }
                else
                {
                    failuresData.Add(_name, 1);
                }

                // A file is retried until its third failure, then dropped. Dropped files are left
                // out of the server version list saved afterwards, so the next start queues them
                // again.
                if (failuresData[_name] >= 3)
                {
                    Debug.LogWarning("Please check your Internet connection, [" + _name + "] downland error");
                }
                else
                {
                    downloadList.Add(_name);
                }
            }

            // The next file starts at once instead of waiting for FixedUpdate.
            if (downloadList.Count > 0)
            {
                DoStartDownload();
            }
            else
            {
                DownloadFinish(this.finishCallback);
                this.finishCallback = null;
            }
        }
        else
        {
            Debug.LogWarning("Download_list.Count = 0 : " + www.url);
        }

        // Disposes the request that this coroutine was given; the field still points to it until
        // the next DoDownload replaces it.
        www.Dispose();
        www = null;
    }

    /// <summary>
    /// Saves the server version list, less the files dropped after their third failure, as the
    /// client's dataversion, then parses local tables for the files that were not fetched.
    /// </summary>
    void DownloadFinish(DownloadFinish callback = null)
    {
        #region Save event data version
        // Clears the current-request record so that FixedUpdate starts the next queue that
        // CheckServerDataVersion builds.
        nowDownload.FileName = string.Empty;
        nowDownload.StartTime = 0;

        // For example, with failures {shop: 3, news: 1}, shop is left out and news is kept,
        // because news was later fetched successfully.
        string jsonStr = JsonConvert.SerializeObject(Array.FindAll(serverDataVersions,
            v => !failuresData.ContainsKey(v.FileName) || failuresData[v.FileName] < 3));
        SaveJson(jsonStr, FileMgr.FN_DataVersion);
        failuresData.Clear();
        #endregion Save event data version

        // Parses the tables that were not downloaded, then invokes the stored finishCallback.
        LoadFileResource(finishCallback);

        this.finishCallback = null;
    }

    void parseSortingData(string text)
    {
        try
        {
            // On a parse error, the previous SortingData stays in place.
            GameData.SortingData = JsonConvert.DeserializeObject<TSortingData[]>(text);
        }
        catch (Exception ex)
        {
            Debug.LogError("[parseSortingData error] " + ex.Message);
        }
    }

    void parseChannelListData(string text)
    {
        try
        {
            GameData.ChannelListData = JsonConvert.DeserializeObject<TChannelListData[]>(text);
        }
        catch (Exception ex)
        {
            // On a parse error the table becomes an empty array rather than keeping stale rows.
            Array.Resize(ref GameData.ChannelListData, 0);
            Debug.LogError("[parseChannelListData error] " + ex.Message);
        }
    }

    void parseHouseHuntData(string text)
    {
        try
        {
            GameData.HouseHuntData = JsonConvert.DeserializeObject<THouseHuntData[]>(text);
        }
        catch (Exception ex)
        {
            Debug.LogErrorFormat("[parseHouseHuntData error] {0}", ex.Message);
        }
    }

    void parseTextConst(string text)
    {
        try
        {
            TTextConst[] data = JsonConvert.DeserializeObject<TTextConst[]>(text);
            TextConst.LoadText(ref data);
        }
        catch (Exception ex)
        {
            Debug.LogErrorFormat("[parseTextConst error] {0}", ex.Message);
        }
    }

    void parseQuackSnacks(string text)
    {
        try
        {
            // Cleared before parsing, so a parse error leaves DQuackSnacks empty while QuackSnacks
            // keeps its previous array.
            GameData.DQuackSnacks.Clear();
            GameData.QuackSnacks = JsonConvert.DeserializeObject<TQuackSnacks[]>(text);
            for (int i = 0; i < GameData.QuackSnacks.Length; i++)
            {
                // Indexed by StageID; for a duplicate StageID, the first row wins.
                if (GameData.DQuackSnacks.ContainsKey(GameData.QuackSnacks[i].StageID) == false)
                {
                    GameData.DQuackSnacks.Add(GameData.QuackSnacks[i].StageID, GameData.QuackSnacks[i]);
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogErrorFormat("[parseQuackSnacks error] {0}", ex.Message);
        }
    }

    void parsePaintSplat(string text)
    {
        try
        {
            GameData.PaintSplatGoal = JsonConvert.DeserializeObject<TPaintSplatGoal[]>(text);
        }
        catch (Exception ex)
        {
            Debug.LogErrorFormat("[parsePaintSplatGoal error] {0}", ex.Message);
        }
    }

    void parseNightLightAnimals(string text)
    {
        try
        {
            TNightLightAnimalData[] animalDatas = JsonConvert.DeserializeObject<TNightLightAnimalData[]>(text);
            int length = animalDatas.Length;
            // Builds a fresh dictionary on each parse, sized to the row count, with the first row
            // per animal name kept.
            GameData.NightLightAnimalDic = new Dictionary<string, TNightLightAnimal>(length);
            for (int i = 0; i < length; ++i)
            {
                if (GameData.NightLightAnimalDic.ContainsKey(animalDatas[i].Name) == false)
                {
                    GameData.NightLightAnimalDic.Add(animalDatas[i].Name, new TNightLightAnimal(animalDatas[i]));
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogErrorFormat("[parseNightLightAnimals] {0}", ex.Message);
        }
    }

    void parseNightLightHidingSpots(string text)
    {
        try
        {
            TNightLightHidingSpotData[] spotDatas = JsonConvert.DeserializeObject<TNightLightHidingSpotData[]>(text);
            int length = spotDatas.Length;
            // Built as scene number, then animal, then hiding object name; the capacity of 3 is
            // only an initial size.
            GameData.NightLightHidingSpotDic = new Dictionary<int, Dictionary<string, Dictionary<string, TNightLightHidingSpot>>>(3);
            for (int i = 0; i < length; ++i)
            {
                int sceneNo = spotDatas[i].SceneNo;
                if (GameData.NightLightHidingSpotDic.ContainsKey(sceneNo) == false)
                {
                    GameData.NightLightHidingSpotDic.Add(sceneNo, new Dictionary<string, Dictionary<string, TNightLightHidingSpot>>());
                }
                string animal = spotDatas[i].Animal;
                if (GameData.NightLightHidingSpotDic[sceneNo].ContainsKey(animal) == false)
                {
                    GameData.NightLightHidingSpotDic[sceneNo].Add(animal, new Dictionary<string, TNightLightHidingSpot>());
                }
                string hidingName = spotDatas[i].ObjectName;
                if (GameData.NightLightHidingSpotDic[sceneNo][animal].ContainsKey(hidingName) == false)
                {
                    GameData.NightLightHidingSpotDic[sceneNo][animal].Add(hidingName, new TNightLightHidingSpot(spotDatas[i]));
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogErrorFormat("[parseNightLightHidingSpots] {0}", ex.Message);
        }
    }

    void parseGames(string text)
    {
        try
        {
            // Stages are indexed by ID, with the first row per ID kept.
            GameData.DStageData.Clear();
            GameData.StageData = JsonConvert.DeserializeObject<TStageData[]>(text);
            for (int i = 0; i < GameData.StageData.Length; i++)
            {
                if (GameData.DStageData.ContainsKey(GameData.StageData[i].ID) == false)
                {
                    GameData.DStageData.Add(GameData.StageData[i].ID, GameData.StageData[i]);
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogErrorFormat("[parseGames] {0}", ex.Message);
        }
    }

    void parseVideos(string text)
    {
        try
        {
            GameData.DVideoData.Clear();
            // HVideoPlaylist collects the distinct list numbers found in the video rows.
            GameData.HVideoPlaylist.Clear();
            GameData.VideoData = JsonConvert.DeserializeObject<TVideoData[]>(text);
            for (int i = 0; i < GameData.VideoData.Length; i++)
            {
                int ID = GameData.VideoData[i].ID;
                if (GameData.DVideoData.ContainsKey(ID) == false)
                {
                    GameData.DVideoData.Add(ID, GameData.VideoData[i]);
                }
                int ListNo = GameData.VideoData[i].ListNo;
                if (GameData.HVideoPlaylist.Contains(ListNo) == false)
                {
                    GameData.HVideoPlaylist.Add(ListNo);
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogErrorFormat("[parseVideos] {0}", ex.Message);
        }
    }

    void parseShop(string text)
    {
        try
        {
            GameData.DShopData.Clear();
            GameData.ShopData = JsonConvert.DeserializeObject<TShopData[]>(text);
            for (int i = 0; i < GameData.ShopData.Length; i++)
            {
                // Each entry in ChannelSpecs is a JSON object whose property names are channel
                // keys: {"a":{...},"b":{...}} gives entries a and b, and the first spec per key
                // wins.
                GameData.ShopData[i].ChannelSpecials = new Dictionary<string, TChannelspec>();
                if (GameData.ShopData[i].ChannelSpecs != null && GameData.ShopData[i].ChannelSpecs.Length > 0)
                {
                    for (int j = 0; j < GameData.ShopData[i].ChannelSpecs.Length; j++)
                    {
                        JObject specObject = JObject.Parse(GameData.ShopData[i].ChannelSpecs[j].ToString());
                        foreach (JProperty p in specObject.Children())
                        {
                            TChannelspec channelSpec = JsonConvert.DeserializeObject<TChannelspec>(p.Value.ToString());
                            if (GameData.ShopData[i].ChannelSpecials.ContainsKey(p.Name) == false)
                            {
                                GameData.ShopData[i].ChannelSpecials.Add(p.Name, channelSpec);
                            }
                        }
                    }
                }
                int ID = GameData.ShopData[i].ID;
                if (GameData.DShopData.ContainsKey(ID) == false)
                {
                    GameData.DShopData.Add(ID, GameData.ShopData[i]);
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogErrorFormat("[parseShop] {0}", ex.Message);
        }
    }

    void parseShadowShapesLevel(string text)
    {
        try
        {
            GameData.DShadowShapesLevelData.Clear();
            GameData.ShadowShapesLevelData = JsonConvert.DeserializeObject<TShadowShapesLevelData[]>(text);
            for (int i = 0; i < GameData.ShadowShapesLevelData.Length; i++)
            {
                // Levels are indexed by Level number, with duplicates ignored.
                int Level = GameData.ShadowShapesLevelData[i].Level;
                if (GameData.DShadowShapesLevelData.ContainsKey(Level) == false)
                {
                    GameData.DShadowShapesLevelData.Add(Level, GameData.ShadowShapesLevelData[i]);
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogErrorFormat("[parseShadowShapesLevel] {0}", ex.Message);
        }
    }

    void parseShadowShapesObject(string text)
    {
        try
        {
            // Indexed by object name and then by kind; the first row per pair wins.
            GameData.DShadowShapesObjectData.Clear();
            TShadowShapesObjectData[] objectDatas = JsonConvert.DeserializeObject<TShadowShapesObjectData[]>(text);
            for (int i = 0; i < objectDatas.Length; ++i)
            {
                string name = objectDatas[i].Name;
                string kind = objectDatas[i].Kind;
                if (GameData.DShadowShapesObjectData.ContainsKey(name) == false)
                {
                    GameData.DShadowShapesObjectData.Add(name, new Dictionary<string, TShadowShapesObjectData>());
                }
                if (GameData.DShadowShapesObjectData[name].ContainsKey(kind) == false)
                {
                    GameData.DShadowShapesObjectData[name].Add(kind, objectDatas[i]);
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogErrorFormat("[parseShadowShapesObject] {0}", ex.Message);
        }
    }

    void parseRoundAndRound(string text)
    {
        try
        {
            // Rows are indexed by ID, with the first row per ID kept.
            GameData.DRoundAndRoundData.Clear();
            TRoundAndRoundData[] objectDatas = JsonConvert.DeserializeObject<TRoundAndRoundData[]>(text);
            for (int i = 0; i < objectDatas.Length; ++i)
            {
                int ID = objectDatas[i].ID;
                if (GameData.DRoundAndRoundData.ContainsKey(ID) == false)
                {
                    GameData.DRoundAndRoundData.Add(ID, objectDatas[i]);
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogErrorFormat("[parseRoundAndRound] {0}", ex.Message);
        }
    }

    void parseQuacksApplesLevel(string text)
    {
        try
        {
            GameData.QuacksApplesData = JsonConvert.DeserializeObject<TQuacksApplesData[]>(text);
        }
        catch (Exception ex)
        {
            Debug.LogErrorFormat("[parseQuacksApplesLevel] {0}", ex.Message);
        }
    }

    void parseStageTab(string text)
    {
        try
        {
            GameData.StageTabeData = JsonConvert.DeserializeObject<TStageTabeData[]>(text);
        }
        catch (Exception ex)
        {
            Debug.LogErrorFormat("[parseStageTab] {0}", ex.Message);
        }
    }

    void parseStatisticEvent(string text)
    {
        try
        {
            // The raw text is passed on, and the table parses it itself.
            StatisticEventTable.Get.Load(text);
        }
        catch (Exception ex)
        {
            Debug.LogErrorFormat("[parseStatisticEvent] {0}", ex.Message);
        }
    }

    void parseNews(string text)
    {
        try
        {
            TNews[] states = JsonConvert.DeserializeObject<TNews[]>(text);
            // Only the first row's Quantity is read; an empty array throws, and NewsQuantity then
            // keeps its old value.
            GameData.NewsQuantity = states[0].Quantity;
        }
        catch (Exception ex)
        {
            Debug.LogErrorFormat("[parseNews] {0}", ex.Message);
        }

    }
    void parseParameters(string text)
    {
        try
        {
            TParameterData[] datas = JsonConvert.DeserializeObject<TParameterData[]>(text);
            // Entries are only added: a name already in DParameters keeps its current value.
            for (int i = 0; i < datas.Length; ++i)
            {
                if (GameData.DParameters.ContainsKey(datas[i].Name) == false)
                {
                    GameData.DParameters.Add(datas[i].Name, datas[i].Parameter);
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogErrorFormat("[parseParameters] {0}", ex.Message);
        }

    }
}
