/*
 * Result of one waypoint navigation step; nextNode starts at one.
 */
using UnityEngine;
using System;

[Serializable]
public class Nav {
	
	public Vector3 position;
	public Vector3 direction;
	public int nextNode;
	
	public Nav(){
		
		nextNode = 1;
		
	}

}
