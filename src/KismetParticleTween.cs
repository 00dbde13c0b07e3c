using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Kismet particle tween.
/// </summary>
public class KismetParticleTween : KismetTask {

	/// <summary>
	/// Collect all particle systems under host
	/// </summary>
	public KismetParticleTween(GameObject host)
	{
		// Includes inactive children? No: GetComponentsInChildren without true skips inactive
		// objects, so only active systems are tracked.
		ParticleSystem[] sys = host.GetComponentsInChildren<ParticleSystem>();
		mParticleSys = new List<ParticleSystem>();
		foreach (ParticleSystem ps in sys)
		{
			mParticleSys.Add(ps);
		}
	}

	/// <summary>
	/// Called by Kismet for TaskBeginEvent
	/// </summary>
	public override void Start()
	{
		base.Start();
		foreach (ParticleSystem sys in mParticleSys)
			sys.Play();
	}

	/// <summary>
	/// Called by Kismet, return true if done.
	/// </summary>
	/// <returns></returns>
	public override bool Update()
	{
		if (Done) return true;
		// A host with no particle systems finishes on the first update.
		if (mParticleSys.Count <= 0)
			return FireFinishEvent();

		// drop the stopped ones
		for (int i = 0; i < mParticleSys.Count; ++i)
		{
			ParticleSystem sys = mParticleSys[i];
			// A system counts as finished once it stops playing; a looping system keeps the task
			// running forever.
			if (!sys.isPlaying)
			{
				mParticleSys.RemoveAt(i--);
			}
		}

		return (mParticleSys.Count <= 0 && FireFinishEvent());
	}

	private List<ParticleSystem> mParticleSys;
}
