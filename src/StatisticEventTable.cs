using System.Collections.Generic;

/// <summary>
/// The statisticevent table: the category, action, label and value sent for each event ID.
/// </summary>
public class StatisticEventTable
{
    private static readonly StatisticEventTable mInstance = new StatisticEventTable();

    private readonly Dictionary<int, TStatisticEventData> mData = new Dictionary<int, TStatisticEventData>();

    private StatisticEventTable()
    {
    }

    public static StatisticEventTable Get
    {
        get
        {
            return mInstance;
        }
    }

    /// <summary>
    /// Replaces the table with the rows of the json text; a repeated ID keeps its last row.
    /// Invalid json throws and leaves the table as it was.
    /// </summary>
    public void Load(string jsonText)
    {
        TStatisticEventData[] rows = JsonConvertWrapper.DeserializeObject<TStatisticEventData[]>(jsonText);

        mData.Clear();
        if (rows == null)
        {
            return;
        }

        for (int i = 0; i < rows.Length; i++)
        {
            if (rows[i] != null)
            {
                mData[rows[i].ID] = rows[i];
            }
        }
    }

    /// <summary>
    /// Null for an unknown ID.
    /// </summary>
    public TStatisticEventData GetData(int id)
    {
        TStatisticEventData data;
        mData.TryGetValue(id, out data);
        return data;
    }
}
