using System.Collections.Generic;

/// <summary>
/// UI texts by ID from the textconst table, in the language of GameData.Setting.Language.
/// S is also an extension, so 1134.S() and TextConst.S(1134) read the same text.
/// </summary>
public static class TextConst
{
    private static readonly Dictionary<int, TTextConst> mTexts = new Dictionary<int, TTextConst>();

    /// <summary>
    /// Texts needed before the table is loaded (the low-storage message at start-up). The table
    /// overwrites them when it loads.
    /// </summary>
    public static void InitDefault()
    {
        add(new TTextConst(1134, "提示", "提示", "Notice"));
        add(new TTextConst(1038, "裝置儲存空間不足，請清理空間後再試。", "设备存储空间不足，请清理空间后再试。",
            "There is not enough storage space on this device. Please free up some space and try again."));
    }

    /// <summary>
    /// Adds the table's texts; an ID already held is replaced.
    /// </summary>
    public static void LoadText(ref TTextConst[] data)
    {
        if (data == null)
        {
            return;
        }

        for (int i = 0; i < data.Length; i++)
        {
            if (data[i] != null)
            {
                add(data[i]);
            }
        }
    }

    public static bool HasText(int id)
    {
        return mTexts.ContainsKey(id);
    }

    /// <summary>
    /// An unknown ID gives an empty string.
    /// </summary>
    public static string S(this int id)
    {
        TTextConst text;
        if (mTexts.TryGetValue(id, out text))
        {
            return text.Text;
        }

        return string.Empty;
    }

    private static void add(TTextConst text)
    {
        mTexts[text.ID] = text;
    }
}
