/*
 * A list button that passes each touch to the Lister on its grandparent and shrinks to 95% while
 * pressed. A release with no drag since the press sends DoScript with Param to EarnObj.
 */
using System;
using UnityEngine;
using UnityPersianPatcher;

[Serializable]
public class EarnBTN : MonoBehaviour
{
	public virtual void Start()
	{
		RootLister = (Lister)transform.parent.parent.GetComponent(typeof(Lister));
		MyTrans = transform;
		FirstScale = MyTrans.localScale;
	}

	public virtual void TouchDown(Vector2 v)
	{
		RootLister.TouchDown(v);
		MyTrans.localScale = FirstScale * 0.95f;
	}

	public virtual void TouchDrag(Vector2 v)
	{
		// Any drag cancels the tap, so scrolling the list through this button does not trigger it.
		Dragged = true;
		RootLister.TouchDrag(v);
		MyTrans.localScale = FirstScale;
	}

	public virtual void TouchUp(Vector2 v)
	{
		MyTrans.localScale = FirstScale;
		if (!Dragged)
		{
			DoScript();
		}
		Dragged = false;
		RootLister.TouchUp(v);
	}

	public virtual void DoScript()
	{
		EarnObj.SendMessage("DoScript", Param);
	}

	public GameObject EarnObj;
	
	public string Param;
	
	private bool Dragged;
	
	private Lister RootLister;
	
	private Transform MyTrans;
	
	private Vector3 FirstScale;
}
