/*
 * Moves a caller along Waydots one step at a time and exposes the last awakened instance through
 * p. Navigate and Navigate2 step toward Waydots[nextNode] and advance nextNode once within 2
 * units. In Navigate, running past the last dot ends the run through Die.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class Waypoint : MonoBehaviour {

	[NonSerialized]
	public static Waypoint p;
	
	public List<Transform> Waydots;
	
	public int nextNode;
	
	public Waypoint(){
		
		nextNode = 1;
		
	}

	public virtual void Awake ()
	{
		p = this;
	}

	public virtual void Update () {
	
	}
	
	public virtual Nav Navigate (Vector3 T, float Speed)
	{
		Nav Look = new Nav();
		
		if (this.nextNode > (Waydots.Count - 1))
		{
			Die();
		}
		else
		{
			Vector3 dir = (Waydots[nextNode].position - T);
			// The step is Speed times frame time: from the origin toward (0,0,10) at Speed 5 with
			// 0.02 s, it gives (0,0,0.1).
			Look.position = T + dir.normalized * Speed * Time.deltaTime;
			Look.direction = dir.normalized;
			
			if (dir.magnitude < 2)
				nextNode++;
			return Look;
		}
		return null;
	}
	
	public virtual Nav Navigate2 (Vector3 T, float Speed)
	{
		Nav Look = new Nav();
		// Here the step is Speed itself, and nextNode must be inside Waydots.
		Vector3 dir = (Waydots[nextNode].position - T);
		Look.position = T + dir.normalized * Speed;
		Look.direction = dir.normalized;
		
		if (dir.magnitude < 2)
			nextNode++;
		
		return Look;		
	}

	public virtual void SetDots (Transform T)
	{
		Waydots.Clear();

		Component[] children = T.GetComponentsInChildren(typeof(Transform));

		// Starts at 1 to skip T's own transform; nextNode is not reset.
		for(int i=1; i<children.Length ; i++){
			Waydots.Add((Transform)children[i]);
		}
	}

	public virtual void AddDots (Transform T, bool c)
	{
		Component[] children = T.GetComponentsInChildren(typeof(Transform));
		for (int i = 1; i < children.Length; i++)
		{
			Waydots.Add((Transform)children[i]);
		}

		if (c)
		{
			RoadManager.p.CreatePattern();
		}
	}
	
	public virtual void Die ()
	{
		GameManager.p.Player.SendMessage("SetRunning", false);
		GameManager.p.SetEnemyNear();
		GameManager.p.StartCoroutine_Auto(GameManager.p.Finish());

	}
}
