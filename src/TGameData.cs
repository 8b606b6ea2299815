/*
 * Holds the plain data shapes the game reads from its tables and saved state, plus per-user video
 * records stored in PlayerPrefs. Many types pick a localized field by switching on
 * GameData.Setting.Language, and any language other than TW or CN gets the English field.
 * UserVideoData keeps TUserData records in a dictionary keyed by video ID. Load reads that
 * dictionary from JSON, InitUserData adds a record for each entry in GameData.VideoData, and the
 * list getters filter a snapshot of its values. A video counts as downloaded when a directory scan
 * finds a file name built from its ID.
 */
using JetBrains.Annotations;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Statistic event data for statistic
/// </summary>
public class TStatisticEventData
{
    /// <summary>
    /// Event ID
    /// </summary>
    [UsedImplicitly]
    public int ID { get; private set; }

    /// <summary>
    /// Event category for statistic
    /// </summary>
    [UsedImplicitly]
    public string Category { get; private set; }

    /// <summary>
    /// Event action for statistic
    /// </summary>
    [UsedImplicitly]
    public string Action { get; private set; }

    /// <summary>
    /// Event label for statistic
    /// </summary>
    [UsedImplicitly]
    public string Label { get; private set; }

    /// <summary>
    /// Event value for statistic
    /// </summary>
    [UsedImplicitly]
    public int Value { get; private set; }

    /// <summary>
    /// Puts all five event fields on one line, for example "ID: 3, ..., Value: 0"; a null string
    /// field prints as empty text.
    /// </summary>
    public override string ToString()
    {
        return string.Format("ID: {0}, Category: {1}, Action: {2}, Label: {3}, Value: {4}", 
            ID, Category, Action, Label, Value);
    }
}

/// <summary>
/// 遊戲教學瀏覽旗標
/// </summary>
public class TGameTutorialFlag
{
    /// <summary>
    /// 遊戲 ID
    /// </summary>
    public int ID;

    /// <summary>
    /// true 表示瀏覽過了，反之，表示沒看過
    /// </summary>
    public bool Flag;

    /// <summary>
    /// Flag defaults to false, so a newly created flag marks the game's tutorial as not yet viewed.
    /// </summary>
    public TGameTutorialFlag(int id, bool flag = false)
    {
        ID = id;
        Flag = flag;
    }
}

/// <summary>
/// 用戶設定
/// </summary>
public struct TClientSetting
{
    /// <summary>
    /// 客戶語系
    /// </summary>
    public ELanguage Language;

    public bool MuteMusic;
    public bool MuteSound;
    public bool MuteVoice;

    /// <summary>
    /// 家長模式旗標
    /// </summary>
    public bool ParentsTutorialFlag;

    /// <summary>
    /// 遊戲教學
    /// </summary>
    public TGameTutorialFlag[] GameTutorialFlagAy;

    /// <summary>
    /// 用戶手機的唯一指標
    /// </summary>
    public string Token;

    /// <summary>
    /// 用來後台下載的語系
    /// </summary>
    public string LanguageValue
    {
        // Maps the client language to the code used for server downloads: TW gives "zh-tw", CN
        // gives "zh-cn", and any other ELanguage value gives "en".
        get
        {
            switch (Language)
            {
                case ELanguage.TW:
                    return "zh-tw";
                case ELanguage.CN:
                    return "zh-cn";
                default:
                    return "en";
            }
        }
    }
}

public class TSortingData
{
    public string ID;
    public string Icon;
    public string Audio;
}

public class TChannelListData
{
    public int ID;
    public string NameEN;
    public string NameCN;
    public string NameTW;
    public string Thumbnail;
    public int Fee;
    public int LookAhead;

    /// <summary>
    /// Every string starts empty rather than null, so Name on a freshly built instance never
    /// returns null.
    /// </summary>
    public TChannelListData()
    {
        ID = 0;
        NameEN = string.Empty;
        NameCN = string.Empty;
        NameTW = string.Empty;
        Thumbnail = string.Empty;
        Fee = 0;
        LookAhead = 0;
    }

    /// <summary>
    /// Only the exact value 1 counts as true; 0, 2 or any other number reads as false.
    /// </summary>
    public bool IsLookAhead
    {
        get { return LookAhead == 1; }
    }

    public string Name
    {
        get
        {
            // Reads the global setting on each call, so a language change takes effect without
            // rebuilding the entry.
            switch (GameData.Setting.Language)
            {
                case ELanguage.CN:
                    return NameCN;
                case ELanguage.TW:
                    return NameTW;
                default:
                    return NameEN;
            }
        }
    }
}

public class THouseHuntData
{
    public string House;
    public List<string> Animals; 

    /// <summary>
    /// Animals starts as an empty list, so callers can add to it without a null check.
    /// </summary>
    public THouseHuntData()
    {
        House = string.Empty;
        Animals = new List<string>();
    }
}

public class TQuackSnacks
{
    public int StageID;

    public string StartVoice;
    public string FailVoice; 

    public float TreeX;
    public float TreeY;

    public float QuackX;
    public float QuackY;
    public float QuackRotation;

    public int[] UpItems;
    public int[] PutItems;

    public float[] UpX;
    public float[] UpY;
    public float[] UpRotation;

    public int[] DownItems;

    public float[] DownX;
    public float[] DownY;
    public float[] DownRotation;
}

public class TPaintSplatGoal
{
    public string Sequence;
    public byte[] Color;
    public byte[] Goal1;
    public byte[] Goal2;
}

public class TNightLightAnimalData
{
    public string Name;
    public float BoxCenterX;
    public float BoxCenterY;
    public float BoxWidth;
    public float BoxHeight;
}

public class TNightLightAnimal
{
    public string Name;
    public Vector3 BoxCenter;
    public Vector3 BoxSize;

    /// <summary>
    /// Copies the flat box fields into vectors. The two-argument Vector3 constructor leaves z at 0,
    /// so BoxCenter and BoxSize lie in the XY plane.
    /// </summary>
    public TNightLightAnimal(TNightLightAnimalData data)
    {
        Name = data.Name;
        BoxCenter = new Vector3(data.BoxCenterX, data.BoxCenterY);
        BoxSize = new Vector3(data.BoxWidth, data.BoxHeight);
    }
}

public class TNightLightHidingSpotData
{
    public int SceneNo;
    public string Animal;
    public string ObjectName;
    public float OffsetX;
    public float OffsetY;
    public int Oriented;
}

public class TNightLightHidingSpot
{
    public int SceneNo;
    public string Animal;
    public string ObjectName;
    public Vector3 Offset;
    public int Oriented;

    /// <summary>
    /// Uses the same flattening as TNightLightAnimal, so Offset also has z set to 0.
    /// </summary>
    public TNightLightHidingSpot(TNightLightHidingSpotData data)
    {
        SceneNo = data.SceneNo;
        Animal = data.Animal;
        ObjectName = data.ObjectName;
        Offset = new Vector3(data.OffsetX, data.OffsetY);
        Oriented = data.Oriented;
    }
}

public class TRoundAndRoundData
{
    public int ID;
    public string Name;
    public int PicQuality;
}

public class TQuacksApplesData
{
    public int BackgroundX;
    public int QuackX;
    public int QuackY;
    public int[] StickX;
    public int[] StickY;
    public int[] StickAngle;
    public int[] HoleX;
    public int[] HoleY;
    public int[] HoleDirection;
}

public class TStageData
{
    public int ID;
    public int Kind;
    public int Title;
    public int SubTitle;
    public int Description;
    public int FinishText;
    public int BestText;
    public string Thumbnail;
    public string BestAtlas;
    public string BestSprite;
    public string NormalAtlas;
    public string NormalSprite;
    public int Login;
    public int Gold;
    public int Silver;
    public int ProductID;
    public int GooglePlay;
    public int AppStore;
    public int MobilePoint;
    public int BesTV;
    public int Lock;
    public int[] Stars;
    public int[] VideoOpen;

    /// <summary>
    /// As with IsLookAhead, only Lock == 1 locks the stage.
    /// </summary>
    public bool IsLock { get { return Lock == 1; } }

    /// <summary>
    /// Picks the product ID for the store channel reported by SOLMEVIO. Names must match exactly; an
    /// unrecognised channel uses ProductID.
    /// </summary>
    public int ChannelProduct
    {
        get
        {
            switch (RENNOTIA.SOLMEVIO.GetChannelName())
            {
                case "googleplay": return GooglePlay;
                case "appstore": return AppStore;
                case "mobilepoint": return MobilePoint;
                case "bestv": return BesTV;
                default: return ProductID;
            }
        }
    }
}

public class TStageTabeData
{
    public int Kind;
    public int Name;
}

public class TStageRecord
{
    public bool Open;
    public float BestScore;
}

public class TGameRecord
{
    public int Gold;
    public int Silver;
    public int AddSilver;

    /// <summary>
    /// 公告
    /// </summary>
    public TNotice Notice;

    /// <summary>
    /// 關卡解鎖
    /// </summary>
    public Dictionary<int, TStageRecord> Stages;

    /// <summary>
    /// 已領取的影片值 key:id, value: BonusToken.ID
    /// </summary>
    public Dictionary<int, int> Videos;

    /// <summary>
    /// Returns false when Stages is null, when the ID is absent, or when the record exists but Open
    /// is false.
    /// </summary>
    public bool CheckStageOpen(int id)
    {
        return Stages != null && Stages.ContainsKey(id) && Stages[id].Open;
    }

    /// <summary>
    /// A stored best score counts only if it is above 0. Otherwise the result is 1000 when
    /// increment is true and 0 when it is false. For example, stage 7 with no record returns 1000
    /// by default, and so does a record whose BestScore is 0.
    /// </summary>
    public float GetStageScore(int stageID, bool increment = true)
    {
        if (Stages != null && Stages.ContainsKey(stageID) && Stages[stageID].BestScore > 0)
        {
            return Stages[stageID].BestScore;
        }

        return increment ? 1000 : 0;
    }

    /// <summary>
    /// Creates the dictionary on first use, then writes the score as given. An existing BestScore
    /// is replaced whether the new value is higher or lower, and a new record starts with Open
    /// false.
    /// </summary>
    public void SetStageScore(int stageID, float score)
    {
        if (Stages == null)
        {
            Stages = new Dictionary<int, TStageRecord>();
        }

        if (Stages.ContainsKey(stageID))
        {
            Stages[stageID].BestScore = score;
        }
        else
        {
            var stage = new TStageRecord();
            stage.BestScore = score;
            Stages.Add(stageID, stage);
        }
    }
}

public struct TNotice
{
    public string TW;
    public string CN;
    public string EN;

    /// <summary>
    /// Chooses among the three stored strings at read time. If the field for the current language
    /// is null, null is returned, with no fallback to another language.
    /// </summary>
    public string Text
    {
        get
        {
            switch (GameData.Setting.Language)
            {
                case ELanguage.CN:
                    return CN;
                case ELanguage.TW:
                    return TW;
                default:
                    return EN;
            }
        }
    }
}

public struct TSpendCoin
{
    public int ID;
    public int Kind;
    public Action Callback;

    /// <summary>
    /// Callback is optional and stays null when omitted, so code that reads it must check before
    /// invoking.
    /// </summary>
    public TSpendCoin(int id, int kind, Action callback = null)
    {
        ID = id;
        Kind = kind;
        Callback = callback;
    }
}

public class TVideoData
{
    public int ID;
    public int ListNo;
    public int Episode;
    public string YoutubeVideoIDEN;
    public string YoutubeVideoIDCN;
    public string YoutubeVideoIDTW;
    public string IQYVideoIDEN;
    public string IQYVideoIDCN;
    public string IQYVideoIDTW;
    public int Title;
    public int Description;
    public string Thumbnail;
    public int Login;
    public int Gold;
    public int Silver;

    /// <summary>
    /// 根據語系回傳對應的 youtube id
    /// </summary>
    public string VideoID
    {
        // Platform.IsUseAQY picks the provider first, and the chosen property then applies the
        // language, which gives six possible source fields.
        get
        {
            if (Platform.IsUseAQY)
            {
                return IQYVideoID;
            }
            else
            {
                return YoutubeVideoID;
            }
        }
    }

    public string YoutubeVideoID
    {
        get
        {
            switch (GameData.Setting.Language)
            {
                case ELanguage.CN:
                    return YoutubeVideoIDCN;
                case ELanguage.TW:
                    return YoutubeVideoIDTW;
                default:
                    return YoutubeVideoIDEN;
            }
        }
    }

    public string IQYVideoID
    {
        get
        {
            switch (GameData.Setting.Language)
            {
                case ELanguage.CN:
                    return IQYVideoIDCN;
                case ELanguage.TW:
                    return IQYVideoIDTW;
                default:
                    return IQYVideoIDEN;
            }
        }
    }
}

public class TShopData
{
    public int ID;
    public string Name;
    public string ProductID;
    public int Gold;
    public int UnlockStage;
    public int[] UnlockMultiStage;
    public float Price;
    public string PriceTextTW;
    public string PriceTextEN;
    public string PriceTextCN;
    public object[] ChannelSpecs;

    public Dictionary<string, TChannelspec> ChannelSpecials;

    public string PriceText
    {
        get
        {
            // Matches the other language switches: TW and CN get their own text, and everything
            // else gets PriceTextEN.
            switch (GameData.Setting.Language)
            {
                case ELanguage.TW:
                    return PriceTextTW;
                case ELanguage.CN:
                    return PriceTextCN;
                default:
                    return PriceTextEN;
            }
        }
    }

    /// <summary>
    /// Returns the product ID of the "appstore" channel entry. It returns an empty string when
    /// ChannelSpecials is null or has no such key. ChannelSpecs is not read here.
    /// </summary>
    public string ProductIDiOS
    {
        get
        {
            if (ChannelSpecials != null && ChannelSpecials.ContainsKey("appstore"))
            {
                return ChannelSpecials["appstore"].ProductID;
            }

            return string.Empty;
        }
    }
}

public class TChannelspec
{
    public string Name;
    public string ProductID;
    public int Point;
}

public class TParameterData
{
    public string Name;
    public string Parameter;
}

/// <summary>
/// TYoutubeVideoData
/// </summary>
public class TYoutubeVideoData
{
    public string ListID;
    public string VideoID;
    public string Thumbnail;
    public string Title;
    public string Description;

    public TYoutubeVideoData()
    {
        ListID = string.Empty;
        VideoID = string.Empty;
        Thumbnail = string.Empty;
        Title = string.Empty;
        Description = string.Empty;
    }

    public TYoutubeVideoData(string listId, string videoId, string thumbnail,string title, string description)
    {
        ListID = listId;
        VideoID = videoId;
        Thumbnail = thumbnail;
        Title = title;
        Description = description;
    }

    /// <summary>
    /// Lists the directory and compares each bare file name, case-sensitively, with
    /// "Video{VideoID}.mp4"; VideoID "abc" matches only "Videoabc.mp4". Directory.GetFiles is not
    /// wrapped, so a missing directory throws to the caller.
    /// </summary>
    public bool IsDownload(string targetDirectory)
    {
        var fileEntries = Directory.GetFiles(targetDirectory);
        var videoFileName = string.Format("Video{0}.mp4", VideoID);
        for (int i = 0; i < fileEntries.Length; i++)
        {
            var fileName = Path.GetFileName(fileEntries[i]);
            if (fileName == videoFileName)
            {
                return true;
            }
        }

        return false;
    }

    public void Delete(string targetDirectory)
    {
        // Joins directory and name with a forward slash. A missing file is not an error for
        // File.Delete, and other failures are logged instead of thrown.
        var videoFileName = string.Format("{0}/Video{1}.mp4", targetDirectory, VideoID);
        try
        {
            File.Delete(videoFileName);
        }
        catch (Exception exc)
        {
            Debug.LogErrorFormat("Delete file error: {0}", exc.Message);
        }
    }

    /// <summary>
    /// Gives the same name that IsDownload and Delete build inline; TUserData uses a different,
    /// dot-prefixed pattern.
    /// </summary>
    public string FileName
    {
        get { return string.Format("Video{0}.mp4", VideoID); }
    }

}

/// <summary>
/// TVideoStatisticsData
/// </summary>
public class TVideoStatisticsData
{
    public string ID;
    public int ViewCount;

    public TVideoStatisticsData(string id, int viewCount)
    {
        ID = id;
        ViewCount = viewCount;
    }
}

public class TShadowShapesLevelData
{
    public int Level;
    public string kind;
    public string[] ObjectName;
    public int CorrectIndex;
    public int StartIndex;

    public float OutlinePosX;
    public float OutlinePosY;
    public float OutlineScaleX;
    public float OutlineScaleY;
    public float SuccessObjectScale;
    
}

public class TShadowShapesObjectData
{
    public string Name;
    public string  Kind;
	public int[] PictureNumber; 
    public float[] PictureScale;
	public float SliderX;
	public float SliderY;
	public int SliderLength;
}

public class TNews
{
    public int Quantity;
}

public class TLastScene
{
    public bool IsVideo;
    public int StageID;

    /// <summary>
    /// Starts on the video side with StageID 0.
    /// </summary>
    public TLastScene(bool defaultSet)
    {
        IsVideo = true;
        StageID = 0;
    }
}

public class TWatchTime
{
    public bool IsEverSeen;
    public DateTime Time;

    /// <summary>
    /// An omitted time becomes default(DateTime), the smallest possible DateTime value.
    /// </summary>
    public TWatchTime(bool isEverSeen, DateTime time = new DateTime())
    {
        IsEverSeen = isEverSeen;
        Time = time;
    }
}

public class TUserData
{
    public int ListNo;
    public int ID;
    public bool IsPurchased;
    public bool IsFavorite;
    public TWatchTime LastSeen;
    public bool IsDownloadDone;

    /// <summary>
    /// New records start as purchased, not a favorite, never seen and not downloaded.
    /// </summary>
    public TUserData(int listNo, int id)
    {
        ListNo = listNo;
        ID = id;
        IsPurchased = true;
        IsFavorite = false;
        LastSeen = new TWatchTime(false);
        IsDownloadDone = false;
    }

    /// <summary>
    /// The local file name has a leading dot: ID 12 gives ".Video12.mp4".
    /// </summary>
    public string FileName
    {
        get { return string.Format(".Video{0}.mp4", ID); }
    }

    /// <summary>
    /// Scans the directory for an exact, case-sensitive match on FileName. A missing directory
    /// makes Directory.GetFiles throw to the caller.
    /// </summary>
    public bool IsDownload(string targetDirectory)
    {
        var fileEntries = Directory.GetFiles(targetDirectory);
        var videoFileName = FileName;
        for (int i = 0; i < fileEntries.Length; i++)
        {
            var fileName = Path.GetFileName(fileEntries[i]);
            if (fileName == videoFileName)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Failures from File.Delete are logged and swallowed, so the caller cannot tell whether the
    /// file is gone.
    /// </summary>
    public void Delete(string targetDirectory)
    {
        var videoFileName = FileName;
        var fullpath = string.Format("{0}/{1}", targetDirectory, videoFileName);
        try
        {
            File.Delete(fullpath);
        }
        catch (Exception exc)
        {
            Debug.LogErrorFormat("Delete file error: {0}", exc.Message);
        }
    }

    /// <summary>
    /// Returns the file length in bytes. A missing file or any other I/O failure is logged and
    /// returned as 0, which looks the same as an empty file.
    /// </summary>
    public long GetFileSize(string targetDirectory)
    {
        var videoFileName = FileName;
        var fullpath = string.Format("{0}/{1}", targetDirectory, videoFileName);
        try
        {
            var info = new System.IO.FileInfo(fullpath);
            return info.Length;
        }
        catch (Exception exc)
        {
            Debug.LogErrorFormat("Get file size error: {0}", exc.Message);
            return 0;
        }
    }
}

public class TUserVideoData
{
    public TYoutubeVideoData Video;
    public TUserData User;

    /// <summary>
    /// Builds an empty video entry and a user record with list 0 and ID 0.
    /// </summary>
    public TUserVideoData(bool defaultSet)
    {
        Video = new TYoutubeVideoData();
        User = new TUserData(0, 0);
    }
}

public class UserVideoData
{
    /// <summary>
    /// Rebuilds DUser from the saved list. An ID of 0 marks the saved data as unusable: the loop
    /// stops, the PlayerPrefs key is deleted, and the dictionary is cleared and refilled by
    /// InitUserData, which saves again. A duplicate ID makes Dictionary.Add throw.
    /// </summary>
    private void ListToDictionary(List<TUserData> userList)
    {
        DUser = new Dictionary<int, TUserData>();
        bool cleanData = false;
        for (int i = 0; i < userList.Count; i++)
        {
            if (userList[i].ID == 0)
            {
                cleanData = true;
                break;
            }

            DUser.Add(userList[i].ID, userList[i]);
        }

        if (cleanData)
        {
            Delete();
            DUser.Clear();
            InitUserData();
        }
    }

    /// <summary>
    /// Starts with an empty dictionary, so Load or InitUserData must run before any list getter
    /// returns records.
    /// </summary>
    public UserVideoData()
    {
        init();
    }

    private void init()
    {
        DUser = new Dictionary<int, TUserData>();
    }

    /// <summary>
    /// Adds a default TUserData for each video ID not yet in DUser, leaves existing records as they
    /// are, then saves. For example, saved IDs {1,2} and videos {1,2,3} add only 3. When
    /// GameData.VideoData is null, nothing is added or saved.
    /// </summary>
    public void InitUserData()
    {
        if (GameData.VideoData == null)
        {
            return;
        }

        if (DUser == null)
        {
            DUser = new Dictionary<int, TUserData>();
        }

        for (int i = 0; i < GameData.VideoData.Length; i++)
        {
            int id = GameData.VideoData[i].ID;
            int listNo = GameData.VideoData[i].ListNo;
            if (!DUser.ContainsKey(id))
            {
                DUser.Add(id, new TUserData(listNo, id));
            }
        }

        Save();
    }

    ~UserVideoData()
    {

    }

    /// <summary>
    /// Keyed by video ID; every getter and setter in this class reads and writes it directly.
    /// </summary>
    public Dictionary<int, TUserData> DUser;

    /// <summary>
    /// Reads the JSON list stored under the VideoRecord key. A null result becomes an empty list,
    /// which leaves DUser empty and does not call InitUserData.
    /// </summary>
    public void Load()
    {
        List<TUserData> userData = JsonConvert
            .DeserializeObject<List<TUserData>>(PlayerPrefs.GetString(ESave.VideoRecord.ToString()));
        ListToDictionary(userData ?? new List<TUserData>());
    }

    public void Save()
    {
        // Overwrites the whole stored list with the current dictionary values.
        string key = ESave.VideoRecord.ToString();
        List<TUserData> list = DUser.Values.ToList();
        string value = JsonConvert.SerializeObject(list);
        PlayerPrefs.SetString(key, value);
    }

    /// <summary>
    /// Removes only the stored key; the in-memory DUser stays as it is.
    /// </summary>
    public void Delete()
    {
        string key = ESave.VideoRecord.ToString();
        if (PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.DeleteKey(key);
        }
    }

    /// <summary>
    /// Inserts or replaces by data.ID, so the object passed in becomes the stored record.
    /// </summary>
    public void SetUserData(TUserData data)
    {
        if (!DUser.ContainsKey(data.ID))
        {
            DUser.Add(data.ID, data);
        }
        else
        {
            DUser[data.ID] = data;
        }
    }

    /// <summary>
    /// Returns null for an unknown ID instead of throwing.
    /// </summary>
    public TUserData GetUserData(int id)
    {
        if (!DUser.ContainsKey(id))
        {
            return null;
        }

        return DUser[id];
    }

    /// <summary>
    /// Unknown IDs are ignored. The change stays in memory until Save is called.
    /// </summary>
    public void SetIsFavorite(int id, bool isFavorite)
    {
        if (!DUser.ContainsKey(id))
        {
            return;
        }

        var user = DUser[id];
        user.IsFavorite = isFavorite;
        DUser[id] = user;
    }

    /// <summary>
    /// Works like SetIsFavorite: unknown IDs are ignored, and nothing is written until Save is
    /// called.
    /// </summary>
    public void SetLastSeen(int id, TWatchTime time)
    {
        if (!DUser.ContainsKey(id))
        {
            return;
        }

        var user = DUser[id];
        user.LastSeen = time;
        DUser[id] = user;
    }

    /// <summary>
    /// Passes a snapshot of the values to Filter along with userPlaylistFilter, which keeps entries
    /// whose ListNo equals listNo.
    /// </summary>
    public List<TUserData> GetPlaylist_User(int listNo)
    {
        List<TUserData> list = DUser.Values.ToList();
        return list.Filter(listNo, userPlaylistFilter);
    }

    /// <summary>
    /// Reads the table data rather than the user records, so it includes videos that have no
    /// TUserData. GameData.VideoData must not be null here, or ToList throws.
    /// </summary>
    public List<TVideoData> GetPlaylist_Video(int listNo)
    {
        List<TVideoData> list = GameData.VideoData.ToList();
        return list.Filter(listNo, videoPlaylistFilter);
    }

    private static List<TVideoData> videoPlaylistFilter(List<TVideoData> currentList, int listNo)
    {
        return currentList.Where(data => data.ListNo == listNo).ToList();
    }

    private static List<TUserData> userPlaylistFilter(List<TUserData> currentList, int listNo)
    {
        return currentList.Where(data => data.ListNo == listNo).ToList();
    }

    public List<TUserData> GetDownloadedList()
    {
        List<TUserData> list = DUser.Values.ToList();
        return list.Filter(true, downloadedFilter);
    }

    /// <summary>
    /// An entry counts only if its file exists under Application.persistentDataPath and
    /// IsDownloadDone matches as well. Each entry lists the directory again, so the cost grows with
    /// entries times files.
    /// </summary>
    private static List<TUserData> downloadedFilter(List<TUserData> currentList, bool isDownloaded)
    {
        return currentList.Where(data => data.IsDownload(Application.persistentDataPath) == isDownloaded &&
            data.IsDownloadDone == isDownloaded).ToList();
    }

    public List<TUserData> GetFavoritesList()
    {
        List<TUserData> list = DUser.Values.ToList();
        return list.Filter(true, favoritesFilter);
    }

    private static List<TUserData> favoritesFilter(List<TUserData> currentList, bool isFavorite)
    {
        return currentList.Where(data => data.IsFavorite == isFavorite).ToList();
    }

    public List<TUserData> GetLastSeenList()
    {
        List<TUserData> list = DUser.Values.ToList();
        return list.Filter(true, lastSeenFilter);
    }

    /// <summary>
    /// Keeps seen entries, newest Time first, and cuts the list to 10. For example, 13 seen entries
    /// give an excess of 3, and RemoveRange(10, 3) drops the three oldest.
    /// </summary>
    private static List<TUserData> lastSeenFilter(List<TUserData> currentList, bool isEverSeen)
    {
        var filteredData = currentList.Where(data => data.LastSeen.IsEverSeen == isEverSeen);
        List<TUserData> list = filteredData.OrderByDescending(o => o.LastSeen.Time).ToList();

        if (list.Count > 10)
        {
            int excess = list.Count - 10;
            list.RemoveRange(10, excess);
        }
        return list;
    }

    /// <summary>
    /// Joins the current-language YouTube ID of every GameData.DVideoData entry with commas, in the
    /// dictionary's enumeration order. An empty dictionary gives an empty string.
    /// </summary>
    public string GetAllYoutubeID()
    {
        var youtubeIDList = GameData.DVideoData.Select(data => data.Value.YoutubeVideoID);
        return string.Join(",", youtubeIDList.ToArray());
    }

    /// <summary>
    /// Splits the text on single spaces and drops empty pieces, so "  red  car " yields "red" and
    /// "car". When no words remain it returns null rather than an empty list.
    /// </summary>
    public List<TUserData> GetSearchResult(string text)
    {
        var splitWords = new List<string>(text.Split(' ')).Where(data => data != " " &&
            !string.IsNullOrEmpty(data));
        if (splitWords == null)
        {
            return null;
        }

        var inputWords = splitWords.ToList();
        if (inputWords == null || inputWords.Count == 0)
        {
            return null;
        }

        var searchResult = new List<TUserData>();
        var allUserData = DUser.Values.ToList();
        const StringComparison comparison = StringComparison.OrdinalIgnoreCase;
        // Skips records whose ID has no entry in GameData.DVideoData. A record matches when its
        // localized title from TextConst.S contains any input word, ignoring case, and the break
        // adds it at most once. For example, the words "red" and "car" match the title "Red Bus".
        foreach (var userData in allUserData)
        {
            var id = userData.ID;
            if (!GameData.DVideoData.ContainsKey(id))
            {
                continue;
            }

            var data = GameData.DVideoData[id];
            var title = TextConst.S(data.Title);
            for (int k = 0; k < inputWords.Count; k++)
            {
                if (title.Contains(inputWords[k], comparison))
                {
                    searchResult.Add(userData);
                    break;
                }
            }
        }

        return searchResult;
    }
}

public static class StringExtensions
{
    /// <summary>
    /// Check string contains
    /// </summary>
    /// <param name="str">string</param>
    /// <param name="substring">substring</param>
    /// <param name="comp">Control StringComparison :)</param>
    /// <returns></returns>
    public static bool Contains(this string str, string substring, StringComparison comp)
    {
        // Rejects a null substring, and any StringComparison value the enum does not define,
        // before searching.
        if (substring == null)
        {
            throw new ArgumentNullException("substring", "substring cannot be null.");
        }
        if (!Enum.IsDefined(typeof(StringComparison), comp))
        {
            throw new ArgumentException("comp is not a member of StringComparison", "comp");
        }

        // IndexOf returns 0 for an empty substring, so an empty word matches every string; a null
        // str throws NullReferenceException here.
        return str.IndexOf(substring, comp) >= 0;
    }
}
