/*
 * Wraps an HTTP open API as a singleton. It fetches an access token on first use, then uses it to
 * turn a file id into a playable URL, to list per-file play counts, or to download a file.
 * GetVideoUrl and AQYVideoStatistics call init while mIsInit is false, so a failed authorization
 * is retried on the next call, and both go on with whatever token is held. Every request goes
 * through getURLResponse, which blocks until the whole body is read. JSON parse failures are
 * logged and become empty results, while exceptions thrown by the requests themselves reach the
 * caller.
 */
using System.Net;
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

public class AQYPlayer : ClassSingleton<AQYPlayer>
{
    private const string APPKEY = "YOUR_APP_KEY";
    private const string APPSECRET = "YOUR_APP_SECRET";

    /// <summary>
    /// Stays null until an authorization reply passes the code check, and is then sent as a query
    /// parameter on every later request.
    /// </summary>
    private string mAccessToken;

    /// <summary>
    /// Becomes true only after a successful authorization; while it is false, each public query
    /// call first runs init again.
    /// </summary>
    private bool mIsInit;

    private void init()
    {
        string url = string.Format("https://openapi.iqiyi.com/api/iqiyi/authorize?client_id={0}&client_secret={1}", APPKEY, APPSECRET);
        string result = getURLResponse(url);
        var node = SimpleJSON.JSON.Parse(result);
        // A null parse result leaves mIsInit false, so the next call asks for a token again.
        if (node == null)
        {
            UnityEngine.Debug.LogWarning("Parse AQY Auth Json failed.");
            return;
        }

        try
        {
            string code = node["code"];
            string msg = node["msg"];
            // Any code other than A00000 returns quietly with mIsInit still false, so the token is
            // requested again on the next call.
            if (code != "A00000")
            {
                return;
            }

            mIsInit = true;
            mAccessToken = (string)node["data"]["access_token"];
        }
        catch(Exception e)
        {
            UnityEngine.Debug.LogErrorFormat("Parse AQY Json exception: {0}", e.Message);
        }
    }

    private string getURLResponse(string url)
    {
        // A setting (the environment variable AQY_API_URL) points the open API's host at another server.
        string setting = Environment.GetEnvironmentVariable("AQY_API_URL");
        // The setting replaces the leading scheme, host and slash, and the path follows its value
        // directly, so a value without a trailing slash runs straight into the path.
        if (!string.IsNullOrEmpty(setting)) url = System.Text.RegularExpressions.Regex.Replace(url, @"^https?://openapi\.iqiyi\.com/", setting);
        // ServicePointManager is static, so this callback applies to the whole process, and the
        // last assignment wins over the ones HttpDownLoad makes.
        ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(MyRemoteCertificateValidationCallback);
        // The body is read synchronously, so the caller blocks until the server finishes sending.
        using (var webClient = new WebClient())
        using (var inputStream = webClient.OpenRead(url))
        using (var strreader = new StreamReader(inputStream))
        {
            return strreader.ReadToEnd();
        }
    }

    /// <summary>
    /// Accepts a connection only when there are no policy errors, or when the sole error is in the
    /// chain and a stricter rebuild of that chain succeeds.
    /// </summary>
    public bool MyRemoteCertificateValidationCallback(System.Object sender,
                                                        X509Certificate certificate,
                                                        X509Chain chain,
                                                        System.Net.Security.SslPolicyErrors sslPolicyErrors)
    {
        if (sslPolicyErrors == SslPolicyErrors.None)
        {
            return true;
        }
        // Name mismatches, a missing certificate, or chain errors combined with any other error
        // are rejected outright.
        if (sslPolicyErrors != SslPolicyErrors.RemoteCertificateChainErrors || chain == null || certificate == null)
        {
            return false;
        }
        // If there are errors in the certificate chain, rebuild it with full online checking; it must build without errors.  
        chain.ChainPolicy.RevocationFlag = X509RevocationFlag.EntireChain;
        chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
        // Each online retrieval of revocation data waits at most one minute.
        chain.ChainPolicy.UrlRetrievalTimeout = new TimeSpan(0, 1, 0);
        chain.ChainPolicy.VerificationFlags = X509VerificationFlags.NoFlag;
        // The result of Build decides acceptance, so a chain that still fails the stricter policy
        // is rejected.
        return chain.Build(new X509Certificate2(certificate));
    }

    /// <summary>
    /// Resolves a file id in two steps: the urllist reply gives a URL under data.mp4."1", and
    /// fetching that URL returns a script assignment whose data.l field is returned. Returns an
    /// empty string when either reply fails to parse or the first URL is empty.
    /// </summary>
    public string GetVideoUrl(string fileId)
    {
        if (!mIsInit) init();

        // If init failed, mAccessToken is null and string.Format writes nothing in its place, so
        // the request is still sent, with an empty token.
        string url = string.Format("https://openapi.iqiyi.com/api/file/urllist?access_token={0}&file_id={1}", mAccessToken, fileId);
        string result = getURLResponse(url);
        var node = SimpleJSON.JSON.Parse(result);
        if (node == null)
        {
            UnityEngine.Debug.LogWarning("Parse AQY Virtual URL Json failed.");
            return string.Empty;
        }

        string urlList = string.Empty;
        try
        {
            urlList = node["data"]["mp4"]["1"];
        }
        catch(Exception e)
        {
            UnityEngine.Debug.LogErrorFormat("Parse AQY Json exception: {0}", e.Message);
        }
        
        // Stops before the second request when no URL was found.
        if (string.IsNullOrEmpty(urlList)) return string.Empty;
        result = getURLResponse(urlList);

        string prefix = "var videoUrl=";
        // Strips the 13-character prefix and one trailing character: a 20-character reply keeps
        // characters 13 through 18. A reply shorter than 14 characters makes Substring throw, and
        // that exception leaves this method.
        int len = result.Length - prefix.Length - 1;
        string advResult = result.Substring(prefix.Length, len);
        // Puts quotes around the two bare keys before the text is parsed.
        advResult = advResult.Replace("code:", "\"code\":");
        advResult = advResult.Replace("data:", "\"data\":");
        node = SimpleJSON.JSON.Parse(advResult);
        if (node == null)
        {
            UnityEngine.Debug.LogWarning("Parse AQY Virtual URL Json failed.");
            return string.Empty;
        }

        string y720P = string.Empty;
        try
        {
            y720P = node["data"]["l"];
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogErrorFormat("Parse AQY Json exception: {0}", e.Message);
        }

        return y720P;
    }

    /// <summary>
    /// Sends a single request for page 1 with at most 100 entries, so later pages are never read.
    /// Returns an empty list on a parse failure or when the code is not A00000.
    /// </summary>
    public List<TVideoStatisticsData> AQYVideoStatistics()
    {
        if (!mIsInit) init();

        string url = string.Format("https://openapi.iqiyi.com/api/file/videoListForExternal?access_token={0}&page_size=100&page=1", mAccessToken);
        string result = getURLResponse(url);
        var node = SimpleJSON.JSON.Parse(result);

        List<TVideoStatisticsData> list = new List<TVideoStatisticsData>();
        if (node == null)
        {
            UnityEngine.Debug.LogWarning("Parse AQY Json failed.");
            return list;
        }

        string code = node["code"];
        if (code != "A00000")
            return list;

        try
        {
            var data = node["data"];
            // If an entry throws partway through the loop, the entries added before it stay in the
            // returned list.
            for (int i = 0; i < data.Count; ++i)
            {
                string fileId = data[i]["fileId"];
                int playCount = data[i]["playCount"].AsInt;

                list.Add(new TVideoStatisticsData(fileId, playCount));
            }
        }
        catch(Exception e)
        {
            UnityEngine.Debug.LogErrorFormat("Parse AQY Json exception: {0}", e.Message);
        }

        return list;
    }

    /// <summary>
    /// Starts an asynchronous download and returns at once; progress and completion arrive only
    /// through the two handlers. A malformed url throws from the Uri constructor before anything
    /// starts.
    /// </summary>
    public void DownloadVideo(string url, string savePath, System.Net.DownloadProgressChangedEventHandler downloadProgress, AsyncCompletedEventHandler downloadCompleted)
    {
        WebClient myWebClient = new WebClient();
        myWebClient.DownloadProgressChanged += downloadProgress;
        myWebClient.DownloadFileCompleted += downloadCompleted;
        myWebClient.DownloadFileAsync(new Uri(url), savePath);
    }
}
