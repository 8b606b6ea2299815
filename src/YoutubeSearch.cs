/*
 * Queries the YouTube Data API v3 for a playlist's items or for video view counts. It follows
 * nextPageToken across pages and calls a delegate once with the accumulated list. Init must run
 * first because it creates the lists. Each public entry point clears its list, resets mResultCount
 * and stores the ID in mTempID for later page URLs, then starts one coroutine for each page. Both
 * flows share mResultCount and mTempID, so starting one search resets the other's count. An HTTP
 * error, an empty body, unparsable JSON or an exception is logged and ends the search without
 * calling back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using System.Text;
using Newtonsoft.Json;
using SimpleJSON;

public class YoutubeSearch : Singleton<YoutubeSearch>
{
	private const string APIKEY = "YOUR_API_KEY";
	/// <summary>
	/// Sent as maxResults, which is the page size requested.
	/// </summary>
	public const int MAXRESULT = 50;

	private string mTempID = string.Empty;

	private List<TYoutubeVideoData> mVideosList;
	private List<TVideoStatisticsData> mStatisticsList;

	private int mMaxResult = 0;
	private int mResultCount = 0;

	public Action<List<TYoutubeVideoData>,int> VideosCallBack;
	public Action<List<TVideoStatisticsData>> VideosStatisticsCallback;

	/// <summary>
	/// Without this call the Clear in either search runs on a null list and throws
	/// NullReferenceException.
	/// </summary>
	public void Init()
	{
		mVideosList = new List<TYoutubeVideoData>();
		mStatisticsList = new List<TVideoStatisticsData>();
	}

	public void YoutubeVideoInPlaylist(string playlistID)
	{
		string url = getPlaylistItemURL(playlistID);

		mVideosList.Clear();
		mResultCount = 0;
		mTempID = playlistID;

		StartCoroutine(searchPlaylist(url));
	}

	public void YoutubeVideoStatistics(string ids)
	{
		string url = getVideosStatistics(ids);

		mStatisticsList.Clear();
		mResultCount = 0;
		mTempID = ids;

		StartCoroutine(searchStatistics(url));
	}

	/// <summary>
	/// The first page passes no nextPage. The fields parameter limits the response to the listed
	/// fields, which the parser below reads.
	/// </summary>
	private string getPlaylistItemURL(string playlistID, string nextPage = "")
	{
		StringBuilder urlSb = new StringBuilder("https://www.googleapis.com/youtube/v3/playlistItems?key=");
		urlSb.Append(APIKEY);
		urlSb.Append("&part=snippet,id");
		urlSb.Append("&playlistId=");
		urlSb.Append(playlistID);
		urlSb.Append("&maxResults=");
		urlSb.Append(MAXRESULT);
		if (!string.IsNullOrEmpty(nextPage))
		{
			urlSb.Append("&pageToken=");
			urlSb.Append(nextPage);
		}
		urlSb.Append("&fields=");
		urlSb.Append("nextPageToken,pageInfo/totalResults,items(snippet(title,description,thumbnails(default/url,medium/url,high/url,standard/url),playlistId,resourceId/videoId))");
		return urlSb.ToString();
	}

	/// <summary>
	/// ids is inserted as the id parameter exactly as given. Only id and viewCount are requested
	/// per item.
	/// </summary>
	private string getVideosStatistics(string ids, string nextPage = "")
	{
		StringBuilder urlSb = new StringBuilder("https://www.googleapis.com/youtube/v3/videos?key=");
		urlSb.Append(APIKEY);
		urlSb.Append("&part=statistics");
		urlSb.Append("&id=");
		urlSb.Append(ids);
		urlSb.Append("&maxResults=");
		urlSb.Append(MAXRESULT);
		if (!string.IsNullOrEmpty(nextPage))
		{
			urlSb.Append("&pageToken=");
			urlSb.Append(nextPage);
		}
		urlSb.Append("&fields=");
		urlSb.Append("nextPageToken,pageInfo/totalResults,items(id,statistics/viewCount)");
		return urlSb.ToString();
	}

	private IEnumerator searchPlaylist(string url)
	{
		WWW call = new WWW(url);
		// The coroutine resumes once the request has finished.
		yield return call;

		if (!string.IsNullOrEmpty(call.error))
		{
			Debug.LogError(call.error);
			yield break;
		}
		if (string.IsNullOrEmpty(call.text))
		{
			Debug.LogWarning("Playlist search is empty.");
			yield break;
		}

		var youtubeReturn = SimpleJSON.JSON.Parse(call.text);

		// Parse returns null for text that is not well-formed JSON.
		if (youtubeReturn == null)
		{
			Debug.LogWarning("Parse Youtube Json failed.");
			yield break;
		}

		try
		{
			// A missing total reads as 0, so the count test below ends the search after the first
			// page.
			int total = youtubeReturn["pageInfo"]["totalResults"].AsInt;
			string nextPage = youtubeReturn["nextPageToken"];
			// Playlist paging stops once the accumulated count reaches totalResults or no next
			// page is given. Example: a total of 120 fetches pages of 50, 50 and 20, then calls
			// back once with all 120 items.
			var items = youtubeReturn["items"];
			for (int i = 0; i < items.Count; i++)
			{
				// The string casts read each node's Value through JSONNode's implicit conversion.
				string playlistId = (string)items[i]["snippet"]["playlistId"];
				string videoId = (string)items[i]["snippet"]["resourceId"]["videoId"];
				string title = (string)items[i]["snippet"]["title"];
				string thumbnail = getThumbnail(items[i]["snippet"]["thumbnails"]);
				string description = (string)items[i]["snippet"]["description"];
				mVideosList.Add(new TYoutubeVideoData(playlistId, videoId, thumbnail, title, description));
			}
			// Paging stops once the accumulated count reaches totalResults, or when no next page
			// is given. Example: a total of 120 fetches pages of 50, 50 and 20, then calls back once
			// with all 120 items.
			mResultCount += items.Count;
			if (mResultCount >= total || string.IsNullOrEmpty(nextPage))
			{
				if (VideosCallBack != null)
					VideosCallBack(mVideosList, total);
			}
			else
			{
				string nextUrl = getPlaylistItemURL(mTempID, nextPage);
				// Each page runs in a new coroutine, and this one ends after starting it.
				StartCoroutine(searchPlaylist(nextUrl));
			}
		}
		catch (Exception ex)
		{
			Debug.LogErrorFormat("Parse Youtube Json exception: {0}", ex.Message);
		}
	}

	private IEnumerator searchStatistics(string url)
	{
		WWW call = new WWW(url);
		yield return call;

		if (!string.IsNullOrEmpty(call.error))
		{
			Debug.LogError(call.error);
			yield break;
		}
		if (string.IsNullOrEmpty(call.text))
		{
			Debug.LogWarning("Statistics search is empty.");
			yield break;
		}

		var youtubeReturn = SimpleJSON.JSON.Parse(call.text);

		if (youtubeReturn == null)
		{
			Debug.LogWarning("Parse Youtube Json failed.");
			yield break;
		}

		try
		{
			int total = youtubeReturn["pageInfo"]["totalResults"].AsInt;
			string nextPage = youtubeReturn["nextPageToken"];
			var items = youtubeReturn["items"];
			for (int i = 0; i < items.Count; i++)
			{
				string id = (string)items[i]["id"];
				int viewCount = items[i]["statistics"]["viewCount"].AsInt;
				mStatisticsList.Add(new TVideoStatisticsData(id, viewCount));
			}
			// The same stopping rule as the playlist search, using the shared mResultCount.
			mResultCount += items.Count;
			if (mResultCount >= total || string.IsNullOrEmpty(nextPage))
			{
				if (VideosStatisticsCallback != null)
					VideosStatisticsCallback(mStatisticsList);
			}
			else
			{
				string nextUrl = getVideosStatistics(mTempID, nextPage);
				StartCoroutine(searchStatistics(nextUrl));
			}
		}
		catch (Exception ex)
		{
			Debug.LogErrorFormat("Parse Youtube Json exception: {0}", ex.Message);
		}
	}

	/// <summary>
	/// Only the default size is read, although the request also asks for the medium, high and
	/// standard URLs.
	/// </summary>
	private string getThumbnail(JSONNode thumbnails)
	{
		return (string)thumbnails["default"]["url"];
	}
}
