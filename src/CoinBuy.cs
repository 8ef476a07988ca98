/*
 * A press button inside a scrolling list that forwards every touch to the Lister two levels up and
 * shrinks to 95% while held. A release with no drag in between asks ShopManager.p to buy
 * CoinBuyCode, passing SendTimes.
 */
using System;
using UnityEngine;
using UnityPersianPatcher;

[Serializable]
public class CoinBuy : MonoBehaviour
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
		// Cleared after the tap check so the next press starts as a tap.
		Dragged = false;
		RootLister.TouchUp(v);
	}

	public virtual void DoScript()
	{
		ShopManager.p.BuyCoin(CoinBuyCode, SendTimes);
	}

	private bool Dragged;
	
	private Lister RootLister;
	
	private Transform MyTrans;
	
	private Vector3 FirstScale;
	
	public string CoinBuyCode = string.Empty;
	
	public int SendTimes = 1;
}
