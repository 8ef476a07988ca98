/*
 * Picks one of five characters set 72 degrees apart on a turntable. Horizontal drags change
 * floatindex. A release snaps it to the nearest slot and sends the slot in a ShowCharacterInfo
 * message. LateUpdate eases Obj toward that angle and scales up whichever character is near the
 * front spot.
 */
using UnityEngine;

[System.Serializable]
public class RotateCar : MonoBehaviour {
	
	 private Vector2 oldPos;
	 public GameObject Obj;
	 public float speed = 30f;
	 private float RotateVel;
	 public GameObject[] Characters;
	 public int index = 0;
	 public float floatindex = 0;
	 private Vector3 SelectPos;


	
	
	public virtual void Start ()
	{
		SelectPos = Characters[0].transform.position;
			transform.parent.parent.SendMessage("ShowCharacterInfo", index);
	}
	
	public virtual void TouchDown ( Vector2 v )
	{
		oldPos = v;
	}
	
		public virtual void TouchDrag ( Vector2 v )
	{
		RotateVel = v.x - oldPos.x;
		// The drag is taken as a fraction of screen width, so a full-width swipe turns the table
		// by speed degrees.
		RotateVel /= Screen.width;
		
		floatindex -= RotateVel * speed;
		floatindex %= 360;
		oldPos = v;
				

	}
	
	public virtual void TouchUp (Vector2 v )
	{
		// Snaps to a multiple of 72: 330 rounds to 360, which gives index 5, and that wraps to 0.
		floatindex = Mathf.Round(floatindex / 72) * 72;
		 index = (int)Mathf.Round(floatindex / 72);
		 if (index == 5)
		 index = 0;
		 
		 Characters[index].animation.CrossFade("jump");	 
		 Characters[index].animation.CrossFadeQueued("idle", 0.3f);	 
		 transform.parent.parent.SendMessage("ShowCharacterInfo", index);
	}
	
		public virtual void LateUpdate()
	{
		Vector3 angles = Obj.transform.eulerAngles;
		angles.y = Mathf.LerpAngle(angles.y, floatindex, 7 * Time.deltaTime);
		Obj.transform.eulerAngles = angles;
		
		RotateVel = Mathf.Lerp(RotateVel, 0, Time.deltaTime);
		if(floatindex < 0)
		floatindex += 360;
		
		ManageScales();
	}
	
		public virtual void ManageScales()
	{
	
		 foreach (GameObject go in Characters)
		 {
		 	// Within 2 units of the first character's start position the scale grows from 0.5 up
		 	// to 0.8, so a distance of 1 gives 0.65.
		 	if (Vector3.Distance(go.transform.position, SelectPos) < 2)
		 	 go.transform.localScale = Mathf.Lerp(0.8f, 0.5f, (Vector3.Distance(go.transform.position, SelectPos)/2)) * Vector3.one;
		 	 else 
		 	 go.transform.localScale = Vector3.one * 0.5f;
		 }
	}
}
