using UnityEngine;

namespace Branovia.FindCommon.Helpers
{
	public class MusicPlayer : MonoBehaviour
	{
		private const string MusicPath = "sounds/music";
		private const string EnabledKey = "music_enabled";

		private AudioSource _audioSource;

		private void Awake()
		{
			_audioSource = gameObject.AddComponent<AudioSource>();
			_audioSource.clip = Resources.Load<AudioClip>(MusicPath);
			_audioSource.loop = true;
		}

		private void Start()
		{
			if (IsEnabled())
			{
				_audioSource.Play();
			}
		}

		public bool IsEnabled()
		{
			return PrefsHelper.GetBool(EnabledKey, true);
		}

		public void SetEnabled(bool isEnabled)
		{
			PrefsHelper.SetBool(EnabledKey, isEnabled);
			if (isEnabled)
			{
				if (!_audioSource.isPlaying)
				{
					_audioSource.Play();
				}
			}
			else
			{
				_audioSource.Stop();
			}
		}
	}
}
