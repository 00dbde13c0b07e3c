/*
 * Declares EnterThemeEvent, which UISettingView listens for, beside an empty UISettingButton
 * behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class EnterThemeEvent : CitrusGameEvent { }

public class UISettingButton : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }
}
