/*
 * Acts as a button for the touch messages. A press shows the Back highlight and scales the object
 * by GrowScale. A drag hides the highlight. A release hides it, restores the scale and calls Func
 * on Obj, passing Param when Param is not empty.
 */
using UnityEngine;
using System;

[Serializable]
public class TouchSendMessage : MonoBehaviour {

    public GameObject Obj;
    public string Func;
    public string Param;
    public GameObject Back;
    public float GrowScale;
    private Vector3 FirstScale;

    public TouchSendMessage ()
    {
        Func = string.Empty;
        Param = string.Empty;
        GrowScale = 1;
    }

    public virtual void Start ()
    {
        if(Back)
        {
            Back.renderer.enabled = false;
        }

        FirstScale = transform.localScale;
    }

    public virtual void TouchDown ()
    {
        if(Back)
        {
            Back.renderer.enabled = true;
        }

        if(GrowScale != 1)
        {
            // Scaling from FirstScale, which is taken in Start, stops repeated TouchDown calls
            // from compounding: a scale of 1 with GrowScale 1.2 stays at 1.2.
            transform.localScale = FirstScale * GrowScale;
        }
    }

    public virtual void TouchDrag ()
    {
        if(Back)
        {
            Back.renderer.enabled = false;
        }
    }

    public virtual void TouchUp ()
    {
        if(Back)
        {
            Back.renderer.enabled = false;
        }

        transform.localScale = FirstScale;

        if(Obj && Func != string.Empty)
        {
            if(Param == string.Empty)
            {
                Obj.SendMessage(Func, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                Obj.SendMessage(Func, Param, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
