// Stand-in for UnityEngine.AudioSource, AudioClip and AudioListener: hold what is set, play nothing
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioListener : Behaviour
	{
	}

	public class AudioSource : Behaviour
	{
		bool playing;
		bool paused;

		public AudioClip clip { get; set; }
		public float pitch { get; set; } = 1f;
		public float volume { get; set; } = 1f;
		public bool mute { get; set; }
		public bool loop { get; set; }

		public bool isPlaying { get { return playing; } }

		/// <summary>
		/// No sound plays, and isPlaying stays true until Stop or Pause.
		/// </summary>
		public void Play()
		{
			playing = clip != null;
			paused = false;
		}

		public void Stop()
		{
			playing = false;
			paused = false;
		}

		public void Pause()
		{
			paused = playing;
			playing = false;
		}

		public void UnPause()
		{
			playing = paused;
			paused = false;
		}
	}
}
