/*
 * Palette button that reports its serialized node value to the nearest UIPuzzlePallete found from
 * its parent upward when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPalleteElement : MonoBehaviour
{
    [SerializeField]
    PuzzleNodeInstance.NodeValue Value;
    void Awake()
    {
        this.GetComponent<Button>().onClick.AddListener(() => this.transform.parent.GetComponentInParent<UIPuzzlePallete>().OnColorPicked(this.Value));
    }
}
