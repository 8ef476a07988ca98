/*
 * Scrolls the child named Lister up and down from touches that buttons pass in. While the mouse
 * button is held the list follows the finger. After release it glides on a speed that Vel2 samples
 * every 0.1 seconds, and that speed fades toward zero. Once SleepTime passes three seconds, which
 * GoFirst resets, the list drifts upward if ScrolEnable is set. Every physics step clamps its
 * local y to StartClamp..EndClamp.
 */
using UnityEngine;
using System.Collections.Generic;
  
[System.Serializable]
public class Lister : MonoBehaviour 
{
	public List<GameObject> Records;
	public GameObject[] prefab ;
	public float ItemsDis = 0.5f;
	
	private Vector3 OldPos;
	private float  Velocity;
	
	private float Velocity2;
	private float DeltaPos;
	private Transform List;
	private Vector2 FistPos;
	private Vector3 TouchPos;
	private Vector3 OldTouchPos;
	
	public float StartClamp;
	public float EndClamp = 10f;
	public float SleepTime;
	public bool ScrolEnable;
	public float ScrolSpeed = 0.3f;
	
	// Use this for initialization
	
	public virtual void Start () 
	{
	List = transform.Find("Lister");
		 InvokeRepeating("Vel2", 0.1f,0.1f);
	}
	
	public virtual void GoFirst()
	{
		SleepTime = 0;
	}
	

	public virtual void FixedUpdate()
	{
		if (Input.GetMouseButton(0))
		{
			Vector3 pos = List.transform.position;
			pos.y -= Velocity;
			List.transform.position = pos;
			Velocity = 0;
		}
		
		else
		{
			Vector3 pos = List.transform.position;
			pos.y += Velocity2;
			List.transform.position = pos;
			Velocity2 = Mathf.Lerp(Velocity2, 0, Time.deltaTime*2);
			Velocity = 0;
			
		}
		
		if (SleepTime > 3 )
		{
			if (ScrolEnable)
			{
			Vector3 scrolPos = List.localPosition;
			scrolPos.y += ScrolSpeed * Time.deltaTime;
			List.localPosition = scrolPos;
			}
		
		}
		
		else 
		SleepTime += Time.deltaTime;
		
		
		//clamp
		
			Vector3 clampPos = List.localPosition;
			clampPos.y = Mathf.Clamp(clampPos.y, StartClamp , EndClamp);
			List.localPosition = clampPos;
	
	}
	
public virtual void TouchDown( Vector2 v ) 
{
	FistPos = v;
	// DeltaPos is the gap between the finger's world y and the list, so a drag keeps the grabbed
	// point under the finger.
	DeltaPos = Camera.main.ScreenToWorldPoint(new Vector3(v.x, v.y, 10)).y - List.transform.position.y;
	
	OldTouchPos = v;
	TouchPos = v;
}



public virtual void TouchUp( Vector2 v ) 
{
	
}

public virtual void TouchDrag( Vector2 v ) 
{
	
	OldPos.y = Camera.main.ScreenToWorldPoint(new Vector3(v.x, v.y, 10)).y - DeltaPos;
	// Velocity is the distance left to the target; FixedUpdate subtracts it and zeroes it, so each
	// drag is applied once.
	Velocity = List.transform.position.y - OldPos.y;
	TouchPos = v;
}

public virtual void Vel2()
{
	if (Input.GetMouseButton(0))
	{
		Velocity2 = (Camera.main.ScreenToWorldPoint(new Vector3(TouchPos.x, TouchPos.y, 10)).y - Camera.main.ScreenToWorldPoint(new Vector3(OldTouchPos.x, OldTouchPos.y, 10)).y);
	// The finger's world-space movement over the last 0.1 seconds, divided by 10, becomes the
	// per-step glide.
	Velocity2 /= 10;
	OldTouchPos = TouchPos;
	}
	
	
}

public virtual void Remove( int id) 
{
   // Children are found by "0" plus the id, so id 7 finds "07".
   Transform a = List.Find("0" + id);
   Destroy(a.gameObject);
}
	

}
