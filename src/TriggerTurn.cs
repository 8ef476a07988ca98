/*
 * Turns a Player-tagged collider to this trigger's yaw when it is within 3 units and the last
 * horizontal mouse direction, rotated by the player's rotation, equals the trigger's forward.
 */
using UnityEngine;
using System;

[Serializable]
public class TriggerTurn : MonoBehaviour {

	public bool inTrigger;
	public Vector3 mouseX;

	public TriggerTurn ()
	{

	}

	public virtual void Update ()
	{
		if (!inTrigger)
		{
			return;
		}

		if (Input.GetAxis("Mouse X") != 0)
		{
			// Only the sign is kept, so mouseX is (1,0,0) or (-1,0,0) and holds that value while
			// the mouse rests. Before any movement it is zero and matches no forward.
			mouseX = new Vector3(Mathf.Sign(Input.GetAxis("Mouse X")), 0, 0);

		}

	}

	public virtual void OnTriggerStay (Collider other)
	{
		if (other.tag != "Player")
		{
			return;
		}
		
		print ((other.transform.rotation * mouseX).ToString());
		inTrigger = true;

        if (Vector3.Distance(other.transform.position, transform.position) < 3
                    && (other.transform.rotation * mouseX) == transform.forward)
        {

            Vector3 angle = other.transform.eulerAngles;
            angle.y = transform.eulerAngles.y;

            other.transform.eulerAngles = angle;
        }

	}
	
	public virtual void OnTriggerExit (Collider other)
	{
		if (other.tag != "Player")
		{
			return;
		}
		inTrigger = false;
	}

}
