using System;

[System.Serializable]
public class WayPointsDots : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform[] waypoints;
	
	public WayPointsDots ()
	{
	}
	
	public virtual void Start ()
	{
		
	}
	
	public virtual void OnDrawGizmos ()
	{
		
		UnityEngine.Gizmos.color = UnityEngine.Color.green;
		// Index 0 from GetComponentsInChildren is this object's own transform, so the loop starts
		// at 1.
		waypoints = gameObject.GetComponentsInChildren<UnityEngine.Transform>();
		UnityEngine.Transform lastDot = null;
		for (int dotIndex = 1; dotIndex < waypoints.Length; dotIndex++)
		{
			UnityEngine.Gizmos.DrawSphere(waypoints[dotIndex].position, 0.3f);
			// The first dot has nothing before it, so no line is drawn to it.
			if (lastDot)
			{
				UnityEngine.Gizmos.DrawLine(lastDot.position, waypoints[dotIndex].position);
			}
			lastDot = waypoints[dotIndex];
		}
	}
}
