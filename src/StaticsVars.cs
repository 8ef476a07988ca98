/*
 * Keeps game-wide static state and reads and writes player progress through PlayerPrefs under
 * fixed string keys. The coin balance lives in MyCoins. LoadCoins must run before Buy or Earn,
 * because both save straight away and would otherwise overwrite the stored balance with the
 * unloaded value.
 */
using UnityEngine;
using System;

[Serializable]
public class StaticsVars : MonoBehaviour {
	
	[NonSerialized]
	public static int MyCoins;
	
	[NonSerialized]
	public static int Character;
	
	[NonSerialized]
	public static string FileUrl = "";
	
	[NonSerialized]
	public static bool CanExit = true;

    [NonSerialized]
    public static bool autoGameStart  = false;
	
	public StaticsVars (){}
	
	public static void Buy(int i)
	{
		MyCoins -= i;
		SaveCoins();
	}
	
	public static void Earn(float i)
	{
		// The float sum is cast to int, which drops the fraction, so 10 coins plus 2.7 gives 12.
		MyCoins = (int)(MyCoins + i);
		SaveCoins();
	}
	
	public static void LoadCoins ()
	{
		StaticsVars.MyCoins = PlayerPrefs.GetInt("MyCoins", 0);
	}

	public static void SaveCoins ()
	{
		PlayerPrefs.SetInt("MyCoins", StaticsVars.MyCoins);
	}
	
	public static void SaveHighScore (int hg)
	{
		PlayerPrefs.SetInt("HighScore", hg);
	}
	
	public static int LoadHighScore ()
	{
		return PlayerPrefs.GetInt("HighScore", 0);
	}
	
	public static void SaveHighCoin (int hc)
	{
		PlayerPrefs.SetInt("HighCoin", hc);
	}
	
	public static int LoadHighCoin ()
	{
		return PlayerPrefs.GetInt("HighCoin", 0);
	}
	
	public static void SaveHighTime (int ht)
	{
		PlayerPrefs.SetInt("HighTime", ht);
	}
	
	public static int LoadHighTime ()
	{
		return PlayerPrefs.GetInt("HighTime", 0);
	}
	
    public static Item LoadItems (int i)
    {
        Item item = new Item();

        // Keys join "Item0" with the index, so index 3 gives "Item03count". A missing key yields
        // 0, which replaces the constructor's count of one.
        item.count = PlayerPrefs.GetInt("Item0" + i.ToString() + "count", 0);
        item.Level = PlayerPrefs.GetInt("Item0" + i.ToString() + "Level", 0);

        return item;
        
    }

    /// <summary>
    /// The index is an object turned into text with ToString, so an int builds the same keys that
    /// LoadItems builds for it.
    /// </summary>
    public static void SaveItems (Item item, object i)
    {
        PlayerPrefs.SetInt("Item0" + i.ToString() + "count", item.count);
        PlayerPrefs.SetInt("Item0" + i.ToString() + "Level", item.Level);

    }
	
	public static void SaveChallenges(DailyItem DI,int i)
	{
		PlayerPrefs.SetInt("Challenges" + i.ToString(), DI.PickedCount);
	}

	public static int LoadChallenges(int i)
	{
		return PlayerPrefs.GetInt("Challenges" + i.ToString(), 0);
	}

	public static void SaveMissions(int i, int param)
	{
		PlayerPrefs.SetInt("Mission" + i.ToString(), param);
	}
	
	public static int LoadMissions(int i)
	{
		// Mission 0 defaults to 1 when nothing is stored; every other mission defaults to 0.
		if (i == 0)
		{
			return PlayerPrefs.GetInt("Mission" + i.ToString(), 1);
		}
		else
		{
			return PlayerPrefs.GetInt("Mission" + i.ToString(), 0);
		}
	}
	
	public static void SaveProperty(string name, int param)
	{
		PlayerPrefs.SetInt(name, param);
	}
	
	/// <summary>
	/// This overload reads rather than writes: it returns the stored int, or 0 when the key is
	/// absent.
	/// </summary>
	public static int SaveProperty(string name)
	{
		return PlayerPrefs.GetInt(name, 0);
	}
	
	public static void SaveEarns(int i)
	{
		// Stores only a flag of 1, so LoadEarns returns 1 after this call and 0 before it.
		PlayerPrefs.SetInt("Earn" + i, 1);
	}
	
	public static int LoadEarns(int i)
	{
		return PlayerPrefs.GetInt("Earn" + i, 0);
	}

    public static string LoadUserName ()
    {
			return PlayerPrefs.GetString("UserName", string.Empty);
    }

    public static void SaveUserName(string n)
    {
        PlayerPrefs.SetString("UserName", n);
    }

    public static string LoadPhoneNumber()
    {
            return PlayerPrefs.GetString("PhoneNumber", string.Empty);
    }

    public static void SavePhoneNumber(string p)
    {
        PlayerPrefs.SetString("PhoneNumber", p);
    }
}
