/*
 * Plays the shared click sound through StaticContainer's SoundPlayer as soon as a pointer presses
 * this object, before any click completes.
 */
using Branovia.FindCommon.Helpers;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Branovia.FindCommon.Scenes.CommonViewItems
{
	public class ButtonSound : MonoBehaviour, IPointerDownHandler
	{
		public void OnPointerDown(PointerEventData eventData)
		{
			StaticContainer.SoundPlayer.PlaySound("sound_click", 0.1f);
		}
	}
}
