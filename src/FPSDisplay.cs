/*
 * Draws a frame-time readout along the bottom-left of the screen. Update smooths the frame time,
 * and OnGUI turns it into milliseconds and frames per second for a label.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;
    string modo = "";

    void Update()
    {
        // Exponential moving average with weight 0.1: each frame moves the estimate a tenth of the
        // way toward the new sample, and unscaled time ignores Time.timeScale.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        // These are integer percentages, so at a height of 1080 the label is 43 px tall with its
        // top at 1080 - 86 = 994.
        Rect rect = new Rect(0, h - h * 8 / 100, w, h * 4 / 100);
        style.alignment = TextAnchor.LowerLeft;
        style.fontSize = h * 4 / 100;
        style.normal.textColor = new Color(0, 0, 0.5f, 1);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = "";
        // An empty modo leaves the mode segment out of the label.
        if(modo.Equals(""))
        {
            text = string.Format("{0:0.0} ms ({1:0.} fps) | {2}x{3}", msec, fps, Screen.width, Screen.height);
        }
        else
        {
            text = string.Format("{0:0.0} ms ({1:0.} fps) | modo: {2} | {3}x{4}", msec, fps, modo, Screen.width, Screen.height);
        }
        
        GUI.Label(rect, text, style);
    }
}
