/*
 * Audio of the engine stand-in: sources keep their settings and a playing flag; no sound is made.
 */
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		float _volume = 1f;

		public AudioClip clip;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;

		public bool isPlaying { get; private set; }

		public float volume
		{
			get { return _volume; }
			set { _volume = value < 0f ? 0f : (value > 1f ? 1f : value); }
		}

		// Play plays only with a clip.
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }

		// A one-shot overlays the source and does not change its clip or isPlaying; any clip, null too.
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
	}
}
