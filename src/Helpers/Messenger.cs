using System;
using System.Collections.Generic;

namespace Branovia.FindCommon.Helpers
{
	public static class Messenger
	{
		private static readonly Dictionary<string, Action> Handlers = new Dictionary<string, Action>();

		public static void AddListener(string eventType, Action handler)
		{
			Action handlers;
			Handlers.TryGetValue(eventType, out handlers);
			Handlers[eventType] = handlers + handler;
		}

		public static void RemoveListener(string eventType, Action handler)
		{
			Action handlers;
			if (!Handlers.TryGetValue(eventType, out handlers))
			{
				return;
			}

			handlers -= handler;
			if (handlers == null)
			{
				Handlers.Remove(eventType);
			}
			else
			{
				Handlers[eventType] = handlers;
			}
		}

		public static void Broadcast(string eventType)
		{
			Action handlers;
			if (Handlers.TryGetValue(eventType, out handlers) && handlers != null)
			{
				handlers();
			}
		}
	}
}
