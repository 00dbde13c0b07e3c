/*
 * Runs one request to the game API as a coroutine: a GET without a payload or a POST of the
 * dictionary as UTF-8 JSON, then reports either a parsed JSONObject or a failure through the given
 * callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using MiniJSON;

public static class NetWorkUtility {
	private static string _urlPrefix = "https://game-api.example:8443/liteapi/";

	public static IEnumerator WWWCall(string urlSuffix, System.Action<JSONObject> resultAction, 
		System.Action errorAction = null, Dictionary<string, object> SendDic = null, float timeOutTime = 10.0f)
	{
		WWW www;
		if(SendDic == null)
		{
			www = new WWW(_urlPrefix + urlSuffix);
		}
		else
		{
			string json = Json.Serialize(SendDic);
			www = new WWW(_urlPrefix + urlSuffix, Encoding.UTF8.GetBytes(json));
		}

		float timer = 0;
		bool timeoutfailed = false;

		// Polls once per frame; the timer adds Time.deltaTime, so the timeout counts scaled game
		// time.
		while (!www.isDone && string.IsNullOrEmpty (www.error)) {
			if (timer > timeOutTime) {
				timeoutfailed = true;
				break;
			}
			timer += Time.deltaTime;
			yield return null;
		}
			
		// Both a timeout and a transport error go to errorAction; the reply text is not parsed on
		// those paths.
		if (timeoutfailed || !string.IsNullOrEmpty(www.error))
		{
			if (errorAction != null)
				errorAction ();
		}
		else
		{
			if(resultAction != null)
				resultAction(new JSONObject(www.text));
		}

		yield break;
	}
}
