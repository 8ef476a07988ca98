/*
 * Turns an invisible trigger into a pickup using a model chosen by Daily.p, with a sun model
 * placed beside it; when the player touches it, the sun's destroy animation plays and the trigger
 * is removed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DailyObjectTrigger : MonoBehaviour
{
	private GameObject mdl;
	private GameObject sun;
	
	public virtual void Start ()
	{
		if(renderer)
			renderer.enabled = false;
		
		mdl = Daily.p.GetModel(gameObject);
		if(mdl)
		{
			GameObject mdl2 = Instantiate(mdl,transform.position+new Vector3(0,-0.5f,0),transform.rotation) as GameObject;
			mdl2.transform.parent = transform;
			
			sun = Instantiate(Daily.p.SunMDL,transform.position+new Vector3(0,-0.5f,0),transform.rotation) as GameObject;
			sun.transform.parent = transform;
			Vector3 pos = sun.transform.localPosition;
			pos.z = 1;
			sun.transform.localPosition = pos;
			// Parenting first makes local z = 1 one unit along the trigger's forward axis.
			// Detaching keeps that world spot, so the sun outlives Destroy(gameObject).
			sun.transform.parent = null;
		}
	}
	
	public virtual IEnumerator OnTriggerEnter (Collider other)
	{
		if(other.tag == "Player"){
			if(!mdl)
				yield break;
			
			sun.transform.Find("Sun").animation.Play("ItemSunDestroy");
			
			// Only a model whose name starts with "7" calls Daily.p.Pick and vanishes at once;
			// other models vanish after one second.
			if(mdl.name.StartsWith("7"))
			{
				Daily.p.Pick();
				Destroy(gameObject);
			}
			else
			{
				yield return new WaitForSeconds(1);
				Destroy(gameObject);
			}
			
		}
	}
}
