#pragma warning disable 168,219
using UnityEngine;
public class UIUpdateScale : MonoBehaviour
{
	private const float PlanetScale = 1.2f;

	// Use this for initialization
	void Start ()
	{
	  
	  
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Icons shrink with distance from world y 0; the factor is capped at 1, so at y 0.5 the
		// scale stays 1.2 and at y 2 it is 0.6.
		float y = Mathf.Abs (transform.position.y);
		float dis = 1.0f / y;
		if (dis >= 1.0f) dis = 1.0f;
		transform.localScale = Vector3.one * dis * PlanetScale;

	}

	public bool IsInTheCenter ()
	{
		// Scales between 1.08 and 1.32 count as centred, which is a band of 0.12 on each side of
		// the 1.2 peak.
		return transform.localScale.x > 1.08f && transform.localScale.x < 1.32f;
	}
}
