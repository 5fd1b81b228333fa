/*
 * Fits the camera viewport to a 1.25 width-to-height ratio once at start. It uses bars top and
 * bottom on narrower screens and bars at the sides on wider ones.
 */
using UnityEngine;

public class cameraResizer : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        float targetaspect = 1.25f;

        float windowaspect = (float)Screen.width / Screen.height;

        // For example, 1920x1080 gives 1.778 / 1.25 ≈ 1.42, and a 1000x1000 screen gives 0.8.
        float scaleheight = windowaspect / targetaspect;

        Camera camera = GetComponent<Camera>();

        // Letterbox case. At 0.8 the viewport is 80% tall and starts at y 0.1.
        if (scaleheight < 1.0f)
        {
            Rect rect = camera.rect;

            rect.width = 1.0f;
            rect.height = scaleheight;
            rect.x = 0;
            rect.y = (1.0f - scaleheight) / 2.0f;

            camera.rect = rect;
        }
        else // add pillarbox
        {
            // At 1.42 the width is about 0.70 and x is about 0.15.
            float scalewidth = 1.0f / scaleheight;

            Rect rect = camera.rect;

            rect.width = scalewidth;
            rect.height = 1.0f;
            rect.x = (1.0f - scalewidth) / 2.0f;
            rect.y = 0;

            camera.rect = rect;
        }
    }
}
