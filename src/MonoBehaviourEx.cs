using UnityEngine;

/// <summary>
/// MonoBehaviour base adding Android key checks; the Assert and log helpers have empty bodies.
/// </summary>
public class MonoBehaviourEx : MonoBehaviour {

    public void Assert(bool cond)
    {
    }

    public void Assert(bool cond, string format, params object[] args)
    {
    }

    public void UnityLog(string format, params object[] args)
    {
    }

    /// <summary>
    /// Call By Android Home Button
    /// </summary>
    /// <returns></returns>
    public bool IsAndroidHomePressed()
    {
        // True only on Android devices in the frame the key goes down.
        return Application.platform == RuntimePlatform.Android
            && Input.GetKeyDown(KeyCode.Home);
    }


    /// <summary>
    /// Is the android return pressed.
    /// </summary>
    public bool IsAndroidReturnPressed()
    {
        // On Android the Back button arrives as KeyCode.Escape.
        return Application.platform == RuntimePlatform.Android 
            && Input.GetKeyDown(KeyCode.Escape);
    }
}
