using UnityEngine;

namespace Branovia.FindCommon.Helpers
{
	public class SoundPlayer : MonoBehaviour
	{
		private const string SoundsFolder = "sounds/";
		private const string EnabledKey = "sound_enabled";

		private AudioSource _audioSource;

		private void Awake()
		{
			_audioSource = gameObject.AddComponent<AudioSource>();
		}

		public void PlaySound(string name, float volume)
		{
			if (!IsEnabled())
			{
				return;
			}

			AudioClip clip = Resources.Load<AudioClip>(SoundsFolder + name);
			_audioSource.PlayOneShot(clip, volume);
		}

		public void StopPlayingSounds()
		{
			_audioSource.Stop();
		}

		public bool IsEnabled()
		{
			return PrefsHelper.GetBool(EnabledKey, true);
		}

		public void SetEnabled(bool isEnabled)
		{
			PrefsHelper.SetBool(EnabledKey, isEnabled);
		}
	}
}
