/*
 * Maps the screen aspect onto a shared ratio every frame and derives a field of view and a UI
 * pixel height from it for other components to read.
 */
using UnityEngine;

public class UIScaler : MonoBehaviour
{
    public Vector2 minRatio;
    public Vector2 maxRatio;

    public float fieldOfView;
    public int pixelHeight;

    public int minPixelHeight = 720;
    public int maxPixelHeight = 800;

    public float minFOV = 0.6f;
    public float maxFOV = 0.75f;

    public static float ratio = 1;

    public static bool isEnabled { get; private set; }

	void Start()
    {
        isEnabled = true;
        UpdateRatio();
    }

    void Update()
    {
        UpdateRatio();
    }

    void UpdateRatio()
    {
        float minAspect = minRatio.x / minRatio.y;
        float maxAspect = maxRatio.x / maxRatio.y;

        float screenAspect = Screen.width / (float)Screen.height;

        float aspectRange = maxAspect - minAspect;
        float aspectOffset = screenAspect - minAspect;

        // Example: min 4:3 (1.333), max 16:9 (1.778) and a 16:10 screen (1.6) give 0.267 / 0.444 =
        // 0.6. The ratio itself is not clamped.
        ratio = aspectOffset / aspectRange;

        // Lerp clamps the ratio, so with the defaults a ratio of 0.6 gives a FOV of 0.69 and a
        // height of 768.
        fieldOfView = Mathf.Lerp(minFOV, maxFOV, ratio);
        pixelHeight = (int)Mathf.Lerp(minPixelHeight, maxPixelHeight, ratio);
    }
}
