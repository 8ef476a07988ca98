/*
 * On start, swaps each s1 character for e1 in every Text line and writes the result back into
 * Text. Each line is then patched for Persian display and appended to the attached TextMesh,
 * ending in a newline.
 */
using UnityEngine;
using UnityPersianPatcher;

[System.Serializable]
public class MultiLineTestText : MonoBehaviour
{
    public string s1 = string.Empty;
    public string  e1 = string.Empty;
    public string[] Text;
    private TextMesh mText;

    public bool done = false;
    public bool CanWork = false;

    public void Start()
    {
        mText = (TextMesh)GetComponent(typeof(TextMesh));

        for (int i = 0; i < Text.Length; i++)
        {
            // char.Parse throws unless s1 and e1 each hold exactly one character.
            Text[i] = Text[i].Replace(char.Parse(s1), char.Parse(e1));
            mText.text += PersianCharacterPatcher.Patch(Text[i]) + "\n";
        }
    }

    public void OnDrawGizmos()
    {
        if (!CanWork)
            return;

        if (done)
            return;

        done = true;
    }
}
