using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads a subtitle resource in SRT format (index line, "00:00:01,000 --> 00:00:02,500" line,
/// text lines, blank line) and answers the block to show at a time. GetForTime searches forward
/// from the last block found; after a seek, SearchNowIndex finds the place again.
/// </summary>
public class SRTParser
{
    private readonly List<SubtitleBlock> mBlocks = new List<SubtitleBlock>();
    private int mNowIndex;

    public SRTParser(string path)
    {
        TextAsset asset = Resources.Load<TextAsset>(path);
        if (asset == null)
        {
            Debug.LogWarningFormat("Subtitle {0} not found.", path);
            return;
        }

        parse(asset.text);
    }

    /// <summary>
    /// The block showing at this time, SubtitleBlock.Blank between blocks, null past the last one.
    /// The same time gives the same block object.
    /// </summary>
    public SubtitleBlock GetForTime(double time)
    {
        while (mNowIndex < mBlocks.Count && time >= mBlocks[mNowIndex].To)
        {
            mNowIndex++;
        }

        if (mNowIndex >= mBlocks.Count)
        {
            return null;
        }

        if (time >= mBlocks[mNowIndex].From)
        {
            return mBlocks[mNowIndex];
        }

        return SubtitleBlock.Blank;
    }

    /// <summary>
    /// Moves the search to the first block not yet over at this time, e.g. after a seek.
    /// </summary>
    public void SearchNowIndex(double time)
    {
        mNowIndex = 0;
        while (mNowIndex < mBlocks.Count && time >= mBlocks[mNowIndex].To)
        {
            mNowIndex++;
        }
    }

    private void parse(string text)
    {
        string[] lines = text.Replace("\r\n", "\n").Replace('\r', '\n').TrimStart('\uFEFF').Split('\n');
        int i = 0;
        while (i < lines.Length)
        {
            int index;
            if (!int.TryParse(lines[i].Trim(), out index) || i + 1 >= lines.Length)
            {
                i++;
                continue;
            }

            string[] times = lines[i + 1].Split(new string[] { "-->" }, StringSplitOptions.None);
            double from;
            double to;
            if (times.Length != 2 || !parseTime(times[0], out from) || !parseTime(times[1], out to))
            {
                i++;
                continue;
            }

            i += 2;
            List<string> textLines = new List<string>();
            while (i < lines.Length && lines[i].Trim().Length > 0)
            {
                textLines.Add(lines[i].TrimEnd());
                i++;
            }

            mBlocks.Add(new SubtitleBlock(index, from, to, string.Join("\n", textLines.ToArray())));
        }
    }

    /// <summary>
    /// "hh:mm:ss,fff" (or with a dot) in seconds.
    /// </summary>
    private static bool parseTime(string text, out double seconds)
    {
        seconds = 0;
        string[] parts = text.Trim().Replace(',', '.').Split(':');
        if (parts.Length != 3)
        {
            return false;
        }

        int hours;
        int minutes;
        double secs;
        if (!int.TryParse(parts[0], out hours) || !int.TryParse(parts[1], out minutes)
            || !double.TryParse(parts[2], System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture, out secs))
        {
            return false;
        }

        seconds = hours * 3600 + minutes * 60 + secs;
        return true;
    }
}
