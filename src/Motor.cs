/*
 * Drives a lane-based runner character. Update counts down power-up timers, turns swipes or keys
 * into a lane index and jump or charkh requests, then picks and plays animations. FixedUpdate
 * eases toward the lane, moves the CharacterController along points from Waypoint.p.Navigate, and
 * raises Time.timeScale with distance. The ctrlMode field selects which MoveMe and AnimProcess
 * variant runs, and SetCtrlMode and the timers switch it. Results are published through
 * GameManager.p (score, ground height, bar values, mode) and MissionManager.p for other scripts
 * such as the shadow and the pattern triggers.
 */
using UnityEngine;
using System.Collections;

public class Motor : MonoBehaviour{
	/// <summary>
	/// Gates input, play-time counting and the normal, fly and kaleske movement; while false,
	/// FixedUpdate forces Time.timeScale to 1. Toggled by SetRunning.
	/// </summary>
	public bool Running = true;
	
	public float speed = 6.0f;
	public float jumpSpeed = 8.0f;
	public float gravity = 20.0f;
	public float TiltSence = 1;
	
	/// <summary>
	/// Target lane, clamped to -1..1 in Inputs, so Line+1 is the 0..2 index passed to
	/// MissionManager.
	/// </summary>
	public int Line;
	public int OldLine;
	/// <summary>
	/// LerpedLine eases toward Line in FixedUpdate and drives the sideways offset, the camera shift
	/// and the left/right animation choice; LineDistance is the world distance between lanes.
	/// </summary>
	public float LerpedLine;
	public float LineDistance = 3;
	
	public Vector3 TargetPos;
	
	/// <summary>
	/// Seconds left for each power-up. Timers counts them down, and SetFly, SetExtraJump and
	/// SetKaleske set them.
	/// </summary>
	public float flyTime;
	public float extraTime;
	public float kaleskeTime;
	
	/// <summary>
	/// Distance accumulator scaled by MissionManager.p.Multiply; its integer part becomes
	/// GameManager.p.Score and it drives the time-scale ramp.
	/// </summary>
	private float Meters;
	
	private Vector3 TiltVector;
	
	private Vector3 moveDirection = Vector3.zero;
	private CharacterController ctrl;
	private Transform MyTrans;
	private Vector2 MDownPos;
	private Transform CamTarget;

	private GameObject mesh;
	private GameObject kaleske;
	private GameObject Ghali;
	
	public Nav MyNav;
	
	public CharacterState AnimState;
	public CtrlMode ctrlMode;

	public Transform temp;

	private bool Drag;
	private float CharkhingTime;
	
	
	/// <summary>
	/// Position at the end of the previous FixedUpdate, used by MoveMeKaleske to aim the kaleske
	/// along the actual motion.
	/// </summary>
	private Vector3 OldPos;
	
	private float DieAnimTime;
	/// <summary>
	/// Set when Jump is pressed in the air outside fly mode; MoveMeNormal fires the jump on the
	/// next grounded step.
	/// </summary>
	private bool CashedJumped;
	
	/// <summary>
	/// Set per mode (0 normal, 0.8 fly, 0.3 kaleske) and added on top of the distance-based
	/// TimeScale.
	/// </summary>
	public float ExtraTimeScale;
	public float TimeScale = 1;
	
	public AudioClip JumpSound;
	
	/// <summary>
	/// Runs as a coroutine: caches components, sets clip speeds and hides Ghali. It then waits the
	/// length of the Hello clip and switches to look only if the game is still in the ready state.
	/// </summary>
	public IEnumerator Start(){
		
		ctrl = GetComponent<CharacterController>();
		MyTrans = transform;
		
		MyNav = new Nav();
		MyNav.position = MyTrans.position;
		
		CamTarget = transform.Find("CamTarget");
		
		mesh = transform.Find("Model").gameObject;
		
		mesh.animation["Run"].speed = 1.6f;
		mesh.animation["Jump"].speed = 1;
		mesh.animation["Tiger"].speed = 1.3f;
		mesh.animation["Right"].speed = 0.7f;
		mesh.animation["Left"].speed = 0.7f;
		mesh.animation["GhaliIdle"].speed = 3;
		mesh.animation["GhaliLeft"].speed = 4;
		mesh.animation["GhaliRight"].speed = 4;
		
		
		kaleske = transform.Find("kaleske/kaleske").gameObject;
		kaleske.animation["KalaskeLeft"].speed = 6;
		kaleske.animation["KalaskeRight"].speed = 6;
		
		Ghali = transform.Find("Ghali").gameObject;
		Ghali.animation["Idle"].speed = 5;
		Ghali.animation["Right"].speed = 5;
		Ghali.animation["Left"].speed = 5;
		Ghali.SetActiveRecursively(false);
		
		yield return new WaitForSeconds(mesh.animation["Hello"].length);
		
		if(GameManager.p.GMode == GameMode.ready)
			mesh.animation.CrossFade("look");
	}
	
	/// <summary>
	/// Timers run every frame, but input and play-time accumulation are skipped while stopped or
	/// paused (timeScale 0). ctrlMode is mirrored to GameManager last, so Pattern and Shadow read
	/// this frame's mode.
	/// </summary>
	public void Update () {	
		
		Timers();
		
		if(Running && Time.timeScale > 0){
			
			Inputs();
			GameManager.p.time += Time.deltaTime;
		}
		AnimDetermine();
		AnimProcess();	
		GameManager.p.ctrlMode = ctrlMode;	
	}
	
	public void FixedUpdate () {
		// Closes about 8×deltaTime of the remaining gap each step; e.g. from 0 toward 1 with
		// deltaTime 0.02, LerpedLine reaches 0.16 and then 0.29.
		LerpedLine = Mathf.Lerp(LerpedLine,Line,Time.deltaTime*8);
		
		MoveMe();
		// Recorded after MoveMe so the next step's kaleske rotation compares against this
		// position.
		OldPos = MyTrans.position;
		
		if(Running){
			Meters += speed * Time.deltaTime * MissionManager.p.Multiply;
			
			MissionManager.p.AddTrip(Line+1,speed*Time.deltaTime);
			
			// Speed ramp: 1 + Meters/20000, clamped to 1..1.8. For example, 8000 m gives 1.4 and
			// the cap is reached at 16000 m, so with fly's extra 0.8, timeScale can reach 2.6.
			TimeScale = 1 + Meters/20000;
			TimeScale = Mathf.Clamp(TimeScale,1,1.8f);
			
			Time.timeScale = TimeScale + ExtraTimeScale;
			
		}else Time.timeScale = 1;
		
		GameManager.p.Score = (int)Meters;
		
	}
	
	/// <summary>
	/// Counts timers down toward zero (they may end slightly negative) and publishes bar values.
	/// FlyBarVal divides by the same duration SetFly assigns, so it runs from 1 to 0; e.g. item
	/// level 2 gives 41 seconds.
	/// </summary>
	public void Timers(){
		if(flyTime > 0)flyTime -= Time.deltaTime;
		if(extraTime > 0)extraTime -= Time.deltaTime;
		if(kaleskeTime > 0)kaleskeTime -= Time.deltaTime;
		if(CharkhingTime > 0)CharkhingTime -= Time.deltaTime;
		
		GameManager.p.FlyBarVal = flyTime/(25 + ShopManager.p.MyItems[0].Level*8);
		GameManager.p.ExtraBarVal = extraTime;
		
		GameManager.p.kaleskeVar = kaleskeTime/20.0f;
		
		// Returns to normal only once both timers have expired. Fly mode is not ended here but by
		// SetCtrlMode(normal), which SetNormal refuses while flyTime is positive.
		if(extraTime <= 0 && kaleskeTime <= 0){
			if(ctrlMode == CtrlMode.extraJump || ctrlMode == CtrlMode.kaleske){
				ctrlMode = CtrlMode.normal;
			}
		}
	}
	
	public void GoToOldLine(){
		
	}
	
	/// <summary>
	/// The editor uses the keyboard and every other platform uses swipes; the clamp keeps repeated
	/// presses at the outermost lane.
	/// </summary>
	public void Inputs(){
		if(Application.platform == RuntimePlatform.WindowsEditor)PCInput();
		else MobileInput();
		Line = Mathf.Clamp(Line,-1,1);
	}
	
	/// <summary>
	/// A swipe fires once per press: Drag is cleared after the first movement of 5 pixels or more
	/// from the press point, and later movement is ignored until the next press.
	/// </summary>
	public void MobileInput(){
		if(Input.GetMouseButtonDown(0)){
			MDownPos = Input.mousePosition;
			Drag = true;
		}
		
		Vector2 drag = (Vector2)Input.mousePosition - MDownPos;
		if(drag.magnitude < 5 || !Drag)return;
		
		// Ratio of horizontal to vertical travel, where |ratio| > 1 means mostly sideways. Drag
		// (30,10) gives 3 and moves one lane right; drag (5,20) gives 0.25 and jumps. A purely
		// horizontal drag yields an infinite ratio, which still counts as sideways.
		float ang = drag.x / drag.y;
		
		Drag = false;
		
		if(Mathf.Abs(ang) > 1){
			if(drag.x > 0){
				OldLine = Line;
				Line++;
			}
			if(drag.x < 0){
				OldLine = Line;
				Line--;
			}
		}else{
			if(drag.y > 0)Jump();			
			if(drag.y < 0)charkh();
		}
	}
	
	public void PCInput(){
		if(Input.GetButtonDown("Jump"))Jump();
		if(Input.GetKeyDown("f"))charkh();
		if(Input.GetKeyDown(KeyCode.LeftArrow)){
			OldLine = Line;
			Line--;
		}
		if(Input.GetKeyDown(KeyCode.RightArrow)){
			OldLine = Line;
			Line++;
		}
	}
	
	/// <summary>
	/// When grounded, cancels any charkh, restarts the jump clip and sets upward speed (2.1 higher
	/// in kaleske mode), which gravity in the MoveMe variants then reduces. When airborne, it only
	/// buffers the request.
	/// </summary>
	public void Jump(){
		if(ctrl.isGrounded){
			if(GameManager.p.Sound)
				audio.PlayOneShot(JumpSound,0.3f);
			
			CancelCharkh();
			mesh.animation.Rewind("Jump");
			
			if(ctrlMode == CtrlMode.kaleske)
				moveDirection.y = jumpSpeed + 2.1f;
			else
				moveDirection.y = jumpSpeed;
			
			MissionManager.p.AddJump(Line+1);
		}else{
			if(ctrlMode != CtrlMode.fly)
				CashedJumped = true;
		}
	}
	
	/// <summary>
	/// Only in normal mode: shrinks the controller to height 0.5 and lowers the model for 0.8
	/// seconds; MoveMeNormal restores it once CharkhingTime runs out.
	/// </summary>
	public void charkh(){
		if(ctrlMode != CtrlMode.normal)return;
		ctrl.height = .5f;
		Vector3 meshPos = mesh.transform.localPosition;
		meshPos.y = .4f;
		mesh.transform.localPosition = meshPos;
		
		CharkhingTime = .8f;
		GameManager.p.Charkhing = true;
		
		MissionManager.p.AddCrowling(Line+1);
	}
	
	/// <summary>
	/// A negative timer makes AnimDetermine and MoveMeNormal treat the charkh as over immediately;
	/// the controller goes back to height 2.
	/// </summary>
	public void CancelCharkh(){
		CharkhingTime = -1;
		ctrl.height = 2;
		Vector3 meshPos = mesh.transform.localPosition;
		meshPos.y = 0;
		mesh.transform.localPosition = meshPos;
		GameManager.p.Charkhing = false;
	}
	
	public void MoveMe(){
		if(ctrlMode == CtrlMode.normal)MoveMeNormal();
		else if(ctrlMode == CtrlMode.fly)MoveMeFly();
		else if(ctrlMode == CtrlMode.extraJump)MoveMeExtraJump();
		else if(ctrlMode == CtrlMode.kaleske)MoveMeKaleske();
		else if(ctrlMode == CtrlMode.die)MoveMeDie();
	}
	
	public void MoveMeNormal(){
	
		if(!Running)return;
		
		ExtraTimeScale = 0;
		
		// Navigation With Dots
		MyNav = Waypoint.p.Navigate(MyNav.position,speed);
		if(MyNav == null)return;
		
		float look;
		
		temp.position = MyNav.position;
		// Move Forward Direction
		moveDirection.x =MyNav.position.x - MyTrans.position.x;
		// The horizontal components are the full offset to the nav point, not scaled by deltaTime,
		// so Move places the character on the path point each step; only vertical speed is
		// integrated.
		moveDirection.z = MyNav.position.z - MyTrans.position.z;
		 
		 
		RaycastHit hit;
		
		// look forward
		look = Mathf.LerpAngle(MyTrans.eulerAngles.y,Mathf.Atan2(MyNav.direction.x,MyNav.direction.z)*Mathf.Rad2Deg,Time.deltaTime*10);
		Vector3 angles = MyTrans.eulerAngles;
		angles.y = look;
		MyTrans.eulerAngles = angles;
		
		// Tilt Line
		TiltVector = Vector3.Cross(Vector3.up,transform.forward);
		
		// Cross(up, forward) is the character's right vector, so the target is the path point
		// shifted sideways; e.g. LerpedLine 1 with LineDistance 3 puts it 3 units right.
		moveDirection += TiltVector * LerpedLine * LineDistance;
				
		Vector3 camPos = CamTarget.localPosition;
		// The camera target shifts opposite to the lane by a quarter of the offset, e.g. -0.75 at
		// lane 1.
		camPos.x = -LerpedLine * LineDistance/4;
		CamTarget.localPosition = camPos;
				
		// Gravity For Jumping
		moveDirection.y -= gravity * Time.deltaTime;
		
		// Move
		ctrl.Move(new Vector3(moveDirection.x,moveDirection.y*Time.deltaTime,moveDirection.z));
		
		// PlayerGround feeds Shadow. When grounded it is the controller's y, raised 0.5 during a
		// charkh. Otherwise it is 1 above the point hit by a downward ray of up to 3 units, and
		// the old value stays if nothing is hit.
		if(ctrl.isGrounded){
			// moveDirection.y = 0 Cause big Slope Bug but We go higher
			moveDirection.y = -10;
			GameManager.p.PlayerGround = MyTrans.position.y;
			
			if(CharkhingTime > 0)
				GameManager.p.PlayerGround += .5f;
			
			// A jump buffered in the air fires here on landing.
			if(CashedJumped){
				CashedJumped = false;
				Jump();
			}
			
		}else{
			if(Physics.Raycast(transform.position,-Vector3.up,out hit,3))
				GameManager.p.PlayerGround = hit.point.y +1;
		}
		
		// After the charkh timer ends, restores height 2 and lifts the character by 0.5.
		if(CharkhingTime <= 0 && ctrl.height == .5f){
			CancelCharkh();	
			Vector3 pos = MyTrans.position;
			pos.y += 0.5f;
			MyTrans.position = pos;
		}
		
	}
	
	/// <summary>
	/// Cruise height for fly mode, set from CreateTransform when fly mode starts.
	/// </summary>
	private float FlyH;
	
	/// <summary>
	/// Sets ExtraTimeScale and clears kaleskeTime even when not running. Vertical speed is the gap
	/// to FlyH with no gravity, so after Move multiplies it by deltaTime the character closes a
	/// fraction of the gap each step; e.g. 12 below at deltaTime 0.02, it rises 0.24.
	/// </summary>
	public void MoveMeFly(){
		ExtraTimeScale = 0.8f;
		kaleskeTime = 0;
		
		if(!Running)return;
		
		// fly type
		moveDirection.y = (FlyH - MyTrans.position.y) * 1;
		// Navigation With Dots
		MyNav = Waypoint.p.Navigate(MyNav.position,speed);
		if(MyNav == null)return;
		
		float look;
		
		temp.position = MyNav.position;
		// Move Forward Direction
		moveDirection.x =MyNav.position.x - MyTrans.position.x;
		moveDirection.z = MyNav.position.z - MyTrans.position.z;
		
		// look forward
		look = Mathf.LerpAngle(MyTrans.eulerAngles.y,Mathf.Atan2(MyNav.direction.x,MyNav.direction.z)*Mathf.Rad2Deg,Time.deltaTime*10);
		Vector3 angles = MyTrans.eulerAngles;
		angles.y = look;
		MyTrans.eulerAngles = angles;
		
		
		
		// Tilt Line
		TiltVector = Vector3.Cross(Vector3.up,transform.forward);
		
		moveDirection += TiltVector * LerpedLine * LineDistance;
		
		
		Vector3 camPos = CamTarget.localPosition;
		camPos.x = -LerpedLine * LineDistance/2.7f;
		CamTarget.localPosition = camPos;
			
			
		// A charkh still active when flying starts is cut short here.
		if(ctrl.height == .5f){
			CancelCharkh();	
			Vector3 pos = MyTrans.position;
			pos.y += 0.5f;
			MyTrans.position = pos;
		}
		
		ctrl.Move(new Vector3(moveDirection.x,moveDirection.y*Time.deltaTime,moveDirection.z));
	}
	
	/// <summary>
	/// Uses normal movement unchanged; the mode ends in Timers when extraTime runs out.
	/// </summary>
	public void MoveMeExtraJump(){
		MoveMeNormal();
	}
	
	/// <summary>
	/// Like normal movement with gravity, but without jump buffering. The kaleske model's parent
	/// turns toward this step's motion (MyTrans.position - OldPos) at 5×deltaTime.
	/// </summary>
	public void MoveMeKaleske(){
		
		ExtraTimeScale = .3f;
		
		if(!Running)return;
		
		// Navigation With Dots
		MyNav = Waypoint.p.Navigate(MyNav.position,speed);
		if(MyNav == null)return;
		
		float look;
		
		temp.position = MyNav.position;
		// Move Forward Direction
		moveDirection.x =MyNav.position.x - MyTrans.position.x;
		moveDirection.z = MyNav.position.z - MyTrans.position.z;
		
		// look forward
		look = Mathf.LerpAngle(MyTrans.eulerAngles.y,Mathf.Atan2(MyNav.direction.x,MyNav.direction.z)*Mathf.Rad2Deg,Time.deltaTime*10);
		Vector3 angles = MyTrans.eulerAngles;
		angles.y = look;
		MyTrans.eulerAngles = angles;
			
		Vector3 GVect;	
		RaycastHit hit;
		// Tilt Line
		TiltVector = Vector3.Cross(Vector3.up,transform.forward);
		
		moveDirection += TiltVector * LerpedLine * LineDistance;
		
		
		Vector3 camPos = CamTarget.localPosition;
		camPos.x = -LerpedLine * LineDistance/2.7f;
		CamTarget.localPosition = camPos;
		
		
		moveDirection.y -= gravity * Time.deltaTime;
		
		GVect = new Vector3(moveDirection.x,moveDirection.y*Time.deltaTime,moveDirection.z);
		
		
		ctrl.Move(GVect);
		
		kaleske.transform.parent.rotation = Quaternion.Lerp(kaleske.transform.parent.rotation,Quaternion.LookRotation(MyTrans.position - OldPos),Time.deltaTime*5);
		
		if(ctrl.isGrounded){
			// moveDirection.y = 0 Cause big Slope Bug but We go higher
			moveDirection.y = -10;
			GameManager.p.PlayerGround = MyTrans.position.y;
			
			if(CharkhingTime > 0)
				GameManager.p.PlayerGround += .5f;
			
		}else{
			// This ray has no length limit, unlike the 3-unit ray in normal movement.
			if(Physics.Raycast(transform.position,-Vector3.up,out hit))
				GameManager.p.PlayerGround = hit.point.y +1;
		}
		
		if(ctrl.height == .5f){
			CancelCharkh();	
			Vector3 pos = MyTrans.position;
			pos.y += 0.5f;
			MyTrans.position = pos;
		}
	}
	
	/// <summary>
	/// Horizontal motion stops. The upward speed of 1 from SetDie holds for 0.2 seconds, then
	/// gravity of 30 applies; the shadow ground sits 0.1 above the hit.
	/// </summary>
	public void MoveMeDie(){
		DieAnimTime += Time.deltaTime;
		
		moveDirection.x = 0;
		moveDirection.z = 0;
		
		if(DieAnimTime > 0.2f)
			moveDirection.y -= 30 * Time.deltaTime;
		
		if(ctrl.height == .5f){
			CancelCharkh();	
			Vector3 pos = MyTrans.position;
			pos.y += 0.5f;
			MyTrans.position = pos;
		}
		
		ctrl.Move(new Vector3(moveDirection.x,moveDirection.y*Time.deltaTime,moveDirection.z));
		
		RaycastHit hit;
		
		if(Physics.Raycast(transform.position,-Vector3.up,out hit,3))
			GameManager.p.PlayerGround = hit.point.y +0.1f;
		
	}
		
	/// <summary>
	/// A charkh overrides every mode. The left/right threshold on LerpedLine - Line differs per
	/// mode (0.35 normal, 0.2 kaleske, 0.25 fly); e.g. a switch from lane 1 to 0 starts with a gap
	/// of 1, so left plays until the gap drops below 0.35. In extraJump and die the previous state
	/// is kept.
	/// </summary>
	public void AnimDetermine(){
		
		if(CharkhingTime > 0)
			AnimState = CharacterState.charkh;
		else{
			if(ctrlMode == CtrlMode.normal){
				if(ctrl.isGrounded){
					AnimState = CharacterState.run;
						
						if(LerpedLine - Line > 0.35f)AnimState = CharacterState.left;
						if(LerpedLine - Line < -0.35f)AnimState = CharacterState.right;
				}else 
					AnimState = CharacterState.jump;
			}
			
			if(ctrlMode == CtrlMode.kaleske){
				if(ctrl.isGrounded){
					AnimState = CharacterState.run;
					
					if(LerpedLine - Line > 0.2f)AnimState = CharacterState.left;
					if(LerpedLine - Line < -0.2f)AnimState = CharacterState.right;
					
				}else AnimState = CharacterState.jump;
			}
			
			if(ctrlMode == CtrlMode.fly){
				AnimState = CharacterState.run;
				if(LerpedLine - Line > 0.25f)AnimState = CharacterState.left;
				if(LerpedLine - Line < -0.25f)AnimState = CharacterState.right;
				
			}
			
		}
		
	}
	
	public void AnimProcess(){
		if(ctrlMode == CtrlMode.normal)AnimProcessNormal();
		else if(ctrlMode == CtrlMode.fly)AnimProcessFly();
		else if(ctrlMode == CtrlMode.extraJump)AnimProcessExtraJump();
		else if(ctrlMode == CtrlMode.kaleske)AnimProcessKaleske();
		else if(ctrlMode == CtrlMode.die)AnimProcessDie();
	}
	
	/// <summary>
	/// Shows the character model, hides kaleske and Ghali only if they are active, then maps
	/// AnimState to a clip. Left and Right use Play, which stops other clips without a cross-fade.
	/// </summary>
	public void AnimProcessNormal(){
		
		if(!Running)return;
		
		if(kaleske.active){
			kaleske.SetActiveRecursively(false);
			mesh.SetActiveRecursively(true);
		}
		
		if(Ghali.active)Ghali.SetActiveRecursively(false);
		
		switch(AnimState){
			case CharacterState.run:
				mesh.animation.CrossFade("Run",.1f);
				break;
			case CharacterState.left:
				mesh.animation.Play("Left");
				break;
			case CharacterState.right:
				mesh.animation.Play("Right");
				break;
			case CharacterState.jump:
				mesh.animation.CrossFade("Jump");
				break;
			case CharacterState.charkh:
				mesh.animation.CrossFade("Tiger");
				break;
		}
	}
	
	
	/// <summary>
	/// Fly mode shows Ghali beside the model and drives both with matching clips; the jump and
	/// charkh states start nothing new.
	/// </summary>
	public void AnimProcessFly(){
		
		if(kaleske.active){
			kaleske.SetActiveRecursively(false);
			mesh.SetActiveRecursively(true);
		}
		if(!Ghali.active)Ghali.SetActiveRecursively(true);
		
		switch(AnimState){
			case CharacterState.run:
				mesh.animation.CrossFade("GhaliIdle",.25f);
				Ghali.animation.CrossFade("Idle",0.25f);
				break;
			case CharacterState.left:
				mesh.animation.Play("GhaliLeft");
				Ghali.animation.Play("Left");
				break;
			case CharacterState.right:
				mesh.animation.Play("GhaliRight");
				Ghali.animation.Play("Right");
				break;
		}
	}
	
	public void AnimProcessExtraJump(){
		if(kaleske.active){
			kaleske.SetActiveRecursively(false);
			mesh.SetActiveRecursively(true);
		}
		
	}
	
	/// <summary>
	/// Swaps the character model for the kaleske model; the left state plays KalaskeRight and the
	/// right state plays KalaskeLeft.
	/// </summary>
	public void AnimProcessKaleske(){
		
		if(!kaleske.active){
			kaleske.SetActiveRecursively(true);
			mesh.SetActiveRecursively(false);
		}
		if(Ghali.active)Ghali.SetActiveRecursively(false);
		
		switch(AnimState){
			case CharacterState.run:
				kaleske.animation.CrossFade("KalaskeIdle",.2f);
				break;
			case CharacterState.left:
				kaleske.animation.Play("KalaskeRight");
				break;
			case CharacterState.right:
				kaleske.animation.Play("KalaskeLeft");
				break;
			case CharacterState.jump:
				break;
			case CharacterState.charkh:
				break;
		}
	}
	
	public void AnimProcessDie(){
		mesh.animation.CrossFade("Die",.1f);
	}
	
	/// <summary>
	/// Entry point for mode changes, including SendMessage calls from Pattern triggers.
	/// </summary>
	public void SetCtrlMode(CtrlMode c){
		switch(c){
			case CtrlMode.normal:
				SetNormal();
				break;
			case CtrlMode.fly:
				SetFly();
				break;
			case CtrlMode.extraJump:
				SetExtraJump();
				break;
			case CtrlMode.kaleske:
				SetKaleske();
				break;
			case CtrlMode.die:
				SetDie();
				break;
		}
	}
	
	/// <summary>
	/// Refused while fly time remains, so a pattern trigger cannot end fly early.
	/// </summary>
	private void SetNormal(){
		if(flyTime > 0)return;
		
		ctrlMode = CtrlMode.normal;
	}
	/// <summary>
	/// FlyH is recomputed only when entering fly, so picking up fly while already flying resets the
	/// timer without changing height; fly also clears extraTime.
	/// </summary>
	private void SetFly(){
		if(ctrlMode != CtrlMode.fly)
			FlyH = RoadManager.p.CreateTransform.position.y + 12;
		
		SoundManager.p.PlayFly();
		
		ctrlMode = CtrlMode.fly;
		extraTime = 0;
		flyTime = 25 + ShopManager.p.MyItems[0].Level*8;
		
		MissionManager.p.AddUseItem00();
	}
	/// <summary>
	/// The duration is 3 seconds per item level; level 0 gives 0, which Timers turns back to normal
	/// on the next frame if kaleskeTime has also run out.
	/// </summary>
	private void SetExtraJump(){
		ctrlMode = CtrlMode.extraJump;
		extraTime = ShopManager.p.MyItems[1].Level*3;
	}
	private void SetKaleske(){
		ctrlMode = CtrlMode.kaleske;
		SoundManager.p.PlayKaleske();
		kaleskeTime = 20;
	}
	/// <summary>
	/// Lifts the character 1 unit and gives a small upward speed before MoveMeDie takes over.
	/// </summary>
	private void SetDie(){
		ctrlMode = CtrlMode.die;
		Vector3 pos = transform.position;
		pos.y += 1;
		transform.position = pos;
		
		moveDirection.y = 1;
	}
	
	public void SetRunning(bool b){
		Running = b;
	}
	public void Die(){
		SetCtrlMode(CtrlMode.die);
	}
	public void GiveMagnet(){
		GameManager.p.GiveMagnet();
	}
}
