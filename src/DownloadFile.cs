/*
 * Declares a callback that receives text, and a struct that pairs a WWW request with a version
 * string.
 */
using UnityEngine;
using System;

public delegate void DownloadFileText(string text);
public struct TStartCoroutine
{
    public WWW www;
    public string Version;
}
