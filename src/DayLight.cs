/*
 * Each frame, feeds the inspector-set lerp value into the "_Slider" float of material mm. Start
 * only points the first entry's Mat at its DayMat.
 */
using UnityEngine;

[System.Serializable]
public class DaylightObject
{
	public GameObject o;
	public Material Mat;
	public Material DayMat;
	public Material NightMat;
}

[System.Serializable]
public class DayLight : MonoBehaviour
{
	public float lerp;
	public DaylightObject[] Objects;
	public Material mm;
	
	public virtual void Start()
	{
		Objects[0].Mat = Objects[0].DayMat;
	}
	
	public virtual void Update()
	{
		Apply(lerp);
	}
	
	public virtual void Apply (float t)
	{
		mm.SetFloat("_Slider",t);
	}
}
