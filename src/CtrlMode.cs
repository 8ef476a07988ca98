/*
 * Serializable list of five control modes, running from normal to die.
 */
using System;

[Serializable]
public enum CtrlMode
{
    normal,
    fly,
    extraJump,
    kaleske,
    die,
}
