using UnityEngine;
/// <summary>
/// DownloadFinish 参数，
/// </summary>
public delegate void DownloadFinish();
