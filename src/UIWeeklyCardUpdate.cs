/*
 * Shows Group1 for weekly card type 1 and Group2 for type 2 once at start; other types hide both.
 */
using UnityEngine;

public class UIWeeklyCardUpdate : MonoBehaviour {
    public GameObject Group1;
    public GameObject Group2;
    
	// Use this for initialization
	void Start () {
        int type = UserStatusManager.Instance.GetWeeklyCardType();
        Group1.SetActive(type == 1);
        Group2.SetActive(type == 2);
	}	
}
