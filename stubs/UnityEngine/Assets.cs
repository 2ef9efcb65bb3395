// Stand-in for UnityEngine's assets and built-in components: Resources (reading src/Resources as
// copied beside the build), TextAsset, Texture2D, Sprite, SpriteRenderer, Canvas, AudioSource,
// AudioClip, and PlayerPrefs kept in a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		private static string Root
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		/// <summary>A path names a file without its last extension.</summary>
		public static Object Load(string path)
		{
			string folder = Path.Combine(Root, Path.GetDirectoryName(path) ?? string.Empty);
			string name = Path.GetFileName(path);
			string file = Directory.Exists(folder)
				? Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal)
					.FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name)
				: null;
			return file == null ? null : Read(file);
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
		}

		public static Object[] LoadAll(string path)
		{
			string folder = Path.Combine(Root, path);
			return Directory.Exists(folder)
				? Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal).Select(Read).ToArray()
				: new Object[0];
		}

		/// <summary>
		/// Every file but a .wav becomes a TextAsset of its raw bytes, images included, unlike
		/// Unity, where an image under Resources loads as a Texture2D.
		/// </summary>
		private static Object Read(string file)
		{
			string name = Path.GetFileNameWithoutExtension(file);
			if (Path.GetExtension(file) == ".wav")
			{
				return new AudioClip { name = name };
			}

			return new TextAsset(File.ReadAllBytes(file)) { name = name };
		}
	}

	public class TextAsset : Object
	{
		private readonly byte[] _bytes;

		public TextAsset(byte[] bytes)
		{
			_bytes = bytes;
		}

		public byte[] bytes
		{
			get { return _bytes; }
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(_bytes); }
		}
	}

	public class Texture2D : Object
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public int width { get; private set; }

		public int height { get; private set; }

		/// <summary>Reads the image size from PNG or JPEG bytes.</summary>
		public bool LoadImage(byte[] data)
		{
			// Only width and height are read from the header; no pixels are decoded or kept,
			// unlike Unity's LoadImage, which loads the image into the texture.
			if (data.Length > 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
				return true;
			}

			for (int i = 2; i + 8 < data.Length && data[0] == 0xFF && data[1] == 0xD8;)
			{
				if (data[i] != 0xFF)
				{
					return false;
				}

				byte marker = data[i + 1];
				if (marker >= 0xC0 && marker <= 0xC2)
				{
					height = (data[i + 5] << 8) | data[i + 6];
					width = (data[i + 7] << 8) | data[i + 8];
					return true;
				}

				i += 2 + ((data[i + 2] << 8) | data[i + 3]);
			}

			return false;
		}
	}

	public class Sprite : Object
	{
		public Rect rect { get; private set; }

		public Texture2D texture { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { rect = rect, name = texture.name, texture = texture };
		}
	}

	public class SpriteRenderer : Behaviour
	{
		[SerializeField] private Sprite _sprite;

		public Sprite sprite
		{
			get { return _sprite; }
			set { _sprite = value; }
		}
	}

	public class Canvas : Behaviour
	{
	}

	public class AudioClip : Object
	{
	}

	/// <summary>Plays nothing: prints "[sound] name" for a one-shot and "[music] …" for a loop.</summary>
	public class AudioSource : Behaviour
	{
		[SerializeField] private AudioClip _clip;
		[SerializeField] private bool _loop;

		public AudioClip clip
		{
			set { _clip = value; }
		}

		public bool loop
		{
			set { _loop = value; }
		}

		public bool isPlaying { get; private set; }

		public void Play()
		{
			// isPlaying stays false after a non-looping Play, unlike Unity, where it is true until
			// the clip ends.
			isPlaying = _loop;
			Console.WriteLine((_loop ? "[music] " : "[sound] ") + (_clip == null ? "none" : _clip.name));
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			Console.WriteLine("[sound] " + (clip == null ? "none" : clip.name));
		}

		public void Stop()
		{
			if (isPlaying)
			{
				Console.WriteLine("[music] stopped");
			}

			isPlaying = false;
		}
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, string> _values;

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "prefs.json"); }
		}

		private static Dictionary<string, string> Values
		{
			get
			{
				if (_values == null)
				{
					_values = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
						: new Dictionary<string, string>();
				}

				return _values;
			}
		}

		internal static void Reload()
		{
			_values = null;
		}

		private static void Set(string key, string value)
		{
			// Each Set rewrites the whole file at once, unlike Unity, which writes prefs on
			// PlayerPrefs.Save or on quit.
			Values[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}

		private static string Get(string key, string prefix)
		{
			string value;
			return Values.TryGetValue(key, out value) && value.StartsWith(prefix) ? value.Substring(prefix.Length) : null;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string value = Get(key, "i:");
			return value == null ? defaultValue : int.Parse(value);
		}

		public static void SetInt(string key, int value)
		{
			Set(key, "i:" + value);
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Get(key, "s:") ?? defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Set(key, "s:" + value);
		}
	}
}
