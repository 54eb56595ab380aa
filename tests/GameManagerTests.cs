using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using ChartboostSDK;
using DarkTonic.MasterAudio;
using SA.Android.App;
using SA.Android.GMS.Games;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class GameManagerTests : GameTest
{
	[Fact]
	public void Settings_AreSavedAndInitReadsThemBack_AndSetsTheAudio()
	{
		Game.SetSound(false);
		Game.SetMusic(false);
		Game.SetShadows(false);
		Game.SetHQ(QUALITY.HIGH);
		Game.SetAlternativeSteering(true);
		Game.SetEveryplay(true);
		Game.SetCrewNumber(3);
		Game.SetAd(false);
		Game.SetCurrentWorld(2);
		new GameObject("MasterAudio").AddComponent<MasterAudio>();
		// The MasterAudio object is made before Fresh so that startup can mute its playlist and
		// the SFX bus to match the saved settings.
		Fresh();

		GameManager game = Game;
		Assert.Equal((false, false, false, QUALITY.HIGH, true, true, 3, false, 2), (game.useSound, game.useMusic, game.useShadows, game.quality, game.alternativeSteering, game.useEveryPlay, game.currentCrewNumber, game.useAds, game.currentWorld));
		Assert.True(MasterAudio.playlistMuted);
		Assert.Contains("SFX", MasterAudio.mutedBuses);

		game.SetSound(true);
		game.SetMusic(true);
		// Init applies the settings again, which unmutes both.
		game.Init();
		Assert.False(MasterAudio.playlistMuted);
		Assert.DoesNotContain("SFX", MasterAudio.mutedBuses);
	}

	[Fact]
	public void LevelStars_AreSavedAndRead()
	{
		ClearStars();
		Game.SetStars(1, 4, 2);
		Game.currentWorld = 2;
		Game.currentLevel = 3;
		// currentLevel counts from 1 and GetStars from 0, so world 2 level 3 is read back as
		// GetStars(2, 2).
		Game.SetCurrentStars(3);
		Fresh();

		Assert.Equal(2, Game.GetStars(1, 4));
		Assert.Equal(3, Game.GetStars(2, 2));
		Assert.Equal(-1, Game.GetStars(1, 5));
		// 2 + 3 = 5 stars in total.
		Assert.Equal(5, Game.GetAllStars());
		Assert.Equal(450, Game.GetAllPossibleStars());
		Assert.Equal(0, Game.GetLastLevelLocked());
	}

	[Fact]
	public void LevelStars_RulesOfTheTotals()
	{
		ClearStars();
		Game.SetStars(4, 0, 3);
		Game.SetStars(5, 0, 2);
		Game.SetStars(6, 0, 3);
		Game.SetStars(1, 1, 0);
		// World 4 gives 3 and world 5 gives 2, so the total is 5. World 6's 3 stars and the 0 of
		// world one are not added.
		Assert.Equal(5, Game.GetAllStars());
		Game.world4Enabled = false;
		// Turning off world 4 drops its 3 stars and leaves 2. Turning off world 5 then leaves 0.
		Assert.Equal(2, Game.GetAllStars());
		Game.world5Enabled = false;
		Assert.Equal(0, Game.GetAllStars());
		Assert.Equal(360, Game.GetAllPossibleStars());

		for (int i = 0; i < GameManager.world1LevelNum; i++)
		{
			Game.SetStars(1, i, 1);
		}
		Assert.Equal(-10, Game.GetLastLevelLocked());
	}

	[Fact]
	public void SetStars_LoadsTheSavedArraysWhenTheyAreMissing()
	{
		ClearStars();
		Game.SetStars(2, 7, 3);
		// With world 3's array null, the next SetStars reloads the saved arrays. That brings back
		// world 2's saved 3 stars over the zeroed array put in its place.
		Game.world3Completed = null;
		Game.world2Completed = new int[GameManager.world2LevelNum];
		Game.SetStars(1, 0, 1);
		Assert.Equal(3, Game.GetStars(2, 7));
		Assert.Equal(1, Game.GetStars(1, 0));
	}

	[Fact]
	public void Worlds_UnlockByTotalStars_AndNames()
	{
		ClearStars();
		Game.allWorldsUnlocked = false;
		// Ten levels at 3 stars make 30, enough for world 2. Lowering one to 2 gives 29, and world
		// 2 locks again.
		for (int i = 0; i < 10; i++)
		{
			Game.SetStars(1, i, 3);
		}
		Assert.True(Game.isWorldUnLocked(1));
		Assert.True(Game.isWorldUnLocked(2));
		Assert.False(Game.isWorldUnLocked(3));
		Game.SetStars(1, 9, 2);
		Assert.False(Game.isWorldUnLocked(2));
		for (int i = 0; i < 30; i++)
		{
			Game.SetStars(2, i, 3);
		}
		// 29 stars plus 30 × 3 = 119 open worlds 3 and 4 but not 5 or 6.
		Assert.Equal((true, true, false, false), (Game.isWorldUnLocked(3), Game.isWorldUnLocked(4), Game.isWorldUnLocked(5), Game.isWorldUnLocked(6)));
		Game.SetAllWorldsUnLocked(true);
		Assert.True(Game.isWorldUnLocked(5));

		Game.SetUnlockMessageNumber(2, true);
		Fresh();
		Assert.True(Game.GetUnlockMessageNumber(2));
		Assert.False(Game.GetUnlockMessageNumber(3));

		// Worlds 1 and 5 have 30 levels each, and world 6 has none.
		Assert.Equal((30, 30, 0), (Game.GetWorldLength(1), Game.GetWorldLength(5), Game.GetWorldLength(6)));
		Assert.Equal("World_2_Level_5", Game.GetLevelName(2, 5));
		Game.currentLevel = 2;
		Assert.Equal("World_1_Level_2", Game.GetCurrentLevelName());
	}

	[Fact]
	public void CrewAndBonus_UnlocksAreSaved_CrewZeroAlwaysUnlocked()
	{
		Game.crewUnlocked = new bool[100];
		Game.SetCrewUnLocked();
		Game.UnLockCrew(5);
		Game.UnLockBonus(2);
		Fresh();
		// The array is new and all false, so crew 0 reading true after SetCrewUnLocked and Fresh
		// shows that it is always unlocked.
		Assert.True(Game.crewUnlocked[0]);
		Assert.True(Game.crewUnlocked[5]);
		Assert.False(Game.crewUnlocked[3]);
		Assert.True(Game.bonusLevel[2]);
	}

	[Fact]
	public void GameStart_LoadsProgress_AddsProducts_ConnectsBilling_AndStartsTheAds()
	{
		AndroidInAppPurchaseManager.Client.products.Clear();
		Chartboost.appId = null;
		Chartboost.cached.Clear();
		Advertisement.isInitialized = false;
		// The callback gets the new GameManager, whose object is expected to be named
		// "#GameManager".
		Fresh(game => Assert.Equal("#GameManager", game.name));

		Assert.Equal(60, Application.targetFrameRate);
		Assert.NotNull(Game.world1Completed);
		// Nine product ids are expected, in this order: six crews, then the ad-free, unlock-all
		// and unlock-worlds products.
		Assert.Equal(new[] { "crew1", "crew2", "crew3", "crew4", "crew5", "crew6", "noads", "unlockall", "unlockworlds" }, AndroidInAppPurchaseManager.Client.products);
		Assert.True(AndroidInAppPurchaseManager.Client.connected);
		Assert.Equal("YOUR_CHARTBOOST_APP_ID", Chartboost.appId);
		Assert.Equal(new[] { CBLocation.Quit }, Chartboost.cached);
		Assert.True(GoogleMobileAd.IsInterstitialReady);
		Assert.False(GoogleMobileAd.banner.ShowOnLoad);
		Assert.True(Advertisement.isInitialized);
	}

	[Fact]
	public void GameStart_WithoutAds_StartsNoAdNetwork_AndOwnedNoAdsTurnsAdsOff()
	{
		Chartboost.appId = null;
		Advertisement.isInitialized = false;
		Game.SetAd(false);
		Fresh();
		Assert.Null(Chartboost.appId);
		Assert.False(Advertisement.isInitialized);
		// Two frames let the billing answer of the first start come in before the next Fresh.
		PlayerLoop.Run(2);

		Game.SetAd(true);
		UM_InAppPurchaseManager.Client.purchased.Add("noads");
		Fresh();
		Assert.True(Game.useAds);
		PlayerLoop.Run(1);
		// The owned "noads" purchase takes effect only after a frame, once billing has answered,
		// so useAds is still true right after Fresh.
		Assert.False(Game.useAds);
	}

	/// <summary>A port on 127.0.0.1 that nothing listens on.</summary>
	static int FreePort()
	{
		// Port 0 lets the system pick a free port. Stopping the listener closes it again, so a
		// request to that port finds no server.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		return port;
	}

	/// <summary>A new GameManager that asks for its ad settings on that port of 127.0.0.1.</summary>
	static void StartOnline(int pPort)
	{
		Fresh(game =>
		{
			// The callback turns online mode on and points the settings URL at this port for the
			// new GameManager.
			game.OFFLINEMODE = false;
			game.phpURL = "http://127.0.0.1:" + pPort + "/adsettings.php";
		});
	}

	/// <summary>A server of the test's own on 127.0.0.1 answers the settings request once with pReply.</summary>
	static string AskSettings(string pReply)
	{
		int port = FreePort();
		using HttpListener server = new HttpListener();
		server.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.Start();
		string query = null;
		// The server task takes exactly one request, keeps its query string and writes pReply as
		// the body with the default status.
		Task serve = Task.Run(() =>
		{
			HttpListenerContext context = server.GetContext();
			query = context.Request.Url.Query;
			byte[] body = Encoding.UTF8.GetBytes(pReply);
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		});
		StartOnline(port);
		// The test fails unless a request has been served within 5 s.
		Assert.True(serve.Wait(5000));
		return query;
	}

	[Fact]
	public void RemoteAdSettings_ReplySetsNetworksFrequenciesIdsAndFlags()
	{
		string query = AskSettings("(afterlevelads=chartboost)(afterfailads=admob)(afterrepeatads=unityads)(menuads=admob)(frequency=3)(frequencyFail=4)(frequencyRepeat=5)(adstartlevel=2)(usemenuads=false)(repeatad=false)(admobinterstitial=ai)(admobbanner=)(chartboostappid=cbid)(chartboostsignature=cbsig)(unityadsid=uid)(unityadsvideoid=)(unityadsrewardedvideoid=rv)(inapppurchasesid=)(canSkipLevel=false)(adsafterfail=false)(randomads=false)");

		// The query ends with the number the game sent, so everything after "&number=" is that
		// number.
		string number = query.Substring(query.IndexOf("&number=") + 8);
		// The hash is Md5Sum of number + 3, then a fixed key, then the number. For number 7 that
		// is Md5Sum("10" + key + "7").
		Assert.Equal("?hash=" + Game.Md5Sum((int.Parse(number) + 3) + "YOUR_SECRET_KEY" + number) + "&number=" + number, query);
		GameManager game = Game;
		Assert.Equal((ADNETWORK.CHARTBOOST, ADNETWORK.ADMOB, ADNETWORK.UNITYADS, ADNETWORK.ADMOB), (game.adNetWork, game.adNetWorkFail, game.adNetWorkRepeat, game.adNetWorkMenu));
		Assert.Equal((3, 4, 5, 2), (game.WWWFrequency, game.WWWFrequencyFail, game.WWWFrequencyRepeat, game.adstartlevel));
		Assert.Equal((false, false, false, false, false), (game.useAdsMenu, game.repeatad, game.canSkipLevel, game.adsAfterFail, game.randomAds));
		// Fields whose reply value is empty, such as admobbanner=, unityadsvideoid= and
		// inapppurchasesid=, keep their built-in values.
		Assert.Equal(("ai", "YOUR_ADMOB_BANNER_UNIT_ID", "video", "rv", "noads"), (game.admobinterstitial, game.admobbanner, game.unityadsvideoid, game.unityadsrewardedvideoid, game.inapppurchasesid));
		Assert.Equal("cbid", Chartboost.appId);
		Assert.Equal("uid", Advertisement.gameId);
	}

	[Fact]
	public void RemoteAdSettings_ErrorOrEmptyReply_FallsBackToBuiltInAndStartsTheAds()
	{
		Chartboost.appId = null;
		// An empty reply leaves the built-in settings in place: the built-in Chartboost app id and
		// frequency 1.
		AskSettings("");
		Assert.Equal("YOUR_CHARTBOOST_APP_ID", Chartboost.appId);
		Assert.Equal(1, Game.WWWFrequency);

		Chartboost.appId = null;
		// Nothing listens on a fresh port, so the request fails, and the built-in settings apply
		// again, including Unity Ads as the network.
		StartOnline(FreePort());
		Assert.Equal("YOUR_CHARTBOOST_APP_ID", Chartboost.appId);
		Assert.Equal(ADNETWORK.UNITYADS, Game.adNetWork);
	}

	[Fact]
	public void SignIn_ConnectsAndSubmitsTheTotalStars()
	{
		ClearStars();
		Game.SetStars(1, 0, 3);
		Game.LogIn();
		// The Google Play stub answers the connection on the next frame, so the player is logged
		// in only after one frame has run.
		Assert.False(Game.playerLoggedIn);
		PlayerLoop.Run(1);
		Assert.True(Game.playerLoggedIn);
		// Once signed in, the game submits the total stars, 3, as the last score.
		Assert.Equal(new System.Collections.Generic.KeyValuePair<string, long>("YOUR_LEADERBOARD_ID", 3), GooglePlayManager.Instance.scores[^1]);
	}

	[Fact]
	public void Banner_ShowsAndHides()
	{
		Game.SetBanner(true);
		Assert.True(GoogleMobileAd.banner.shown);
		Game.SetBanner(false);
		Assert.False(GoogleMobileAd.banner.shown);
	}
}
