/*
 * Treats the box's default text as a fixed prefix. Each frame it truncates the builder back to
 * that prefix, appends the elapsed milliseconds with two decimals using grouped formatting, and
 * re-renders.
 */
using UnityEngine;
using System.Text;
using DrateVik.Utilities;

namespace DrateVik.TextBox.Examples
{
	public sealed class TimerExample : MonoBehaviour
	{
		public TextBox timerBox;
		
		StringBuilder timeText;

		int textPrefixLength;
		
		void Start ()
		{
			timeText = new StringBuilder(timerBox.DefaultText);
			textPrefixLength = timeText.Length;
		}
		
		void Update ()
		{
			timeText.Length = textPrefixLength;
			timeText.AppendFloatGrouped(Time.time * 1000f, 2);
			timerBox.SetText(timeText);
			timerBox.RenderText();
		}
	}
}
