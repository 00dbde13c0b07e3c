/*
 * Holds debug toggles and the default UI animation curves on a Singleton object. Awake calls
 * DontDestroyOnLoad on that object, so it is kept across scene loads.
 */
using UnityEngine;
using PelviRio;
public class FenberioGlobals : Singleton<FenberioGlobals>
{
    public bool AutoPlay ;//Debug关卡自动过关
    public bool EasyItem ;//Debug 道具激进模式
    public bool EasySkill ;//Debug 技能激进模式
    public AnimationCurve defaultUIEnter ;
    public AnimationCurve defaultUIClose ;
    public AnimationCurve defaultUIFadeIn ;
    public AnimationCurve defaultUIFadeOut ;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        FenberioGlobals self = FenberioGlobals.Instance ;
    }
}
