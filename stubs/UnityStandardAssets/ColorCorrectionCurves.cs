// Stand-in for Unity Standard Assets' ColorCorrectionCurves image effect.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class ColorCorrectionCurves : MonoBehaviour
	{
	}
}
