/*
 * Adjusts shader level of detail at runtime from a measured frame rate. Update counts frames and,
 * once at least one real-time second has passed, stores that count in frameRate. A coroutine
 * started in Start checks every two seconds, stepping the global maximum LOD down by
 * shaderLODStepSize when the rate is below minFramerate or up when it is above maxFramerate,
 * clamped to the LOD range. SetShaderLOD applies the value globally and to each listed shader, and
 * OnGUI can show the rate and LOD in a colour-coded label.
 */
using UnityEngine;
using System.Collections;

public class PerformanceManager : MonoBehaviour
{
    public Shader[] shaders;

    public float fpsTarget = 60;
    public int defaultShaderLOD = 200;
    public int minShaderLOD = 100;
    public int maxShaderLOD = 400;
    public int shaderLODStepSize = 100;

    public int minFramerate = 20;
    public int maxFramerate = 40;

    public bool showFPS;
    public GUIStyle labelStyle;

    private float time, lastTick, deltaTick;
    private int frameCount;
    private int frameRate;

    public void Start()
    {
        lastTick = Time.realtimeSinceStartup;
        frameCount = 0;

        SetShaderLOD(defaultShaderLOD);

        // Calling Start again restarts the quality loop instead of running two loops side by side.
        StopAllCoroutines();
        StartCoroutine(UpdateQuality());
    }

    void Update()
    {
        ++frameCount;
        time = Time.realtimeSinceStartup;
        deltaTick = time - lastTick;
        // Real time is unaffected by timeScale; 45 frames counted over 1.02 seconds are stored as
        // 45 without scaling.
        if (deltaTick >= 1)
        {
            frameRate = frameCount;
            lastTick = time;
            frameCount = 0;
        }
    }

    private IEnumerator UpdateQuality()
    {
        while (true)
        {
            yield return new WaitForSeconds(2);

            Debug.Log("SHADER LOD " + Shader.globalMaximumLOD + " | FR: " + frameRate);
            // With LOD 200, step 100 and minimum 100, a rate of 15 drops it to 100, and later
            // checks stop lowering it once it reaches the minimum.
            if (frameRate < minFramerate && Shader.globalMaximumLOD > minShaderLOD)
            {
                SetShaderLOD(Mathf.Clamp(Shader.globalMaximumLOD - shaderLODStepSize, minShaderLOD, maxShaderLOD));
            }

            // With minFramerate below maxFramerate, at most one of these two branches fires per
            // check.
            if (frameRate > maxFramerate && Shader.globalMaximumLOD < maxShaderLOD)
            {
                SetShaderLOD(Mathf.Clamp(Shader.globalMaximumLOD + shaderLODStepSize, minShaderLOD, maxShaderLOD));
            }
            
        }
    }

    private void SetShaderLOD(int quality)
    {
        Debug.Log("SHADER QUALITY SET TO: " + quality);
        Shader.globalMaximumLOD = quality;
        foreach (Shader shader in shaders)
            shader.maximumLOD = quality;
    }

    private void OnGUI()
    {
        if (!showFPS)
            return;

        GUILayout.BeginHorizontal(GUILayout.Width(Screen.width));
        GUILayout.FlexibleSpace();
        
        // Green above 60, yellow above 30, orange above 20, otherwise red.
        if (frameRate > 60)
            GUI.contentColor = Color.green;
        else if (frameRate > 30)
            GUI.contentColor = Color.yellow;
        else if (frameRate > 20)
            GUI.contentColor = Color.Lerp(Color.yellow, Color.red, 0.5f);
        else
            GUI.contentColor = Color.red;

        GUI.backgroundColor = Color.black;
        // frameRate is an integer, so the one-decimal format prints 45 as 45.0.
        GUILayout.Label(string.Format("{0:n1} FPS\nShader LOD " + Shader.globalMaximumLOD, frameRate), labelStyle);
        GUILayout.Space(5);

        GUILayout.EndHorizontal();
    }
}
