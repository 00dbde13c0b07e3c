/*
 * Persistent scene loader: SetLoadLevel only records a scene name and raises a flag, and the next
 * Update starts an async load that polls until done, then forces a garbage collection.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class GameLoadMain : MonoBehaviourEx
{
	private static GameLoadMain sSelf = null;
	public static GameLoadMain Instance
	{
		get
		{
			if (sSelf == null)
			{
				GameObject go = new GameObject ("[GameLoadMain]");
				sSelf = go.AddComponent<GameLoadMain>();
			}
			return sSelf;
		}
	}

	private string levelName = null;
	private bool canBeginLoad = false;
	
	private void Awake () 
	{
		// A second instance destroys itself, so only the first one survives scene changes.
		if (sSelf && sSelf != this)
		{
			Destroy(gameObject);
		}
		else
		{
			sSelf = this;
			DontDestroyOnLoad (gameObject);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	    
		if (canBeginLoad)
		{
			StartCoroutine(RunLoadLevle());
			canBeginLoad = false;
		}
	}

	public void SetLoadLevel(string sceneName)
	{
		levelName = sceneName;
		// Several calls before the next Update start one load, of the last name given.
		canBeginLoad = true;
	}

	IEnumerator RunLoadLevle()
	{
		var asyncOp = SceneManager.LoadSceneAsync(levelName);
		while (asyncOp.isDone == false)
		{
			yield return 0;
		}
		System.GC.Collect();
	}
}
