/*
 * Places a shadow quad under the target at GameManager.p.PlayerGround plus 0.1, fades it with
 * height, and switches its texture between player and kaleske when the mode changes.
 */
using UnityEngine;

public class Shadow : MonoBehaviour{
	
	public Transform target;
	
	private Transform MyTrans;
	private float firstY;
	
	public Texture PlayerShadow;
	public Texture KaleskeShadow;
	
	private int thisShadow; // 0pleyer 1kaleske
	
	public void Start(){
		firstY = transform.position.y;
		MyTrans = transform;
		
	}
	
	public void Update(){
		
		firstY = GameManager.p.PlayerGround; //result of raypast in motor
		
		
		MyTrans.position = target.position;
		Vector3 pos = MyTrans.position;
		pos.y = firstY + 0.1f; // 0.1 to cant Merge with floor
		MyTrans.position = pos;
		
		Color col = renderer.material.color;
		// Alpha falls linearly with height above ground: 0.6 at the ground, 0.3 at 0.9 units up, 0
		// at 1.8.
		col.a = 0.6f - (target.position.y - firstY) / 3;
		renderer.material.color = col;
		
		manageTexture();
	}
	
	public void manageTexture(){
		// thisShadow caches the applied texture, so the material changes only when the mode
		// changes.
		if(GameManager.p.ctrlMode == CtrlMode.normal && thisShadow != 0){
			thisShadow = 0;
			renderer.material.mainTexture = PlayerShadow;
		}
		if(GameManager.p.ctrlMode == CtrlMode.kaleske && thisShadow != 1){
			thisShadow = 1;
			renderer.material.mainTexture = KaleskeShadow;
		}
		
		// Update resets the position from the target first, so this gives a steady offset of half
		// a unit behind rather than drifting.
		if(GameManager.p.GMode == GameMode.finished)
			MyTrans.position = MyTrans.position - target.forward/2;
	}
}
