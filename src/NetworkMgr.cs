/*
 * Sends HTTP requests through WWW and tells a callback whether each one succeeded. Ping requests a
 * full URL whatever the reachability state. Command prefixes the host given to SetHost, sends only
 * when the device reports some reachability, and posts form data when a form is given. Both wait
 * in a coroutine, judge the response with checkResponse, pass the flag and the request to the
 * callback, then dispose the request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using UnityEngine;


public class NetworkMgr : Singleton<NetworkMgr>
{
	private string mHost = string.Empty;
	
	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void Ping(string url, BoolWWWCallback callback)
	{
		WWW www = new WWW(url);
		StartCoroutine(WaitForRequest(www, callback));
	}

	/// <summary>
	/// When CheckNetwork fails, no request is made and callback is never called; before SetHost,
	/// url is used as given.
	/// </summary>
	public void Command(string url, BoolWWWCallback callback, WWWForm form = null)
	{
		if (CheckNetwork())
		{
			WWW www = null;
			if (form == null)
			{
				www = new WWW(mHost + url);
			}
			else
			{
				www = new WWW(mHost + url, form.data);
			}
			StartCoroutine(WaitForRequest(www, callback));
		}
	}

	IEnumerator WaitForRequest(WWW www, BoolWWWCallback callback)
	{
		yield return www;

		bool result = false;
		if (checkResponse(www))
		{
			result = true;
		}
		try
		{
			if (callback != null)
			{
				callback(result, www);
			}
		}
		catch (Exception ex)
		{
			Debug.Log(ex.ToString());
		}
		www.Dispose();
	}

	/// <summary>
	/// Returns the first IPv4 address of the last Ethernet or Wi-Fi interface that has one, or an
	/// empty string if none does.
	/// </summary>
	string getIp()
	{
		string localIP = string.Empty;
		foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
		{
			if (networkInterface.NetworkInterfaceType == NetworkInterfaceType.Ethernet || networkInterface.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
			{
				foreach (UnicastIPAddressInformation iPInformation in networkInterface.GetIPProperties().UnicastAddresses)
				{
					if (iPInformation.Address.AddressFamily != AddressFamily.InterNetwork)
					{
						continue;
					}

					localIP = iPInformation.Address.ToString();
					break;
				}
			}
		}
		return localIP;
	}

	public bool CheckNetwork()
	{
		bool isSuccess = false;
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			isSuccess = true;
		}
		return isSuccess;
	}

	/// <summary>
	/// True only when the request has no error and the body lacks the "{err:" marker; any transport
	/// error gives false.
	/// </summary>
	bool checkResponse(WWW www)
	{
		if (string.IsNullOrEmpty(www.error))
		{
			if (www.text.Contains("{err:"))
			{
				string error = www.text.Substring(6, www.text.Length - 7);
			}
			else
			{
				return true;
			}
		}
		else
		{
			if (www.error.Contains("Connection timed out"))
			{
			}
			else if (www.error.Contains("404 Not Found"))
			{
			}
			else if (www.error.Contains("Failed to connect to"))
			{
			}
			else if (www.error.Contains("couldn't connect to host"))
			{
			}
			else if (www.error.Contains("Couldn't resolve host"))
			{
			}
			else if (www.error.Contains("java"))
			{
			}
			else if (www.error.Contains("parse"))
			{
			}
			else if (www.error.Contains("key"))
			{
			}
			else if (www.error.Contains("host"))
			{
			}
			else if (www.error.Contains("time out"))
			{
			}
			else if (www.error.Contains("request"))
			{
			}
			else if (www.error.Contains("connect"))
			{
			}
			else if (www.error.Contains("Connection"))
			{
			}
			else if (www.error == "Empty reply from server")
			{
			}
		}
		return false;
	}

	public void SetHost(string host)
	{
		mHost = host;
	}
}
