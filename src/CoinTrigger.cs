using UnityEngine;

[System.Serializable]
public class CoinTrigger : MonoBehaviour
{
	// With a magnet, coins closer than this to the player fly to it.
	public float MagnetDistance = 12f;
	public float MagnetSpeed = 10f;
	
	public virtual void Update ()
	{
		if(!GameManager.p.HasMagnet)
			return;
		
		Transform player = GameManager.p.Player.transform;
		if(Vector3.Distance(transform.position,player.position) < MagnetDistance)
			transform.position = Vector3.Lerp(transform.position,player.position,MagnetSpeed * Time.deltaTime);
	}
	
	public virtual void OnTriggerEnter (Collider other)
	{
		if(other.tag != "Player")
			return;
		
		GameManager.p.AddCoin(1);
		Destroy(gameObject);
	}
}
