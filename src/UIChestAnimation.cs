/*
 * Plays sounds for a chest animation: the come-out sound each time the object is enabled, and the
 * open sound plus the Animator's Open trigger from OpenPackage. PlayFinished hides the object, so
 * the next enable plays the come-out sound again.
 */
using PelviRio;
using UnityEngine;

public class UIChestAnimation : MonoBehaviour
{
    public string comeOutSoundName;
    public string openSoundName;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        Singleton<GameSoundManager>.Instance.PlaySFX(comeOutSoundName);
    }

    public void PlayFinished()
    {
        gameObject.SetActive(false);
    }

    public void OpenPackage()
    {
        Singleton<GameSoundManager>.Instance.PlaySFX(openSoundName);
        GetComponent<Animator>().SetTrigger("Open");
    }
}
