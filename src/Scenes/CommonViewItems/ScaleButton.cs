/*
 * Shrinks the object to 90% of its scale while a pointer presses it and restores the scale saved
 * at press time on release, e.g. (1,1,1) becomes (0.9,0.9,0.9).
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Branovia.FindCommon.Scenes.CommonViewItems
{
	public class ScaleButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler 
	{
		Vector3 _initialScale;

	    public void OnPointerDown(PointerEventData eventData)
	    {
	        var rect = gameObject.GetComponent<RectTransform>();

            _initialScale = rect.localScale;
            rect.localScale = _initialScale*0.9f;
	    }

	    public void OnPointerUp(PointerEventData eventData)
	    {
            var rect = gameObject.GetComponent<RectTransform>();

            rect.localScale = _initialScale;
	    }
	}
}
