using System;
using System.Collections.Generic;

namespace Branovia.FindCommon.Helpers
{
	public static class Messenger
	{
		private static readonly Dictionary<string, Action> _handlers = new Dictionary<string, Action>();

		public static void AddListener(string eventType, Action handler)
		{
			Action handlers;
			_handlers.TryGetValue(eventType, out handlers);
			_handlers[eventType] = handlers + handler;
		}

		public static void RemoveListener(string eventType, Action handler)
		{
			Action handlers;
			if (!_handlers.TryGetValue(eventType, out handlers))
			{
				return;
			}

			handlers -= handler;
			if (handlers == null)
			{
				_handlers.Remove(eventType);
			}
			else
			{
				_handlers[eventType] = handlers;
			}
		}

		public static void Broadcast(string eventType)
		{
			Action handlers;
			if (_handlers.TryGetValue(eventType, out handlers) && handlers != null)
			{
				handlers();
			}
		}
	}
}
