/*
 * Loads and caches UI prefabs from Resources/Prefab/UI by name, and reads the game's data tables
 * as text. LoadUI calls back at once for a cached name, otherwise after an asynchronous load.
 * LoadGameData reads a TextAsset in the Editor and a persistentDataPath JSON file on a device,
 * returning an empty string when either fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ResourceMgr : Singleton<ResourceMgr> {
	private const string PREFAB_PATH = "Prefab/UI/";
	
	public Dictionary<string, GameObject> DUIPrefab = new Dictionary<string, GameObject>();
	private Coroutine mLoadCoroutine;

	public void Clear()
	{
		this.DUIPrefab.Clear();
	}

	public void LoadUI(string name, Action callback)
	{
		if (!DUIPrefab.ContainsKey(name))
		{
			// Only the latest coroutine is kept, so StopLoadUI can cancel only the most recent
			// load.
			mLoadCoroutine = StartCoroutine(asyncLoadUI(name, callback));
		}
		else if (callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// A stopped load never caches its prefab or runs its callback.
	/// </summary>
	public void StopLoadUI()
	{
		if (mLoadCoroutine != null)
		{
			StopCoroutine(mLoadCoroutine);
		}

	}

	private IEnumerator asyncLoadUI(string name, Action callback)
	{
		ResourceRequest request = Resources.LoadAsync(PREFAB_PATH + name);
		yield return request;

		GameObject prefab = request.asset as GameObject;
		// A second request for the same name before the first load finished stores the same
		// prefab again; a missing prefab is cached as null.
		DUIPrefab[name] = prefab;
		if (callback != null)
		{
			callback();
		}
	}

	public string LoadGameData(string fileName)
	{
		string text = string.Empty;
		try
		{
			if (Platform.IsEditor)
			{
				TextAsset asset = Resources.Load<TextAsset>(fileName);
				if (asset != null)
				{
					text = asset.text;
				}
			}
			else
			{
				// For example, "GameData/shop" is read from persistentDataPath/GameData/shop.json.
				string path = String.Format("{0}/{1}.json", Application.persistentDataPath, fileName);
				text = File.ReadAllText(path);
			}
		}
		catch (Exception ex)
		{
			Debug.LogError(ex.Message);
		}
		return text;
	}
}
