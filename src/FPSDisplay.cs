/*
 * Draws frame time and frames per second near the bottom-right corner, from a smoothed frame
 * duration.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;
	// Update is called once per frame
    void Update()
    {
        // Moving average that shifts 10% toward each new delta, e.g. 0.020 toward 0.030 gives
        // 0.021.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }
    private void OnGUI()
    {
        int w = Screen.width, h = Screen.height;
        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(w-400, h-50, w, h * 2 / 100);
		
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = 50;
        style.normal.textColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);

		
        GUI.Label(rect, text, style);
    }
	
}
