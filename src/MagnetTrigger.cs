/*
 * On player contact, sends GiveMagnet to the touching object and removes itself.
 */
using UnityEngine;

[System.Serializable]
public class MagnetTrigger : MonoBehaviour
{
	public virtual void OnTriggerEnter (Collider other)
	{
		if(other.tag != "Player")
			return;
		
		other.SendMessage("GiveMagnet");
		Destroy(gameObject);
	}
}
