/*
 * Fetches the more-apps JSON once when the component starts and hands the response text to the
 * linked JSONToData for parsing. Start builds the request, then a coroutine waits on it, and a
 * failed request is only logged.
 */
using UnityEngine;
using System.Collections;

namespace VELVATIX.Trampoline
{
public class DataDownloader : MonoBehaviour 
{
	#region Inspector Variables
	public JSONToData jsonToData;
	#endregion
	
	
	#region Variables
	private WWW moreAppsWWW;
	
	private bool useCacheBusting = true;
	#endregion
	
	
	#region Built-in Methods
	private void Start()
	{
		StartDownloadingMoreAppsJSON();
	}
	#endregion
	
	
	#region Downloading Methods
	private void StartDownloadingMoreAppsJSON()
	{
		string locationHTTP = "http://api.moreapps.example/trampoline/moreapps";

		string urlPath = locationHTTP + '/' + "ios";
		
		if(useCacheBusting)
		{
			// Range's int upper bound is exclusive, giving 0 to 9999999, e.g. "?cachebust=4821",
			// so repeated requests use differing URLs.
			urlPath = urlPath + "?cachebust=" + (UnityEngine.Random.Range(0,10000000).ToString());
		}
		moreAppsWWW = new WWW (urlPath);
		StartCoroutine(WaitForMoreAppsJSON());
	}
	
	private IEnumerator WaitForMoreAppsJSON()
	{
		yield return moreAppsWWW;
		if(string.IsNullOrEmpty(moreAppsWWW.error))
		{
			jsonToData.CreateMoreAppsDataFromJSONString(moreAppsWWW.text);
		}
		else
		{
			Debug.LogError(moreAppsWWW.error);
		}
	} 
    #endregion
}
}
