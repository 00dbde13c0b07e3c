using UnityEngine;

public class UIFetchingCircle : MonoBehaviour {
    const float rotationSpeed = 100f;
    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {

        // Spins clockwise at 100 degrees per second, independent of frame rate.
        float newRotation = this.transform.eulerAngles.z - Time.deltaTime * rotationSpeed;
        this.transform.eulerAngles = new Vector3(0, 0, newRotation);
	}

    void OnEnable()
    {
        // Each time it is enabled it starts from zero rotation.
        this.transform.eulerAngles = Vector3.zero;
    }
}
