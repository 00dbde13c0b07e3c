/*
 * Dirt obstacle view: puts its pivot at bottom-centre on Awake and plays its pop sound when the
 * owning block view calls OnPop.
 */
using UnityEngine;
using PelviRio;

public class GamePuzzleDirty : MonoBehaviourEx
{
    public PuzzleBlockInstance BlockInstance;

    [SerializeField]
    string SFXPopName;

    private void Awake()
    {
        RectTransform tr = transform as RectTransform;
        tr.pivot = new Vector2(0.5f, 0f);
    }

    public void OnPop()
    {
        Singleton<GameSoundManager>.Instance.PlaySFX(SFXPopName);
    }
}
