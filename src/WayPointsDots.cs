/*
 * Draws the child waypoints as green spheres joined in order by lines, refilling waypoints on each
 * draw.
 */
using UnityEngine;

[System.Serializable]
public class WayPointsDots : MonoBehaviour
{
	public Transform[] waypoints;
	
	public WayPointsDots ()
	{
	}
	
	public virtual void Start ()
	{
		
	}
	
	public virtual void OnDrawGizmos ()
	{
		
		Gizmos.color = Color.green;
		waypoints = gameObject.GetComponentsInChildren<Transform>();
		Transform lastDot = null;
		// Index 0 holds this object's own transform, so drawing starts at 1.
		for (int dotIndex = 1; dotIndex < waypoints.Length; dotIndex++)
		{
			Gizmos.DrawSphere(waypoints[dotIndex].position, 0.3f);
			if (lastDot)
			{
				Gizmos.DrawLine(lastDot.position, waypoints[dotIndex].position);
			}
			lastDot = waypoints[dotIndex];
		}
	}
}
