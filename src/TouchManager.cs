/*
 * Turns the held pointer or a single touch into press, drag and release messages for the object
 * hit when the press began. Each frame, Update decides whether input is held. It then runs
 * CheckTouch to advance the shared tState and ProcessTouch to dispatch it. This pair runs once per
 * camera in ExtraCameras, or once with the main camera when that array is empty.
 */
using UnityEngine;
using System;

[Serializable]
public enum TouchState
{
    tNone,
    tDown,
    tDrag,
    tUp
}

[Serializable]
public class TouchManager : MonoBehaviour {

    public Camera[] ExtraCameras;

    private RaycastHit hit;
    private Ray ray;
    private Vector2 TouchPosition;
    private Vector2 OldTouchPosition;
    private bool Clicked;
    private TouchState tState;
    private GameObject Target;
    private Transform TargetTransform;

    public TouchManager ()
    {
        TouchPosition = new Vector2(0,0);
        OldTouchPosition = new Vector2(0,0);
    }

    public virtual void Update ()
    {
        Clicked = false;
        if(Application.platform == RuntimePlatform.Android
        || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Only exactly one finger counts as pressed; two or more fingers read as a release.
            if (Input.touchCount == 1)
            {
                Clicked = true;
            }
        }
        else
        {
            if(Input.GetMouseButton(0))
            {
                Clicked = true;
            }
        }
        TouchPosition = Input.mousePosition;

        if(ExtraCameras.Length > 0)
        {
            // All cameras share one tState. A release seen by the first camera sends TouchUp, and
            // the next camera then resets the state to tNone in the same frame.
            for(int i = 0; i < ExtraCameras.Length; i++)
            {
                CheckTouch(TouchPosition, Clicked, ExtraCameras[i]);
                ProcessTouch();
            }
        }
        else
        {
            CheckTouch(TouchPosition, Clicked, Camera.main);
            ProcessTouch();
        }
        // Saving the position last makes the drag test compare against the previous frame.
        OldTouchPosition = TouchPosition;
    }

    public virtual void CheckTouch (Vector3 Pos, bool Clicked, Camera Cam)
    {
        // tUp lasts exactly one frame; the next one starts from tNone, so a new press starts
        // afresh whether or not it hits anything.
        if(tState == TouchState.tUp)
        {
            tState = TouchState.tNone;
        }
        if(Clicked)
        {
            ray = Cam.ScreenPointToRay(Pos);
            if(Physics.Raycast(ray, out hit, 100))
            {
                if (hit.transform)
                {
                    print (hit.collider.name);
                    if(tState == TouchState.tDown)
                    {
                        // Moving more than 3 pixels between frames while in tDown starts a drag; 5
                        // pixels sets tDrag, which lasts until release.
                        if((TouchPosition - OldTouchPosition).magnitude > 3)
                        {
                            tState = TouchState.tDrag;
                        }
                    }
                    // Target is caught only when a press first hits, so drag and release go to
                    // that object even if the ray later hits another.
                    if(tState == TouchState.tNone)
                    {
                        tState = TouchState.tDown;

                        Target = hit.transform.gameObject;
                        TargetTransform = hit.transform;
                    }
                }
            }
        }
        else
        {
            // Releasing anywhere ends a press, while a held pointer that hits nothing leaves
            // tState unchanged.
            if(tState == TouchState.tDown || tState == TouchState.tDrag)
            {
                tState = TouchState.tUp;
            }
        }
    }

    public virtual void ProcessTouch ()
    {
            // tDown persists while the pointer holds still, so TouchDown is sent every frame until
            // a drag or release.
            if(tState == TouchState.tNone) {
            None();
            } else if(tState == TouchState.tDown) {
            TouchDown();
            } else if(tState == TouchState.tDrag) {
            TouchDrag();
            } else if(tState == TouchState.tUp) {
            TouchUp();
        }
    }

    public virtual void None ()
    {

    }

    public virtual void TouchDown ()
    {
        Target.SendMessage("TouchDown", TouchPosition, SendMessageOptions.DontRequireReceiver);
    }

    public virtual void TouchDrag ()
    {
        Target.SendMessage("TouchDrag", TouchPosition, SendMessageOptions.DontRequireReceiver);
    }

    public virtual void TouchUp ()
    {
        Target.SendMessage("TouchUp", TouchPosition, SendMessageOptions.DontRequireReceiver);
    }
}
