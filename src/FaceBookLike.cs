/*
 * While enabled, listens for Facebook login and like-button show/hide events. On enable, when a
 * game value toggle is 1, it calls a static Android Java method to show a native like button. Init
 * loads the stored set of already-sent page ids and, if the user is logged in, queries the Graph
 * API for the user's likes. Each liked id not yet in that set is posted one at a time to a host
 * endpoint and added to the set on success. The set is saved after all posts finish.
 */
using UnityEngine;
using Facebook.Unity;
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using PelviRio;

public class FaceBookLike : MonoBehaviour {

	/// <summary>
	/// APICallback reads this set, so Init must have loaded it before the Graph request returns.
	/// </summary>
	private HashSet<string> _facebookLike;

	void Start () {
	}

	void OnEnable() {
		CitrusEventManager.instance.AddListener<FacebookLogInEvent> (OnFacebookLogInEvent, false);
		CitrusEventManager.instance.AddListener<HideFaceBookLikeButtonEvent> (Hide, false);
		CitrusEventManager.instance.AddListener<ShowFaceBookLikeButtonEvent> (Show, false);

		if (GetToggleValue () == 1) {
			AndroidJavaClass jc = new AndroidJavaClass("com.fenberio.override.FacebookLikeButton");
			GameDebug.Log(jc.CallStatic<string>("showButton"));
		}
	}	

	void OnDisable() {
		CitrusEventManager.instance.RemoveListener<FacebookLogInEvent> (OnFacebookLogInEvent);
		CitrusEventManager.instance.RemoveListener<HideFaceBookLikeButtonEvent> (Hide);
		CitrusEventManager.instance.RemoveListener<ShowFaceBookLikeButtonEvent> (Show);
	}

	void Hide(HideFaceBookLikeButtonEvent e)
	{
	}

	void Show(ShowFaceBookLikeButtonEvent e)
	{
	}

	void OnFacebookLogInEvent(FacebookLogInEvent e)
	{
	}

	void Init()
	{
		_facebookLike  = UserStatusManager.Instance.GetFacebookLike ();
		if (FB.IsLoggedIn) {
			CheckUserLikes();
		}
	}

	void CheckUserLikes()
	{
		FB.API ("/me/likes", HttpMethod.GET, APICallback);
	}

	void APICallback(IGraphResult result) {
		Stack<string> idStack = new Stack<string> ();
		if (FacebookUtility.ResultValid (result)) {
			var dataList =  result.ResultDictionary["data"] as List<object>;
			for( int i = 0 ; i < dataList.Count ; ++i){
				Dictionary<string,object> likeData = dataList[i] as Dictionary<string,object>;
				if(likeData.ContainsKey("id")){
					string id = likeData["id"] as string ;
					// Only ids not already sent get queued, so a like is posted once per stored
					// set.
					if(!_facebookLike.Contains(id)){
						idStack.Push(id);
					}
				}
			}

			StartCoroutine(SendToHost(idStack));
		}
	}

	IEnumerator SendToHost(Stack<string> idStack)
	{
		Dictionary<string,object> dic = new Dictionary<string, object>{
			{"ProjectName" , "FenberioLite"},
			{"UInfo" , new Dictionary<string,string> { { "UDID" , Singleton<NetworkHost>.Instance.GetUDID()} } },
			{"Token" , string.Empty },
		};

		while(idStack.Count != 0)
		{
			string id = idStack.Pop();
			// The same dictionary is reused, and only the Key entry changes per request.
			dic["Key"] = id ;
			yield return StartCoroutine(NetWorkUtility.WWWCall("key/save", (obj) => {
				_facebookLike.Add(id);
			} , () => {
				// A failed id goes back on top of the stack, so the loop retries it before moving
				// on to the other ids.
				idStack.Push(id);
			} , dic , 10.0f));
		}

		UserStatusManager.Instance.SaveData ();
	}

	int GetToggleValue()
	{
		int value = GameValueManager.Instance.GetIntValue (GameValueIindex.FB_LIKE);
		// Negative values count as 0, so a stored -1 leaves the native button off.
		return value < 0 ? 0 : value;
	}
}
