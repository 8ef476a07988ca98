/*
 * Places a chase camera behind target on each physics step, chosen by GameManager.p.GMode: nothing
 * while ready, PlayingCam while playing, FinishedCam once finished. Each variant eases yaw toward
 * the target's yaw and height toward a goal set by the mode. It then sets the camera distance
 * behind the target, eases pitch toward a fixed tilt and blends the field of view. The ReadyCam
 * variants repeat these steps with other goals, and FixedUpdate does not call them.
 */
using System;
using UnityEngine;
using UnityPersianPatcher;

[Serializable]
public class SmoothFollow : MonoBehaviour
{
	public virtual void Start()
	{
		MyTrans = transform;
	}

	public virtual void FixedUpdate()
	{
		GameMode gMode = GameManager.p.GMode;
		
		if (GameMode.ready == gMode)
		{
			return;
		}
		else if (GameMode.playing == gMode)
		{
			PlayingCam();
		}
		else if (GameMode.finished == gMode)
		{
			FinishedCam();
		}
	}

	public virtual void ReadyCam2()
	{
		float angle = target.eulerAngles.y;
		float targetHeight = 0;
		float currentAngle = MyTrans.eulerAngles.y;
		float currentHeight = MyTrans.position.y;
		// Damping times deltaTime is the share of the gap closed per step: rotationDamping 3 with
		// a 0.02 s step closes 6%, and LerpAngle takes the short way across 0/360.
		currentAngle = Mathf.LerpAngle(currentAngle, angle, rotationDamping * Time.deltaTime);
		currentHeight = Mathf.Lerp(currentHeight, targetHeight, heightDamping * Time.deltaTime);
		Quaternion currentRotation = Quaternion.Euler(0, currentAngle, 0);
		// Position is rebuilt each step from the target and then pushed back distance units
		// against the smoothed yaw, so only yaw, height and tilt carry smoothing.
		MyTrans.position = target.position;
		MyTrans.position = MyTrans.position - currentRotation * Vector3.forward * distance;
		Vector3 position = MyTrans.position;
		position.y = currentHeight;
		MyTrans.position = position;
		Vector3 eulerAngles = MyTrans.eulerAngles;
		eulerAngles.y = currentAngle;
		MyTrans.eulerAngles = eulerAngles;
		float tilt = Mathf.LerpAngle(MyTrans.eulerAngles.x, 15f, rotationDamping * Time.deltaTime);
		eulerAngles = MyTrans.eulerAngles;
		eulerAngles.x = tilt;
		MyTrans.eulerAngles = eulerAngles;
		camera.fov = Mathf.Lerp(camera.fov, fov, Time.deltaTime * 2);
	}

	public virtual void ReadyCam()
	{
		float angle = target.eulerAngles.y;
		float currentAngle = MyTrans.eulerAngles.y;
		float currentHeight = MyTrans.position.y;
		currentAngle = Mathf.LerpAngle(currentAngle, angle, rotationDamping * Time.deltaTime);
		// Height and tilt goals come from tempH and tempfloat, and this variant leaves the field
		// of view untouched.
		currentHeight = Mathf.Lerp(currentHeight, tempH, heightDamping * Time.deltaTime);
		Quaternion currentRotation = Quaternion.Euler(0, currentAngle, 0);
		MyTrans.position = target.position;
		MyTrans.position = MyTrans.position - currentRotation * Vector3.forward * distance;
		Vector3 position = MyTrans.position;
		position.y = currentHeight;
		MyTrans.position = position;
		Vector3 eulerAngles = MyTrans.eulerAngles;
		eulerAngles.y = currentAngle;
		MyTrans.eulerAngles = eulerAngles;
		float tilt = Mathf.LerpAngle(MyTrans.eulerAngles.x, tempfloat, rotationDamping * Time.deltaTime);
		eulerAngles = MyTrans.eulerAngles;
		eulerAngles.x = tilt;
		MyTrans.eulerAngles = eulerAngles;
	}

	public virtual void PlayingCam()
	{
		float angle = target.eulerAngles.y;
		float targetHeight = 0;
		// Stops any running camera animation before the scripted placement below.
		if (animation.isPlaying)
		{
			animation.Stop();
		}
		// The height goal and fov depend on the control mode; if no mode matches, targetHeight
		// stays 0 and fov keeps its last value. Example: ground 2 and height 5 give 7, or 4.5
		// while Charkhing.
		if (CtrlMode.normal == GameManager.p.ctrlMode)
		{
			if (!GameManager.p.Charkhing)
			{
				targetHeight = GameManager.p.PlayerGround + height;
			}
			else
			{
				targetHeight = GameManager.p.PlayerGround + height - 2.5f;
			}
			fov = 60;
		}
		if (CtrlMode.fly == GameManager.p.ctrlMode)
		{
			// In fly mode the camera follows the target's own height, not the ground.
			targetHeight = target.position.y;
			fov = 70;
		}
		if (CtrlMode.kaleske == GameManager.p.ctrlMode)
		{
			targetHeight = GameManager.p.PlayerGround + height - 1;
			fov = 70;
		}
		float currentAngle = MyTrans.eulerAngles.y;
		float currentHeight = MyTrans.position.y;
		currentAngle = Mathf.LerpAngle(currentAngle, angle, rotationDamping * Time.deltaTime);
		currentHeight = Mathf.Lerp(currentHeight, targetHeight, heightDamping * Time.deltaTime);
		Quaternion currentRotation = Quaternion.Euler(0, currentAngle, 0);
		MyTrans.position = target.position;
		MyTrans.position = MyTrans.position - currentRotation * Vector3.forward * distance;
		Vector3 position = MyTrans.position;
		position.y = currentHeight;
		MyTrans.position = position;
		Vector3 eulerAngles = MyTrans.eulerAngles;
		eulerAngles.y = currentAngle;
		MyTrans.eulerAngles = eulerAngles;
		float tilt = Mathf.LerpAngle(MyTrans.eulerAngles.x, 15f, rotationDamping * Time.deltaTime);
		eulerAngles = MyTrans.eulerAngles;
		eulerAngles.x = tilt;
		MyTrans.eulerAngles = eulerAngles;
		camera.fov = Mathf.Lerp(camera.fov, fov, Time.deltaTime * 2);
	}

	public virtual void FinishedCam()
	{
		float angle = target.eulerAngles.y;
		float targetHeight;
		// SharkScale decays toward zero at 15 times deltaTime per step and scales the PingPong
		// argument below, so the fov wobble between 70 and 80 slows and settles near 70.
		SharkScale = Mathf.Lerp(SharkScale, 0f, Time.deltaTime * 15);
		// The finished height defaults to 2.5 below the normal one, is fixed at 15 in fly mode and
		// matches the playing value for kaleske.
		targetHeight = GameManager.p.PlayerGround + height - 2.5f;
		if (CtrlMode.fly == GameManager.p.ctrlMode)
		{
			targetHeight = 15;
		}
		if (CtrlMode.kaleske == GameManager.p.ctrlMode)
		{
			targetHeight = GameManager.p.PlayerGround + height - 1;
			fov = 70;
		}
		float currentAngle = MyTrans.eulerAngles.y;
		float currentHeight = MyTrans.position.y;
		currentAngle = Mathf.LerpAngle(currentAngle, angle, rotationDamping * Time.deltaTime);
		currentHeight = Mathf.Lerp(currentHeight, targetHeight, heightDamping * Time.deltaTime);
		Quaternion currentRotation = Quaternion.Euler(0, currentAngle, 0);
		MyTrans.position = target.position;
		// The camera sits 0.2 units farther back than during play.
		MyTrans.position = MyTrans.position - currentRotation * Vector3.forward * (distance + 0.2f);
		Vector3 position = MyTrans.position;
		position.y = currentHeight;
		MyTrans.position = position;
		Vector3 eulerAngles = MyTrans.eulerAngles;
		eulerAngles.y = currentAngle;
		MyTrans.eulerAngles = eulerAngles;
		float tilt = Mathf.LerpAngle(MyTrans.eulerAngles.x, 15f, rotationDamping * Time.deltaTime);
		eulerAngles = MyTrans.eulerAngles;
		eulerAngles.x = tilt;
		MyTrans.eulerAngles = eulerAngles;
		camera.fov = 60 + Mathf.PingPong(Time.time * 100 * SharkScale, 10f) + 10;
	}

	public Transform target;
	
	public float distance = 10f;
	
	public float height = 5f;
	
	public float heightDamping = 2f;
	
	public float rotationDamping = 3f;
	
	public float fov = 60;
	
	public float tempfloat = -20;
	
	public float tempH = 3;
	
	private Transform MyTrans;
	
	public float SharkScale = 1;
}
