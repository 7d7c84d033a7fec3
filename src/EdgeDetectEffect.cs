/*
 * Full-screen edge detection: each frame is blitted through the base material, and _Treshold
 * receives the squared threshold, so 0.2 becomes 0.04.
 */
using UnityEngine;

[AddComponentMenu("Image Effects/Edge Detection (Color)"), ExecuteInEditMode]
public class EdgeDetectEffect : ImageEffectBase
{
    public float threshold = 0.2f;

    // Called by camera to apply image effect
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        material.SetFloat("_Treshold", threshold * threshold);
        Graphics.Blit(source, destination, material);
    }
}
