// Stand-in for the Video Glitches asset's VideoGlitchOldTape image effect.
using UnityEngine;

namespace VideoGlitches
{
	public class VideoGlitchOldTape : MonoBehaviour
	{
	}
}
