using UnityEngine;

namespace DrateVik.Utilities
{
	/// <summary>
	/// Averages the frame rate over the last 60 frames, by unscaled time.
	/// </summary>
	public class FrameRateCounter : MonoBehaviour
	{
		/// <summary>
		/// Frames per second; zero before the first frame.
		/// </summary>
		public float averageFPS;

		float[] frameTimes = new float[60];

		int next, count;

		float sum;

		void Update ()
		{
			float dt = Time.unscaledDeltaTime;
			sum += dt - frameTimes[next];
			frameTimes[next] = dt;
			next = (next + 1) % frameTimes.Length;
			if (count < frameTimes.Length) {
				count++;
			}
			averageFPS = sum > 0f ? count / sum : 0f;
		}
	}
}
