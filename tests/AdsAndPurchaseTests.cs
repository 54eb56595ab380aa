/*
 * xUnit tests of the game's ad and purchase paths, run against recording stubs. xUnit runs the
 * constructor before each test, so every test starts with random ad choice off and with empty
 * lists of Chartboost and Unity Ads shows. A test sets GameManager fields, calls a Show or Buy
 * method, and then runs player-loop frames or waits in game time where the answer comes later. It
 * then asserts on what the stubs recorded and on the menu or level objects those answers changed.
 */
using ChartboostSDK;
using I2.Loc;
using SA.Android.App;
using SA.Android.GMS.Games;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

public class AdsAndPurchaseTests : GameTest
{
	public AdsAndPurchaseTests()
	{
		Game.randomAds = false;
		Chartboost.shown.Clear();
		Advertisement.shown.Clear();
	}

	[Fact]
	public void Interstitials_CountTheirFrequency_NotBeforeTheStartLevelOfWorldOne()
	{
		Game.adNetWork = Game.adNetWorkFail = Game.adNetWorkRepeat = ADNETWORK.CHARTBOOST;
		Game.WWWFrequency = Game.WWWFrequencyFail = Game.WWWFrequencyRepeat = 2;
		Game.currentLevel = 2;
		// Two calls at level 2 of world one show nothing, because that level comes before the
		// start level for ads.
		Game.ShowInterstitial();
		Game.ShowInterstitial();
		Assert.Empty(Chartboost.shown);

		Game.currentLevel = 3;
		// At level 3 the first call shows nothing and the second shows once, which is one show for
		// every two calls at WWWFrequency 2.
		Game.ShowInterstitial();
		Assert.Empty(Chartboost.shown);
		Game.ShowInterstitial();
		Assert.Single(Chartboost.shown);
		Game.ShowInterstitialFail();
		Game.ShowInterstitialFail();
		Game.ShowInterstitialRepeat();
		Game.ShowInterstitialRepeat();
		// The fail and repeat paths count on their own frequencies: two calls each add one show
		// apiece, which takes the total from 1 to 3.
		Assert.Equal(3, Chartboost.shown.Count);

		Game.currentWorld = 2;
		Game.currentLevel = 1;
		Game.ShowInterstitial();
		Game.ShowInterstitial();
		// In world two, level 1 is already past the start-level rule, so two calls give the fourth
		// show.
		Assert.Equal(4, Chartboost.shown.Count);
	}

	[Fact]
	public void Interstitials_ShowOnTheChosenNetwork_MenuDelayAndBonus()
	{
		Game.currentLevel = 5;
		Game.adNetWork = ADNETWORK.ADMOB;
		int admob = GoogleMobileAd.interstitialsShown;
		Game.ShowInterstitial();
		Assert.Equal(admob + 1, GoogleMobileAd.interstitialsShown);
		// After an AdMob interstitial is shown, the next one is expected to be ready again.
		Assert.True(GoogleMobileAd.IsInterstitialReady);

		Game.adNetWork = ADNETWORK.UNITYADS;
		Game.ShowInterstitialDelay(0.5f);
		// The delayed call waits out its 0.5 s in game time, so nothing is shown until that much
		// time has passed.
		Assert.Empty(Advertisement.shown);
		Seconds(0.5f);
		Assert.Equal(new[] { "video" }, Advertisement.shown);

		Game.adNetWorkFail = ADNETWORK.CHARTBOOST;
		Game.WWWFrequencyFail = 1;
		Game.ShowInterstitialDelayFail(0.5f);
		Seconds(0.5f);
		Assert.Single(Chartboost.shown);

		Game.ShowInterstitialMenu();
		Assert.Equal(2, Chartboost.shown.Count);
		Game.useAdsMenu = false;
		Game.ShowInterstitialMenu();
		Assert.Equal(2, Chartboost.shown.Count);

		Game.ShowInterstitialBonus();
		// The bonus interstitial goes to the Unity Ads placement "video", as the delayed
		// interstitial did.
		Assert.Equal(new[] { "video", "video" }, Advertisement.shown);
	}

	[Fact]
	public void NoAds_ShowsNothingAtAll()
	{
		Game.useAds = false;
		Game.currentLevel = 5;
		Game.WWWFrequency = Game.WWWFrequencyFail = Game.WWWFrequencyRepeat = 1;
		Game.adNetWork = Game.adNetWorkFail = Game.adNetWorkRepeat = ADNETWORK.CHARTBOOST;
		Game.ShowInterstitial();
		Game.ShowInterstitialFail();
		Game.ShowInterstitialRepeat();
		Game.ShowInterstitialMenu();
		Game.ShowInterstitialDelay(0f);
		Game.ShowInterstitialBonus();
		// A delay of 0 still needs a frame to pass, so 0.1 s is run before checking that
		// useAds=false blocked all six paths.
		Seconds(0.1f);
		Assert.Empty(Chartboost.shown);
		Assert.Empty(Advertisement.shown);
	}

	[Fact]
	public void RewardedVideo_SkipLevel_SavesNoStarsAndLoadsTheNextLevel()
	{
		ClearStars();
		LoadLevel(1);
		MissionManager.Instance.MakeLevelFailedDelay(FAILREASON.CARCRASH);
		Until(() => PopUps.skipLevelButton.activeSelf);
		PopUps.SkipLevel();
		// The Unity Ads stub reports Finished as soon as the rewarded video is shown, so the skip
		// goes ahead at once.
		Assert.Equal(new[] { "rewardedVideo" }, Advertisement.shown);
		// A skipped level reads 0 stars, not the -1 of a level that was never touched (see
		// LevelStars_AreSavedAndRead).
		Assert.Equal(0, Game.GetStars(1, 0));
		Until(() => SceneManager.GetActiveScene().name == "World_1_Level_2");
	}

	[Fact]
	public void RewardedVideo_InTheMenu_OpensTheFirstLockedLevel()
	{
		ClearStars();
		for (int i = 0; i < 5; i++)
		{
			Game.SetStars(1, i, 2);
		}
		// Levels 0 to 4 hold 2 stars each, so the first locked level is index 5.
		SceneBuilder.Load("Menu");
		Game.ShowRewardVideoMenu();
		// The reward sets level 5 to 0 stars, which opens it: its lock is hidden, while the lock
		// of level 6 stays shown.
		Assert.Equal(0, Game.GetStars(1, 5));
		Assert.False(PopUpManagerMenu.Instance.levelLocks[5].activeSelf);
		Assert.True(PopUpManagerMenu.Instance.levelLocks[6].activeSelf);
	}

	[Fact]
	public void Purchases_AreUnpaid_TheMenuSaysSo()
	{
		SceneBuilder.Load("Menu");
		Game.BuyAdFree();
		Game.BuyAll();
		Game.BuyUnLockAllWorlds();
		Game.BuyCrew(2);
		// Without a paying client, each purchase fails; one frame later the menu shows the failure
		// message, ads stay on and crew 2 stays locked.
		PlayerLoop.Run(1);
		Assert.True(PopUpManagerMenu.Instance.messagePopUp.activeSelf);
		Assert.Equal(LocalizationManager.GetTermTranslation("REMOVE_ADS_FAIL"), PopUpManagerMenu.Instance.messageText.text);
		Assert.True(Game.useAds);
		Assert.False(Game.crewUnlocked[2]);
	}

	[Fact]
	public void Purchases_Paid_UnlockWhatWasBought()
	{
		SceneBuilder.Load("Menu");
		Game.crewUnlocked = new bool[100];
		AndroidInAppPurchaseManager.Client.paying = true;
		Game.BuyAdFree();
		PlayerLoop.Run(1);
		Assert.False(Game.useAds);
		Assert.Equal(LocalizationManager.GetTermTranslation("REMOVE_ADS_TEXT"), PopUpManagerMenu.Instance.messageText.text);

		Game.SetAllWorldsUnLocked(false);
		Locker.Instance.worldLock.SetActive(true);
		// SetAllWorldsUnLocked(false) and the shown world lock make sure the purchase itself
		// unlocks the worlds and hides the lock.
		Game.BuyUnLockAllWorlds();
		PlayerLoop.Run(1);
		Assert.True(Game.allWorldsUnlocked);
		Assert.False(Locker.Instance.worldLock.activeSelf);
		Assert.Equal(new[] { "YOUR_ACHIEVEMENT_NEW_WORLD_ID", "YOUR_ACHIEVEMENT_NEW_WORLD_3_ID", "YOUR_ACHIEVEMENT_NEW_WORLD_5_ID" }, GooglePlayManager.Instance.achievements.GetRange(GooglePlayManager.Instance.achievements.Count - 3, 3));
		Assert.Equal(LocalizationManager.GetTermTranslation("UNLOCKWORLD_TEXT"), PopUpManagerMenu.Instance.messageText.text);

		Game.SetAd(true);
		Game.BuyAll();
		PlayerLoop.Run(1);
		Assert.False(Game.useAds);
		// BuyAll unlocks crews 1 to 6, matching the products crew1 to crew6. Crew 0 stays false in
		// the new array and crew 7 has no product.
		Assert.Equal(new[] { false, true, true, true, true, true, true, false }, Game.crewUnlocked[..8]);
		Assert.Equal(LocalizationManager.GetTermTranslation("UNLOCK_EVERYTHING"), PopUpManagerMenu.Instance.messageText.text);

		Game.crewUnlocked = new bool[100];
		TouchControlCrew.Instance.crewPopUp.crewLock.SetActive(true);
		// Only crew 4 unlocks: 7 is past the sold crews, as the BuyAll check shows.
		Game.BuyCrew(7);
		Game.BuyCrew(4);
		PlayerLoop.Run(1);
		Assert.False(TouchControlCrew.Instance.crewPopUp.crewLock.activeSelf);
		Assert.True(Game.crewUnlocked[4]);
		Assert.False(Game.crewUnlocked[7]);

		LoadLevel(1);
		Game.SetAd(true);
		PopUps.buyAds.SetActive(true);
		Game.BuyAdFree();
		PlayerLoop.Run(1);
		Assert.False(Game.useAds);
		// In a level scene the ad-free purchase also hides the popup's buy-ads button.
		Assert.False(PopUps.buyAds.activeSelf);
	}

	[Fact]
	public void BillingConnected_InTheMenu_SetsUpTheShop()
	{
		PlayerLoop.Run(2);
		SceneBuilder.Load("Menu");
		Fresh();
		// The buy buttons stay hidden until billing has answered, which takes two frames after the
		// new GameManager starts.
		Assert.False(MenuGUI.Instance.buyButtons[0].activeSelf);
		PlayerLoop.Run(2);
		Assert.True(MenuGUI.Instance.buyButtons[0].activeSelf);
	}
}
