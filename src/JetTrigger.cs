/*
 * On player contact, passes its CtrlMode to the player, counts a mission pickup for fly mode, then
 * removes itself.
 */
using UnityEngine;

[System.Serializable]
public class JetTrigger : MonoBehaviour
{
	public CtrlMode mode;
	
	public virtual void OnTriggerEnter (Collider other)
	{
		if(other.tag != "Player")
			return;
		
		other.SendMessage("SetCtrlMode",mode);
		
		if(mode == CtrlMode.fly)
			MissionManager.p.AddPickItem00();
		
		Destroy(gameObject);
	}
}
