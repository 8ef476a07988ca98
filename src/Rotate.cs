/*
 * Turns its object every physics step by RotationVector degrees per second.
 */
using UnityEngine;

[System.Serializable]
 public class Rotate : MonoBehaviour
 {
 public Vector3 RotationVector;
 private Transform mTrans;
 
 // Use this for initialization
 public void Start () 
{
	mTrans = transform;
	
}

 public void FixedUpdate () 
{
	mTrans.Rotate(RotationVector * Time.deltaTime);
}
}
