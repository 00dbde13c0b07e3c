/*
 * Music volume event; the sound manager's handler reads only Volume.
 */
using PelviRio;

public class MusicVolumeEvent : CitrusGameEvent
{
	public float Duration = 0.5f;
	public float Volume = 1f;
	public MusicVolumeEvent(float vol, float duration = 0.5f)
	{
		Duration = duration;
		Volume = vol;
	}
}
