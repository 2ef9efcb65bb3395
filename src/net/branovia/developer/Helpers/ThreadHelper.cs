/*
 * Hands work to Unity's main thread. Enqueue adds actions to a locked queue, and Update drains the
 * whole queue each frame. Each action is wrapped so it starts as a coroutine on this component and
 * runs up to its first yield in the frame it is dequeued.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace net.branovia.developer.Helpers
{
	public class ThreadHelper : MonoBehaviour
	{
		private volatile Queue<Action> _executionQueue = new Queue<Action>();

		public void Update()
		{
			// The count check without the lock skips locking on empty frames; the loop checks the
			// count again under the lock.
			if (_executionQueue.Count > 0)
			{
				lock (_executionQueue)
				{
					while (_executionQueue.Count > 0)
					{
						_executionQueue.Dequeue()();
					}
				}
			}
		}

		public void Enqueue(IEnumerator action)
		{
			lock (_executionQueue)
			{
				_executionQueue.Enqueue(() => { StartCoroutine(action); });
			}
		}

		public void Enqueue(Action action)
		{
			Enqueue(ActionWrapper(action));
		}

		private IEnumerator ActionWrapper(Action action)
		{
			action();
			yield return null;
		}
	}
}
