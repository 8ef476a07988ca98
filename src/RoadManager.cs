/*
 * Keeps a chain of road pattern instances. Each new one is placed at CreateTransform, which then
 * moves to that instance's child CT, so the next piece starts where this one ends. The static p is
 * set in Awake for other scripts to use.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoadManager : MonoBehaviour{
	
	[System.NonSerialized]
	public static RoadManager p;
	
	public GameObject[] EasyPatterns;
	
	public GameObject[] Patterns;
	public GameObject[] FlyPatterns;
	
	public Transform CreateTransform;
	
	private GameObject newP;
	
	public List<GameObject> Ps;
	
	public void Awake(){
		p = this;
	}
	
	public void Start () {
	
	}

	public void Update () {
	
	}
	
	public void MoveCT(Vector3 position,Quaternion rotation){
		CreateTransform.position = position;
		CreateTransform.rotation = rotation;
	}
	
	/// <summary>
	/// Picks a pool: any fly time left selects fly patterns, a score under 1500 selects easy ones,
	/// otherwise the regular set. Once more than 3 instances are live, the oldest is destroyed.
	/// </summary>
	public void CreatePattern(){
		GameObject pattern;
		
		if(GameManager.p.FlyBarVal > 0)
			pattern = FlyPatterns[Random.Range(0,FlyPatterns.Length)];
		else if(GameManager.p.Score < 1500)
			pattern = EasyPatterns[Random.Range(0,EasyPatterns.Length)];
		else
			pattern = Patterns[Random.Range(0,Patterns.Length)];
		
		newP = (GameObject)Instantiate(pattern,CreateTransform.position,CreateTransform.rotation);
		
		CreateTransform.position = newP.transform.Find("CT").position;
		CreateTransform.rotation = newP.transform.Find("CT").rotation;
		
		Ps.Add(newP);
		
		if(Ps.Count > 3){
			Destroy(Ps[0]);
			Ps.RemoveAt(0);
		}
		
	}
	
	public void CreatePattern1(int i){
		GameObject pattern;
		
		pattern = Patterns[i];
		
		
		newP = (GameObject)Instantiate(pattern,CreateTransform.position,CreateTransform.rotation);
		
		CreateTransform.position = newP.transform.Find("CT").position;
		CreateTransform.rotation = newP.transform.Find("CT").rotation;
		
		Ps.Add(newP);
		
	}
	
	/// <summary>
	/// Always leaves at least two instances in place.
	/// </summary>
	public void Delete(){
		if(Ps.Count > 2){
			Destroy(Ps[0]);
			Ps.RemoveAt(0);
		}
	}
}
