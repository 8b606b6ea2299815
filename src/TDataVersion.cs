/*
 * Plain data holders: a file name with a download start time, and a file name paired with a
 * version number.
 */
using System;
using UnityEngine;

public struct TDownloadTimeRecord
{
    public string FileName;
    public float StartTime;

    public TDownloadTimeRecord(int Value)
    {
        FileName = string.Empty;
        StartTime = 0;
    }
}

public class TDataVersion
{
    public string FileName;
    public int Version;
    public TDataVersion(string name, int ver)
    {
        FileName = name;
        Version = ver;
    }
}
