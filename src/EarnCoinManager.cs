/*
 * Lays out three one-time reward buttons 1.7 units apart, hides those already claimed and moves
 * the rest up to close the gaps. DoScript with "1", "2" or "3" starts a coroutine that opens a
 * link or registers a campaign. It then grants that reward's score, records the claim, and half a
 * second later reruns Start to redo the layout.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityPersianPatcher;

[Serializable]
public class EarnCoinManager : MonoBehaviour
{
	public virtual void Start()
	{
		// Each button gets its base y back first, so rerunning Start after a claim does not stack
		// the upward shifts.
		Vector3 position = Btns[0].transform.localPosition;
		position.y = 0;
		Btns[0].transform.localPosition = position;
		position = Btns[1].transform.localPosition;
		position.y = -1.7f;
		Btns[1].transform.localPosition = position;
		position = Btns[2].transform.localPosition;
		position.y = -3.4f;
		Btns[2].transform.localPosition = position;
		// Example: with reward 1 claimed, button 0 is scaled to zero and buttons 1 and 2 rise to y
		// 0 and -1.7; if reward 2 is also claimed, button 2 rises again to 0.
		if (1 == StaticsVars.LoadEarns(1))
		{
			Btns[0].transform.localScale = Vector3.zero;
			position = Btns[1].transform.localPosition;
			position.y = Btns[1].transform.localPosition.y + 1.7f;
			Btns[1].transform.localPosition = position;
			position = Btns[2].transform.localPosition;
			position.y = Btns[2].transform.localPosition.y + 1.7f;
			Btns[2].transform.localPosition = position;
		}
		if (1 == StaticsVars.LoadEarns(2))
		{
			Btns[1].transform.localScale = Vector3.zero;
			position = Btns[2].transform.localPosition;
			position.y = Btns[2].transform.localPosition.y + 1.7f;
			Btns[2].transform.localPosition = position;
		}
		if (1 == StaticsVars.LoadEarns(3))
		{
			Btns[2].transform.localScale = Vector3.zero;
		}
	}

	public virtual void DoScript(string s)
	{
		if ("1" == s)
		{
			StartCoroutine(VisitLanlebex());
		}
		else if ("2" == s)
		{
			StartCoroutine(VisitDALDETO());
		}
		else if ("3" == s)
		{
			StartCoroutine(SmsCamp());
		}
	}

	public virtual IEnumerator VisitLanlebex()
	{
		Application.OpenURL("http://partner.example");
		StaticsVars.Earn(LanlebexScore);
		StaticsVars.SaveEarns(1);
		yield return new WaitForSeconds(0.5f);
		Start();
	}

	public virtual IEnumerator VisitDALDETO()
	{
		Application.OpenURL("http://studio.example");
		StaticsVars.Earn(DaldetoScore);
		StaticsVars.SaveEarns(2);
		yield return new WaitForSeconds(0.5f);
		Start();
	}

	public virtual IEnumerator SmsCamp()
	{
		AndSide.RegisterCamp();
		StaticsVars.Earn(SmsScore);
		StaticsVars.SaveEarns(3);
		yield return new WaitForSeconds(0.5f);
		Start();
	}

	public GameObject[] Btns;
	
	public int LanlebexScore = 600;
	
	public int DaldetoScore = 600;
	
	public int SmsScore = 600;
}
