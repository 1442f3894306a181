// Stand-ins for the camera image effects (Kino glitches, Standard Assets image effects, CRTEffect); they draw nothing.
using UnityEngine;

namespace Kino
{
	public class AnalogGlitch : MonoBehaviour { }
	public class DigitalGlitch : MonoBehaviour { }
}

namespace UnityStandardAssets.ImageEffects
{
	public class NoiseAndScratches : MonoBehaviour { }
	public class ContrastEnhance : MonoBehaviour { }
}

public class CRTEffect : MonoBehaviour
{
	public float NoiseX;
	public float RGBNoise;
}
