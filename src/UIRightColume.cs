/*
 * Slides a right-side column in and out with DOTween animations and a shield object. Child
 * UIRightColumeTab toggles call Play to open or close it. A RightColumnHideEvent or a shield click
 * closes it and turns every child tab toggle off. The shield's active state is the open flag, so
 * repeated Play calls in the same direction do nothing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class UIRightColume : MonoBehaviour {
    public GameObject shield;
    private DOTweenAnimation mTween;

    // Use this for initialization
    void Awake() {
        mTween = GetComponent<DOTweenAnimation>();
    }

    private void Start() {
    }

    // Update is called once per frame
    private void Update() {
    }

    private void OnEnable()
    {
        CitrusEventManager.instance.AddListener<RightColumnHideEvent>(OnRightColumnHideEvent);
    }

    private void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<RightColumnHideEvent>(OnRightColumnHideEvent);
    }

    private void OnRightColumnHideEvent(RightColumnHideEvent e)
    {
        OnShieldClick();
    }

    /// <summary>
    /// Tween id "1" restarts only when opening from closed, and id "2" only when closing from open,
    /// so a duplicate call never replays an animation.
    /// </summary>
    public void Play(bool forward) {
        if (forward && !shield.activeSelf) {
            shield.SetActive(true);
            mTween.DORestartById("1");
        }
        else if (!forward && shield.activeSelf) {
            shield.SetActive(false);
            mTween.DORestartById("2");
        }
    }

    public void MoveOutComplete() {
        GameMailMain.Instance.HideAllViews();
        if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameMainMenu) {
            GameMenuMain.Instance.StartCoroutine(GameMenuMain.Instance.crProcessWindowPostClose());
        }
    }

    public void OnShieldClick() {
        Play(false);
        UIRightColumeTab[] mTabs = GetComponentsInChildren<UIRightColumeTab>();
        for (int i = 0; i < mTabs.Length; i++) {
            mTabs[i].GetComponent<Toggle>().isOn = false;
        }
    }
}
