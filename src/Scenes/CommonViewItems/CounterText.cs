/*
 * Animates a number in a sibling UI Text toward a target over about two seconds, with an optional
 * prefix. SetRealValue sets the target and a per-second speed. Update steps the displayed value
 * each frame, by at least one unit, and clamps it so it never passes the target. Each redraw
 * reports a changed displayed value to ChangeHandler. Once the display reaches the target,
 * CompleteHandler is called once for each SetRealValue.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Branovia.FindCommon.Scenes.CommonViewItems
{
	public class CounterText: MonoBehaviour
	{
		private const float Time = 2f;

		public delegate void CompleteHandlerDelegate();

		public delegate void ChangeHandlerDelegate(int value);

		private string _prefix;
		private int _realValue;
		private int _displayedValue;
		private int _prevDisplayedValue;
		private int _changeSpeed;
		private bool _completeHandled = true;
		private CompleteHandlerDelegate _completeHandler;
		private ChangeHandlerDelegate _changeHandler;

		public string Prefix
		{
			set { _prefix = value; }
		}

		public CompleteHandlerDelegate CompleteHandler
		{
			get { return _completeHandler; }
			set { _completeHandler = value; }
		}

		public ChangeHandlerDelegate ChangeHandler
		{
			get { return _changeHandler; }
			set { _changeHandler = value; }
		}

		void Start()
		{
		}

		void Update()
		{
			if (_displayedValue != _realValue)
			{
				if (_changeSpeed > 0)
				{
					// Step is speed times frame time but at least 1, e.g. speed 50 at 0.016 s
					// gives 0.8, raised to 1; the negative branch mirrors this with at least -1.
					_displayedValue = Mathf.Min(_displayedValue + (int)Mathf.Max(_changeSpeed * UnityEngine.Time.deltaTime, 1f), _realValue);
				}
				else
				{
					_displayedValue = Mathf.Max(_displayedValue + (int)Mathf.Min(_changeSpeed * UnityEngine.Time.deltaTime, -1f), _realValue);
				}

				updateText();
			}
		}

		public void SetRealValue(int realValue, bool animated)
		{
			_completeHandled = false;
			if (animated)
			{
				_realValue = realValue;

				// Spreads the gap over Time seconds and rounds away from zero, e.g. going from 0
				// to 7 gives 3.5, so 4 per second.
				float changeSpeedFloat = (realValue - _displayedValue) / Time;
				_changeSpeed = changeSpeedFloat > 0f ? Mathf.CeilToInt(changeSpeedFloat) : Mathf.FloorToInt(changeSpeedFloat);
				// Zero speed means there is no gap, so the value is applied at once and completion
				// fires immediately.
				if (_changeSpeed == 0)
				{
					ApplyRealValue(realValue);
				}
			}
			else
			{
				ApplyRealValue(realValue);
			}
		}

		public int GetRealValue()
		{
			return _realValue;
		}

		private void ApplyRealValue(int realValue)
		{
			_changeSpeed = 0;
			_realValue = realValue;
			_displayedValue = realValue;
			updateText();
		}

		private void updateText()
		{
			// Looks up the Text on every redraw, so a Text must be on the same GameObject.
			GetComponent<Text>().text = _prefix + _displayedValue;

			// ChangeHandler fires only when the shown number actually differs from the last
			// reported one.
			if (_prevDisplayedValue != _displayedValue)
			{
				if (_changeHandler != null)
				{
					_changeHandler(_displayedValue);
				}
				_prevDisplayedValue = _displayedValue;
			}

			if (_realValue == _displayedValue && !_completeHandled)
			{
				_completeHandled = true;
				if (_completeHandler != null)
				{
					_completeHandler();
				}
			}
		}
	}
}
