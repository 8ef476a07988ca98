/*
 * Holds the run state as a singleton: Awake publishes it as p and finds the player, then Start
 * resolves the Enemy and the player's CoinStar child. Each frame, Update handles the exit key,
 * starts the run from ready when autoGameStart is set, drives the enemy distance, counts the
 * magnet down and redraws the coin, score and power-up bars. Pickups call AddCoin and GiveMagnet,
 * and Finish ends a run. The window methods clear and restore StaticsVars.CanExit, which Update's
 * escape check requires.
 */
using UnityEngine;
using System.Collections;
using UnityPersianPatcher;

[System.Serializable]
public class GameManager : MonoBehaviour
{
	[System.NonSerialized]
	public static GameManager p;
	
	public GameMode GMode;
	
	public int Coins;
	public int Score;
	public float time;
	
	public float EnemyNear = 0f;
	public float EnemyFar = 2f;
	
	public AudioClip[] CoinSounds;
	public AudioClip DieSound;
	public AudioClip MagicSound;
	public TextMesh CoinsText;
	public TextMesh ScoreText;
	private Enemy enemy;
	
	public GameObject Player;
	private GameObject CoinStar;
	
	/// <summary>
	/// Seconds since SetEnemyNear last reset it; DisManager clamps it at 50.
	/// </summary>
	private float NearTime;
	
	public bool HasMagnet;
	public float MagnetTime;
	public Transform MagnetBar;
	
	public Transform FlyBar;
	
	public Transform ExtraBar;
	
	public Transform KaleskeBar;
	
	public CtrlMode ctrlMode;
	public bool Charkhing;
	
	public float FlyBarVal;
	
	public float ExtraBarVal;
	
	public float kaleskeVar;
	
	public float PlayerGround;
	
	public GameObject WaitingWindow;
	public GameObject UpdateWindow;
	public GameObject ExitWindow;
	public GameObject RegisterWindow;
	
	public bool Sound = true;
	
	public string[] ExitTexts;
	
	public TestText UserNameText;
	public TestText PhoneNumberText;
	
	private bool ShowWarning = true;
	public GameObject ShowWarningCheck;
	
	public virtual void Awake()
	{
		p = this;
		Player = GameObject.FindGameObjectWithTag("Player");
	}
	
	public virtual void Start ()
	{
		enemy = (Enemy)GameObject.FindGameObjectWithTag("Enemy").GetComponent(typeof(Enemy));
		CoinStar = Player.transform.Find("CoinStar").gameObject;
	}
	
	public virtual void Update ()
	{
		// Escape opens the exit window only in ready mode with CanExit set, and returning skips
		// the frame's other updates.
		if(Input.GetKeyUp("escape") && GMode == GameMode.ready && StaticsVars.CanExit)
		{
			print("quit");
			p.ShowExitWindow();
			return;
		}
		
		if(GMode == GameMode.ready && StaticsVars.autoGameStart)
			Run();
		
		DisManager();
		
		ManageTimes();
		
		Display();
	}
	
	public virtual void DisManager()
	{
		NearTime += Time.deltaTime;
		// For 5 seconds after SetEnemyNear the enemy is given EnemyNear, later EnemyFar.
		// Enemy.SetDistance snaps at once to a closer distance but eases out to a farther one.
		if(NearTime < 5)
			enemy.SetDistance(EnemyNear);
		else
			enemy.SetDistance(EnemyFar);
		
		// Any value of 5 or more behaves the same, so the clamp only bounds growth during long
		// runs.
		if(NearTime > 50)
			NearTime = 50;
	}
	
	public virtual void AddCoin(float pitch)
	{
		Coins++;
		audio.pitch = pitch;
		
		if(Sound)
			audio.PlayOneShot(CoinSounds[0],0.2f);
		
		// Stop before Play restarts the CoinStar animation from its start even while it is still
		// running.
		CoinStar.animation.Stop();
		CoinStar.animation.Play();
		
		MissionManager.p.AddCoin();
	}
	
	public virtual void GiveMagnet()
	{
		if(Sound)
			audio.PlayOneShot(MagicSound);
		
		SoundManager.p.PlayPick();
		HasMagnet = true;
		// Lasts 10 seconds plus 5 per level of shop item 2, so level 2 gives 20 seconds. Display
		// divides by the same expression.
		MagnetTime = 10+ShopManager.p.MyItems[2].Level*5;
		MissionManager.p.AddUseItem01();
	}
	
	public virtual void ManageTimes()
	{
		// Runs every frame; the clamp holds MagnetTime at 0 so Display keeps the bar hidden.
		MagnetTime -= Time.deltaTime;
		if(MagnetTime <= 0)
		{
			HasMagnet = false;
			MagnetTime = 0;
		}
	}
	
	public virtual void Display()
	{
		CoinsText.text = Coins.ToString() + 'X';
		ScoreText.text = FixNumber(Score,7);
		if(MagnetTime>0)
		{
			if(!MagnetBar.gameObject.active)
				MagnetBar.parent.gameObject.SetActiveRecursively(true);
			// Position x runs from 1 (empty) to 3 (full): with 20 seconds total and 5 left,
			// 5/20*2+1 = 1.5.
			float ScaleX = (MagnetTime)/(10+ShopManager.p.MyItems[2].Level*5) *2 +1 ;
			Vector3 L = MagnetBar.localPosition;
			L.x = ScaleX;
			MagnetBar.localPosition = L;
		}
		else
			if(MagnetBar.gameObject.active)
				MagnetBar.parent.gameObject.SetActiveRecursively(false);
		if(FlyBarVal>0)
		{
			if(!FlyBar.gameObject.active)
				FlyBar.parent.gameObject.SetActiveRecursively(true);
			// FlyBarVal and kaleskeVar use the same mapping, with value v giving x = 2v+1. The
			// extra bar instead scales its width to v+1 and toggles itself rather than its parent.
			float ScaleX = (FlyBarVal) *2 +1 ;
			Vector3 L = FlyBar.localPosition;
			L.x = ScaleX;
			FlyBar.localPosition = L;
		}
		else
			if(FlyBar.gameObject.active)
				FlyBar.parent.gameObject.SetActiveRecursively(false);
		if(ExtraBarVal>0)
		{
			if(!ExtraBar.gameObject.active)
				ExtraBar.gameObject.SetActiveRecursively(true);
			float ScaleX = ExtraBarVal + 1 ;
			Vector3 L = ExtraBar.localScale;
			L.x = ScaleX;
			ExtraBar.localScale = L;
		}
		else
			if(ExtraBar.gameObject.active)
				ExtraBar.gameObject.SetActiveRecursively(false);
		if(kaleskeVar>0)
		{
			if(!KaleskeBar.gameObject.active)
				KaleskeBar.parent.gameObject.SetActiveRecursively(true);
			float ScaleX = (kaleskeVar) *2 +1 ;
			Vector3 L = KaleskeBar.localPosition;
			L.x = ScaleX;
			KaleskeBar.localPosition = L;
		}
		else
			if(KaleskeBar.gameObject.active)
				KaleskeBar.parent.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Left-pads with zeros to Count characters, so FixNumber(42,7) gives "0000042". Numbers
	/// already that long come back unpadded.
	/// </summary>
	public virtual string FixNumber(int number,int Count)
	{
		string Res = string.Empty;
		
		int len = number.ToString().Length;
		
		for(int i=0;i<Count-len;i++)
			Res += "0";
		
		Res += number.ToString();
		
		return Res;
	}
	
	public virtual void SetEnemyNear()
	{
		NearTime = 0;
	}
	
	public virtual void Run()
	{
		// The start sound plays only when entering playing, so repeated Run calls stay quiet.
		if(GMode != GameMode.playing)
			SoundManager.p.PlayStartPlaying();
		
		GMode = GameMode.playing;
		Player.transform.Find("CamTarget").animation.Play();
		Player.SendMessage("SetRunning",true);
	}
	
	public virtual IEnumerator Finish ()
	{
		// The guard lets each run finish once. The one-second wait separates the death from the
		// score window.
		if(GMode == GameMode.finished)
			yield break;
		
		GMode = GameMode.finished;
		if(Sound)
			audio.PlayOneShot(DieSound,0.5f);
		
		SoundManager.p.PlayDie();
		MissionManager.p.Save();
		Player.SendMessage("Die");
		yield return new WaitForSeconds(1);
		ShopManager.p.Show(Window.score);
	}
	
	public virtual void SetMusic(bool b)
	{
		if(b)
			audio.Play();
		else
			audio.Stop();
	}
	
	public virtual void SetSound(bool b)
	{
		Sound = b;
	}
	
	public virtual void ShowWaitingWindow()
	{
		WaitingWindow.animation.Play();
	}
	
	public virtual void ShowUpdateWindow(string s,string u)
	{
		UpdateWindow.transform.Find("Yes").SendMessage("SetURL",u);
		
		// Stops the escape key from opening the exit window over this one until HideUpdateWindow
		// restores it.
		StaticsVars.CanExit = false;
		
		UpdateWindow.animation.Play();
	}
	
	public virtual void HideUpdateWindow()
	{
		UpdateWindow.SetActiveRecursively(false);
		StaticsVars.CanExit = true;
	}
	
	public virtual void ShowExitWindow()
	{
		// PlayBeforeExit's return value selects the ExitTexts entry, which is patched before
		// display.
		ExitWindow.transform.Find("Text").GetComponent<TextMesh>().text = PersianCharacterPatcher.Patch(ExitTexts[SoundManager.p.PlayBeforeExit()]);
		ExitWindow.animation.Play();
		StaticsVars.CanExit = false;
	}
	
	public virtual void HideExitWindow()
	{
		ExitWindow.animation.Stop();
		// Stopping the animation and zeroing the scale hides the window while leaving it active
		// for the next Play.
		ExitWindow.transform.localScale = Vector3.zero;
		StaticsVars.CanExit = true;
	}
	
	public virtual void ShowRegisterWindow()
	{
		RegisterWindow.animation.Play();
		StaticsVars.CanExit = false;
	}
	public virtual void HideRegisterWindow()
	{
		RegisterWindow.animation.Stop();
		RegisterWindow.transform.localScale = Vector3.zero;
		StaticsVars.CanExit = true;
	}
	
	public virtual void RegisterBTN()
	{
		// The stored value is the inverse of ShowWarning: 0 when checked, 1 when not.
		if(ShowWarning)
			PlayerPrefs.SetInt("ShowSmsWarning",0);
		else
			PlayerPrefs.SetInt("ShowSmsWarning",1);
		
		HideRegisterWindow();
		RegisterHighScore();
	}
	public virtual void RegisterHighScore()
	{
		ShowWaitingWindow();
		int HighCoin = StaticsVars.LoadHighCoin();
		int HighScore = StaticsVars.LoadHighScore();
		float HighTime = StaticsVars.LoadHighTime();
		
		int Ver = IntenetCheck.p.MyVersion;
		
		// The saved best coin, score and time plus the app version become one checksum string for
		// AndSide.Register.
		string checkSum = CheckSum.CalculateScore(HighCoin,HighScore,HighTime,Ver);
		
		print(checkSum);
		AndSide.Register(checkSum);
	}
	
	
	public virtual IEnumerator Exit ()
	{
		// Waits the seconds PlayExit returns plus 0.1 before quitting.
		yield return new WaitForSeconds( SoundManager.p.PlayExit() + 0.1f );
		print("bye");
		Application.Quit();
	}
	
	public virtual void ToggleShowWarning()
	{
		ShowWarning = !ShowWarning;
		// The check mark mirrors ShowWarning, which starts true.
		ShowWarningCheck.SetActiveRecursively(ShowWarning);
	}
	
}
