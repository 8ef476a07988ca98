/*
 * A shop button inside a scrolling Lister. It forwards every touch to the Lister on its
 * grandparent, so a drag that starts on a button still scrolls the list. It buys its item only
 * when a press ends without any drag. For upgrade items it shows the current level as markers L1
 * to L5 and sets the price from that level.
 */
using UnityEngine;

[System.Serializable]
public class ItemBTN : MonoBehaviour 
{
 private bool Dragged;
 private Lister RootLister;

 
 private Transform MyTrans;
 private Vector3 FirstScale;
 public Item myItem;
 public int UpgradeIndex;
 
 
 // Use this for initialization
 public void Start () 
{
	 		RootLister = (Lister)transform.parent.parent.GetComponent(typeof(Lister));
			MyTrans =transform;
			FirstScale = MyTrans.localScale;	
			UpdateUpgrades();
}



  public void OnEnable()
  {

  }

 
  public void TouchDown( Vector2 v ) 
  {

  	RootLister.TouchDown(v);
	// Shrinks to 95% while pressed; a drag or a release restores FirstScale.
	MyTrans.localScale = FirstScale * 0.95f;
		
	}


	public void TouchDrag( Vector2 v ) 
	{
	Dragged = true;
	
	RootLister.TouchDrag(v);
	MyTrans.localScale = FirstScale;
	}
	
	public void TouchUp( Vector2 v ) 
	{
	MyTrans.localScale = FirstScale;
	if (!Dragged)
	DoScript();
	Dragged = false;
	RootLister.TouchUp(v);

	}
	public virtual void DoScript()
	{
	 ShopManager.p.Buy(myItem);
		UpdateUpgrades();
	}
	
	public virtual  void UpdateUpgrades()
	{
		if(myItem.name.Contains("Upgrade"))
		{
			// All five markers are hidden first, then L1 up to the level are shown: level 3 lights
			// L1, L2 and L3.
			int t =  ShopManager.p.MyItems[UpgradeIndex].Level;
		ChangePrice();
		for(int i = 1 ; i < 6 ; i++)
			transform.Find("L" + i).renderer.enabled = false;
			
			for(int i = 1 ; i < t + 1 ; i++)
			transform.Find("L" + i).renderer.enabled = true;
		}
		
	}
	
	 public virtual int ItemIndex()
		{
			if(Equals(myItem.name, ShopManager.p.MyItems[0].name))
				return 0;
				else if (Equals(myItem.name, ShopManager.p.MyItems[1].name))
				return 1;
				else if(Equals(myItem.name, ShopManager.p.MyItems[2].name))
				return 2;
			
			// If the name matches none of the first three MyItems, the result is also 0.
			return 0;
		}
		
		 public  virtual void ChangePrice()
			{
				int t =  ShopManager.p.MyItems[UpgradeIndex].Level;
				
				// Levels 1 to 5 give 3000, 6000, 10000, 15000 and 15000; any other level keeps the
				// current price.
				if(t == 1)
						myItem.price = 3000;
						else if (t == 2)
						myItem.price = 6000;
						else if (t == 3)
						myItem.price = 10000;
						else if (t == 4)
						myItem.price = 15000;
						else if(t == 5)
						myItem.price = 15000;
						
				((TextMesh)transform.Find("price").GetComponent(typeof(TextMesh))).text = myItem.price.ToString();
			}
	
	
}
