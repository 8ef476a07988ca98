/*
 * Drives the shop, character carousel, coin packs, earn offers and score screens through the Play
 * base class. Each test seeds PlayerPrefs or static fields, starts the game, taps or drags scene
 * object paths, and then checks the coin balance, saved keys, shown text and recorded events. Open
 * and AssertOffers wrap the setup and the offer-layout checks that several tests repeat. Costs are
 * inferred from balance changes: Skip 1000, Jet 300, Jump 250, and each character or earn offer
 * 1000 or 600.
 */
using System.Linq;
using UnityEngine;
using UnityPersianPatcher;
using Xunit;

public class ShopTests : Play
{
	/// <summary>
	/// Both prefixes end in a slash, so an item or child name is appended directly.
	/// </summary>
	const string Goods = "ShopManager/ShopWindow/ShopList/Lister/", Chars = "ShopManager/CharacterWindow/";
	/// <summary>
	/// Completed by appending an offer number from 1 to 3.
	/// </summary>
	const string Offers = "ShopManager/EarnWindow/EarnList/Lister/Offer";

	/// <summary>
	/// Coins are written before StartGame so that the started game uses the seeded balance.
	/// </summary>
	void Open(int coins, string button)
	{
		PlayerPrefs.SetInt("MyCoins", coins);
		StartGame();
		Tap("BTNs/" + button);
	}

	[Fact]
	public void Shop_BuyingAnItemAddsOneAndTakesItsPrice()
	{
		Open(2000, "Shop");
		Assert.True(Find("ShopManager/Frame").active && Find("ShopManager/ShopWindow").active);
		// Skip takes 2000 down to 1000, sets Mission0 to 2, and the missions panel shows that
		// multiplier.
		Tap(Goods + "Skip");
		Assert.Equal(1000, StaticsVars.MyCoins);
		Assert.Equal(2, PlayerPrefs.GetInt("Mission0", -1));
		Assert.Equal("2", Text("Menu/MissionsPanel/Multiply"));
		// Jet costs 300, so 1000 becomes 700, and the spent total is 1000 + 300 = 1300.
		Tap(Goods + "Jet");
		Assert.Equal(700, StaticsVars.MyCoins);
		Assert.Equal(700, PlayerPrefs.GetInt("MyCoins", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("Item00count", 0));
		Assert.Equal(1300, MissionManager.p.coinSpentTotal);
		Assert.Equal("700", Text("ShopManager/Frame/Coins"));
		// Each bottom button opens its own window and hides the goods window.
		foreach (var (b, w) in new[] { ("Characters", "CharacterWindow"), ("CoinPacks", "CoinWindow"), ("HighScores", "HighScoreWindow"), ("Earn", "EarnWindow") })
		{
			Tap("BTNs/" + b);
			Assert.True(Find("ShopManager/" + w).active && !Find("ShopManager/ShopWindow").active);
		}
		// Escape closes the frame together with whichever window is open, and the jet bought above
		// appears in the game GUI counter.
		Key("escape");
		Assert.False(Find("ShopManager/Frame").active || Find("ShopManager/EarnWindow").active);
		Assert.Equal("1", Text("GameGUI/UseJet/Count"));
	}

	[Fact]
	public void Buy_TooFewCoinsShowsNoCash_PriceEqualToBalanceLeavesZero()
	{
		// 250 is below the Jet's 300, so the no-cash window plays and no count key is written.
		Open(250, "Shop");
		Tap(Goods + "Jet");
		Assert.True(Played("play ShopManager/NoCashWindow ShowWindowNoCash"));
		Assert.Equal(250, StaticsVars.MyCoins);
		Assert.Equal(0, ShopManager.p.MyItems[0].count);
		Assert.False(PlayerPrefs.HasKey("Item00count"));
		// Jump costs exactly 250, so a price equal to the balance is accepted and leaves 0.
		Tap(Goods + "Jump");
		Assert.Equal(0, StaticsVars.MyCoins);
		Assert.Equal(1, PlayerPrefs.GetInt("Item02count", 0));
	}

	[Fact]
	public void Upgrade_FollowsThePriceLadderToLevelFive_AndIsFreeOfChargeAtTheCap()
	{
		Open(50000, "Shop");
		string up = Goods + "Upgrade00";
		// ladder[l-1] is paid to reach level l, and ladder[l] is the label shown afterwards. The
		// last price repeats because the label stays at 15000 once level 5 is reached: 50000 −
		// 1000 − 3000 − 6000 − 10000 − 15000 = 15000.
		int[] ladder = { 1000, 3000, 6000, 10000, 15000, 15000 };
		int coins = 50000;
		for (int l = 1; l <= 5; l++)
		{
			Tap(up);
			coins -= ladder[l - 1];
			Assert.Equal(coins, StaticsVars.MyCoins);
			Assert.Equal(l, PlayerPrefs.GetInt("Item00Level", 0));
			Assert.Equal(ladder[l].ToString(), Text(up + "/price"));
			// Level marks L1..Ln are lit and the next one stays dark.
			Assert.True(Find(up + "/L" + l).renderer.enabled);
			if (l < 5) Assert.False(Find(up + "/L" + (l + 1)).renderer.enabled);
		}
		// At level 5 a further tap takes no coins and the level stays at 5.
		Tap(up);
		Assert.Equal(15000, StaticsVars.MyCoins);
		Assert.Equal(5, PlayerPrefs.GetInt("Item00Level", 0));
	}

	[Fact]
	public void Characters_CarouselShowsTheNextOneAndSelectBuysIt()
	{
		Open(1500, "Characters");
		Assert.Equal("Selected", Text(Chars + "State"));
		// A leftward drag of 100 moves to the next character, which is still locked at 1000.
		Drag(Chars + "Carousel", -100, 0);
		Assert.Equal(new[] { "Buy", "Sara", "دونده شماره 2", "1000 $" }, new[] { "State", "Name", "Desc", "Price" }.Select(t => Text(Chars + t)));
		Wait(1);
		// After a second the wheel has settled at 72 degrees.
		Assert.Equal(72, Find(Chars + "Wheel").transform.eulerAngles.y, 0);
		// Selecting a locked character buys it (1500 − 1000 = 500), marks it selected and plays
		// its jump clip.
		Tap(Chars + "Select");
		Assert.Equal(500, StaticsVars.MyCoins);
		Assert.Equal("Selected", Text(Chars + "State"));
		Assert.True(Played("play ShopManager/CharacterWindow/Wheel/Sara jump"));
	}

	[Fact]
	public void SelectCharacter_SelectedDoesNothing_LockedNeedsTheCoins_UnlockedSelects()
	{
		// 999 is one coin short of the 1000 price.
		Open(999, "Characters");
		// Tapping Select on the already selected character only prints "Nothing".
		Tap(Chars + "Select");
		Assert.True(Printed("Nothing"));
		Drag(Chars + "Carousel", -100, 0);
		Tap(Chars + "Select");
		Assert.Equal("Buy", Text(Chars + "State"));
		Assert.Equal(999, StaticsVars.MyCoins);
		// Setting the static balance to exactly the price lets the next tap buy, leaving 0.
		StaticsVars.MyCoins = 1000;
		Tap(Chars + "Select");
		Assert.Equal(0, StaticsVars.MyCoins);
		// Dragging back reaches character 0, which is owned, so Select costs nothing.
		Drag(Chars + "Carousel", 100, 0);
		Assert.Equal("Select", Text(Chars + "State"));
		Tap(Chars + "Select");
		Assert.Equal("Selected", Text(Chars + "State"));
		Assert.Equal(0, ShopManager.p.SelectedCharacter);
		Assert.Equal(0, StaticsVars.MyCoins);
	}

	[Fact]
	public void CoinPacks_TapReportsThePurchase_PollCreditsOnlyReportedCash()
	{
		// The platform is set before Open, so the started game sees Android.
		Application.platform = RuntimePlatform.Android;
		Open(0, "CoinPacks");
		// Earlier Buy.php requests are counted so that index sent picks out the one this tap
		// sends.
		int sent = Received("KG/Buy.php").Count;
		Tap("ShopManager/CoinWindow/CoinList/Lister/Pack2");
		Assert.True(Played("play WaitingWindow Show"));
		Assert.Equal(PersianCharacterPatcher.Patch("در حال خرید"), Text("WaitingWindow/Text"));
		// Pack2 reports count 3 to the server and sends a single native request with code 111.
		Assert.Equal("3", Received("KG/Buy.php")[sent]["Count"]);
		Assert.Equal("Buy code=111 count=3", AndSide.Requests.Single());
		// No coins arrive until the native side queues cash; after QueueCashes(2) and a poll, 1000
		// is credited.
		Wait(2);
		Assert.Equal(0, StaticsVars.MyCoins);
		AndSide.QueueCashes(2);
		Wait(2);
		Assert.Equal(1000, StaticsVars.MyCoins);
	}

	[Fact]
	public void Earn_OfferOpensItsPageEarnsAndIsHidden()
	{
		Open(0, "Earn");
		// Offer 1 opens its page, pays 600 coins and records Earn1 = 1.
		Tap(Offers + "1");
		Assert.Equal("http://partner.example", Application.lastURL);
		Assert.Equal(600, StaticsVars.MyCoins);
		Assert.Equal(1, PlayerPrefs.GetInt("Earn1", 0));
		// After 0.6 s the claimed offer has scale zero and offer 2 has moved up to y 0.
		Wait(0.6f);
		Assert.True(Find(Offers + "1").transform.localScale == Vector3.zero);
		Assert.Equal(0, Find(Offers + "2").transform.localPosition.y, 3);
	}

	/// <summary>
	/// shown holds one '1' or '0' per offer, with '1' meaning full scale; ys are the expected local
	/// y values, compared to 3 decimals.
	/// </summary>
	static void AssertOffers(string shown, params float[] ys)
	{
		for (int i = 0; i < 3; i++)
		{
			var t = Find(Offers + (i + 1)).transform;
			Assert.Equal(shown[i] == '1', t.localScale == Vector3.one);
			Assert.Equal(ys[i], t.localPosition.y, 3);
		}
	}

	[Fact]
	public void EarnRelayout_ClaimedOffersShrinkAndLaterOnesMoveUp_AlsoAtTheNextStart()
	{
		Open(0, "Earn");
		// The two taps on offer 3 produce exactly one RegisterCamp request, and only offer 3
		// shrinks, while slots stay 1.7 apart.
		Tap(Offers + "3");
		Wait(0.6f);
		Tap(Offers + "3");
		Assert.Equal("RegisterCamp", AndSide.Requests.Single());
		AssertOffers("110", 0, -1.7f, -3.4f);
		// Claiming offer 2 shrinks it too, and offer 3 moves up into slot −1.7.
		Tap(Offers + "2");
		Wait(0.6f);
		AssertOffers("100", 0, -1.7f, -1.7f);
		// After a reload, reopening Earn rebuilds the same layout from the saved keys, and the two
		// 600 claims total 1200.
		Host.LoadLevel(1);
		Wait(0.5f);
		Tap("BTNs/Earn");
		AssertOffers("100", 0, -1.7f, -1.7f);
		Assert.Equal(1200, StaticsVars.MyCoins);
	}

	[Fact]
	public void RegisterScore_WarnsTheFirstTimeThenSendsThePayload()
	{
		// The payload 10:100:1:1422 begins with these seeded HighCoin and HighScore values.
		PlayerPrefs.SetInt("HighScore", 100);
		PlayerPrefs.SetInt("HighCoin", 10);
		StartGame();
		Tap("Menu/Register");
		Assert.True(Played("play RegisterWindow Show"));
		Assert.Empty(AndSide.Requests);
		// The first Check tap removes the tick and the second restores it.
		Tap("RegisterWindow/Check");
		Assert.False(Find("RegisterWindow/Check/Tick").active);
		Tap("RegisterWindow/Check");
		Assert.True(Find("RegisterWindow/Check/Tick").active);
		Tap("RegisterWindow/Send");
		Assert.True(Played("play WaitingWindow Show") && Printed("10:100:1:1422"));
		Assert.Equal("Register 10:100:1:1422", AndSide.Requests.Single());
		Assert.True(Find("RegisterWindow").transform.localScale == Vector3.zero);
		// Events are cleared so that Played sees only later ones: the second Register skips the
		// window and sends directly, making 2 requests.
		Host.Events.Clear();
		Tap("Menu/Register");
		Assert.False(Played("play RegisterWindow Show"));
		Assert.Equal(2, AndSide.Requests.Count);
	}

	[Fact]
	public void RegisterThis_UntickedWarningShowsAgain()
	{
		StartGame();
		Tap("BTNs/HighScores");
		Tap("ShopManager/HighScoreWindow/Register");
		Assert.True(Played("play ShopManager/RegisterWindow Show"));
		// A single Check tap leaves the box unticked, so ShowSmsWarning is saved as 1 and the next
		// Register shows the window again without sending.
		Tap("ShopManager/RegisterWindow/Check");
		Tap("ShopManager/RegisterWindow/Send");
		Assert.Equal(1, PlayerPrefs.GetInt("ShowSmsWarning", 0));
		Assert.True(Played("play ShopManager/WaitingWindowScore Show"));
		Assert.StartsWith("Register 0:0:1:", AndSide.Requests.Single());
		Host.Events.Clear();
		Tap("ShopManager/HighScoreWindow/Register");
		Assert.True(Played("play ShopManager/RegisterWindow Show"));
		Assert.Single(AndSide.Requests);
	}

	[Fact]
	public void ScoreTable_AskedForAfterTheWarning_PollShowsAndStoresIt()
	{
		Application.platform = RuntimePlatform.Android;
		StartGame();
		Tap("Menu/Scores");
		Assert.True(Played("play GetScoreWarning Show"));
		// Accepting the warning sends GetScores and LastUpdate shows the receiving text.
		Tap("GetScoreWarning/Ok");
		Assert.Equal("GetScores", AndSide.Requests.Single());
		string last = "ShopManager/HighScoreWindow/LastUpdate";
		Assert.Equal(PersianCharacterPatcher.Patch("در حال دریافت"), Text(last));
		// The queued reply is '#'-separated; the poll after about 1.1 s shows scores beginning
		// with 10, the award line, and saves both LastUpdate and the raw text.
		AndSide.QueueScoresText("10#20#30#Award one");
		Wait(1.1f);
		Assert.StartsWith("10", Text("ShopManager/HighScoreWindow/Scores"));
		Assert.Equal("Award one\n", Text("ShopManager/HighScoreWindow/Awards"));
		Assert.Equal(Text(last), PlayerPrefs.GetString("LastUpdate", ""));
		Assert.Equal("10#20#30#Award one", PlayerPrefs.GetString("AwardsText", ""));
		string shown = Text(last);
		// After a reload the table and its LastUpdate text come back from the saved values.
		Host.LoadLevel(1);
		Wait(0.1f);
		Assert.StartsWith("10", Text("ShopManager/HighScoreWindow/Scores"));
		Assert.Equal(shown, Text(last));
	}
}
