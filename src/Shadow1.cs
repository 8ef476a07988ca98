/*
 * Keeps a shadow under the target's x and z at the height the shadow started at, plus 0.1.
 */
using UnityEngine;

public class Shadow1 : MonoBehaviour{
	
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
		MyTrans.position = target.position;
		Vector3 pos = MyTrans.position;
		pos.y = firstY + 0.1f; // 0.1 to cant Merge with floor
		MyTrans.position = pos;
	}
	
	/// <summary>
	/// Swaps to the player or kaleske texture when GameManager's mode is normal or kaleske and
	/// differs from the cached one, and shifts the shadow half a unit back along target.forward
	/// once the game is finished.
	/// </summary>
	public void manageTexture(){
		if(GameManager.p.ctrlMode == CtrlMode.normal && thisShadow != 0){
			thisShadow = 0;
			renderer.material.mainTexture = PlayerShadow;
		}
		if(GameManager.p.ctrlMode == CtrlMode.kaleske && thisShadow != 1){
			thisShadow = 1;
			renderer.material.mainTexture = KaleskeShadow;
		}
		
		if(GameManager.p.GMode == GameMode.finished)
			MyTrans.position = MyTrans.position - target.forward/2;
	}
}
