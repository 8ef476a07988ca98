/*
 * Counts frames in Update. Once at least a second of delta time has built up, it publishes the
 * count to cf, which OnGUI draws as a label.
 */
using UnityEngine;

[System.Serializable]
public class FPS : MonoBehaviour
{
    private int cf = 0;
    private float t = 0;
    private int f = 0;

    public void Update()
    {
        t += Time.deltaTime;
        f++;

        if (t >= 1)
        {
            cf = f;
            f = 0;
            t = 0;
        }
    }

    public void OnGUI()
    {
        GUI.contentColor = Color.black;
        GUI.Label(new Rect(10, 10, 100, 20), "FPS= " + cf);
    }
}
