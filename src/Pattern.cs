/*
 * A road segment that acts on first contact with the Player, or in Start when AddOnStart is set.
 * It moves its sibling CT and RoadManager's create point to NextCT and hands its Dots to
 * Waypoint.p.AddDots. While the player is inside its trigger, it asks a flying player to return to
 * normal mode, and leaving the trigger removes the oldest segment through RoadManager.p.Delete.
 * The input methods only record a swipe direction in swipe.
 */
using UnityEngine;

public class Pattern : MonoBehaviour{
	
	
	public Transform Dots;
	public bool AddOnStart;
	public Transform NextCT;
	public bool CreateNextPattern = true;
	public PatternEnter EnterPatternWith;
	
	private bool Created;
	private PatternEnter swipe;
	private Vector2 MDownPos;
	private bool Drag;
	
	public bool[] line;
	
	public bool IsKaleske;
	
	public void Start () {
		if(AddOnStart)
			Create();
	}
	
	public void OnTriggerStay(Collider other){
		if(other.gameObject.tag != "Player")return;
		
		if(GameManager.p.ctrlMode == CtrlMode.fly)
			other.SendMessage("SetCtrlMode",CtrlMode.normal);
		if(!AddOnStart)
			Create();
		
	}
	
	public void OnTriggerExit(Collider other){
		if(other.gameObject.tag != "Player")return;
		
		RoadManager.p.Delete();
		
	}
	
	/// <summary>
	/// Created makes this run once even though OnTriggerStay calls it every physics step.
	/// </summary>
	public void Create(){
		if(Created)return;
		
		Created = true;
		
		if(NextCT){
		
			transform.parent.Find("CT").position = NextCT.position;
			
			RoadManager.p.MoveCT(NextCT.position,NextCT.rotation);
		}
		
		Waypoint.p.AddDots(Dots,CreateNextPattern);
	}
	
	public void Inputs(){
		if(Application.platform == RuntimePlatform.WindowsEditor)PCInput();
		else MobileInput();
	}
	
	public void PCInput(){
		if(Input.GetButtonDown("Jump")){
			
		}
		if(Input.GetKeyDown("f")){
			
		}
		if(Input.GetKeyDown(KeyCode.LeftArrow))
			swipe = PatternEnter.swipeLeft;
		
		if(Input.GetKeyDown(KeyCode.RightArrow))
			swipe = PatternEnter.swipeRight;
	}
	
	public void MobileInput(){
		if(Input.GetMouseButtonDown(0)){
			MDownPos = Input.mousePosition;
			Drag = true;
		}
		
		Vector2 drag = (Vector2)Input.mousePosition - MDownPos;
		if(drag.magnitude < 10 || !Drag)return;
		
		float ang = drag.x / drag.y;
		
		Drag = false;
		
		if(Mathf.Abs(ang) > 1){
			if(drag.x > 0)swipe = PatternEnter.swipeRight;
			if(drag.x < 0)swipe = PatternEnter.swipeLeft;
		}
	}
}
