using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 地圖上一單位，用以選擇圖示素材
/// </summary>
public class UIMapGain : MonoBehaviour
{
    public Image image;

    public List<Sprite> sprites;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetImage(int index)
    {
        // index must be within the sprites list.
        image.sprite = sprites[index];
        
        // 重新計時 避免送一泡出去沒看到。
        gameObject.SetActive(false);
        // Toggling off and on restarts OnEnable-driven animation even when the object was already
        // active.
        gameObject.SetActive(true);
    }
}
