/*
 * Produces smooth, time-driven random values from one shared fractal noise generator, created on
 * first use.
 */
using UnityEngine;

public class SmoothRandom
{
	static FractalNoise s_Noise;
	
	/// Returns 3D vector of smoothly changing random numbers with a range of -1..1
	public static Vector3 GetVector3 (float speed)
	{
		// At 10 s with speed 1, x is 0.1, so the sample point moves slowly and the values change
		// smoothly.
		float x = Time.time * 0.01f * speed;
		
		return new Vector3 (Get ().HybridMultifractal (x, 15.73f, 0.58f),
		                    Get ().HybridMultifractal (x, 63.94f, 0.58f),
		                    Get ().HybridMultifractal (x, 0.2f, 0.58f));
	}
	
	public static float Get (float speed)
	{
		float x = Time.time * 0.01f * speed;
		// x is scaled by 0.01 again, so this drifts 100 times slower than GetVector3 at the same
		// speed.
		return Get ().HybridMultifractal (x * 0.01f, 15.7f, 0.65f);
	}
	
	static FractalNoise Get ()
	{
		if (s_Noise == null)
			s_Noise = new FractalNoise (1.27f, 2.04f, 8.36f);
		return s_Noise;
	}
}
