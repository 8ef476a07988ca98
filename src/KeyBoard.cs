/*
 * Opens the on-screen keyboard for a chosen TextMesh. While it stays active, each frame sends the
 * typed text to that mesh's SetText receiver. FocusObj is moved to the mesh's height.
 */
using UnityEngine;

[System.Serializable]
public class KeyBoard : MonoBehaviour
{
    [System.NonSerialized]
    public static KeyBoard p;

    public Transform FocusObj;

    private TouchScreenKeyboard keyboard;
    private TextMesh mText;
    public string r=string.Empty;

    // Use this for initialization
    public void Start()
    {
        p = this;
    }

    // Update is called once per frame
    public void Update()
    {
        // keyboard stays null until SetFocus runs, which also sets mText. The null check stops
        // Update sending text before a target exists.
        if (keyboard != null && keyboard.active)
            mText.SendMessage("SetText", keyboard.text);
    }

    public void CloseKeyboard()
    {
        keyboard.active = false;
    }

    public void SetFocus(TextMesh t)
    {        
        // While a keyboard is already visible the new focus is ignored, so typing keeps going to
        // the current mesh.
        if (TouchScreenKeyboard.visible)
            return;

        mText = t;

        if (FocusObj)
        {
            Vector3 pos = FocusObj.position;
            pos.y = t.transform.position.y;
            FocusObj.position = pos;
        }

        keyboard = TouchScreenKeyboard.Open(string.Empty);
    }

    public void SetFocus(TextMesh t, GameObject hint)
    {
        if (TouchScreenKeyboard.visible)
            return;

        mText = t;
        hint.active = false;

        if (FocusObj)
        {
            Vector3 pos = FocusObj.position;
            pos.y = t.transform.position.y;
            FocusObj.position = pos;
        }

        keyboard = TouchScreenKeyboard.Open(string.Empty);
    }
}
