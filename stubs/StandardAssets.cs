// Stand-in for Unity's Standard Assets that the scripts name: the image effects and the tilt input.
// Nothing is rendered and no device is read, so they hold their values only.
namespace UnityStandardAssets.ImageEffects
{
	public class Grayscale : UnityEngine.MonoBehaviour { }

	public class NoiseAndGrain : UnityEngine.MonoBehaviour { }
}

namespace UnityStandardAssets.CrossPlatformInput
{
	public class TiltInput : UnityEngine.MonoBehaviour
	{
		/// <summary>The tilt angle, in degrees, that counts as neutral.</summary>
		public float centreAngleOffset;
	}
}
