/*
 * Lets clicks pass through parts of the Image whose alpha is below 0.4.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class TransparentButton : MonoBehaviour {

    private void Start()
    {
        GetComponent<Image>().alphaHitTestMinimumThreshold = 0.4f;
    }
}
