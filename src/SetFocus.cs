/*
 * Hands its own TextMesh to KeyBoard.p as the focused field when it is touched.
 */
using UnityEngine;

 
[System.Serializable]
public class SetFocus : MonoBehaviour 
{
private TextMesh t ;
	// Use this for initialization
	
	public virtual void Start () 
		{
		t= (TextMesh)GetComponent(typeof(TextMesh));

	}
	
public virtual	void TouchUp () 
	{
KeyBoard.p.SetFocus(t);

	}

}
