/*
 * Drives the main menu. On load it restores the music and sound choices from PlayerPrefs, then
 * opens and closes menu panels by playing animations on Menu. It also starts, pauses, resumes and
 * reloads the game. Each panel method takes "Show" or "Hide", clears StaticsVars.CanExit while the
 * panel is open and sets it back on hide. Restart and GoHome both reload the scene, and the
 * autoGameStart flag they set decides whether the next Start runs PlayGame at once.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityPersianPatcher;
	
[System.Serializable]
public class FirstMenuManager : MonoBehaviour
{
	
	 public GameObject Menu;
	 public GameObject GameGUI;
	 public GameObject PauseMenu;
	 public bool Music = true;
	 public bool Sound = true;
	 public GameObject MusicC;
	 public GameObject SoundC;
	 public string RegisterText = string.Empty;
	 public string[] WaitText;
	 public TextMesh HighScoreText;
	 
	 
	 public GameObject GetScoreWarningWindow;
	 /// <summary>
	 /// Mirrors the check box in the score-download warning; GetScoresBTN turns it into the
	 /// ShowSmsWarningUpdate preference.
	 /// </summary>
	 private bool ShowWarning = true;
	 public GameObject ShowWarningCheck;
	 /// <summary>
	 /// Set once the in-game GUI starts hiding, so Update plays that reverse animation only once
	 /// per scene load.
	 /// </summary>
	 private  bool menuDisabled;
	 
	
	 public virtual IEnumerator Start()
	{
		
		//load music/sound settings
		if (PlayerPrefs.GetInt("Music", 1) == 1)
			Music = true;
		else
			Music = false;
		MusicC.SetActiveRecursively(Music);
		GameManager.p.SetMusic( Music);
		
		if (PlayerPrefs.GetInt("Sound",1) == 1)
			Sound = true;
		else
			Sound = false;
		SoundC.SetActiveRecursively(Sound);
		GameManager.p.SetSound( Sound);
		
		if(StaticsVars.autoGameStart)
		StartCoroutine(PlayGame());
		
			yield return new WaitForSeconds(0.1f);
		// The best shown is score plus four points per coin, the same rule
		// ScoreWindow.CheckHighScore uses: 1000 points and 50 coins give 1200. The number is put
		// in front of the text already in the mesh.
		HighScoreText.text = (StaticsVars.LoadHighScore() + StaticsVars.LoadHighCoin()* 4).ToString() + HighScoreText.text;
			yield return new WaitForSeconds(3f);
		// The help panel opens by itself three seconds after load, only on the first run, and the
		// flag is stored before it shows.
		if(PlayerPrefs.GetInt("HelpShowed",0) == 0)
		{
		PlayerPrefs.SetInt("HelpShowed",1);
		Helps("Show");
		}
		
		
	}
   
	 public virtual void Update()
	{
		if (Input.GetKeyUp("escape"))
		{
			if (GameManager.p.GMode == GameMode.playing)
			{
				// Pause sets Time.timeScale to 0, which makes Time.deltaTime 0, so a zero delta
				// means the game is already paused and escape resumes it.
				if (Time.deltaTime != 0)
					Pause();
				else
					Resume();
			}
		}
		
		if(GameManager.p.GMode == GameMode.finished && !menuDisabled)
		  {
		   // Starting at the clip's end with speed -1 plays GUI Show backwards, hiding the in-game
		   // GUI.
		   GameGUI.animation["GUI Show"].time = GameGUI.animation["GUI Show"].length;
		   GameGUI.animation["GUI Show"].speed = -1;
		   GameGUI.animation.Play("GUI Show");
		   menuDisabled = true;
		  }
		
		}
	
	public virtual IEnumerator PlayGame()
	{
	Menu.animation.Play("Menu-Hide");
			yield return new WaitForSeconds(0.5f);
				GameGUI.SetActiveRecursively(true);
				
			GameManager.p.Run();
			// Menu is switched off only after a full clip length beyond the first 0.5 seconds, so
			// the hide animation can finish.
			yield return new WaitForSeconds(Menu.animation["Menu-Hide"].length);
			Menu.SetActiveRecursively(false);
			 
	}
	
	
	
	
    public virtual void Settings(string s)
	{
		if (s == "Show")
		{
			Menu.animation.Play("ShowSettings");
			StaticsVars.CanExit = false;
		}
		
		if (s == "Hide")
		{
			Menu.animation.Play("HideSettings");
			StaticsVars.CanExit = true;
		}
	}
	
	public virtual void Misiions(string s)
	{
		if (s == "Show")
		{
			Menu.animation.Play("ShowMissions");
			StaticsVars.CanExit = false;
		}
		
		if (s == "Hide")
		{
			Menu.animation.Play("HideMissions");
			StaticsVars.CanExit = true;
		}
	}
	
	
	
	public virtual void Info(string s)
	{
		if (s == "Show")
		{
			Menu.animation.Play("ShowInfo");
			GameObject.Find("InfoMenu/Lister").SendMessage("GoFirst");
			StaticsVars.CanExit = false;
		}
		
		if (s == "Hide")
		{
			Menu.animation.Play("HideInfo");
			StaticsVars.CanExit = true;
		}
	}
	
	 public virtual void Awards(string s)
	{
		
		if (s == "Show")
		{
			Menu.animation.Play("ShowAwards");
			StaticsVars.CanExit = false;
		}
		
		if (s == "Hide")
		{
			Menu.animation.Play("HideAwards");
			StaticsVars.CanExit = true;
		}
	}
	
	
	
	 public virtual void Helps(string s)
	{
		
		if (s == "Show")
		{
			Menu.animation.Play("ShowHelp");
			StaticsVars.CanExit = false;
		}
		
		if (s == "Hide")
		{
			Menu.animation.Play("HideHelp");
			StaticsVars.CanExit = true;
		}
	}
	
	
	//-----------------------settings-----------------------
	 public virtual void ToggleMusic()
	{
		Music = !Music;
		MusicC.SetActiveRecursively(Music);
		GameManager.p.SetMusic(Music);
			if (Music)
			PlayerPrefs.SetInt("Music", 1);
			else
			PlayerPrefs.SetInt("Music", 0);
	}
	 public virtual void ToggleSound()
	{
		Sound = !Sound;
		SoundC.SetActiveRecursively(Sound);
		GameManager.p.SetSound(Sound);
		if (Sound)
			PlayerPrefs.SetInt("Sound", 1);
			else
			PlayerPrefs.SetInt("Sound", 0);
	}	
	//--------------------------------------------------
	 public virtual IEnumerator ResetGame (string s )
	{
		if(s == "0")
		{
		}
		
		if(s == "1")
		{
			// Wiping every preference and reloading makes Start read the defaults again, such as
			// music and sound on.
			PlayerPrefs.DeleteAll();
			yield return new WaitForSeconds(0.1f);
			Application.LoadLevel(Application.loadedLevel);
		}
	}
	//-------------------------GAME---------------------------
	 public virtual void Pause()
	{
		PauseMenu.SetActiveRecursively(true);
		Time.timeScale = 0;
	}
	 public virtual void Resume()
	{
		PauseMenu.SetActiveRecursively(false);
		Time.timeScale = 1;
	}
	 public virtual void GoHome()
	{
				StaticsVars.autoGameStart = false;
	// Pause leaves timeScale at 0, so it is restored before the reload; missions are saved first.
	Time.timeScale = 1;
	MissionManager.p.Save();
		Application.LoadLevel(Application.loadedLevel);
	}
	 public virtual void Restart()
	{ 
				// Unlike GoHome, this sets autoGameStart, so Start in the reloaded scene goes
				// straight into PlayGame.
				StaticsVars.autoGameStart = true;
	Time.timeScale = 1;
	MissionManager.p.Save();
		Application.LoadLevel(Application.loadedLevel);
	}
	
	
	//--------------------------------------------------
	 public virtual void WantRegister ()
	{
					if (PlayerPrefs.GetInt("ShowSmsWarning", 1) == 1)
			GameManager.p.ShowRegisterWindow();
		else
			GameManager.p.RegisterHighScore();
	}
	//--------------------------------------------------
	 public virtual void WantGetScores ()
	{	
					// The warning window appears unless GetScoresBTN has stored
					// ShowSmsWarningUpdate as 0.
					if (PlayerPrefs.GetInt("ShowSmsWarningUpdate", 1) == 1)
			ShowGetScoreWarning();
				else
			GetScores();	
	}
	
	 public virtual void ShowGetScoreWarning ()
	{
		GetScoreWarningWindow.animation.Play();
		StaticsVars.CanExit = false;
	}
	
	 public virtual void HideGetScoreWarning ()
	{
		GetScoreWarningWindow.animation.Stop();
		GetScoreWarningWindow.transform.localScale = Vector3.zero;
		StaticsVars.CanExit = true;
	}
	
	
	 public virtual void GetScoresBTN ()
	{
								// While ShowWarning is true, the stored 0 makes later
								// WantGetScores calls skip the window and fetch scores directly.
								if (ShowWarning)
			PlayerPrefs.SetInt("ShowSmsWarningUpdate", 0);
		else
		PlayerPrefs.SetInt("ShowSmsWarningUpdate", 1);
		
		
			HideGetScoreWarning();
			GetScores();

	}
	
	
	//--------------------------------------------------
	 public virtual void GetScores ()
	{
		ShopManager.p.LastUpdateTextMesh.text = PersianCharacterPatcher.Patch(WaitText[0]);
			AndSide.GetScores();
	}
	
	 public virtual void ToggleShowWarning ()
	{
		ShowWarning = !ShowWarning;
		ShowWarningCheck.SetActiveRecursively(ShowWarning);
	}
	
	
		
}
