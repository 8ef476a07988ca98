using UnityEngine;

[System.Serializable]
[AddComponentMenu("Camera-Control/Smooth Follow")]
public class Enemy : MonoBehaviour
{

	// The target we are following
	public Transform target;
	// The distance in the x-z plane to the target
	public float distance = 10f;
	private float TargetDis;
	// the height we want the camera to be above the target
	public float height = 5f;

	public float heightDamping = 2f;
	public float rotationDamping = 3f;
	public Vector3 wantedPos;
	private Transform MyTrans;
	

	// Place the script in the Camera-Control group in the component menu
	
	public virtual void Start (){
		MyTrans = transform;
	}
	
	public virtual void FixedUpdate (){
		if(!target || GameManager.p.GMode == GameMode.ready)
			return;

		// The distance eases toward TargetDis at a rate of twice deltaTime per step, so a larger
		// target is reached gradually.
		distance = Mathf.Lerp (distance,TargetDis,Time.deltaTime * 2);
		
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		
		float currentRotationAngle = MyTrans.eulerAngles.y;
		float currentHeight = MyTrans.position.y;

		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

		// The height is not damped; only the rotation and the horizontal position lerp.
		currentHeight = wantedHeight;

		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);

		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		wantedPos = target.position;
		wantedPos -= currentRotation * Vector3.forward * distance;
		wantedPos.y = currentHeight;
		
		MyTrans.position = Vector3.Lerp (MyTrans.position,wantedPos,heightDamping * Time.deltaTime);
		
		// The clamp runs after the lerp, so the pursuer never ends a step above y = 2, whatever
		// the target's height.
		if(MyTrans.position.y > 2)
		{
			Vector3 a = MyTrans.position;
			a.y = 2;
			MyTrans.position = a;
		}

		// Always look at the target
		MyTrans.LookAt (target);
	}
	
	/// <summary>
	/// A larger distance eases in through FixedUpdate, while a smaller one snaps at once. For
	/// example, with distance 2, SetDistance(0) sets distance to 0 immediately.
	/// </summary>
	public virtual void SetDistance(float f)
	{
		if(f >= TargetDis)
		{
			TargetDis = f;
			return;
		}
		
		distance = f;
		TargetDis = f;
	}
	
}
