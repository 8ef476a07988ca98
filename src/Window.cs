/*
 * Names which menu window is shown, with off meaning none.
 */
using System;

[Serializable]
public enum Window
{
    off,
    character,
    shop,
    coin,
    highScore,
    score,
    earn,
}
