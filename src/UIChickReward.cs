/*
 * Displays one reward entry: shows the image for the reward kind and formats the amount, with kind
 * 3 shown as hours (Setup(3, 2) gives "2h") and every other kind as a multiplier ("x5").
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIChickReward : MonoBehaviour
{
    public List<GameObject> images;
    public Text count;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Setup(int index, int number)
    {
        for (int i=0;i<images.Count;i++)
        {
            images[i].SetActive(i==index);
        }

        if (index == 3)
        {
            count.text = number.ToString() + "h";
        }
        else
        {
            count.text = "x" + number.ToString();
        }
    }
}
