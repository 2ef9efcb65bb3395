/*
 * Base class for the xUnit scenario tests. Every test gets a new instance, which sends Console.Out
 * into a buffer, resets the engine host onto a fresh temporary prefs folder, clears the game's
 * static caches and registers the example scenes. Dispose undoes all of that. The helpers drive
 * play: Start saves a question index and loads a scene, Find and Get look up active objects across
 * all roots, and Tap and Fill act as the player and then advance game time so animations and
 * dialogs settle. Parallel runs are turned off because the host, the console and the caches are
 * process-wide.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Branovia.FindCommon.Helpers;
using Branovia.FindCommon.Helpers.Data;
using Branovia.FindCommon.Model.Immutable;
using Branovia.FindCommon.Scenes.GameScene;
using FindCommon.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FindCommon.Tests
{
	/// <summary>Each test starts the engine over with its own prefs folder and plays through example/'s scenes.</summary>
	public abstract class GameTest : IDisposable
	{
		/// <summary>
		/// Kept so Dispose can put the real console back after the test has captured output.
		/// </summary>
		private readonly TextWriter _console = Console.Out;
		private readonly StringWriter _output = new StringWriter();
		/// <summary>
		/// Unique per instance, because "N" gives a hyphen-free GUID, so no test sees another's
		/// saved prefs or save file.
		/// </summary>
		protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "findcommon-tests", Guid.NewGuid().ToString("N"));

		protected GameTest()
		{
			// Redirected before the reset and scene registration, so anything printed from then on
			// lands in Output.
			Console.SetOut(_output);
			Restart();
			Scenes.Register();
		}

		public void Dispose()
		{
			// Resetting onto the same path first stops the host from touching the folder while it
			// is being deleted.
			EngineHost.Reset(DataPath);
			Console.SetOut(_console);
			if (Directory.Exists(DataPath))
			{
				Directory.Delete(DataPath, true);
			}
		}

		/// <summary>What a restart of the program clears: the engine and the game's static caches.</summary>
		protected void Restart()
		{
			// Only the folder survives a Restart, so progress saved in prefs there must be read
			// back fresh by code whose caches were emptied below.
			EngineHost.Reset(DataPath);
			foreach (Type type in new[] { typeof(PrefHashedValContainer), typeof(TextHelper), typeof(QuestionsContainer) })
			{
				// Const fields are skipped because they cannot be set. Readonly fields cannot be
				// reassigned, so those holding a dictionary are emptied in place and any other
				// readonly field is left as it is. Writable fields are set to null.
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic).Where(f => !f.IsLiteral))
				{
					if (field.IsInitOnly)
					{
						(field.GetValue(null) as IDictionary)?.Clear();
					}
					else
					{
						field.SetValue(null, null);
					}
				}
			}
		}

		/// <summary>What the stand-ins printed: sounds, music, links, ads, shares.</summary>
		protected string Output
		{
			// Accumulates across Restart calls, because the buffer is never cleared within a test.
			get { return _output.ToString(); }
		}

		protected static string Screen
		{
			get { return Example.Screen.Render(); }
		}

		protected static string Text(string key)
		{
			return TextHelper.GetText(key);
		}

		protected static void Start(string scene, int questionIndex = 0)
		{
			// Written before loading so the scene reads this index when it starts. The 0.2 seconds
			// of game time let the load and the scene's start-up run.
			PrefHashedValContainer.GetInt("last_question").Value = questionIndex;
			EngineHost.LoadScene(scene);
			EngineHost.RunFor(0.2f);
		}

		protected static GameObject Find(string name)
		{
			// Instantiated prefabs carry a "(Clone)" suffix, which is stripped so a prefab's own
			// name matches. Gives the first active match, or null.
			return EngineHost.Roots().SelectMany(r => r.GetComponentsInChildren<UnityEngine.Transform>())
				.Select(t => t.gameObject).FirstOrDefault(o => o.activeInHierarchy && o.name.Replace("(Clone)", string.Empty) == name);
		}

		protected static void Tap(string name, float seconds = 0.5f)
		{
			GameObject target = Find(name);
			// On failure the message includes the rendered screen, to show what was there instead.
			Assert.True(target != null, name + " is not on the screen:\n" + Screen);
			Tap(target, seconds);
		}

		protected static void Tap(GameObject target, float seconds = 0.5f)
		{
			EngineHost.Tap(target);
			EngineHost.RunFor(seconds);
		}

		protected static T Get<T>() where T : Component
		{
			// Null when no active instance exists, which the tests use to check that a dialog has
			// closed.
			return EngineHost.Roots().SelectMany(r => r.GetComponentsInChildren<T>()).FirstOrDefault(c => c.gameObject.activeInHierarchy);
		}

		protected static List<AnswerLetter> Slots()
		{
			// Keeps only instantiated slots, so a template that is not a clone is excluded.
			// Inactive clones such as a hidden space slot stay in the list, so callers filter on
			// activeSelf where needed.
			return Get<GameSceneController>().GetComponentsInChildren<AnswerLetter>()
				.Where(s => s.gameObject.name.EndsWith("(Clone)")).ToList();
		}

		protected static List<RandomLetter> Letters()
		{
			return Get<GameSceneController>().GetComponentsInChildren<RandomLetter>()
				.Where(l => l.gameObject.activeInHierarchy).ToList();
		}

		protected static Question CurrentQuestion()
		{
			// Throws when the saved index equals the question count, the state reached after the
			// last question.
			return QuestionsContainer.GetQuestions()[PrefHashedValContainer.GetInt("last_question").Value];
		}

		protected static string Answer(Question question)
		{
			// Removes "|" from the answer text, so it compares directly with SlotLetters, which
			// joins every slot's required letter, including the hidden space slot's ' '.
			return Text(question.Words).Replace("|", string.Empty);
		}

		protected static string SlotLetters()
		{
			return new string(Slots().Select(s => s.ReqLetter).ToArray());
		}

		protected static bool Free(RandomLetter letter)
		{
			// A letter counts as free while one of its active Text children still shows its own
			// letter; a letter placed in a slot fails this test.
			return letter.GetComponentsInChildren<Text>().Any(t => t.gameObject.activeInHierarchy && t.text == letter.Letter.ToString());
		}

		/// <summary>Taps letters into the empty slots in order: right ones, then the last slots wrong.</summary>
		protected static void Fill(int wrong = 0)
		{
			// Slots already holding a letter are skipped, including a space slot pre-set to ' '.
			// With 6 empty slots and wrong = 2, slots 0 to 3 get their required letter and slots 4
			// and 5 each get a free letter that differs from the required one. Letters are looked
			// up again on every step because each tap changes which ones are free, and First
			// throws if none fits.
			List<AnswerLetter> empty = Slots().Where(s => s.gameObject.activeSelf && s.Letter == '\0').ToList();
			for (int i = 0; i < empty.Count; i++)
			{
				char required = empty[i].ReqLetter;
				bool right = i < empty.Count - wrong;
				RandomLetter letter = Letters().First(l => Free(l) && (l.Letter == required) == right);
				Tap(letter.gameObject, 0.2f);
			}

			// Gives the check after the last letter time to open the result dialog.
			EngineHost.RunFor(0.5f);
		}

		protected static int Money
		{
			get { return MoneyHelper.GetMoney(); }
		}
	}
}
