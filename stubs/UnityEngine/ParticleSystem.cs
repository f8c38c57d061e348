// Stand-in for UnityEngine.ParticleSystem: holds its emission rate and whether it plays
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool playing;

		public float emissionRate { get; set; } = 10f;

		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}
	}
}
