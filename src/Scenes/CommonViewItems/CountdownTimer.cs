/*
 * Shows a countdown in a UI Text and raises CountDownEvent once it runs out. Setup gives a UTC
 * start time and a duration in ticks. Each frame Update computes the time left and redraws the
 * text only when it has moved by more than one second since the last redraw. When nothing is left,
 * Update fires the event and stops.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Branovia.FindCommon.Scenes.CommonViewItems
{
	[RequireComponent(typeof(Text))]
	public class CountdownTimer : MonoBehaviour
	{
		private const string TimeFormatHours = "{0:00}:{1:00}:{2:00}";

		private const string TimeFormatMinutes = "{0:00}:{1:00}";

		public delegate void CountdownEndHandler();

		private Text _text;

		private long _baseTimeTicks;
		private long _durationTicks;
		private long _skipTimeDeltaTicks;
		private bool _inProgress;
		/// <summary>
		/// Starts far from any real remaining time, so the first frame in progress always redraws.
		/// </summary>
		private long _prevSkipTimeTicksUpdate = long.MinValue;

		public event CountdownEndHandler CountDownEvent;

		private void Start()
		{
			_text = GetComponent<Text>();
		}

		public void Setup(long baseTimeTicks, long durationTicks)
		{
			_baseTimeTicks = baseTimeTicks;
			_durationTicks = durationTicks;
			_inProgress = true;
		}

		private void Update()
		{
			if (_inProgress)
			{
				// Remaining equals duration minus elapsed, e.g. a 10-minute duration started 4
				// minutes ago leaves 6 minutes, shown as "06:00".
				_skipTimeDeltaTicks = _durationTicks - (DateTime.UtcNow.Ticks - _baseTimeTicks);

				if (_skipTimeDeltaTicks > 0)
				{
					if (Math.Abs(_skipTimeDeltaTicks - _prevSkipTimeTicksUpdate) > TimeSpan.TicksPerSecond)
					{
						// Above one hour the hours field is added, e.g. 3725 s shows "01:02:05";
						// at one hour or less only minutes and seconds appear.
						if (_skipTimeDeltaTicks > TimeSpan.TicksPerHour)
						{
							_text.text = string.Format(TimeFormatHours, _skipTimeDeltaTicks / TimeSpan.TicksPerHour, (_skipTimeDeltaTicks % TimeSpan.TicksPerHour) / TimeSpan.TicksPerMinute, (_skipTimeDeltaTicks % TimeSpan.TicksPerMinute) / TimeSpan.TicksPerSecond);
						}
						else
						{
							_text.text = string.Format(TimeFormatMinutes, _skipTimeDeltaTicks / TimeSpan.TicksPerMinute, (_skipTimeDeltaTicks % TimeSpan.TicksPerMinute) / TimeSpan.TicksPerSecond);
						}

						_prevSkipTimeTicksUpdate = _skipTimeDeltaTicks;
					}
				}
				else
				{
					// Invoked without a null check, so CountDownEvent needs a subscriber before
					// the time runs out.
					CountDownEvent();
					_inProgress = false;
				}
			}
		}
	}
}
