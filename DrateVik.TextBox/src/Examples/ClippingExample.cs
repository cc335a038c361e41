/*
 * Every frame, a reused StringBuilder is rebuilt with the average frame rate and the elapsed time,
 * then passed to frameRateBox and rendered. Meanwhile this object's own transform drifts between
 * random poses. Each transition starts with a negative progress value that acts as a random pause,
 * then climbs at a random speed while position and rotation are slerped from the previous target
 * to a new one. Once progress exceeds 1, the next transition begins from where this one ended.
 */
using UnityEngine;
using System.Text;
using DrateVik.Utilities;

namespace DrateVik.TextBox.Examples
{
	public class ClippingExample : MonoBehaviour
	{
		public TextBox frameRateBox;

		FrameRateCounter frameRateCounter;

		StringBuilder frameRateBuilder;

		Vector3 fromPosition, toPosition;

		Quaternion fromRotation, toRotation;

		public float transitionProgress, transitionSpeed;

		void OnEnable ()
		{
			// The frame-rate cap is left alone on the two web player platforms.
			if (Application.platform != RuntimePlatform.OSXWebPlayer &&
				Application.platform != RuntimePlatform.WindowsWebPlayer
			) {
				// For this example we need to know the actual maximum frame rate.
				Application.targetFrameRate = 1000;
			}

			// The counter and builder are created only once, so disabling and re-enabling the
			// component reuses them.
			if (frameRateCounter == null) {
				frameRateCounter = gameObject.AddComponent<FrameRateCounter>();
			}

			if (frameRateBuilder == null) {
				frameRateBuilder = new StringBuilder();
			}

			toPosition = transform.localPosition;
			toRotation = transform.localRotation;
			InitializeNewTransition();
		}
		
		void Update ()
		{
			// Setting Length to zero empties the builder while keeping its existing buffer for the
			// appends below.
			frameRateBuilder.Length = 0;
			frameRateBuilder.Append("Your average frame rate is <!>");
			frameRateBuilder.AppendFloat(frameRateCounter.averageFPS, 2);
			frameRateBuilder.Append("</>. This scene has been running for <!>");
			frameRateBuilder.AppendFloat(Time.time, 2);
			frameRateBuilder.Append("</> seconds.");
			frameRateBuilder.Append("\nEven though this text is dynamic, no memory is being allocated, so the garbage collector does not need to run.");
			frameRateBox.SetText(frameRateBuilder);
			frameRateBox.RenderText();

			transitionProgress += Time.deltaTime * transitionSpeed;
			// Negative progress holds the object still; for example, a start of -3 at speed 0.75
			// waits 4 seconds before any movement.
			if (transitionProgress > 0f) {
				transform.localPosition = Vector3.Slerp(fromPosition, toPosition, transitionProgress);
				transform.localRotation = Quaternion.Slerp(fromRotation, toRotation, transitionProgress);

				// Unity's Slerp clamps progress to 1, so the overshooting frame still lands
				// exactly on the target before the next transition starts.
				if (transitionProgress > 1f) {
					InitializeNewTransition();
				}
			}
		}

		void InitializeNewTransition ()
		{
			// The new start is the old target, so consecutive transitions join without a jump; on
			// the first call, that target is the transform's initial pose.
			fromPosition = toPosition;
			fromRotation = toRotation;
			toPosition.x = Random.Range(-2f, 2f);
			toPosition.y = Random.Range(-2f, 2f);
			toPosition.z = Random.Range(0f, 4f);
			toRotation = Quaternion.Euler(
				Random.Range(-25f, 25f), Random.Range(-25f, 25f), Random.Range(-25f, 25f)
			);
			transitionProgress = Random.Range(-5f, -2f);
			transitionSpeed = Random.Range(0.5f, 1f);
		}
	}
}
