using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Branovia.FindCommon.Scenes.CommonViewItems;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace FindCommon.Example
{
	/// <summary>
	/// Does what the Unity player would: starts at "MainMenu", runs frames, and turns typed
	/// commands into taps. Commands: show, tap N, back, wait SECONDS, quit.
	/// </summary>
	public static class Program
	{
		public static void Main()
		{
			Console.OutputEncoding = Encoding.UTF8;
			EngineHost.Reset();
			Scenes.Register();
			EngineHost.LoadScene("MainMenu");
			EngineHost.RunFor(0.5f);
			Console.Write(Screen.Render());

			string line;
			while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
			{
				string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
				string command = words.Length > 0 ? words[0] : string.Empty;
				int number;
				float seconds;
				if (command == "quit")
				{
					break;
				}

				if (command == "tap" && words.Length > 1 && int.TryParse(words[1], out number)
					&& number >= 1 && number <= Screen.Tappables().Count)
				{
					EngineHost.Tap(Screen.Tappables()[number - 1]);
					EngineHost.RunFor(1.5f);
				}
				else if (command == "back")
				{
					EngineHost.PressBack();
					EngineHost.RunFor(1.5f);
				}
				else if (command == "wait" && words.Length > 1
					&& float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
				{
					EngineHost.RunFor(seconds);
				}
				else if (command != "show")
				{
					Console.WriteLine("commands: show, tap N, back, wait SECONDS, quit");
					continue;
				}

				if (!EngineHost.QuitRequested)
				{
					Console.Write(Screen.Render());
				}
			}
		}
	}

	/// <summary>The screen as text: each active object that shows text or can be tapped, in hierarchy order.</summary>
	public static class Screen
	{
		public static List<GameObject> Tappables()
		{
			List<GameObject> found = new List<GameObject>();
			Walk((gameObject, depth) => found.Add(gameObject), null);
			return found;
		}

		public static string Render()
		{
			StringBuilder screen = new StringBuilder("== " + EngineHost.ActiveScene + " ==\n");
			int number = 0;
			Walk((gameObject, depth) =>
			{
				Button button = gameObject.GetComponent<Button>();
				screen.Append(' ', depth * 2).Append('[').Append(++number).Append("] ").Append(Name(gameObject)).Append(": ")
					.Append(string.Join(" ", gameObject.GetComponentsInChildren<Text>().Where(t => t.gameObject.activeInHierarchy && t.text.Length > 0).Select(t => Shown(t.text))))
					.Append(button != null && !button.interactable ? " (off)" : string.Empty).Append('\n');
			}, (gameObject, depth, text) => screen.Append(' ', depth * 2).Append(Name(gameObject)).Append(": ").Append(text).Append('\n'));
			return screen.ToString();
		}

		private static void Walk(Action<GameObject, int> tappable, Action<GameObject, int, string> shown)
		{
			foreach (GameObject root in EngineHost.Roots())
			{
				Walk(root, 0, tappable, shown);
			}
		}

		private static void Walk(GameObject gameObject, int depth, Action<GameObject, int> tappable, Action<GameObject, int, string> shown)
		{
			if (!gameObject.activeInHierarchy)
			{
				return;
			}

			if (gameObject.GetComponent<Button>() != null || gameObject.GetComponent<IPointerClickHandler>() != null)
			{
				tappable(gameObject, depth);
				return;
			}

			Text text = gameObject.GetComponent<Text>();
			LocalizedImage image = gameObject.GetComponent<LocalizedImage>();
			if (shown != null && text != null && text.text.Length > 0)
			{
				shown(gameObject, depth, Shown(text.text));
			}
			else if (shown != null && image != null && gameObject.GetComponent<Image>().sprite != null)
			{
				shown(gameObject, depth, "<" + gameObject.GetComponent<Image>().sprite.name + ">");
			}

			for (int i = 0; i < gameObject.transform.childCount; i++)
			{
				Walk(gameObject.transform.GetChild(i).gameObject, depth + 1, tappable, shown);
			}
		}

		private static string Name(GameObject gameObject)
		{
			return gameObject.name.Replace("(Clone)", string.Empty);
		}

		private static string Shown(string text)
		{
			return text.Replace('\0', '_');
		}
	}
}
