// Stand-in for the Unity engine (not rebuilt here): audio sources and clips. No sound is made;
// a source counts as playing for its clip's length of game time.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1;
		public bool mute;
		bool started;
		float startTime;

		/// <summary>With no clip, nothing plays.</summary>
		public void Play() { started = clip != null; startTime = Time.time; }
		public void Stop() { started = false; }
		public bool isPlaying { get { return started && clip != null && Time.time - startTime < clip.length; } }
	}
}
