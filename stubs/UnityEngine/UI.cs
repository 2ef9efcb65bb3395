// Stand-in for UnityEngine.UI: Text, Image and Button hold their state; nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		[SerializeField] private string _text = string.Empty;
		[SerializeField] private Color _color = Color.white;

		public string text
		{
			get { return _text; }
			set { _text = value; }
		}

		/// <summary>
		/// Write-only here, as is Image.color; Unity's color can also be read.
		/// </summary>
		public Color color
		{
			set { _color = value; }
		}
	}

	public class Image : MonoBehaviour
	{
		[SerializeField] private Sprite _sprite;
		[SerializeField] private Color _color = Color.white;
		[SerializeField] private float _alphaHitTestMinimumThreshold;

		public Sprite sprite
		{
			get { return _sprite; }
			set { _sprite = value; }
		}

		public Color color
		{
			set { _color = value; }
		}

		public float alphaHitTestMinimumThreshold
		{
			get { return _alphaHitTestMinimumThreshold; }
			set { _alphaHitTestMinimumThreshold = value; }
		}

		public void SetNativeSize()
		{
			if (_sprite != null)
			{
				((RectTransform)transform).sizeDelta = new Vector2(_sprite.rect.width, _sprite.rect.height);
			}
		}
	}

	public class Button : MonoBehaviour
	{
		[SerializeField] private bool _interactable = true;
		[SerializeField] private ButtonClickedEvent _onClick = new ButtonClickedEvent();

		public bool interactable
		{
			get { return _interactable; }
			set { _interactable = value; }
		}

		public ButtonClickedEvent onClick
		{
			get { return _onClick; }
		}

		public class ButtonClickedEvent : UnityEvent
		{
		}
	}
}
