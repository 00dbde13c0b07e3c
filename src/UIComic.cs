using UnityEngine;

/// <summary>
/// A story comic; its animator reports the end through GameAnimationSceneEndBehaviour, and the map
/// waits for HasFinished before removing it.
/// </summary>
public class UIComic : MonoBehaviour
{
    private bool bFinished = false;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ComicCompleteEvent()
    {
        bFinished = true;
    }

    public bool HasFinished()
    {
        return bFinished;
    }
}
