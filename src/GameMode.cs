/*
 * Tracks whether a round is ready, playing or finished.
 */
using System;

[Serializable]
public enum GameMode
{
    ready,
    playing,
    finished,
}
