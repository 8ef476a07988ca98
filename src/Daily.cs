using UnityEngine;
using System;

[System.Serializable]
public class Daily : MonoBehaviour
{
	[System.NonSerialized]
	public static Daily p;
	
	public DailyItem[] Items;
	public GameObject SunMDL;
	
	public virtual void Awake ()
	{
		p = this;
	}
	
	public virtual void Start ()
	{
		for(int i = 0 ; i < Items.Length ; i++)
		{
			Items[i].PickedCount = StaticsVars.LoadChallenges(i);
			ShowText(i);
		}
	}
	
	/// <summary>
	/// Today's item is picked from the date, so every day of the year shows the next one.
	/// </summary>
	public virtual int Today ()
	{
		return DateTime.Now.DayOfYear % Items.Length;
	}
	
	public virtual GameObject GetModel (GameObject trigger)
	{
		return Items[Today()].MDL;
	}
	
	public virtual void Pick ()
	{
		int i = Today();
		Items[i].PickedCount++;
		StaticsVars.SaveChallenges(Items[i],i);
		ShowText(i);
	}
	
	public virtual void ShowText (int i)
	{
		if(Items[i].Text)
			Items[i].Text.text = Items[i].PickedCount + "/" + Items[i].TotalCount;
	}
}
