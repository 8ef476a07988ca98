/*
 * Shows the results window at the end of a run. On first enable it reads the run's score and
 * coins, adds the coins through StaticsVars.Earn and checks for a new best. It then animates each
 * coin turning into four points and moving into the total.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[System.Serializable]
 public class ScoreWindow : MonoBehaviour 
{
 public int score;
 public int thisCoins;
 public int Tcoins;
 public TextMesh scoreTxt;
 public TextMesh thisCoinsTxt;
 public TextMesh TcoinsTxt;
 public AudioClip CoinSound;
 private bool Checked;
 private int ThisScore;


 

	// Use this for initialization
     public void OnEnable ()
	{
		
		// Checked keeps the tally to one run per instance, even if the window is enabled again.
		if (Checked)
		return;
		
		Checked = true;
		Tcoins = StaticsVars.MyCoins;
	score = GameManager.p.Score;
	thisCoins = GameManager.p.Coins;
	StaticsVars.Earn(thisCoins);
	
	scoreTxt.text = score.ToString();
	thisCoinsTxt.text = thisCoins.ToString();
	TcoinsTxt.text = Tcoins.ToString();
	StartCoroutine(CalculateScore());
	
	// This runs before CalculateScore's first one-second wait ends, so it compares the score
	// before coins are added, plus four per coin.
	CheckHighScore();
		
	}
	



	 public virtual void CheckHighScore ()
	{
		 ThisScore = score + (thisCoins*4);
	if (ThisScore > StaticsVars.LoadHighScore() + StaticsVars.LoadHighCoin() * 4)
	{
	
StaticsVars.SaveHighScore(score);
StaticsVars.SaveHighCoin(thisCoins);
StaticsVars.SaveHighTime((int)GameManager.p.time);

	print("hiScoree");
	}
	}
	
	 public virtual IEnumerator CalculateScore()
	{
	yield return new WaitForSeconds(1);
	int temp = thisCoins;
	for(int i = 0 ; i < temp ; i++)
	{
	score += 4;
	thisCoins--;
	  Tcoins++;
	  
	  scoreTxt.text = score.ToString();
	  thisCoinsTxt.text = thisCoins.ToString();
	  TcoinsTxt.text = Tcoins.ToString();
	  
	  
	 // With sound on, coins 1, 4, 7 and so on play a sound and pause for 0.06 seconds; with sound
	 // off the loop never yields and the tally finishes at once.
	 if (( i  %3) == 0)
	 {	  
	 if (GameManager.p.Sound)
	  {
	  audio.PlayOneShot(CoinSound);
	  	 yield return new WaitForSeconds(0.06f);
	  }
	  
	 }
	 
	 	  
	}
	  
		
	}

	}
