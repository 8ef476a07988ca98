/*
 * Button that shrinks to 95% of its starting scale while pressed and returns to that scale on drag
 * or release. On release it opens Url and grants Score coins through StaticsVars.Earn.
 */
using UnityEngine;

[System.Serializable]
public class UrlBTN : MonoBehaviour
{
    public string Url = string.Empty;
    public int Score = 600;

    private bool Dragged = false;
    private Lister RootLister = null;

    private Transform MyTrans;
    private Vector3 FirstScale;

    public void Start()
    {
        MyTrans = transform;
        FirstScale = MyTrans.localScale;
    }

    public void TouchDown(Vector2 v)
    {
        MyTrans.localScale = FirstScale * 0.95f;
    }

    public void TouchDrag(Vector2 v)
    {
        MyTrans.localScale = FirstScale;
    }

    public void TouchUp(Vector2 v)
    {
        MyTrans.localScale = FirstScale;
        DoScript();
    }

    /// <summary>
    /// Each call grants the coins again; with the default Score, two taps give 1200.
    /// </summary>
    public void DoScript()
    {
        Application.OpenURL(Url);
        StaticsVars.Earn(Score);
    }

    public void SetURL(string s)
    {
        Url = s;
    }
}
