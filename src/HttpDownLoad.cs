/*
 * Downloads a URL to a file on a background thread and resumes from whatever the file already
 * holds. A HEAD request gives the remote length, and a ranged GET fetches only the missing tail.
 * That thread writes Progress, IsDownloading, IsDone and IsStop, and callers poll them. Close sets
 * IsStop, which the copy loop checks before each write. The static helpers compare an existing
 * file's length, or the free space, against the same HEAD length.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using UnityEngine;

public class HttpDownLoad
{
    private const long MEGA_BYTE = 1024 * 1024;

    public float Progress
    {
        get;
        private set;
    }
    public bool IsDone
    {
        get;
        private set;
    }
    public bool IsDownloading
    {
        get;
        private set;
    }

    public bool IsStop;

    private Thread thread;

    public HttpDownLoad()
    {
    }

    public void DownLoad(string savePath, string fileName, string url, Action callBack = null)
    {
        // Each call resets IsStop and starts a new thread, but IsDone is never reset, so a reused
        // instance can still report true from an earlier run.
        IsStop = false;
        thread = new Thread(() =>
        {
            Stream responseStream = null;
            FileStream localStream = null;
            Progress = 0.0f;

            try
            {
                // In the editor, starts mozroots with --import --quiet and does not wait for it to
                // exit.
                if (Platform.IsEditor)
                {
                    System.Diagnostics.Process.Start ("mozroots", "--import --quiet");
                }
                if (!Directory.Exists(savePath))
                {
                    Directory.CreateDirectory(savePath);
                }

                string localPath = string.Format("{0}/{1}", savePath, fileName);
                // OpenOrCreate keeps the existing bytes, and their count becomes the resume
                // offset.
                localStream = new FileStream(localPath, FileMode.OpenOrCreate, FileAccess.ReadWrite);

                long lLocalLength = localStream.Length;
                long lRemoteLength = getLength(url);
                // When the file is already at least as long as the remote length, nothing is
                // requested and the download counts as complete. This also happens when the remote
                // length is -1, which HttpWebResponse reports when no length is sent.
                if (lLocalLength < lRemoteLength)
                {
                    IsDownloading = true;
                    localStream.Seek(lLocalLength, SeekOrigin.Begin);

                    HttpWebRequest httpWebRequest_ = WebRequest.Create(url) as HttpWebRequest;
                    // Asks for the bytes from the local length to the end; a 400-byte partial file
                    // asks for byte 400 onward.
                    httpWebRequest_.AddRange((int)lLocalLength);
                    ServicePointManager.ServerCertificateValidationCallback = (p1, p2, p3, p4) => p4 == SslPolicyErrors.None;
                    responseStream = httpWebRequest_.GetResponse().GetResponseStream();
                    byte[] byteArray = new byte[1024];
                    int count = responseStream.Read(byteArray, 0, byteArray.Length);
                    while (count > 0)
                    {
                        // A stop drops the chunk just read, but the bytes already written stay in
                        // the file, so the next DownLoad resumes from there.
                        if (IsStop) break;

                        localStream.Write(byteArray, 0, count);
                        lLocalLength += count;
                        // Updated after each write: 512 KB of a 2 MB file gives 0.25.
                        Progress = (float)lLocalLength / (float)lRemoteLength;

                        count = responseStream.Read(byteArray, 0, byteArray.Length);
                    }
                    responseStream.Close();
                    responseStream.Dispose();
                    IsDownloading = false;
                }
                else
                {
                    Progress = 1.0f;
                }

                localStream.Close();
                localStream.Dispose();

                // Equal lengths divide to exactly 1.0f, so this exact comparison holds for a
                // finished file. A stopped download stays below 1, so it neither sets IsDone nor
                // calls back. The callback runs on the download thread.
                if (Progress == 1.0f)
                {
                    IsDone = true;

                    if (callBack != null)
                        callBack();
                }
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("Download Exception: {0}", e.Message);
                // A failure shows up as Progress -1 with IsStop set, which a plain stop never
                // produces.
                IsStop = true;
                IsDownloading = false;
                Progress = -1;

                if (responseStream != null)
                {
                    responseStream.Close();
                    responseStream.Dispose();
                }

                if (localStream != null)
                {
                    localStream.Close();
                    localStream.Dispose();
                }
            }
        });
        thread.IsBackground = true;
        thread.Start();
    }

    private static long getLength(string url)
    {
        HttpWebRequest httpWebRequest_ = WebRequest.Create(url) as HttpWebRequest;
        httpWebRequest_.Method = "HEAD";
        ServicePointManager.ServerCertificateValidationCallback = (p1, p2, p3, p4) => p4 == SslPolicyErrors.None;
        using (HttpWebResponse webResponse_ = httpWebRequest_.GetResponse() as HttpWebResponse)
        {
            return webResponse_.ContentLength;
        }
    }

    public void Close()
    {
        IsStop = true;
    }

    /// <summary>
    /// True when the local file exists and is at least as long as the remote content; each call
    /// makes a HEAD request over the network.
    /// </summary>
    public static bool IsDownloadComplete(string savePath, string fileName, string url)
    {
        string localPath = string.Format("{0}/{1}", savePath, fileName);
        if (System.IO.File.Exists(localPath))
        {
            using (FileStream localStream = new FileStream(localPath, FileMode.Open, FileAccess.Read))
            {
                long lLocalLength = localStream.Length;
                long lRemoteLength = getLength(url);
                return lLocalLength >= lRemoteLength;
            }
        }

        return false;
    }

    public static bool IsStoreSpaceEnough(string url)
    {
        // Integer division rounds down: 3,500,000 bytes needs 3, and the available value must be
        // strictly greater, so 4 or more passes.
        int neededMegaBytes = (int)(getLength(url) / MEGA_BYTE);
        int availableMegaBytes = SimpleDiskUtils.DiskUtils.CheckAvailableSpace(true);
        return availableMegaBytes > neededMegaBytes;
    }
}
