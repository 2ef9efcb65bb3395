/*
 * Gives chainable calls over an Image plus the Moving and Scaling components on the same object.
 * Each method sets a start value at once, hands the animation to Moving or Scaling, and returns
 * this so calls can be chained.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Branovia.FindCommon.Scenes.CommonViewItems
{
    [RequireComponent(typeof (Moving))]
    [RequireComponent(typeof (Scaling))]
    [RequireComponent(typeof (Image))]
    public class MoveableObject : MonoBehaviour
    {
        private void Start()
        {
        }

        public MoveableObject SetSprite(Sprite sprite)
        {
            GetComponent<Image>().sprite = sprite;
            GetComponent<Image>().SetNativeSize();

            return this;
        }

        public MoveableObject Move(Vector3 initPosition, Vector3 destPosition, float duration, Moving.CompleteHandler handler = null)
        {
            // This must come before MoveTo, which reads the current position as the origin of the
            // interpolation.
            GetComponent<RectTransform>().position = initPosition;
            GetComponent<Moving>().MoveTo(destPosition, duration, handler);

            return this;
        }

        public MoveableObject Scale(float initScale, float destScale, float duration, Scaling.CompleteHandler handler = null)
        {
            // Both start and end scales have z set to 0. The start scale is set first for the same
            // reason as in Move.
            GetComponent<RectTransform>().localScale = new Vector3(initScale, initScale, 0);
            GetComponent<Scaling>().ScaleTo(new Vector3(destScale, destScale, 0), duration, handler);

            return this;
        }

        public MoveableObject SetAtTopLayer()
        {
            // The last sibling is drawn on top of the others under the same parent.
            GetComponent<RectTransform>().SetAsLastSibling();

            return this;
        }
    }
}
