/*
 * Plays game audio through four AudioSource channels: background loop, effects, engine and
 * minigun. The Add methods create a missing source on cameraRef when they first need it. Static
 * fields hold the music and effect volumes and their on/off switches, and the static setters clamp
 * those volumes to the range 0 to max. Update copies the volumes onto the sources every frame
 * unless a fade or mute is in progress. A loop change is staged through flags: AddLoopSound loads
 * a clip into loadedSound, Update fades out a loop that is still playing, then StartLoopSound
 * plays the new clip and FadeInSound raises its volume. Clips are loaded by name from Resources.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	//volume settings
	public static float maxMusicVolume = 1f;
	public static float maxFxVolume = 1f;
	
	//game objects
	public GameObject cameraRef;
	
	//arrays
	public AudioClip[] carHitSound;
	public AudioClip[] obstacleHitSound;
	public AudioClip[] changeSideSound;
	public AudioClip coinPickSound;
	public AudioClip healthPickSound;
	public AudioClip timePickSound;
	
	//audio sources
	public AudioSource loopAudioSource;
	public AudioSource fxAudioSource;
	public AudioSource engineAudioSource;
	public AudioSource minigunAudioSource;
	
	/// <summary>
	/// Static, so every SoundManager instance shares these; musicVolume is private and changes only
	/// through the methods below.
	/// </summary>
	public static float fxVolume;
	private static float musicVolume;
	public static bool fxOn;
	public static bool musicOn;

	/// <summary>
	/// Moves the volume by a fraction of the maximum, then clamps it. Example with max 1: 0.9 + 0.2
	/// gives 1.1, clamped to 1; 0.3 - 0.5 gives -0.2, clamped to 0.
	/// </summary>
	public static void SetMusicVolume(float adjustPercent)
	{
		float newVolume = musicVolume;
		
		newVolume += adjustPercent * maxMusicVolume;
		
		if (newVolume > maxMusicVolume)
		{
			newVolume = maxMusicVolume;
		}
		
		if (newVolume < 0)
		{
			newVolume = 0;
		}
		
		musicVolume = newVolume;
	}
	
	public void SetCamera(GameObject _cameraRef)
	{
		cameraRef = _cameraRef;
	}
	
	/// <summary>
	/// Same arithmetic as SetMusicVolume, applied to the static effect volume.
	/// </summary>
	public static void SetFxVolume(float adjustPercent)
	{
		float newVolume = fxVolume;
		
		newVolume += adjustPercent * maxFxVolume;

		if (newVolume > maxFxVolume)
		{
			newVolume = maxFxVolume;
		}
		
		if (newVolume < 0)
		{
			newVolume = 0;
		}
		
		fxVolume = newVolume;
	}
	
	/// <summary>
	/// Only channels that are switched on are raised to full volume; a channel that is off keeps
	/// whatever volume it already had.
	/// </summary>
	public static void StartSound()
	{
		if (fxOn)
		{
			fxVolume = 1;
		}
		
		if (musicOn)
		{
			musicVolume = 1;
		}		
	}
	
	/// <summary>
	/// Toggling resets the effect volume to exactly 0 or 1, discarding any level set through
	/// SetFxVolume.
	/// </summary>
	public static void ChangeFxState()
	{
		if (fxOn)
		{
			fxVolume = 0;
			fxOn = false;
		}
		else
		{
			fxVolume = 1;
			fxOn = true;
		}
	}
	
	public static void ChangeMusicState()
	{
		if(musicOn)
		{
			musicOn = false;
			musicVolume = 0;
		}
		else
		{
			musicOn = true;
			musicVolume = 1;
		}
	}
	
	/// <summary>
	/// Seconds for a full ramp between 0 and 1; Start overwrites any inspector value with 0.5.
	/// </summary>
	public float fadeInTime;
	public float fadeOutTime;
	
	// Use this for initialization
	void Start ()
	{
		// Allows effects to play; StopSoundsWithFade clears this until a fade-out finishes.
		canStartSound = true;
		fadeInTime = 0.5f;
		fadeOutTime = 0.5f;
	}
	
	/// <summary>
	/// Flags driven by Update. fadeOutComplete is set by any finished fade-out, startNewLoop marks
	/// a pending loop change, and newLoop holds that change's looping choice.
	/// </summary>
	private bool fadeOutLoop;
	private bool fadeIn;
	
	/// <summary>
	/// loadedSound is the clip from the latest Add call and is what StartLoopSound plays; maxVolume
	/// is the multiplier that the loop fade-in targets.
	/// </summary>
	private Object loadedSound;
	private float maxVolume;
	
	private bool fadeOutComplete;
	private bool startNewLoop;
	private bool newLoop;
	private bool allSoundsMuted;
	private bool fadeOutFx;
	private bool canStartSound;
	private bool fadeOutEngine;

	// Update is called once per frame
	void Update ()
	{
		// Each active fade moves its source one step per frame until FadeOutSound clears its flag.
		if (fadeOutLoop)
		{
			FadeOutSound(loopAudioSource , fadeOutTime);
		}

		if (fadeOutFx)
		{
			FadeOutSound(fxAudioSource , fadeOutTime);
		}

		if (fadeOutEngine)
		{
			FadeOutSound(engineAudioSource , fadeOutTime);
		}
		
		if (fadeIn)
		{
			FadeInSound(loopAudioSource, fadeInTime);
		}
		
		// fadeOutComplete is shared by all fades, so a finished effect or engine fade-out also
		// satisfies this test once a loop change is pending.
		if(fadeOutComplete&&startNewLoop)
		{
			fadeOutComplete = false;
			startNewLoop = false;
			
			// FadeOutSound left the loop source at volume 0, so the new clip starts silent and
			// ramps up.
			fadeIn = true;
			
			StartLoopSound(newLoop);
		}
		
		// Volumes are pushed only when nothing is fading or muted, because this assignment would
		// otherwise overwrite the ramp each frame. The loop gets plain musicVolume here, so the
		// per-clip maxVolume applies only during a fade-in.
		if (!fadeIn && !fadeOutLoop  && !allSoundsMuted && !fadeOutFx && !fadeOutEngine)
		{
			if (fxAudioSource)
			{
				fxAudioSource.volume = fxVolume;
			}
			if (engineAudioSource)
			{
				engineAudioSource.volume = fxVolume;
			}
			if (minigunAudioSource)
			{
				minigunAudioSource.volume = fxVolume;
			}
			if (loopAudioSource)
			{
				loopAudioSource.volume = musicVolume;
			}
		}
	}

	/// <summary>
	/// Builds a Resources path as "folder/name", or uses the bare name when folderName is empty.
	/// Resources.Load returns null for a missing asset, so callers can receive null.
	/// </summary>
	public Object LoadSoundByName(string soundName , string folderName = "")
	{
		Object soundObject = null;
		
		if (folderName == string.Empty)
		{
			try
			{
				soundObject = Resources.Load(soundName , typeof(AudioClip));
			}

			catch
			{
				Debug.Log("Error loading " + soundName);
			}
		}
		else
		{
			try
			{
				soundObject = Resources.Load(folderName + "/" + soundName , typeof(AudioClip));
			}
			catch
			{
				Debug.Log("Error loading texture " + soundName + " in folder " + folderName);
			}
		}
		
		return soundObject;
	}

	//add background loop sounds of fx sounds

	public void AddLoopSound(string sound , bool _fadeIn = true , float _maxVolume = 1 , bool loop = true)
	{
		// Three paths. Without a fade, the clip plays at once at _maxVolume times musicVolume.
		// With a fade while a loop is playing, the change is deferred to Update, which fades the
		// old loop out before starting the new one. Otherwise the clip starts silent and fades in.
		Debug.Log("ADD LOOP SOUND " + sound);
		
		try
		{
			loadedSound = LoadSoundByName(sound , "Sounds");
			
			maxVolume = _maxVolume;
			
			if(loopAudioSource==null)
			{
				loopAudioSource = cameraRef.AddComponent<AudioSource>();	
			}
			
			//if we need to mute everything, we're fade in to turn everything on again, so no change needed here
			
			if (!allSoundsMuted)
			{
				loopAudioSource.volume = _maxVolume * musicVolume;
			}
			
			if (!_fadeIn)
			{
				StartLoopSound(loop);
			}

			else if (loopAudioSource.isPlaying)
			{
				// The looping choice is stored because StartLoopSound is called later from Update.
				newLoop = loop;
				fadeOutLoop = true;
				fadeOutComplete = false;
				startNewLoop = true;
			}
			
			else
			{
				// Starts silent so FadeInSound ramps from 0 up to maxVolume times musicVolume.
				loopAudioSource.volume = 0.0f;
				fadeIn = true;
				StartLoopSound(loop);
			
			}
		}
		
		catch
		{
			Debug.Log("something is wrong with " + loadedSound.name);
		}
	}

	/// <summary>
	/// Replaces the engine clip and plays it at once; Update sets its volume from fxVolume.
	/// </summary>
	public void AddEngineSound(string sound , bool loop = true)
	{
		try
		{
			loadedSound = LoadSoundByName(sound , "Sounds");
			
			if (engineAudioSource == null)
			{
				engineAudioSource = cameraRef.AddComponent<AudioSource>();
			}
			
			engineAudioSource.clip = (AudioClip)loadedSound;
			engineAudioSource.loop = loop;
			engineAudioSource.playOnAwake = true;
			engineAudioSource.Play();
		}
		catch
		{
			Debug.Log("something is wrong with " + loadedSound.name);
		}
		
		Debug.Log ("Added engine sound");
	}
	
	/// <summary>
	/// Needs minigunAudioSource to exist, either from the inspector or from AddMinigunSound.
	/// </summary>
	public void PlayMinigunSound()
	{
		minigunAudioSource.Play();
	}
	
	public void PauseMinigunSound()
	{
		minigunAudioSource.Pause();
	}
	
	/// <summary>
	/// Loads and configures the clip without playing it; playback goes through PlayMinigunSound and
	/// PauseMinigunSound.
	/// </summary>
	public void AddMinigunSound(string sound , bool loop = true)
	{
		try
		{
			loadedSound = LoadSoundByName(sound , "Sounds");
			
			if (minigunAudioSource == null)
			{
				minigunAudioSource = cameraRef.AddComponent<AudioSource>();
			}
			
			minigunAudioSource.clip = (AudioClip)loadedSound;
			minigunAudioSource.loop = loop;
			minigunAudioSource.playOnAwake = false;
		}
		catch
		{
			Debug.Log("something is wrong with " + loadedSound.name);
		}
	}

	/// <summary>
	/// While canStartSound is false, during StopSoundsWithFade and until a fade-out finishes,
	/// requests are ignored. One-shots layer on the effect source without replacing its clip, while
	/// a looping effect replaces the clip and restarts the source.
	/// </summary>
	public void AddFxSound(string _sound , float maxVolume = 1 , bool loop = false)
	{
		Debug.Log("ADD FX SOUND " + _sound);
		
		Object soundObj = LoadSoundByName(_sound, "Sounds");
		
		try
		{
			if (canStartSound)
			{
				if (fxAudioSource == null)
				{
					fxAudioSource = cameraRef.AddComponent<AudioSource>();
				}
				
				if(!allSoundsMuted)
				{
					fxAudioSource.volume = maxVolume * fxVolume;				
				}
				
				if (!loop)
				{
					fxAudioSource.PlayOneShot((AudioClip)soundObj, fxAudioSource.volume);
				}
				
				else
				{
					fxAudioSource.clip = (AudioClip)soundObj;
					fxAudioSource.loop = true;
					fxAudioSource.playOnAwake = true;
					fxAudioSource.Play();
				}
			}
		}
		
		catch
		{
			Debug.Log("something is wrong with " + soundObj.name);
		}
	}
	
	/// <summary>
	/// Takes the clip directly and skips the Resources lookup; otherwise it behaves like the string
	/// overload.
	/// </summary>
	public void AddFxSound(AudioClip _sound , float maxVolume = 1 , bool loop = false)
	{

		try
		{
			if (canStartSound)
			{
				if (fxAudioSource == null)
				{
					fxAudioSource = cameraRef.AddComponent<AudioSource>();
				}
				
				if(!allSoundsMuted)
				{
					fxAudioSource.volume = maxVolume * fxVolume;				
				}
				
				if (!loop)
				{
					fxAudioSource.PlayOneShot(_sound, fxAudioSource.volume);
				}
				else
				{
					fxAudioSource.clip = _sound;
					fxAudioSource.loop = true;
					fxAudioSource.playOnAwake = true;
					fxAudioSource.Play();
				}
			}
		}
		catch
		{
			Debug.Log("something is wrong with " + _sound.name);
		}
	}
	
	/// <summary>
	/// Plays whatever loadedSound holds when called, which is the clip from the most recent loop,
	/// engine or minigun Add call.
	/// </summary>
	private void StartLoopSound(bool loop = true)
	{
		Debug.Log("START LOOP SOUND");
		
		loopAudioSource.clip = (AudioClip)loadedSound;
		loopAudioSource.loop = loop;
		loopAudioSource.playOnAwake = true;
		loopAudioSource.Play();		
	}

	/// <summary>
	/// Blocks new effects and flags a fade-out for each existing loop, effect and engine source;
	/// the minigun source is not included.
	/// </summary>
	public void StopSoundsWithFade()
	{
		Debug.Log("STOP SOUNDS WITH FADE");
		
		canStartSound = false;
		
		if (loopAudioSource!=null)
		{
			fadeOutLoop = true;
		}

		if (fxAudioSource!=null)
		{
			fadeOutFx = true;
		}
		
		if (engineAudioSource!=null)
		{
			fadeOutEngine = true ;
		}
	}
	
	/// <summary>
	/// While allSoundsMuted is set, Update stops pushing volumes and FadeInSound ends at once;
	/// ResumeAllSounds clears it. Both the loop and effect sources must exist.
	/// </summary>
	public void MuteAllSounds()
	{
		Debug.Log("MUTE ALL SOUNDS");
		
		allSoundsMuted = true;
		
		//music and sfxs needs a loop to check result in every frame and count down in the fadeout functions
		
		loopAudioSource.volume = 0;
		
		if (loopAudioSource.isPlaying)
		{
			loopAudioSource.Pause();
		}
		
		fxAudioSource.volume = 0;
		
		if (fxAudioSource.isPlaying)
		{
			fxAudioSource.Pause();
		}
	}
	
	/// <summary>
	/// Stops without fading and drops the loop clip. Any exception, such as a null effect source,
	/// is swallowed after the loop part has run.
	/// </summary>
	public void StopAllSounds()
	{
		Debug.Log("STOP ALL SOUNDS");
		
		try
		{
			if (loopAudioSource)
			{
				loopAudioSource.volume = 0;
				
				if (loopAudioSource.isPlaying)
				{
					loopAudioSource.Stop();
					loopAudioSource.clip = null;
				}
			}
		
			fxAudioSource.volume = 0;
		
			if (fxAudioSource.isPlaying)
			{
				fxAudioSource.Stop();
			}
		}
		
		catch
		{
			//nothing
		}
	}
	
	/// <summary>
	/// Silences each known source and drops its clip if it is playing. It then stops every
	/// AudioSource returned by FindObjectsOfType, including sources this class does not own. Only
	/// the effect fade flag is cleared.
	/// </summary>
	public void DestroyAllSounds()
	{
		Debug.Log("DESTROY ALL SOUNDS");

		if(loopAudioSource)
		{
			loopAudioSource.volume = 0;
			
			if (loopAudioSource.isPlaying)
			{
				loopAudioSource.clip = null;
			}
		}
		
		if(fxAudioSource)
		{
			fxAudioSource.volume = 0;
		
			if (fxAudioSource.isPlaying)
			{
				fxAudioSource.clip = null;
			}
		}

		if(engineAudioSource)
		{
			engineAudioSource.volume = 0;
			
			if (engineAudioSource.isPlaying)
			{
				engineAudioSource.clip = null;
			}
		}
		
		if(minigunAudioSource)
		{
			minigunAudioSource.volume = 0;
			
			if (minigunAudioSource.isPlaying)
			{
				minigunAudioSource.clip = null;
			}
		}
		
		AudioSource[] audioSources;
		
		audioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		
		foreach(AudioSource singleSound in audioSources)
		{
			singleSound.Stop();
		}
		
		fadeOutFx = false;
	}
	
	/// <summary>
	/// Acts only after MuteAllSounds. The loop volume stays at 0 until the next Update copies
	/// musicVolume back, since allSoundsMuted is now false.
	/// </summary>
	public void ResumeAllSounds()
	{
		Debug.Log ("RESUME ALL SOUNDS");
		
		if (allSoundsMuted)
		{
			allSoundsMuted = false;

			loopAudioSource.Play();
			
			fxAudioSource.volume = fxVolume;
			
			fxAudioSource.Play();

		}
		
	}
	
	/// <summary>
	/// Lowers the volume by deltaTime/fadeTime each frame. At 60 fps with fadeTime 0.5, the step is
	/// about 0.033, so full volume reaches 0.1 in about 28 frames. When deltaTime is 0, for example
	/// with timeScale at 0, a fixed step of 0.02/fadeTime keeps the fade moving. At 0.1 or below
	/// the source is stopped, its clip is cleared and its flag reset.
	/// </summary>
	private void FadeOutSound(AudioSource targetAudioSource , float fadeTime)
	{
		if(targetAudioSource!=null)
		{
			if (targetAudioSource.volume > 0.1)
			{
				if (Time.deltaTime == 0)
				{
					targetAudioSource.volume -= 0.02f / fadeTime;				
				}
				else
				{
					targetAudioSource.volume -= (Time.deltaTime / fadeTime);				
				}
			}
			else
			{
				canStartSound = true;
				targetAudioSource.volume = 0;
				
				fadeOutComplete = true;
				
				targetAudioSource.Stop();
				
				targetAudioSource.clip = null;
				
				if (targetAudioSource == loopAudioSource)
				{
					fadeOutLoop = false;
				}
				else
				if (targetAudioSource == fxAudioSource)
				{
					fadeOutFx = false;
				}
				else
				{
					fadeOutEngine = false;
				}
			}
		}
	}

	/// <summary>
	/// Raises the volume by deltaTime/fadeTime until it reaches maxVolume times the channel volume.
	/// The check runs before the add, so the last step can overshoot. With deltaTime 0 it makes no
	/// progress.
	/// </summary>
	private void FadeInSound(AudioSource targetAudioSource , float fadeTime)
	{
		float channelVolume;

		if(targetAudioSource == loopAudioSource)
		{
			channelVolume = musicVolume;
		}
		else
		{
			channelVolume = fxVolume;
		}
		
		if (!allSoundsMuted)
		{
			if (targetAudioSource.volume  <  maxVolume*channelVolume)
			{
				targetAudioSource.volume += Time.deltaTime / fadeTime;				
			}
			else
			{
				fadeIn = false;
			}
		}
		else
		{
			fadeIn = false;
		}
	}
	
	/// <summary>
	/// Stops effects immediately, with no fade and no flag changes.
	/// </summary>
	public void stopFxSounds()
	{
		Debug.Log ("STOP FX SOUNDS");
		
		if(fxAudioSource != null)
		{
			fxAudioSource.Stop();
		}
	}

	/// <summary>
	/// Only sets the flag; Update performs the fade and FadeOutSound clears the flag when it
	/// finishes.
	/// </summary>
	public void FadeOutEngine()
	{
		fadeOutEngine = true;
	}

	public void FadeOutLoop()
	{
		fadeOutLoop = true;
	}
}
