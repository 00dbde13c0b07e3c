using UnityEngine;

/// <summary>
/// LightningBolt is a script which allows you to create and animate electric forks
/// between two points. Place this script on a gameobject with a LineRenderer to 
/// create the look of forking electricity.
/// </summary>

public class LightningBoltEx : MonoBehaviour
{
	/// <summary>
	/// The Target is the target the electricity will reach towards. The source
	/// is the position of the gameobject with this script attached.
	/// </summary>
	public Transform target;
	public Vector3 startBias;
	public Vector3 targetBias;
	/// <summary>
	/// Zigs is how many jags the fork will make.
	/// </summary>
	public int zigs = 100;
	
	/// <summary>
	/// Speed is how fast the electrisity will move along its path.
	/// </summary>
	public float speed = 1f;
	
	/// <summary>
	/// Scale is how wide an area the electricity will zig on.
	/// </summary>
	public float scale = 1f;
	
	public float Range = 1f;
	
	public AnimationCurve RandomRangeCurve;
	
	Perlin noise;
	
	LineRenderer line;
	private Vector3 lastTargetPos = Vector3.zero;
	
	void Awake()
	{
		line = GetComponent<LineRenderer>();
		line.sortingOrder = 0;
		line.sortingLayerName = "Top";
		Reset();
	}
	/// <summary>
	/// Clearing the target, the biases and Range keeps the line hidden until a caller sets a target
	/// again.
	/// </summary>
	public void Reset(float emitRate = 1.0f)
	{
		Range = 0;
		target = null;
		targetBias = Vector3.zero;
		startBias = Vector3.zero;
		noise = new Perlin();
		for (int i = 0; i < line.numPositions; ++i)
			line.SetPosition(i, Vector3.zero);
	}
	void OnDisable()
	{
		target = null;
	}
	
	void Update()
	{
		if(target != null)
		{
			lastTargetPos = target.position + targetBias;
		}
		else
		{
			lastTargetPos = Vector3.zero;
		}
		// A target position of exactly zero, after bias, counts as having no target.
		if(lastTargetPos.Equals(Vector3.zero))
		{
			line.enabled = false;
			return;
		}
		line.enabled = true;
		
		// The x and y offsets drift at different rates; z uses zero time, so its noise changes
		// only with position.
		float timex = Time.time * speed * 0.1365143f;
		float timey = Time.time * speed * 1.21688f;
		float timez = 0f;
		
		Vector3 targetPos = lastTargetPos;
		// The number of points comes from the LineRenderer's position count.
		int numZigs = line.numPositions;
		
		line.SetPosition (0, transform.position +startBias);
		
		for (int i = 1; i < numZigs; i++) 
		{
			// With Range 1 and 10 positions, point i sits at (i+1)/10 of the way; Range 0 puts
			// every point on the start.
			float zfade = (i + 1) * Range / numZigs;
			Vector3 targetByBook = targetPos;
			Vector3 pos = Vector3.Lerp (transform.position+startBias, targetByBook, zfade);
			
			// The last point gets no offset, and it lands on the target only when Range is 1.
			if(i < numZigs - 1)
			{
				Vector3 offset = new Vector3 (noise.Noise (timex + pos.x, timex + pos.y, timex + pos.z), noise.Noise (timey + pos.x, timey + pos.y, timey + pos.z), noise.Noise (timez + pos.x, timez + pos.y, timez + pos.z));
				// The curve is sampled from 0 toward 1 along the bolt.
				pos += offset * scale * RandomRangeCurve.Evaluate((float)i/(float)numZigs);
			}
			line.SetPosition (i, pos);
		}
	}
}
