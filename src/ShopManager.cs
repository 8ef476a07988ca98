/*
 * Runs the shop and menu windows. Show picks which window objects are active. Buy and its helpers
 * spend coins through StaticsVars, change item counts or levels, save them by index and report to
 * MissionManager. Display refreshes item counts or the coin total every frame. Score and award
 * text is built from a '#'-separated string, polled from the Android side each second and kept in
 * PlayerPrefs. Coin purchases and score registration are also started here. Other scripts reach
 * the instance through the static p.
 */
using UnityEngine;
using System;
using UnityPersianPatcher;

[System.Serializable]
public class ShopManager : MonoBehaviour
{
    [System.NonSerialized]
    public static ShopManager p;

    //Item
    public Item[] MyItems;
    
    //Character
    public int SelectedCharacter = 0;
    /// <summary>
    /// Index into Characters of the character whose info is on screen; SelectCharacter acts on this
    /// index.
    /// </summary>
    public int ShowingCharacter = 0;
    public Character[] Characters = null;
    /// <summary>
    /// Slot 0 is the action label, then the name, description and price of the shown character.
    /// </summary>
    public TextMesh[] CharacterTexts;

    /// <summary>
    /// The window now shown, set by Show. Display reads it to choose between item counts and the
    /// coin total.
    /// </summary>
    public Window window;
    /// <summary>
    /// Windows[0] is the frame shown for any window except off. Indexes 1 to 6 are the character,
    /// shop, coin, high score, score and earn windows.
    /// </summary>
    public GameObject[] Windows;
    public GameObject BTNs;

    public TextMesh CoinsText;
    public TextMesh[] ItemsGUIText;

    public GameObject NoCashWindow;
    public GameObject WaitingWindow;
    public GameObject WaitingWindowScore;
    public GameObject RegisterWindow;

    public string WaitingText = string.Empty;
    public string RegisterText = string.Empty;

    /// <summary>
    /// Texts[0] to Texts[2] follow the three values of the score string, and Texts[3] goes before
    /// the last-update time.
    /// </summary>
    public string[] Texts;
    public TextMesh ScoreTextMesh;
    public TextMesh AwardsTextMesh;
    public TextMesh LastUpdateTextMesh;

    /// <summary>
    /// Each f1 character in the awards string is replaced with e1 before splitting; each must hold
    /// exactly one character, or char.Parse throws.
    /// </summary>
    public string f1 = string.Empty;
    public string e1 = string.Empty;

    //WarningText In SaveWindow
    public TestText UserNameText;
    public TestText PhoneNumberText;

    //Should Show WarningText In SaveWindow
    private bool ShowWarning = true;
    /// <summary>
    /// Checkmark object whose active state ToggleShowWarning keeps in step with ShowWarning.
    /// </summary>
    public GameObject ShowWarningCheck;

    public void Awake()
    {
        // Set in Awake so that other scripts can use it in their Start.
        p = this;
    }

    // Use this for initialization
    public void Start()
    {
        // Patched once here; GetEclipseCashes reuses these patched strings every second.
        Texts[0] = PersianCharacterPatcher.Patch(Texts[0]);
        Texts[1] = PersianCharacterPatcher.Patch(Texts[1]);
        Texts[2] = PersianCharacterPatcher.Patch(Texts[2]);
        Show(window);
        LoadItems();
        // GetEclipseCashes first runs after 3 seconds and then once every second.
        InvokeRepeating("GetEclipseCashes", 3, 1);


        //LastScore
        var AllAwards = PlayerPrefs.GetString("AwardsText", "0#0#0");
        print(AllAwards);
        AllAwards = AllAwards.Replace(char.Parse(f1), char.Parse(e1));
        // Newlines are flattened so each award stays on one line; the loop below adds its own line
        // breaks.
        AllAwards = AllAwards.Replace('\n', ' ');

        string[] s = AllAwards.Split('#');

        // Needs at least three fields; a string with fewer '#' separators makes s[1] or s[2]
        // throw.
        ScoreTextMesh.text = s[0] + Texts[0] + "\n" + s[1] + Texts[1] + "\n" + s[2] + Texts[2];
        AwardsTextMesh.text = string.Empty;

        for (var i = 3; i < s.Length; i++)
            AwardsTextMesh.text += PersianCharacterPatcher.Patch(s[i]) + "\n";

        // Shows the time text saved by the last successful refresh, or nothing before the first
        // one.
        LastUpdateTextMesh.text = PlayerPrefs.GetString("LastUpdate", string.Empty);
    }

    public void GetEclipseCashes()
    {
        // Polls only on Android, and never while GMode is playing.
        if (Application.platform != RuntimePlatform.Android) return;
        if (GameManager.p.GMode == GameMode.playing) return;

        // Each unit reported by AndSide is worth 500 coins; for example, 3 units earn 1500.
        int c = AndSide.GetCashes();
        if (c > 0)
        {
            StaticsVars.Earn(c * 500);
        }

        string scoreText = AndSide.GetScoresText();
        // Fresh text is drawn and saved, and the current time becomes LastUpdate. Without fresh
        // text, the stored string is redrawn and LastUpdate is left alone.
        if (scoreText != string.Empty)
        {
            print("texxxx=" + scoreText);

            string AllAwards = scoreText;

            AllAwards = AllAwards.Replace(char.Parse(f1), char.Parse(e1));
            AllAwards = AllAwards.Replace('\n', ' ');

            string[] s = AllAwards.Split('#');

            string scoreLines = s[0] + Texts[0] + "\n" + s[1] + Texts[1] + "\n" + s[2] + Texts[2];

            // The raw text is saved before the character swap, so every later load applies the
            // swap again.
            PlayerPrefs.SetString("AwardsText", scoreText);

            ScoreTextMesh.text = scoreLines;
            AwardsTextMesh.text = string.Empty;

            for (int i = 3; i < s.Length; i++)
                AwardsTextMesh.text += PersianCharacterPatcher.Patch(s[i]) + "\n";

            // The time uses a 24-hour clock, such as 14:05.
            LastUpdateTextMesh.text = PersianCharacterPatcher.Patch(Texts[3]) + "\n" + DateTime.Now.ToString("HH:mm");
            PlayerPrefs.SetString("LastUpdate", LastUpdateTextMesh.text);
        }
        else
        {
            //last state
            string AllAwards = PlayerPrefs.GetString("AwardsText", " # # ");

            AllAwards = AllAwards.Replace(char.Parse(f1), char.Parse(e1));
            AllAwards = AllAwards.Replace('\n', ' ');

            string[] s = AllAwards.Split('#');

            ScoreTextMesh.text = s[0] + Texts[0] + "\n" + s[1] + Texts[1] + "\n" + s[2] + Texts[2];
            AwardsTextMesh.text = string.Empty;

            for (int i = 3; i < s.Length; i++)
                AwardsTextMesh.text += PersianCharacterPatcher.Patch(s[i]) + "\n";
        }
    }

    /// <summary>
    /// Loads the coin total, then copies only count and Level for each index from StaticsVars. The
    /// rest of each MyItems entry keeps its Inspector values.
    /// </summary>
    public void LoadItems()
    {
        StaticsVars.LoadCoins();
        for (int i = 0; i < MyItems.Length; i++)
        {
            Item saved = StaticsVars.LoadItems(i);
            MyItems[i].count = saved.count;
            MyItems[i].Level = saved.Level;
        }
    }

    // Update is called once per frame
    public void Update()
    {
        //Back To Game
        if (Input.GetKeyDown(KeyCode.Escape) && GameManager.p.GMode == GameMode.ready)
            Show(Window.off);

        //Display
        Display();
    }

    /// <summary>
    /// With no window open, each item count is written, and its parent animation plays GuiOut at
    /// zero or GuiIn otherwise. With any window open, only the coin total is refreshed. This runs
    /// every frame.
    /// </summary>
    public void Display()
    {
        if (window == Window.off)
        {
            for (int i = 0; i < ItemsGUIText.Length; i++)
            {
                // ItemsGUIText and MyItems share index i, so ItemsGUIText must not be longer than
                // MyItems.
                ItemsGUIText[i].text = MyItems[i].count.ToString();

                if (MyItems[i].count == 0)
                    ItemsGUIText[i].transform.parent.animation.Play("GuiOut");
                else
                    ItemsGUIText[i].transform.parent.animation.Play("GuiIn");
            }
        }
        else
        {
            CoinsText.text = StaticsVars.MyCoins.ToString();
        }
    }

    public void AnimatedShowShop()
    {
    }

    public void ShowWindow(string s)
    {
        // Lets string-based callers pick a window by number; for example, "0" becomes Window value
        // 0. Non-numeric text makes int.Parse throw.
        Show((Window)int.Parse(s));
    }

    /// <summary>
    /// Hides every window and the no-cash popup first. For anything other than off, it then shows
    /// the frame plus one window; for example, Window.shop enables Windows[0] and Windows[2].
    /// </summary>
    public void Show(Window s)
    {
        window = s;

        NoCashWindow.transform.localScale = Vector3.zero;

        for (int i = 0, max = Windows.Length; i < max; i++)
            Windows[i].SetActiveRecursively(false);

        if (s != Window.off)
            Windows[0].SetActiveRecursively(true);
        else
        {
            Windows[0].SetActiveRecursively(false);
            return;
        }

        switch (s)
        {
            case Window.character:
                ShowCharacterWindow();
                break;
            case Window.shop:
                ShowShopWindow();
                break;

            case Window.coin:
                ShowCoinWindow();
                break;

            case Window.highScore:
                ShowHighScoreWindow();
                break;

            case Window.score:
                ShowScoreWindow();
                break;

            case Window.earn:
                ShowEarnWindow();
                break;
        }
    }

    private void ShowCharacterWindow()
    {
        Windows[1].SetActiveRecursively(true);
    }

    private void ShowShopWindow()
    {
        Windows[2].SetActiveRecursively(true);
    }

    private void ShowCoinWindow()
    {
        Windows[3].SetActiveRecursively(true);
    }

    private void ShowHighScoreWindow()
    {
        Windows[4].SetActiveRecursively(true);
    }

    private void ShowScoreWindow()
    {
        // Besides showing its window, the score window hides the BTNs group.
        BTNs.SetActiveRecursively(false);
        Windows[5].SetActiveRecursively(true);
    }

    private void ShowEarnWindow()
    {
        Windows[6].SetActiveRecursively(true);
    }

    /// <summary>
    /// Matches the item by name, testing in order: the three MyItems names, then "Skip", then the
    /// upgrade names. An item named like a MyItems entry therefore never reaches the later
    /// branches. Coins are charged and reported to MissionManager after each purchase, but only
    /// after an upgrade that succeeded. A coin shortage plays the no-cash animation instead.
    /// </summary>
    public void Buy(Item i)
    {
        if (CheckBuyAvaibility(i))
        {
            string itemName = i.name;
            if (itemName == MyItems[0].name)
            {
                BuyItem00();
                StaticsVars.Buy(i.price);

                //for mission
                MissionManager.p.SpendCoin(i.price);
            }
            else if (itemName == MyItems[1].name)
            {
                BuyItem01();
                StaticsVars.Buy(i.price);

                //for mission
                MissionManager.p.SpendCoin(i.price);
            }
            else if (itemName == MyItems[2].name)
            {
                BuyItem02();
                StaticsVars.Buy(i.price);

                //for mission
                MissionManager.p.SpendCoin(i.price);
            }
            else if (itemName == "Skip")
            {
                Skip();
                StaticsVars.Buy(i.price);

                //for mission
                MissionManager.p.SpendCoin(i.price);
            }
            else if (itemName == "Upgrade00")
            {
                // An upgrade already at level 5 returns false, so no coins are charged; the item
                // is still saved.
                if (Upgrade00())
                {
                    StaticsVars.Buy(i.price);

                    //for mission
                    MissionManager.p.SpendCoin(i.price);
                }
            }
            else if (itemName == "Upgrade01")
            {
                if (Upgrade01())
                {
                    StaticsVars.Buy(i.price);

                    //for mission
                    MissionManager.p.SpendCoin(i.price);
                }
            }
            else if (itemName == "Upgrade02")
            {
                if (Upgrade02())
                {
                    StaticsVars.Buy(i.price);

                    //for mission
                    MissionManager.p.SpendCoin(i.price);
                }
            }


        }
        else
            NoCashWindow.animation.Play("ShowWindowNoCash");
    }

    /// <summary>
    /// Adds one to the count, reports the pickup to MissionManager and saves the item at its index.
    /// </summary>
    private void BuyItem00()
    {
        MyItems[0].count++;

        //for mission
        MissionManager.p.AddPickItem00();

        StaticsVars.SaveItems(MyItems[0], 0);
    }

    private void BuyItem01()
    {
        MyItems[1].count++;

        //for mission
        MissionManager.p.AddPickItem01();

        StaticsVars.SaveItems(MyItems[1], 1);
    }

    private void BuyItem02()
    {
        MyItems[2].count++;

        //for mission
        MissionManager.p.AddPickItem02();

        StaticsVars.SaveItems(MyItems[2], 2);
    }

    private void Skip()
    {
        MissionManager.p.Skip();
    }

    /// <summary>
    /// Level is capped at 5. From 4 it becomes 5 and returns true; from 5 it goes to 6, is clamped
    /// back to 5, and returns false.
    /// </summary>
    private bool Upgrade00()
    {
        bool worked = true;

        MyItems[0].Level++;
        if (MyItems[0].Level > 5)
        {
            worked = false;
            MyItems[0].Level = 5;
        }

        StaticsVars.SaveItems(MyItems[0], 0);

        return worked;
    }

    private bool Upgrade01()
    {
        bool worked = true;

        MyItems[1].Level++;
        if (MyItems[1].Level > 5)
        {
            worked = false;
            MyItems[1].Level = 5;
        }

        StaticsVars.SaveItems(MyItems[1], 1);

        return worked;
    }

    private bool Upgrade02()
    {
        bool worked = true;

        MyItems[2].Level++;
        if (MyItems[2].Level > 5)
        {
            worked = false;
            MyItems[2].Level = 5;
        }

        StaticsVars.SaveItems(MyItems[2], 2);

        return worked;
    }

    /// <summary>
    /// Passes when the price is at most the coin total; for example, a price of 500 with exactly
    /// 500 coins passes.
    /// </summary>
    private bool CheckBuyAvaibility(Item i)
    {
        if (i.price <= StaticsVars.MyCoins)
            return true;
        else
        {

            print("Not Enough Cash");
        }

        return false;
    }

    /// <summary>
    /// The label reads Selected for the selected unlocked character, Select for any other unlocked
    /// one, and Buy for a locked one. The price shows as, for example, "300 $".
    /// </summary>
    public void ShowCharacterInfo(int i)
    {
        ShowingCharacter = i;

        if (Characters[i].Unlocked)
            if (SelectedCharacter == i)
            {
                CharacterTexts[0].text = "Selected";
            }
            else
            {
                CharacterTexts[0].text = "Select";
            }
        else
            CharacterTexts[0].text = "Buy";

        CharacterTexts[1].text = Characters[i].name;
        CharacterTexts[2].text = Characters[i].Desc;
        CharacterTexts[3].text = Characters[i].price + " $";
    }

    /// <summary>
    /// Acts on ShowingCharacter, so ShowCharacterInfo must run first. The branch taken matches the
    /// label set there.
    /// </summary>
    public void SelectCharacter()
    {
        if (Characters[ShowingCharacter].Unlocked)
            if (SelectedCharacter == ShowingCharacter)
            {
                print("Nothing");
                return;
            }
            else
            {
                print("Select");
                SelectCharacter(ShowingCharacter);

            }
        else
        {
            print("Buy");
            BuyCharacter(ShowingCharacter);
        }
    }

    /// <summary>
    /// Refreshes the info texts, then plays jump and queues idle with a 0.3 s cross-fade.
    /// </summary>
    private void SelectCharacter(int i)
    {
        SelectedCharacter = i;
        ShowCharacterInfo(i);

        Characters[i].Obj.animation.CrossFade("jump");
        Characters[i].Obj.animation.CrossFadeQueued("idle", 0.3f);
    }

    private void BuyCharacter(int i)
    {
        // A temporary Item carries only the price, so the shared coin check can be reused.
        Item I = new Item();

        I.price = Characters[i].price;

        if (CheckBuyAvaibility(I))
        {
            StaticsVars.Buy(Characters[i].price);
            Characters[i].Unlocked = true;
            SelectCharacter(i);
        }
    }

    /// <summary>
    /// Takes a string, so "0" uses item 0 and "1" uses item 1; any other value does nothing.
    /// </summary>
    public void UseItem(string i)
    {
        switch (i)
        {
            case "0":
                UseItem00();
                break;
            case "1":
                UseItem01();
                break;
        }
    }

    /// <summary>
    /// Shows the waiting text, then starts both the server post of t through IntenetCheck and the
    /// Android purchase.
    /// </summary>
    public void BuyCoin(string param, int t)
    {
        ShowWaitingWindow(PersianCharacterPatcher.Patch(WaitingText));
        IntenetCheck.p.StartCoroutine(IntenetCheck.p.Buy(t));
        AndSide.Buy("111", t);
    }

    private void UseItem00()
    {
        // Does nothing at zero count. Otherwise it uses up one item and saves the new count before
        // switching the player to fly mode.
        if (MyItems[0].count <= 0)
            return;

        MyItems[0].count--;
        StaticsVars.SaveItems(MyItems[0], 0);

        // Needs an object tagged "Player" in the scene, or player is null and SendMessage throws.
        GameObject player = GameObject.FindWithTag("Player");
        player.SendMessage("SetCtrlMode", CtrlMode.fly);
    }

    private void UseItem01()
    {
        // Same pattern as item 0, but the effect is a magnet granted through GameManager.
        if (MyItems[1].count <= 0)
            return;

        MyItems[1].count--;
        StaticsVars.SaveItems(MyItems[1], 1);

        GameManager.p.GiveMagnet();
    }

    public void GoHome()
    {
        // GoHome and ResetGame both reload the current scene; they differ only in the
        // autoGameStart value set first.
        StaticsVars.autoGameStart = false;
        Application.LoadLevel(Application.loadedLevel);
    }

    public void ResetGame()
    {
        StaticsVars.autoGameStart = true;
        Application.LoadLevel(Application.loadedLevel);
    }

    public void WantRegisterThis()
    {
        // ShowSmsWarning defaults to 1, so the register window appears until a confirmation stores
        // 0.
        if (PlayerPrefs.GetInt("ShowSmsWarning", 1) == 1)
            ShowRegisterWindow();
        else
            RegisterThis();
    }

    public void RegisterThisBTN()
    {
        // ShowWarning starts true, so by default a confirmation stores 0 and later calls go
        // straight to RegisterThis.
        if (ShowWarning)
            PlayerPrefs.SetInt("ShowSmsWarning", 0);
        else
            PlayerPrefs.SetInt("ShowSmsWarning", 1);

        HideRegisterWindow();
        RegisterThis();
    }

    public void RegisterThis()
    {
        ShowWaitingWindowScore(PersianCharacterPatcher.Patch(RegisterText));

        int v = IntenetCheck.p.MyVersion;

        // The checksum combines GameManager's coins, score and time with the client version before
        // it is passed to the Android side.
        string t = CheckSum.CalculateScore(GameManager.p.Coins, GameManager.p.Score, GameManager.p.time, v);

        print(t);
        AndSide.Register(t);
    }

    public void ShowRegisterWindow()
    {
        RegisterWindow.animation.Play();
        // CanExit stays false while this window is up; HideRegisterWindow sets it back to true.
        StaticsVars.CanExit = false;
    }

    public void HideRegisterWindow()
    {
        RegisterWindow.animation.Stop();
        // Scale zero hides the window, because stopping the animation leaves it where it was.
        RegisterWindow.transform.localScale = Vector3.zero;
        StaticsVars.CanExit = true;
    }

    public void ShowWaitingWindow(string s)
    {
        ((TextMesh)WaitingWindow.transform.Find("Text").GetComponent(typeof(TextMesh))).text = s;
        WaitingWindow.animation.Play();
    }

    public void ShowWaitingWindowScore(string s)
    {
        ((TextMesh)WaitingWindowScore.transform.Find("Text").GetComponent(typeof(TextMesh))).text = s;
        WaitingWindowScore.animation.Play();
    }

    public void Exit()
    {
        // After a finished run this reloads the scene; otherwise it shows window value 0.
        if (GameManager.p.GMode == GameMode.finished)
            GoHome();
        else
            ShowWindow("0");
    }

    public void ToggleShowWarning()
    {
        ShowWarning = !ShowWarning;
        ShowWarningCheck.SetActiveRecursively(ShowWarning);
    }
}
