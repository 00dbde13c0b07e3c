/*
 * Base scene behaviour that registers itself in Awake as the static current scene and manages
 * highlighting. HiliteObject either gives an object its own sorting Canvas and GraphicRaycaster,
 * or moves it under HiliteLayer. Before moving, it records the object's parent, sibling index, z
 * and canvas sorting flag. RemoveAllHilite turns off every sorting override it added, puts each
 * moved object back from its record, and clears the records.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UnityScene : MonoBehaviour {
	public enum SceneType
	{
		None,
		GameStarting,
		GameLoading,
		GameMainMenu,
		GamePuzzleMain,
		Count
	}

	/// <summary>
	/// Base order for override canvases; HiliteObject adds priorityBias to it.
	/// </summary>
	public const int DefaultSortingOrder = 1100;
	public SceneType CurrentSceneType = SceneType.None;
	public Transform FaderLayer;
	/// <summary>
	/// Holds the most recently awakened scene; a subclass that overrides Awake must call the base
	/// method to become current.
	/// </summary>
	protected static UnityScene smCurrentScene;
	[SerializeField]
	private Transform HiliteLayer;
	/// <summary>
	/// Canvases whose sorting override was turned on here, so that RemoveCanvasOverrides can switch
	/// them off.
	/// </summary>
	private List<Canvas> OverideCanvasPool = new List<Canvas>();
	private List<GraphicRaycaster> OverideRaycasterPool = new List<GraphicRaycaster>();
	[SerializeField]
	protected List<GameObject> Pools;

	/// <summary>
	/// Where a moved object came from, plus whether its particle renderers were re-sorted.
	/// </summary>
	struct HiliteObjCache
	{
		public Transform T;
		public int Idx;
		public float zOrder;
		public bool sortingOverride;
		public bool includeParticle;
		public HiliteObjCache(Transform t, int i, float z, bool so, bool bParticle)
		{
			T = t;
			Idx = i;
			zOrder = z;
			sortingOverride = so;
			includeParticle = bParticle;
		}
	}

	private Dictionary<GameObject, HiliteObjCache> mHilitedObjDic = new Dictionary<GameObject, HiliteObjCache>();
	internal bool useFmod;

	protected Transform GetFaderLayer()
	{
		return FaderLayer;
	}	

	public static UnityScene GetCurrentScene()
	{
		return smCurrentScene;
	}

	/// <summary>
	/// Returns null when the current scene is not a UnitySceneWithCommonPopups.
	/// </summary>
	public static UnitySceneWithCommonPopups GetCurrentSceneWithCommonPopups()
	{
		return smCurrentScene as UnitySceneWithCommonPopups;
	}

	/// <summary>
	/// Reuses or adds a Canvas and a GraphicRaycaster, forces sorting on the given layer and order,
	/// then deactivates and reactivates the object.
	/// </summary>
	protected void AddComponentOveride(GameObject component, int sortingOrder = DefaultSortingOrder, string layerName = "PopUpMenu")
	{
		Canvas canvas = component.GetComponent<Canvas>();
		if (canvas == null)
		{
			canvas = component.AddComponent<Canvas>();
		}
		OverideCanvasPool.Add(canvas);
		canvas.overrideSorting = true;
		canvas.sortingLayerName = layerName;
		canvas.sortingOrder = sortingOrder;
		GraphicRaycaster gRaycaster = component.GetComponent<GraphicRaycaster>();
		if (gRaycaster == null) {
			gRaycaster = component.AddComponent<GraphicRaycaster>();
		} 
		OverideRaycasterPool.Add(gRaycaster);
		component.SetActive(false);
		component.SetActive(true);
	}

	/// <summary>
	/// Only the sorting flag is reset; added components stay on their objects.
	/// </summary>
	protected void RemoveCanvasOverrides()
	{
		foreach(Canvas c in OverideCanvasPool)
		{
			c.overrideSorting = false;
		}
		OverideCanvasPool.Clear();
	}

	/// <summary>
	/// With useCanvasOverride, priorityBias 5 gives order 1105 on PopUpMenu and records nothing to
	/// restore. Otherwise an object already under HiliteLayer is left alone.
	/// </summary>
	public void HiliteObject(GameObject obj,bool useCanvasOverride = false, int priorityBias = 0,bool applyToParticles = false)
	{
		if (useCanvasOverride)
		{
			AddComponentOveride(obj, DefaultSortingOrder+priorityBias, "PopUpMenu");
		}
		else if (obj.transform.parent != HiliteLayer)
		{
			Canvas sCanvas = obj.GetComponent<Canvas>();
			// State is recorded before anything changes; an object without a Canvas is recorded
			// with override false.
			mHilitedObjDic.Add(obj, new HiliteObjCache(obj.transform.parent, obj.transform.GetSiblingIndex(), obj.transform.localPosition.z, sCanvas == null ? false : sCanvas.overrideSorting, applyToParticles));
			if (sCanvas != null) sCanvas.overrideSorting = false;
			// worldPositionStays keeps it at the same place on screen, and then its local z is set
			// to 0.
			obj.transform.SetParent(HiliteLayer,true);
			obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, 0);

			if(applyToParticles)
			{
				var renderers = obj.GetComponentsInChildren<ParticleSystemRenderer>();
				for (int i = 0; i < renderers.Length; i++)
				{
					renderers[i].sortingLayerName = "PopUpMenu";
					renderers[i].sortingOrder = 2000;
				}
			}
		}
	}

	public void RemoveAllHilite()
	{
		RemoveCanvasOverrides();
		foreach (KeyValuePair<GameObject, HiliteObjCache> pair in mHilitedObjDic)
		{
			// Objects moved elsewhere since they were highlighted stay where they are, but their
			// records are still cleared.
			if(pair.Key.transform.parent == HiliteLayer)
			{
				pair.Key.transform.SetParent(pair.Value.T);
				pair.Key.transform.SetSiblingIndex(pair.Value.Idx);
				pair.Key.transform.localPosition = new Vector3(pair.Key.transform.localPosition.x, pair.Key.transform.localPosition.y, pair.Value.zOrder);
				if(pair.Key.GetComponent<Canvas>() != null)
				{
					pair.Key.GetComponent<Canvas>().overrideSorting = pair.Value.sortingOverride;
				}

				if(pair.Value.includeParticle)
				{
					var renderers = pair.Key.GetComponentsInChildren<ParticleSystemRenderer>();
					for (int i = 0; i < renderers.Length; i++)
					{
						// Particles go to the Top layer at order 0, not back to their earlier
						// values.
						renderers[i].sortingLayerName = "Top";
						renderers[i].sortingOrder = 0;
					}		
				}	
			}
		}
		mHilitedObjDic.Clear();	
	}

    public bool IsHilited(GameObject obj)
    {
        return mHilitedObjDic.ContainsKey(obj);
    }

	protected virtual void Awake()
	{
		smCurrentScene = this;
	}

	public Transform GetHighlightLayer()
	{
		return HiliteLayer;
	}
}
