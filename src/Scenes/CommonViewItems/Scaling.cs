/*
 * Animates a RectTransform's localScale to a target over a given time in seconds. ScaleTo only
 * records the target, the current scale as origin and the handler. Update then advances by
 * Time.deltaTime with linear interpolation and calls the handler once on completion. A new ScaleTo
 * during a run restarts from the current scale and replaces the pending handler.
 */
using UnityEngine;

namespace Branovia.FindCommon.Scenes.CommonViewItems
{
    public class Scaling : MonoBehaviour
    {
        public delegate void CompleteHandler();

        private RectTransform _rectTransform;
        private bool _inProgress;

        private Vector3 _origin;
        private Vector3 _destination;
        private float _duration;
        private float _passedTime;
        private CompleteHandler _completeHandler;

        private void Start()
        {
            _rectTransform = gameObject.GetComponent<RectTransform>();
        }

        private void Update()
        {
            if (_inProgress)
            {
                // The handler fires on the frame after the last step, and a duration of zero or
                // less scales at once.
                if (_passedTime >= _duration)
                {
                    _inProgress = false;
                    _rectTransform.localScale = _destination;

                    if (_completeHandler != null)
                    {
                        _completeHandler();
                    }
                }
                else if (_duration > 0)
                {
                    _passedTime += Time.deltaTime;
                    // Vector3.Lerp clamps the ratio to 1, so a last step past the duration cannot
                    // overshoot the target.
                    _rectTransform.localScale = Vector3.Lerp(_origin, _destination, _passedTime / _duration);
                }
            }
        }

        public void ScaleTo(Vector3 destination, float duration, CompleteHandler completeHandler = null)
        {
            _inProgress = true;

            // The origin is read at call time, so any scale set just before this call becomes the
            // start value.
            _origin = gameObject.GetComponent<RectTransform>().localScale;
            _destination = destination;
            _duration = duration;
            _passedTime = 0;
            _completeHandler = completeHandler;
        }

        public void ScaleTo(float x, float y, float duration, CompleteHandler completeHandler = null)
        {
            // Keeps the current z scale and changes only x and y.
            ScaleTo(new Vector3(x, y, GetComponent<RectTransform>().localScale.z), duration, completeHandler);
        }
    }
}
