/*
 * Draws a flickering bolt from this object to targetPoint on a LineRenderer. Each frame that a
 * target is set, it rebuilds evenly spaced points toward the target, jitters the inner ones along
 * x and y, and writes them out with a randomly picked color.
 */
using UnityEngine;
using System.Collections.Generic;

public class thunder : MonoBehaviour
{
	public Transform targetPoint;
	public float leftTime = 2f;
	private float distance;
	private List<Vector3> points;
	private LineRenderer line;
	private int numberOfPoint;
	private float curTime;
	private bool started;

	private Vector3 buf;
	private float bi, bnop;
	private float noise;
	public Color showColor;
	public Color hideColor;
	void Start ()
	{
		line = gameObject.GetComponent<LineRenderer> ();
		line.sortingLayerName = "Top";
		
	}

	void onStart ()
	{
		// Setup runs once; Reset clears the flag, so the next frame measures the distance again.
		if (started) {
			return;
		}
		started = true;
		GetDistance ();
		setPointNumber ();
		points = new List<Vector3> ();
		creatPointBuf ();
		curTime = Time.time;
	}

	public void Reset ()
	{
		started = false;
	}

	void Update ()
	{
		if (targetPoint != null) {
			if (!started) {
				onStart ();
			}
			creatPointBuf ();
			addNoise ();
			show ();
		}
	}

	void GetDistance ()
	{
		distance = Vector3.Distance (transform.position, targetPoint.position);
		// Jitter amplitude is 0.1% of the distance, e.g. 0.02 for a 20-unit gap.
		noise = distance * 0.001f;
	}

	void setPointNumber ()
	{
		numberOfPoint = 7;
	}

	void creatPointBuf ()
	{
		points.Clear ();

		buf = targetPoint.position - transform.position;
		bnop = numberOfPoint;
		for (int i = 1; i < numberOfPoint; i++) {
			bi = i;
			// Float operands avoid integer division. With 7 points the fractions run 1/7 to 6/7,
			// and the target itself is the seventh point.
			Vector3 newPoint = buf * (bi / bnop) + transform.position;
			points.Add (newPoint);
		}
		points.Add (targetPoint.position);
	}

	void addNoise ()
	{
		for (int i = 1; i < points.Count - 1; i++) {
			points [i] += Vector3.left * UnityEngine.Random.Range (-1 * noise, noise);
			points [i] += Vector3.up * UnityEngine.Random.Range (-1 * noise, noise);
		}
	}

	void show ()
	{
		// The int overload excludes its upper bound, so this returns -1 or 0, picking each color
		// about half the time.
		if (UnityEngine.Random.Range (-1, 1) < 0) {
			line.SetColors (showColor, showColor);
		} else {
			line.SetColors (hideColor, hideColor);		
		} 
		for (int i = 0; i < points.Count; i++) {  
			var point = points [i];
			point.z = 50;
			line.SetPosition (i, point);
		}
	}

	void onDie ()
	{
		line.SetColors (hideColor, hideColor);
	}
}
