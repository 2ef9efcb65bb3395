/*
 * Animates a RectTransform's world position to a destination over a given time in seconds. MoveTo
 * only stores the target and resets the clock. Update then advances by Time.deltaTime,
 * interpolates linearly from the saved origin, and calls the handler once at the end. Calling
 * MoveTo again mid-move restarts from the current position and replaces the handler, so the
 * earlier handler never runs.
 */
using UnityEngine;

namespace Branovia.FindCommon.Scenes.CommonViewItems
{
    public class Moving : MonoBehaviour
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
                // The handler runs on the frame after the last step, not on the one that reaches
                // the end; a duration of zero or less places the object at once.
                if (_passedTime >= _duration)
                {
                    _inProgress = false;
                    _rectTransform.position = _destination;

                    if (_completeHandler != null)
                    {
                        _completeHandler();
                    }
                }
                else if (_duration > 0)
                {
                    _passedTime += Time.deltaTime;
                    // The ratio can pass 1 on the last step, but Vector3.Lerp clamps it, e.g.
                    // duration 1 and passed time 1.03 gives exactly the destination.
                    _rectTransform.position = Vector3.Lerp(_origin, _destination, _passedTime/_duration);
                }
            }
        }

        public void MoveTo(Vector3 destination, float duration, CompleteHandler completeHandler = null)
        {
            _inProgress = true;

            _origin = gameObject.GetComponent<RectTransform>().position;
            _destination = destination;
            _duration = duration;
            _passedTime = 0;
            _completeHandler = completeHandler;
        }

        public void MoveTo(float x, float y, float duration, CompleteHandler completeHandler = null)
        {
            // Keeps the current z, so only x and y move.
            MoveTo(new Vector3(x, y, GetComponent<RectTransform>().position.z), duration, completeHandler);
        }
    }
}
