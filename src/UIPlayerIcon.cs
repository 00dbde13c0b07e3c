/*
 * Shows the player's last used character under an anchor and walks it to map positions.
 * InitCharacter spawns the character prefab from the pool, replacing the anchor's first child, and
 * keeps its animation controller. GoTo relies on that controller, so InitCharacter must have run
 * at least once first. GoTo locks the screen and raises move start and finish events. It then
 * tweens the base's position and facing rotation in parallel, and afterwards turns the character
 * back to its default facing.
 */
using UnityEngine;
using DG.Tweening;
using PelviRio;

public class UIPlayerIcon : MonoBehaviour {
    public Transform anchor;
    public Transform CharaBase;

    [SerializeField]
    private GameObject Bubble;
    private CharacterAnimControll controller;
    /// <summary>
    /// Name of the prefab now spawned under anchor; InitCharacter respawns only when the looked-up
    /// name differs from it.
    /// </summary>
    string currentChar = string.Empty;

    const float BubbleTimer = 10f;
    float mBubbleCD;
    bool mCanBubble = true;

    /// <summary>
    /// Fixed local z given to every GoTo target, so the character stays on one depth plane whatever
    /// z the world point maps to.
    /// </summary>
    public const float defaultZ = -100;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        mBubbleCD = 0;

        if (mBubbleCD > BubbleTimer && !Bubble.activeSelf) {
            Bubble.SetActive(true);
            UIUtility.SetText(Bubble.transform, GetBubbleText());
            UnityTimer.Start(this, 5, () => {
                Bubble.SetActive(false);
                mBubbleCD = 0;
            });
        }
    }

    string GetBubbleText() {
        // The integer overload of Random.Range excludes its upper bound, so r is 0, 1 or 2, each
        // equally likely.
        int r = UnityEngine.Random.Range(0, 3);
        if(r == 0) {
            return "Hey Come on! Let's find more LOST POWER!";
        }
        else if(r == 1) {
            return "Watching ADS gives you FREE gifts such as GEMs and LIFEs!";
        }
        else if (r == 2) {
            return "This is NOVA, Nice to meet you!";
        }

        return "Hey you are my HERO!!!";
    }

    public void InitCharacter() {
        string prefab_name = GameSkillManager.Instance.GetCharPrefabNameById((int)UserStatusManager.Instance.GetLastUsedCharId());
        if (prefab_name != currentChar) {
            currentChar = prefab_name;
            // Only the first child goes back to the pool before the new character is spawned.
            if (anchor.childCount > 0) {
                PoolManager.Despawn(anchor.GetChild(0));
            }

            GameObject go = PoolManager.Spawn(prefab_name, Vector3.zero, Quaternion.identity).gameObject;
            go.transform.localScale = Vector3.one;
            controller = go.GetComponent<CharacterAnimControll>();
            controller.ForceIdle();
            // Parenting with worldPositionStays false keeps the zero position and unit scale as
            // local values under the anchor.
            go.transform.SetParent(anchor, false);
        }
    }

    public void GoTo(Vector3 position, Vector3 facingPosition, Callback<bool> cb) {
        mCanBubble = false;
        GameMenuMain.Instance.bLockScreen = true;
        controller.StartMove();
        CitrusEventManager.instance.Raise(new IconMoveStartEvent());

        // DOLocalMove works in the parent's local space, so the world target is converted into
        // CharaBase's parent space first.
        var n_pos = CharaBase.parent.InverseTransformPoint(position);
        n_pos = new Vector3(n_pos.x, n_pos.y, defaultZ);
        // Both tweens wait one second and then run 0.6 s, so arrival and turning finish together;
        // the callback is always passed false.
        CharaBase.DOLocalMove(n_pos, 0.6f).SetDelay(1).OnComplete(() => {

            cb(false);
            controller.EndMove();
            CitrusEventManager.instance.Raise(new IconMoveFinishEvent());
        });

        
        // Atan2 of the offset from position to facingPosition gives its angle in degrees, then 90
        // is added. Example: a target straight to the right gives 0 + 90 = 90, and one straight
        // above gives 90 + 90 = 180. The x tilt of 70 stays fixed.
        float angleFace = Mathf.Atan2(facingPosition.y - position.y, facingPosition.x - position.x) * Mathf.Rad2Deg + 90;
        CharaBase.DOLocalRotate(new Vector3(70, 0, angleFace), 0.6f).SetDelay(1).OnComplete(() => {
            //Turn back
            UnityTimer.Start(this, 0.5f, () => {
                CharaBase.DOLocalRotate(new Vector3(70, 0, 0), 0.5f);

                mCanBubble = true;
            });
        });
    }
}
