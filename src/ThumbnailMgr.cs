/*
 * Loads video thumbnails from Resources. GetThumbnailAtlas keeps only the atlas for the most
 * recent list number. GetVideoThumbnail caches textures by name, including a null result for a
 * missing one, so later calls do not search again.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThumbnailMgr : ClassSingleton<ThumbnailMgr>
{
	private int mListNo;
	private UIAtlas mAtlas;
	private Dictionary<string, Texture2D> mVideoThumbnail = new Dictionary<string, Texture2D>();
	
	public UIAtlas GetThumbnailAtlas( int listNo )
	{
		if(mListNo == listNo)
		{
			return mAtlas;
		}
		// The cache key changes before loading, so a failed load still counts as the cached list
		// number.
		mListNo = listNo;

		// The list number is padded to two digits: 3 gives "VideoThumbnailList03".
		string strFile = string.Format("Atlas/VideoThumbnailList{0:00}", listNo);

		GameObject atlasObj = Resources.Load(strFile, typeof(GameObject)) as GameObject;
		mAtlas = atlasObj.GetComponent<UIAtlas>();
		return mAtlas;
	}

	public Texture2D GetVideoThumbnail(string name)
	{
		if(mVideoThumbnail.ContainsKey(name)){
			return mVideoThumbnail[name];
		}

		string strFile = string.Format("Sprite/VideoThumbnail/{0}", name);
		Texture2D tex2D = Resources.Load(strFile) as Texture2D;
		mVideoThumbnail.Add(name, tex2D);
		
		return mVideoThumbnail[name];
	}
}
