/*
 * Shows or hides a UI element's children by whether the element overlaps the canvas reference area
 * vertically, as seen by the main camera. Start takes the reference resolution from the nearest
 * CanvasScaler up the hierarchy. LateUpdate tests the overlap each frame, and when the element is
 * visible with no children it creates content through DoLoad, which GetContent also uses.
 */
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class OnlyEnableInCamera : MonoBehaviour {

	public bool UnloadNotDisableWhenOut;

	public int OffsetLeft;
	public int OffsetRight;
	public int OffsetTop;
	public int OffsetBottom;

	public GameObject ResourceToLoad;
	public string NameToLoad;
	public string NameFromPoolBoss;

	Vector2 mResolution = Vector2.zero;

	void Awake () {

	}

	// Use this for initialization
	void Start () {

		var sc = (CanvasScaler)null;
		var ts = transform;
		while (ts != null) {
			sc = ts.GetComponent<CanvasScaler>();
			if(sc != null)
			{
				mResolution = sc.referenceResolution;
				break;
			}

			ts = ts.parent;
		}
				
	}

	void LateUpdate () {

		if(mResolution != Vector2.zero)
		{
			var p = Camera.main.WorldToScreenPoint(transform.position);
			// Converts screen pixels to reference units by the width ratio, e.g. 540 on a
			// 1080-wide screen with a 720-wide reference gives 360.
			p.y = p.y * (mResolution.x / Screen.width);

			var bottom = p.y - OffsetBottom;
			var bottomBound = bottom + ((RectTransform)transform).rect.yMin;

			var top = p.y + OffsetTop;
			var topBound = top + ((RectTransform)transform).rect.yMax;;


			// Out of view only when the rect lies wholly below zero or wholly above the reference
			// height.
			var inCamera = !(topBound < 0f || bottomBound > mResolution.y);

			if(inCamera && transform.childCount == 0)
			{
				if(ResourceToLoad != null || !string.IsNullOrEmpty(NameToLoad) || !string.IsNullOrEmpty(NameFromPoolBoss))
				{
					DoLoad();
					return;
				}
			}

			for (int i = 0; i < transform.childCount; i++) {
				var o = transform.GetChild(i);
				
				o.gameObject.SetActive(inCamera);
			}
		}


	}

	GameObject DoLoad()
	{
		// Source priority is the assigned prefab, then a pool spawn by name, then a Resources load
		// by name, and the result is null when none yields an object.
		var res = ResourceToLoad;
		if(res == null)
		{
			if(!string.IsNullOrEmpty(NameFromPoolBoss)){
				var go = PoolManager.Spawn(NameFromPoolBoss, Vector3.zero, Quaternion.identity);
				
				go.SetParent(transform, false);
				go.localScale = Vector3.one;
				((RectTransform)go).sizeDelta = Vector2.zero;

				return go.gameObject;
			}

			res = Resources.Load<GameObject> (NameToLoad);
		}

		if (res != null) {
			
			var go = Instantiate (res) as GameObject;
			go.transform.SetParent (transform, false);
			
			var rect = go.transform as RectTransform;
			if (rect != null) {
			}

			return go;
		}

		return null;
	}

	public GameObject GetContent(int id)
	{
		var c = (GameObject)null;
		if (id <= transform.childCount - 1) {
			c = transform.GetChild (id).gameObject;
			if(!c.activeSelf){
				c.SetActive (true);
			}
		} else {
			c = DoLoad ();
		}

		return c;
	}
}
