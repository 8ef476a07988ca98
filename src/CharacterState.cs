/*
 * Serializable list of eight named states a character's animation can take.
 */
using System;

/// Character states.

[Serializable]
public enum CharacterState
{
    firstAnim,
    idle,
    left,
    right,
    run,
    jump,
    charkh,
    die1,
}
