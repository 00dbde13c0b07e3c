/*
 * Persistent sound singleton that drives background music through one FMOD Studio emitter and
 * plays named effects as Unity clips or FMOD events. Background music is muted, switched and faded
 * only by setting the emitter's Close Music, Music Switch and Moves Out parameters. Effects are
 * inspector entries in SFXSourceList, initialised in Awake; PlaySFX finds an entry by name and
 * routes it to Play for Unity clips or to FMOD instances. Two tables of seconds-since-last-play
 * per key advance in Update, reset on game start, and give each effect its cooldown. Awake
 * registers listeners for volume, resume and game-start events, and OnDestroy removes them.
 */
using UnityEngine;
using System.Collections.Generic;
using PelviRio;
using FMODUnity;
using FMOD.Studio;

/// <summary>
/// One inspector entry that maps a sound name string to a Unity clip or an FMOD event path; init
/// must run before useFmod means anything.
/// </summary>
[System.Serializable]
public class SFXSources
{
	[SerializeField]
	public string nameStr = null;
	[HideInInspector]
	public SFXName name;
	[SerializeField]
	public AudioClip unityClip = null;
	[EventRefAttribute]
	public string fmodEvent = null;
	/// <summary>
	/// Cached FMOD instance that PlaySFX creates on first use; eventInitialised records that it
	/// exists.
	/// </summary>
	internal EventInstance fmodState;
	[HideInInspector]
	public bool useFmod = false;
	[HideInInspector]
	public bool eventInitialised = false;
	/// <summary>
	/// init sets this back to true; while it is true, PlaySFX applies the cooldown in
	/// fmodSFXCDDict.
	/// </summary>
	[HideInInspector]
	public bool useCD = true;

	/// <summary>
	/// Parses nameStr into SFXName, then sets useFmod when an FMOD event path is present. A null or
	/// unknown name is logged and returns early, leaving useFmod unchanged, yet PlaySFX still finds
	/// the entry by nameStr.
	/// </summary>
	public void init(){
		useCD = true;
		eventInitialised = false;
		//Determine if using fmod
		try{
			name = (SFXName)System.Enum.Parse(typeof(SFXName), nameStr);
		}
		catch(System.Exception e){
			GameDebug.Log("sfx name str parse failed: "+e);
			return;
		}
		
		if(!string.IsNullOrEmpty(fmodEvent)){
			useFmod = true;
		}
		else{
			useFmod = false;
		}
	}
}

[RequireComponent (typeof(AudioSource))]
public class GameSoundManager : Singleton<GameSoundManager> {
	public enum SFXPriority
	{
		Force,
		Kickable,
		OnlyEmpty,
		Count
	}

	public enum SFXSourceType
	{
		Basic,
		Count
	}

	/// <summary>
	/// Callers pass these names to PlaySFX, so each must equal some entry's nameStr exactly.
	/// </summary>
	public string defaultButtonSoundName;
	public string defaultButtonInvalidSoundName;
	public string defaultButtonCloseSoundName;
	public string earnGoldSoundName;
	public string earnDiamondSoundName;
	public string buyDiamondSoundName;
	public string earnLifeSoundName;
	public string fillLifeSoundName;
	public string getStuffSoundName;
	public string openSoundName;
	public string unlockSoundName;
	public string lottoryBGMName;
	public string lottoryPackageSmallName;
	public string lottoryPackageLargeName;
	public string themeGainName;
	public string christmasWinName;
	public string boxOpenName;
	public string boxShowName;
	public string elflyName;
	public string lightupName;

	//---非FMOD的Unity方案--（生成主音乐的AudioSource）
	[SerializeField]
	private AudioSource BGMSource;
	//---非FMOD的Unity方案--（生成主音效的AudioSource）
	[SerializeField]
	private AudioSource FXSource;
	//---非FMOD的Unity方案--（生成主循环音效的AudioSource）
	private AudioSource LoopedFXSource;
	private Coroutine MusicCoroutine = null;
	private Coroutine FmodMusicCoroutine = null;
	//bus
	public Bus bgmBus;
	public Bus SFXBus;
	//fmod BGM
    readonly string bgmBusPath = "bus:/Music";
    readonly string SFXBusPath = "bus:/SFX";
	/// <summary>
	/// Background music emitter taken from this GameObject in Awake; every BGM method and the
	/// parameter helpers fall back to it.
	/// </summary>
	public StudioEventEmitter emitter;
	//emitter parameter names
	public enum EmitterParameter{
		CloseMusic,
		MusicSwitch,
		MovesOut
	}
	/// <summary>
	/// Names that SetEmitterParameter sends to FMOD; they must match the parameter names in the
	/// FMOD event.
	/// </summary>
	public readonly string CloseMusic = "Close Music";
    public readonly string MusicSwitch = "Music Switch";
	public readonly string MovesOut = "Moves Out";
	/// <summary>
	/// FMOD cooldown in seconds. Because Update adds a whole frame's deltaTime, in practice this
	/// blocks only a repeat of the same key before the next Update.
	/// </summary>
	public readonly float cd = 0.0001f;
	
	/// <summary>
	/// Seconds since each Unity clip name last played; Update advances them and Play resets them to
	/// zero.
	/// </summary>
	private Dictionary<string,float> mSFXCDDic = new Dictionary<string, float>();

	[SerializeField]
	protected AudioSource[] KickableBasicSources;
	protected List<int> KickableSequence = new List<int>();
	/// <summary>
	/// The first element also serves as LoopedFXSource for looping playback.
	/// </summary>
	[SerializeField]
	protected AudioSource[] ForceBasicSources;

	[SerializeField]
	public List<SFXSources> SFXSourceList = new List<SFXSources>{};
	
	/// <summary>
	/// Seconds since each FMOD key last played. Keys are SFX names from PlaySFX, or event paths
	/// with parameter suffixes from PlaySFXWithParams.
	/// </summary>
	private Dictionary<string,float> fmodSFXCDDict = new Dictionary<string, float>();

	// Use this for initialization
	void Awake()
	{
		// Keeps the manager across scene loads, so the listeners below stay registered until
		// OnDestroy.
		DontDestroyOnLoad(this);
		bgmBus = RuntimeManager.GetBus(bgmBusPath);
		SFXBus = RuntimeManager.GetBus(SFXBusPath);
		emitter = gameObject.GetComponent<StudioEventEmitter>();
		CitrusEventManager.instance.AddListener<MusicVolumeEvent>(OnMusicVolumeEvent);
		CitrusEventManager.instance.AddListener<ResumeBGMEvent>(OnResumeBGMEvent);
		CitrusEventManager.instance.AddListener<GameMain.GameStartEvent>(OnGameReset);
		// With no force sources, LoopedFXSource stays null, and Play and Stop skip all looping
		// work.
		if (ForceBasicSources != null && ForceBasicSources.Length > 0)
		{
			LoopedFXSource = ForceBasicSources[0];
		}

		//init here
		foreach (SFXSources s in SFXSourceList){
			s.init();
		}
	}

	/// <summary>
	/// Clearing both cooldown tables on game start lets every effect play again at once.
	/// </summary>
	void OnGameReset(GameMain.GameStartEvent e){
		mSFXCDDic.Clear();
		fmodSFXCDDict.Clear();
	}
	void OnDestroy()
	{
		CitrusEventManager.instance.RemoveListener<MusicVolumeEvent>(OnMusicVolumeEvent);
		CitrusEventManager.instance.RemoveListener<ResumeBGMEvent>(OnResumeBGMEvent);
		CitrusEventManager.instance.RemoveListener<GameMain.GameStartEvent>(OnGameReset);
	}

	// to resume BGM

	void OnApplicationPause(bool isPause)
	{
		// On return from pause, music restarts only if the toggle is on and the emitter has
		// stopped; Close Music is then set to 0 to unmute.
		if(!isPause && UserStatusManager.Instance.GetMusicToggle() && !emitter.IsPlaying()){
			emitter.Play();
			SetEmitterParameter(EmitterParameter.CloseMusic, 0);
		}
	}
	void Start()
	{

	}

	void Update()
	{
		// Keeps this object, together with its emitter and audio sources, at the main camera's
		// position each frame.
		transform.position = Camera.main.transform.position;
		
		// The keys are copied first because assigning to an entry while enumerating Keys can
		// invalidate the enumerator.
		List<string> keylist = new List<string>();
		keylist.AddRange(mSFXCDDic.Keys);

		foreach (string key in keylist)
		{
			mSFXCDDic[key] += Time.deltaTime; 
		}

		List<string> fmodKeyList = new List<string>();
		fmodKeyList.AddRange(fmodSFXCDDict.Keys);
		foreach (string key in fmodKeyList)
		{
			fmodSFXCDDict[key] += Time.deltaTime; 
		}
	}

	void OnResumeBGMEvent(ResumeBGMEvent e)
	{
		ResumeBGM();	
	}

	public void PauseBGM()
	{
		// Mutes by setting Close Music to 1 rather than stopping the emitter, so ResumeBGM can
		// undo it by setting 0.
		SetEmitterParameter(EmitterParameter.CloseMusic, 1);
		GameDebug.Log("BGM Paused");
	}

	public void ResumeBGM()
	{
		// Unmutes and restarts only when the user's music toggle is on; otherwise it just logs.
		if(UserStatusManager.Instance.GetMusicToggle()){
			SetEmitterParameter(EmitterParameter.CloseMusic, 0);
			if(!emitter.IsPlaying()){
				emitter.Play();
				GameDebug.Log("BGM Replayed");
			}
		}	
		GameDebug.Log("BGM Resumed");
	}


	public void StopBGM()
	{
		// Sets Music Switch to 2 and leaves the emitter running; the FMOD event decides what 2
		// selects.
		SetEmitterParameter(EmitterParameter.MusicSwitch, 2);
		GameDebug.Log("BGM Stopped");
	}

	/// <summary>
	/// Passes period straight to Music Switch and clears Moves Out. Close Music then follows the
	/// music toggle: 1 when off, 0 when on. The emitter starts only if idle, so a running track
	/// changes through the parameter alone.
	/// </summary>
	public void PlayBGM(float period)
	{
		SetEmitterParameter(EmitterParameter.MusicSwitch, period);
		SetEmitterParameter(EmitterParameter.MovesOut, 0f);
		if(!UserStatusManager.Instance.GetMusicToggle()){
			SetEmitterParameter(EmitterParameter.CloseMusic, 1);
		}
		else{
			SetEmitterParameter(EmitterParameter.CloseMusic, 0f);
		}
		if(!emitter.IsPlaying()){
			emitter.Play();
			GameDebug.Log("BGM Replayed: "+period);
		}
		else{
			GameDebug.Log("BGM Start: "+period);
		}
	}

	/// <summary>
	/// Maps the enum to its FMOD parameter name and forwards to the string overload.
	/// </summary>
	protected void SetEmitterParameter(EmitterParameter param, float value, StudioEventEmitter e = null){
		string paramName = null;
		if(param.Equals(EmitterParameter.CloseMusic)){
			paramName = CloseMusic;
		}
		else if(param.Equals(EmitterParameter.MusicSwitch)){
			paramName = MusicSwitch;
		}
		else if(param.Equals(EmitterParameter.MovesOut)){
			paramName = MovesOut;
		}

		SetEmitterParameter(paramName, value, e);
	}

	/// <summary>
	/// Sets the value on the live event and on the first Params entry with the same name, so
	/// GetEmitterParameter reads it back. If no entry matches, only the live event changes. A null
	/// emitter falls back to the music emitter.
	/// </summary>
	protected void SetEmitterParameter(string paramName, float value, StudioEventEmitter e = null){
		if(e == null){
			e = emitter;
		}
		e.SetParameter(paramName, (float)value);
		foreach (ParamRef p in e.Params){
			if(p.Name.Equals(paramName)){
				p.Value = value;
				return;
			}
		}
	}

	/// <summary>
	/// Reads the stored Params value rather than the live event, and returns -1 when no entry has
	/// that name.
	/// </summary>
	protected float GetEmitterParameter(string paramName, StudioEventEmitter e = null){
		if(e == null){
			e = emitter;
		}
		foreach (ParamRef p in e.Params){
			if(p.Name.Equals(paramName)){
				return p.Value;
			}
		}
		return -1;
	}

	/// <summary>
	/// Toggle off mutes. A volume within 0.001 of 1 clears Moves Out and Close Music and starts
	/// music. A volume near 0 mutes. Any other value, e.g. 0.5, sets Moves Out to 1 and keeps
	/// playing without touching Close Music; Duration is never read.
	/// </summary>
	void OnMusicVolumeEvent(MusicVolumeEvent e)
	{
		GameDebug.Log("BGM Vol change: "+e.Volume);
		if(!UserStatusManager.Instance.GetMusicToggle()){
			SetEmitterParameter(EmitterParameter.CloseMusic, 1);
		}
		else if(MathUtility.NearlyEqual(e.Volume, 1, 0.001f))
		{
			SetEmitterParameter(EmitterParameter.MovesOut, 0f);
			SetEmitterParameter(EmitterParameter.CloseMusic, 0f);
			if(!emitter.IsPlaying()){
				emitter.Play();
			}
		}
		else if(MathUtility.NearlyEqual(e.Volume, 0, 0.001f))
		{
			SetEmitterParameter(EmitterParameter.CloseMusic, 1);
		}
		else
		{
			SetEmitterParameter(EmitterParameter.MovesOut, 1f);
			if(!emitter.IsPlaying()){
				emitter.Play();
			}
		}
	}

	/// <summary>
	/// Linear search by exact nameStr; the first match wins, and null is returned when none
	/// matches.
	/// </summary>
	private SFXSources FindSFXSources(string sfxNameStr)
	{
		foreach (SFXSources s in SFXSourceList){
			if(s.nameStr == sfxNameStr) return s;
		}
		return null;
	}

	/// <summary>
	/// Applies each parameter to the given emitter, then decides whether to restart it.
	/// </summary>
	public void PlaySFXWithParams(StudioEventEmitter e, Dictionary<string, float> p){
		if (!UserStatusManager.Instance.GetSoundToggle())
		{
			return;
		}

		List<string> keylist = new List<string>();
		keylist.AddRange(p.Keys);

		foreach (string key in keylist)
		{
			SetEmitterParameter(key, p[key], e);
		}
		{
		// Builds the cooldown key from the event path plus each name and its rounded value, e.g.
		// {Level: 2.6} appends "Level3". Keys follow dictionary enumeration order.
		string eventPath = e.Event;
		int tempI = 0;
		foreach (string key in keylist){
			tempI = (int)System.Math.Round(p[key]);
			eventPath += key+tempI;
		}

		// Skips only while the emitter is still playing and less than cd has passed for this key;
		// otherwise the emitter restarts and its time resets.
		if(e.IsPlaying() && fmodSFXCDDict.ContainsKey(eventPath) && fmodSFXCDDict[eventPath] < cd){
			return;
		}
		else{
			e.Play();
			fmodSFXCDDict[eventPath] = 0;
		}
		}
	}

	/// <summary>
	/// Returns quietly when sound is off or the name is empty, and logs unknown names. Unity clips
	/// go to Play with its defaults of a 0.1 s cooldown and one-shot mode.
	/// </summary>
	public void PlaySFX(string sfxName)
	{
		if (!UserStatusManager.Instance.GetSoundToggle())
		{
			return;
		}

		if (string.IsNullOrEmpty(sfxName))
		{
			return;
		}
		
		SFXSources source = FindSFXSources(sfxName);
		if (source == null)
		{
			GameDebug.Log("[PlaySFX]Can't find SFX source: " + sfxName);
			return;
		}
		
		FMOD.Studio.PLAYBACK_STATE pbState;

		if(!source.useFmod){
			Play(source.unityClip);
		}
		else{ 	//the fmod option
			if(source.fmodEvent == null){
				GameDebug.LogError(" fmod SFX: "+sfxName+" NOT EXIST!");
				return;
			}
			// If creating the cached instance throws, useFmod is cleared, so later calls take the
			// Unity clip path.
			if(!source.eventInitialised){
				try{
					source.fmodState = RuntimeManager.CreateInstance(source.fmodEvent);
					source.eventInitialised = true;
				}
				catch(System.Exception e){
					GameDebug.LogError("fmod state create failed: "+e);
					source.useFmod = false;
				}
			}	

			// The cached instance's state decides between restarting it and creating a fresh
			// instance.
			source.fmodState.getPlaybackState(out pbState);
			//play it
			if (source.useCD){ // play the sound with cd
				// A stopped cached instance is not restarted; a fresh instance is created each
				// time instead, so overlapping plays are possible. It is released at once, so it
				// is freed when it ends.
				if(pbState == FMOD.Studio.PLAYBACK_STATE.STOPPED || pbState == FMOD.Studio.PLAYBACK_STATE.STOPPING)
				{
					// A request under the same name within cd of the last play is dropped.
					if(fmodSFXCDDict.ContainsKey(source.nameStr) && fmodSFXCDDict[source.nameStr] < cd){
						return;
					}
					fmodSFXCDDict[source.nameStr] = 0;
					EventInstance e = RuntimeManager.CreateInstance(source.fmodEvent);	
					e.start();	
					e.release();
				}
				else{
					// A cached instance that is still playing is started again, and the name's
					// cooldown resets.
					source.fmodState.start();
					fmodSFXCDDict[source.nameStr] = 0;
				}	
			}
			else{	//play the sound without cd
				// Without cooldown the same choice is made, with no timing check.
				if(pbState == FMOD.Studio.PLAYBACK_STATE.STOPPED || pbState == FMOD.Studio.PLAYBACK_STATE.STOPPING)
				{
					RuntimeManager.CreateInstance(source.fmodEvent).start();	
				}
				else{
					source.fmodState.start();
				}
			}
		}
	}

	/// <summary>
	/// Unlike PlaySFX, this ignores the sound toggle. Unity entries go to Stop, which affects only
	/// the looped source, so a one-shot from Play keeps sounding.
	/// </summary>
	public void StopSFX(string sfxName)
	{
		SFXSources source = FindSFXSources(sfxName);
		if (source == null)
		{
			GameDebug.Log("[StopSFX]Can't find SFX source: " + sfxName);
			return;
		}

		if(!source.useFmod){
			GameDebug.Log("stop unity clip: "+ sfxName);
			Stop(source.unityClip);
		}
		else{
			GameDebug.Log("stop fmod SFX: "+ sfxName);
			// PlaySFX starts fresh instances of the event, so every instance of it is stopped.
			EventInstance[] instances;
			RuntimeManager.GetEventDescription(source.fmodEvent).getInstanceList(out instances);
			foreach(EventInstance instance in instances){
				instance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
			}
		}
	}

	/// <summary>
	/// The cd parameter hides the cd field. In single mode a clip plays as a one-shot on FXSource;
	/// otherwise it replaces the clip looping on LoopedFXSource.
	/// </summary>
	public void Play(AudioClip clip, float cd = 0.1f, bool singleMode = true, SFXPriority priority = SFXPriority.Kickable, SFXSourceType sourceType = SFXSourceType.Basic)
	{
		if (clip == null)
		{
			return;
		}
		if (!UserStatusManager.Instance.GetSoundToggle())
		{
			return;
		}
	
		if (singleMode)
		{
			// A name not seen before starts at float.MaxValue, so its first play always passes the
			// check.
			float CD = float.MaxValue;
			if (mSFXCDDic.ContainsKey(clip.name))
			{
				CD = mSFXCDDic[clip.name];
			}
			else
			{
				mSFXCDDic.Add(clip.name, CD);
			}
			
			// With cd 0.1, a second call 0.05 s after the last play is ignored; a cd of 0 never
			// blocks.
			if (CD > cd || cd.Equals(0))
			{
				mSFXCDDic[clip.name] = 0;
				if (FXSource != null)
				{
					FXSource.PlayOneShot(clip);
				}
			}
		}
		else if (LoopedFXSource != null)
		{
			LoopedFXSource.loop = true;
			LoopedFXSource.clip = clip;
			LoopedFXSource.Play();
		}
	}
	
	/// <summary>
	/// Without a clip this always stops the looped source. With a clip, it stops only when the
	/// looped clip is null or has the same name.
	/// </summary>
	public void Stop(AudioClip clip = null)
	{
		if (LoopedFXSource == null)
		{
			return;
		}
	
		if (clip != null && LoopedFXSource.clip != null && clip.name != LoopedFXSource.clip.name)
		{
			return;
		}
		
		LoopedFXSource.Stop();
	}

	/// <summary>
	/// Returns the index of the first source not playing, or -1 when all are busy or the array is
	/// empty.
	/// </summary>
	protected int FindEmptySource(AudioSource[] sources)
	{
		for (int i = 0; i < sources.Length; ++i)
		{
			if (!sources[i].isPlaying)
			{
				return i;
			}
		}
		return -1;
	}
}
