/*
 * Once at start, sets the sibling AspectRatioFitter to the screen ratio clamped to 1.5–2.4; for
 * example, 1920x1080 gives 1.78.
 */
using UnityEngine;
using UnityEngine.UI;

public class RatioAdjuster : MonoBehaviour
{
    void Start()
    {

        var ratio = (float)Screen.width / (float)Screen.height;

        var aspectRatioFitter = GetComponent<AspectRatioFitter>();

        aspectRatioFitter.aspectRatio = Mathf.Clamp(ratio, 1.5f, 2.4f);
    }
}
