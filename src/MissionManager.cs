/*
 * Tracks player activity counters toward a ladder of nine missions, each with three numeric goals,
 * and shows the progress in text meshes. Event methods such as AddJump or AddCoin raise counters
 * and call CheckMisiion, which runs the Misiion method for the current Multiply level. That method
 * either calls Skip when all three goals are met, or calls SetTexts to rebuild the three lines in
 * Texts. Display then copies Texts and the level into the TextMesh fields. Skip raises the level,
 * zeroes every counter, saves through StaticsVars and checks again; Awake publishes the instance
 * in p, and Start loads saved totals before the first check.
 */
using UnityEngine;
using UnityPersianPatcher;

[System.Serializable]
public class MissionManager : MonoBehaviour
{
	[System.NonSerialized]
	public static MissionManager p;
	/// <summary>
	/// Current mission level, handled as 1 to 9 by CheckMisiion; SetTexts uses it to select
	/// Missions[Multiply-1], and it is stored under key 0.
	/// </summary>
	public int Multiply = 1;
	/// <summary>
	/// Per-lane arrays are indexed by the l argument of the Add methods; Load, Save and Skip use
	/// indices 0 to 2, so each array needs at least three elements.
	/// </summary>
	public int[] jumpThis;
	public int[] jumpTotal;
	public int[] crowlThis;
	public int[] crowlTotal;
	/// <summary>
	/// Distance totals are floats, but Save floors them to int, so fractions are dropped across a
	/// reload (for example, 699.8 is saved as 699).
	/// </summary>
	public float[] tripThis;
	public float[] tripTotal;
	public int collidThis;
	public int collidTotal;
	public int coinThis;
	public int coinTotal;
	public int coinSpentTotal;
	public int pickItem00Total;
	public int useItem00Total;
	public int pickItem01Total;
	public int useItem01Total;
	public int pickItem02Total;
	public int useItem02Total;
	public TextMesh MultiplyText;
	public TextMesh MultiplyText1;
	/// <summary>
	/// Holds the three progress lines that SetTexts builds and Display shows; Texts, TextBoxes and
	/// PauseTexts each need at least three entries.
	/// </summary>
	public string[] Texts;
	public TextMesh[] TextBoxes;
	public TextMesh[] PauseTexts;
	/// <summary>
	/// Shown on a line whose goal is met; it is patched once in Start, while OneText is patched
	/// each time it is used.
	/// </summary>
	public string NothingText = "";
	public string OneText = "";
	/// <summary>
	/// Holds one entry per level, with the three goal captions for that level; it is indexed by
	/// Multiply-1.
	/// </summary>
	public Mission[] Missions;
	public virtual void Awake ()
	{
		p = this;
	}
	
	public virtual void Start ()
	{
		// Patched before the first check, so the first SetTexts already appends the converted
		// text.
		NothingText = PersianCharacterPatcher.Patch (NothingText);
		Load ();
		CheckMisiion ();
		// CheckMisiion already ends with Display, so this call shows the same texts a second time.
		Display ();
	}
	
	public virtual void Load()
	{
		// Key 0 holds the level; each counter group uses a multiple of ten, and the last digit
		// picks the lane. Save uses the same keys, so both methods must change together.
		Multiply = StaticsVars.LoadMissions(0);
		
		jumpTotal[0] = StaticsVars.LoadMissions(10);
		jumpTotal[1] = StaticsVars.LoadMissions(11);
		jumpTotal[2] = StaticsVars.LoadMissions(12);
		
		crowlTotal[0] = StaticsVars.LoadMissions(20);
		crowlTotal[1] = StaticsVars.LoadMissions(21);
		crowlTotal[2] = StaticsVars.LoadMissions(22);
		
		tripTotal[0] = StaticsVars.LoadMissions(30);
		tripTotal[1] = StaticsVars.LoadMissions(31);
		tripTotal[2] = StaticsVars.LoadMissions(32);
		
		collidTotal = StaticsVars.LoadMissions(40);
		
		coinTotal = StaticsVars.LoadMissions(50);
		
		pickItem00Total = StaticsVars.LoadMissions(60);
		useItem00Total = StaticsVars.LoadMissions(70);
		
		pickItem01Total = StaticsVars.LoadMissions(80);
		useItem01Total = StaticsVars.LoadMissions(90);
		
		pickItem02Total = StaticsVars.LoadMissions(100);
		useItem02Total = StaticsVars.LoadMissions(110);
		
		coinSpentTotal = StaticsVars.LoadMissions(120);
	}
	
	public virtual void Save()
	{
		StaticsVars.SaveMissions(0,Multiply);
		
		StaticsVars.SaveMissions(10,jumpTotal[0]);
		StaticsVars.SaveMissions(11,jumpTotal[1]);
		StaticsVars.SaveMissions(12,jumpTotal[2]);		
		
		StaticsVars.SaveMissions(20,crowlTotal[0]);
		StaticsVars.SaveMissions(21,crowlTotal[1]);
		StaticsVars.SaveMissions(22,crowlTotal[2]);		
		
		StaticsVars.SaveMissions(30,(int)Mathf.Floor(tripTotal[0]));
		StaticsVars.SaveMissions(31,(int)Mathf.Floor(tripTotal[1]));
		StaticsVars.SaveMissions(32,(int)Mathf.Floor(tripTotal[2]));		
		
		StaticsVars.SaveMissions(40,collidTotal);	

		StaticsVars.SaveMissions(50,coinTotal);

		StaticsVars.SaveMissions(60,pickItem00Total);
		StaticsVars.SaveMissions(70,useItem00Total);
		
		StaticsVars.SaveMissions(80,pickItem01Total);
		StaticsVars.SaveMissions(90,useItem01Total);
		
		StaticsVars.SaveMissions(100,pickItem02Total);
		StaticsVars.SaveMissions(110,useItem02Total);
		
		StaticsVars.SaveMissions(120,coinSpentTotal);
	}
	
	public virtual void Display()
	{
		MultiplyText.text = Multiply.ToString();
        MultiplyText1.text = (Multiply + 1).ToString();
		TextBoxes[0].text = Texts[0];
		TextBoxes[1].text = Texts[1];
		TextBoxes[2].text = Texts[2];
	
		PauseTexts[0].text = Texts[0];
		PauseTexts[1].text = Texts[1];
		PauseTexts[2].text = Texts[2];
	}
	
	public virtual void CheckMisiion()
	{
		// A level outside 1 to 9 matches no case, so Texts stays as it was and Display shows it
		// again.
		switch(Multiply)
		{
			case 1:
				Misiion1();
				break;
			case 2:
				Misiion2();
				break;
			case 3:
				Misiion3();
				break;
			case 4:
				Misiion4();
				break;
			case 5:
				Misiion5();
				break;
			case 6:
				Misiion6();
				break;
			case 7:
				Misiion7();
				break;
			case 8:
				Misiion8();
				break;
			case 9:
				Misiion9();
				break;
		}
		
		Display();
	}
	
	/// <summary>
	/// The p arguments are current progress and the t arguments are targets, paired by position
	/// with the three text lines.
	/// </summary>
	public virtual void SetTexts(int p1,int p2,int p3,int t1,int t2,int t3)
	{
		string t;
		// Resets all three lines to full opacity first, because a line faded by an earlier call
		// may not be complete any more.
		Color color0 = TextBoxes[0].renderer.material.color;
		color0.a = 1;
		TextBoxes[0].renderer.material.color = color0;
		
		Color color1 = TextBoxes[1].renderer.material.color;
		color1.a = 1;
		TextBoxes[1].renderer.material.color = color1;

		Color color2 = TextBoxes[2].renderer.material.color;
		color2.a = 1;
		TextBoxes[2].renderer.material.color = color2;
				
		t = string.Empty;
		Texts[0]= PersianCharacterPatcher.Patch(Missions[Multiply-1].text1);
		Texts[0] +="\n";
		// Example: with p1 498 and t1 500 the line gets the remaining label plus 2; with 499 it
		// gets OneText; with 500 or more it takes the else branch.
		if(p1<t1)
		{
			if(t1-p1>1)
			{
				t = PersianCharacterPatcher.Patch(" تا مونده");
				Texts[0] += t+(t1-p1).ToString();
			}
			else
			{
				t = PersianCharacterPatcher.Patch(OneText);
				Texts[0] += t;
			}
		}
		else
		{
			// The goal is reached, so NothingText is appended and the line is faded to partial
			// alpha.
			t = NothingText;
			Texts[0] += t;
			Color faded0 = TextBoxes[0].renderer.material.color;
			faded0.a = 0.55f;
			TextBoxes[0].renderer.material.color = faded0;
		}
		
		Texts[1]= PersianCharacterPatcher.Patch(Missions[Multiply-1].text2);
		Texts[1] +="\n";

		if(p2<t2)
		{
			if(t2-p2>1)
			{
			t = PersianCharacterPatcher.Patch(" تا مونده ");
			Texts[1] += t+(t2-p2).ToString();
			}
			else
			{
				t = PersianCharacterPatcher.Patch(OneText);
				Texts[1] += t;
			}
		}
		else
		{
			t = NothingText;
			Texts[1] += t;
			Color faded1 = TextBoxes[1].renderer.material.color;
			faded1.a = 0.5f;
			TextBoxes[1].renderer.material.color = faded1;
		}
		
		
		
		Texts[2]= PersianCharacterPatcher.Patch(Missions[Multiply-1].text3);
		Texts[2] +="\n";
		if(p3<t3)
		{
			if(t3-p3>1)
			{
				t = PersianCharacterPatcher.Patch(" تا مونده");
				Texts[2] += t+(t3-p3).ToString();
			}
			else
			{
				t = PersianCharacterPatcher.Patch(OneText);
				Texts[2] += t;
			}
		}
		else
		{
			t = NothingText;
			Texts[2] += t;
			Color faded2 = TextBoxes[2].renderer.material.color;
			faded2.a = 0.55f;
			TextBoxes[2].renderer.material.color = faded2;
		}
		

	}
	
	/// <summary>
	/// Level 1 needs 500 coins, 2 pickups of item 00 and 20 jumps summed over all lanes; for
	/// example, 500, 2 and 20 call Skip.
	/// </summary>
	public virtual void Misiion1()
	{

		int p1=coinTotal;
		int p2=pickItem00Total;
		int p3=jumpTotal[0]+jumpTotal[1]+jumpTotal[2];

			if(p1>=500 && p2>=2 && p3>=20)
			{
				Skip();
			}
			else
			{
				SetTexts(p1,p2,p3,500,2,20);
			}		
		
	}
	
		public virtual void Misiion2()
	{		
		int p1=crowlTotal[0]+crowlTotal[1]+crowlTotal[2];
		int p2=coinSpentTotal;
		int p3=coinTotal;

		if(p1>=30 && p2>=1000 && p3>=100)
		{
			Skip();
		}
		else
		{
			SetTexts(p1,p2,p3,30,1000,100);
		}
	}
	
	public virtual void Misiion3()
	{		
		int p1=useItem00Total;
		// Distances of the three lanes are summed as floats and then truncated to int.
		int p2=(int)(tripTotal[0]+tripTotal[1]+tripTotal[2]);
		int p3=coinTotal;
		

		if(p1>=2 && p2>=1000 && p3>=200)
		{
			Skip();
		}
		else
		{
			SetTexts(p1,p2,p3,2,1000,200);
		}				
		
	}
	
	public virtual void Misiion4()
	{		
		int p1=coinTotal;
		int p2=useItem01Total;
		// Only the lane 0 distance counts toward this goal.
		int p3=(int)tripTotal[0];
		
		if(p1>=200 && p2>=2 && p3>=700)
		{
			Skip();
		}
		else
		{
			SetTexts(p1,p2,p3,200,2,700);
		}			
		
	}	
	
	public virtual void Misiion5()
	{		
		int p1=coinTotal;
		int p2=pickItem00Total;
		int p3=jumpTotal[0]+jumpTotal[1]+jumpTotal[2];
		
		
			if(p1>=555 && p2>=2 && p3>=40)
			{
				Skip();
			}
			else
			{
				SetTexts(p1,p2,p3,555,2,40);
			}				
		
	}	

	public virtual void Misiion6()
	{		
		int p1=coinTotal;
		int p2=useItem01Total;
		int p3=(int)tripTotal[2];
		
		if(p1>=200 && p2>=4 && p3>=1200)
		{
			Skip();
		}
		else
		{
			SetTexts(p1,p2,p3,200,4,1200);
		}			
		
	}
	
	public virtual void Misiion7()
	{		
		int p1=useItem00Total;
		int p2=jumpTotal[1];
		int p3=coinTotal;

		
		if(p1>=4 && p2>=13 && p3>=333)
		{
			Skip();
		}
		else
		{
			SetTexts(p1,p2,p3,4,13,333);
		}					
	}
	
		public virtual void Misiion8()
	{		
		int p1=crowlTotal[0]+crowlTotal[1]+crowlTotal[2];
		int p2=coinSpentTotal;
		int p3=coinTotal;

		if(p1>=55 && p2>=2000 && p3>=100)
		{
			Skip();
		}
		else
		{
			SetTexts(p1,p2,p3,55,2000,100);
		}
		
	}
	
	public virtual void Misiion9()
	{		
		// This level counts lane 1 only, for crawling, jumping and distance.
		int p1=crowlTotal[1];
		int p2=jumpTotal[1];
		int p3=(int)tripTotal[1];

		if(p1>=15 && p2>=15 && p3>=1500)
		{
			Skip();
		}
		else
		{
			SetTexts(p1,p2,p3,15,15,1500);
		}
		
	}
	
	public virtual void Skip()
	{
		Multiply++;
		
		// The level is capped at 9, so finishing level 9 again keeps it at 9 but still resets the
		// counters.
		if(Multiply>=10)
		{
			Multiply = 9;
		}
		
		jumpThis[0] = 0;
		jumpThis[1] = 0;
		jumpThis[2] = 0;
		
		jumpTotal[0] = 0;
		jumpTotal[1] = 0;
		jumpTotal[2] = 0;
		
		crowlThis[0] = 0;
		crowlThis[1] = 0;
		crowlThis[2] = 0;
		
		crowlTotal[0] = 0;
		crowlTotal[1] = 0;
		crowlTotal[2] = 0;
		
		tripThis[0] = 0;
		tripThis[1] = 0;
		tripThis[2] = 0;
		
		tripTotal[0] = 0;
		tripTotal[1] = 0;
		tripTotal[2] = 0;
		
		collidThis = 0;
		collidTotal = 0;
		
		coinThis = 0;
		coinTotal = 0;
		
		pickItem00Total = 0;
		useItem00Total = 0;
		
		pickItem01Total = 0;
		useItem01Total = 0;
		
		pickItem02Total = 0;
		useItem02Total = 0;
		
		coinSpentTotal = 0;
		
		// Saves before checking again. Every goal is positive, so the zeroed counters make the
		// check call SetTexts for the new level instead of skipping again.
		Save();
		CheckMisiion();
	}
	
	/// <summary>
	/// Every Add method ends with CheckMisiion, so one event can complete a mission and zero all
	/// counters within the same call.
	/// </summary>
	public virtual void AddJump(int l)
	{
		jumpThis[l]++;
		jumpTotal[l]++;
		CheckMisiion();
	}
	
	public virtual void AddCrowling (int l)
	{
		crowlThis[l]++;
		crowlTotal[l]++;
		CheckMisiion();
	}
	
	public virtual void AddTrip (int l,float speed)
	{
		 
		// The speed value is added as distance for this lane on every call.
		tripThis[l]+=speed;
		tripTotal[l]+=speed;
		CheckMisiion();
	}
	
		public virtual void AddPickItem00 ()
	{
		pickItem00Total++;
		CheckMisiion();
	}
	
		public virtual void AddPickItem01 ()
	{
		pickItem01Total++;
		CheckMisiion();
	}
	
		public virtual void AddPickItem02 ()
	{
		pickItem02Total++;
		CheckMisiion();
	}
	
		public virtual void AddUseItem00 ()
	{
		useItem00Total++;
		CheckMisiion();
	}
	
		public virtual void AddUseItem01 ()
	{
		useItem01Total++;
		CheckMisiion();
	}
	
		public virtual void AddUseItem02 ()
	{
		useItem02Total++;
		CheckMisiion();
	}
	
	public virtual void AddCollid (int l)
	{
		collidThis++;
		collidTotal++;
		CheckMisiion();
	}
	
	public virtual void AddCoin ()
	{
		coinThis++;
		coinTotal++;
		CheckMisiion();
	}
	
	public virtual void SpendCoin (int t)
	{
		// The amount t is added as given, with no check on its sign.
		coinSpentTotal+=t;
		CheckMisiion();
	}
}
