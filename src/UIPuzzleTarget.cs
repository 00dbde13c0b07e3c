using UnityEngine;

public class UIPuzzleTarget : MonoBehaviour {


	// Use this for initialization
	void Start () {
      
    }

    // Update is called once per frame
    void Update () {
		
	}

    public void Push()
    {
        // Pushes forward with acceleration applied 10 units below the object's origin along its up
        // axis, which also tips it.
        Vector3 dir = this.transform.forward * 1000f;

        Vector3 targetpos = this.transform.position - 10 * this.transform.up;
        GetComponent<Rigidbody>().AddForceAtPosition(dir, targetpos, ForceMode.Acceleration);
    }
}
