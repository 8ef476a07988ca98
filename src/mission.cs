/*
 * Holds three text lines for one mission, each starting empty.
 */
using System;

[Serializable]
public class Mission
{
    public string text1;
    public string text2;
    public string text3;

    public Mission ()
    {
        text1 = string.Empty;
        text2 = string.Empty;
        text3 = string.Empty;
    }
}
