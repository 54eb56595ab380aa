/*
 * Keeps game progress, settings and monetization state in one MonoBehaviour singleton that
 * persists across scenes. Start calls Init, which loads settings and per-world star arrays from
 * PlayerPrefs. On the first run, Init also hooks the Google Play sign-in and billing events. It
 * then either fetches ad settings from a server in GetInfo or goes straight to InitAfterWWWLoad to
 * start the ad SDKs. Paired Get and Set methods tie a field to a PlayerPrefs key: Get reads it
 * with a default, and Set writes the field and the key together. The ShowInterstitial methods
 * share frequency counters and network choices that SetVariables may overwrite from the server
 * reply.
 */
using UnityEngine;

using System.Collections.Generic;

using SA.Common.Models;

using SA.Android.GMS.Common;
using SA.Android.GMS.Games;
using SA.Android.App;

using System;
using System.Collections;
using System.Linq;
using System.Security.Cryptography;

using UnityEngine.SceneManagement;

/// <summary>
/// Selects the store the build targets. GetCrewUnLocked and GetBonusUnLocked check it when choosing
/// a default for unsaved entries, and Init registers Google Play billing only for GOOGLEPLAY.
/// </summary>
public enum STORE
{
    GOOGLEPLAY,
    AMAZON,
}

/// <summary>
/// Lives on a GameObject named #GameManager that is kept across scene loads; other scripts reach it
/// through Instance().
/// </summary>
public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Set by Awake or by Instance(), whichever runs first; after that, Instance() returns it
	/// without searching the scene again.
	/// </summary>
	public static GameManager _instance;
    public bool DEBUGMODE = false;
	public bool canUnlockWorlds = false;
    public STORE store = STORE.GOOGLEPLAY;
    /// <summary>
    /// When true, Init skips the GetInfo request and starts the ad SDKs with the values already
    /// held in these fields.
    /// </summary>
    public bool OFFLINEMODE = true;
    public bool world4Enabled = true;
    public bool world5Enabled = true;

    public string RATELINK = "market://details?id=com.example.cc3d";
    public string FACEBOOKLINK = "fb://page/YOUR_FACEBOOK_PAGE_ID";
    public string GAMELINK = "https://play.google.com/store/apps/details?id=com.example.cc3d";

    public int currentWorld = 1;
	public int currentLevel = 1;
	public bool useMusic = true;
	public bool useSound = true;
	public bool alternativeSteering = false;
	/// <summary>
	/// isWorldUnLocked returns true at once while this is set, skipping the star thresholds.
	/// </summary>
	public bool allWorldsUnlocked = true;
	public int currentCrewNumber = 0;
    /// <summary>
    /// Guards the one-time part of Init: event subscriptions, product registration and the ad
    /// settings request run only on the first Init call.
    /// </summary>
    public bool firstStart = true;
	/// <summary>
	/// GetAd reads this from the TestSettings key with a default of true. Every ad Show method and
	/// InitAfterWWWLoad check it, and a noads or unlockall purchase sets it to false.
	/// </summary>
	public bool useAds = false;
	public QUALITY quality = QUALITY.MEDIUM;
	public bool useShadows = true;
	
	/// <summary>
	/// Star count per level, indexed from 0 by level number minus one. GetAllLevelCompleted fills
	/// -1 where nothing was saved, and GetLastLevelLocked treats -1 as locked.
	/// </summary>
	public int[] world1Completed;
	public int[] world2Completed;
	public int[] world3Completed;
	public int[] world4Completed;
	public int[] world5Completed;
	public int[] world6Completed;
	public int[] world7Completed;
	public int[] world8Completed;
    public int[] world9Completed;
    public int[] world10Completed;

    /// <summary>
    /// Level count per world, used as the array length requested from PlayerPrefsX. Several loops
    /// index every world with world1LevelNum or world1Completed.Length, so the counts have to stay
    /// equal.
    /// </summary>
    public static int world1LevelNum = 30;
	public static int world2LevelNum = 30;
	public static int world3LevelNum = 30;
	public static int world4LevelNum = 30;
    public static int world5LevelNum = 30;
    public static int world6LevelNum = 30;
    public static int world7LevelNum = 30;
    public static int world8LevelNum = 30;
    public static int world9LevelNum = 30;
    public static int world10LevelNum = 30;

    /// <summary>
    /// One flag per crew, 100 entries as loaded by GetCrewUnLocked. Index 0 is forced true there,
    /// and purchases set indices 1 to 6.
    /// </summary>
    public bool[] crewUnlocked;

    //*-------Loading Settings Internet-*//
    public string phpURL = "https://www.ads-config.example/CC3D/adsettings.php";
    private string secretKey = "YOUR_SECRET_KEY";
	
    public string admobinterstitial = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
    public string admobbanner = "YOUR_ADMOB_BANNER_UNIT_ID";
    public string chartboostsignature = "YOUR_CHARTBOOST_APP_SIGNATURE";
    public string chartboostappid = "YOUR_CHARTBOOST_APP_ID";
    public string unityadsid = "YOUR_UNITY_ADS_GAME_ID";
    public string unityadsvideoid = "video";
    public string unityadsrewardedvideoid = "rewardedVideo";
    public string inapppurchasesid = "noads";
    public string inapppurchasesidAll = "unlockall";
    /// <summary>
    /// An ad is shown on every Nth qualifying call, using frequencyCount % WWWFrequency; the Fail
    /// and Repeat variants use their own pair. Example: with 2, the 2nd, 4th and 6th calls show
    /// one.
    /// </summary>
    public int WWWFrequency = 1;
    public int WWWFrequencyFail = 2;
    public int WWWFrequencyRepeat = 2;
    /// <summary>
    /// In world 1, interstitials neither count nor show until currentLevel reaches this value;
    /// later worlds ignore it.
    /// </summary>
    public int adstartlevel = 3;
    public bool canSkipLevel = true;
    public bool useAdsMenu = true;
    public bool repeatad = true;
    public bool adsAfterFail = true;
    public bool randomAds = true;

    public string unlockallWorldspurchasesid = "unlockworlds";
    public bool returningFromGame = false;
    public bool levelRepeat = false;

    /// <summary>
    /// Network used by ShowInterstitial. SetVariables can replace it with the server value, and
    /// when randomAds is true it is re-picked at random whenever the frequency check passes.
    /// </summary>
    public ADNETWORK adNetWork = ADNETWORK.UNITYADS;
    public ADNETWORK adNetWorkMenu = ADNETWORK.CHARTBOOST;
    public bool exitAdShown = false;
    public bool isAdShowing = false;

    /// <summary>
    /// Four flags, one per world from 1 to 4, read and written with the world number minus one.
    /// </summary>
    public bool[] worldUnlockMessage;
    public bool useEveryPlay = false;
    /// <summary>
    /// Twenty flags, stored under the AudioConnect key.
    /// </summary>
    public bool[] bonusLevel;
    public bool isPlayingBonus = false;

    /// <summary>
    /// Filled only by SetVariables, mapping each key in the server reply to its raw string value.
    /// </summary>
    Dictionary<string, string> adsDict;

    public bool enableTestMode = false;
	//******************************//
	
	//*-------Ads-------*//
	public ADNETWORK adNetWorkFail = ADNETWORK.UNITYADS;
	public ADNETWORK adNetWorkRepeat = ADNETWORK.UNITYADS;

    bool admobShowInterstitialDirect = false;
    GoogleMobileAdBanner banner;
	//******************//
	
	//*-------Google Play Game Service-------*//
	public bool playerLoggedIn = false;

	public bool noSocialWanted = false;
	//**************************************// 
	
	//*------Ad Frequency-------*//
	public int frequencyCount = 0;
	public int frequencyCountFail = 0;
	public int frequencyCountRepeat = 0;
	//********************//
	
	
	public static GameManager Instance()
	{
		// Lazy lookup: return the cached instance, otherwise find the object by name, otherwise
		// create it. AddComponent runs Awake at once, which also assigns _instance.
		if(_instance == null)
		{
			GameObject go = GameObject.Find("#GameManager");
			if(go == null)
			{
				go = new GameObject("#GameManager");
				
				// Parent null makes this a root object, which DontDestroyOnLoad in Awake needs to
				// keep it alive.
				go.transform.parent = null;
				
				_instance = go.AddComponent<GameManager>();
			}
			else
			{
				// If the named object has no GameManager component, this returns null and
				// _instance stays null.
				_instance = go.GetComponent<GameManager>();
			}
		}
	
		return _instance;
	}

    public void LogIn()
    {
        // Starts the connection only; the outcome arrives through ActionConnectionResultReceived,
        // which Init subscribes on its first run.
        GooglePlayConnection.Instance.Connect();
    }

    void ActionConnectionResultReceived(GooglePlayConnectionResult result)
    {
        // Records the sign-in result. On success it posts the GetAllStars total to the
        // leaderboard, so the score sent depends on the star arrays loaded by Init.
        playerLoggedIn = result.IsSuccess;

        if (result.IsSuccess)
        {
            GooglePlayManager.Instance.SubmitScoreById("YOUR_LEADERBOARD_ID", GameManager.Instance().GetAllStars());
            Debug.Log("Connected!");
        }
        else
        {
            Debug.Log("Cnnection failed with code: " + result.code);
        }
    }
	
	public string GetLevelName(int worldNumber, int levelNumber)
	{
		// Builds names such as World_2_Level_7 for world 2, level 7.
		return "World_"+worldNumber+"_Level_"+levelNumber;
	}
	
	public string GetCurrentLevelName()
	{
		return GetLevelName(currentWorld, currentLevel);
	}
	
	public void SetAlternativeSteering(bool pSteering)
	{
		alternativeSteering = pSteering;
		// bool.ToString stores "True" or "False". bool.Parse in the getters ignores case, so those
		// values and the lower-case defaults both read back.
		PlayerPrefs.SetString("AltSteering", pSteering.ToString());	
	}
	
	public void GetAlternativeSteering()
	{
		// bool.Parse throws FormatException if the stored text is anything other than true or
		// false in some casing.
		alternativeSteering = bool.Parse(PlayerPrefs.GetString("AltSteering", "false"));
	}
	
	public void GetAllWorldsUnLocked()
	{
        if (DEBUGMODE)
        {
            allWorldsUnlocked = true;
            return;
        }

        allWorldsUnlocked = true;
	}
	
	public void SetAllWorldsUnLocked(bool pState)
	{
		allWorldsUnlocked = pState;
		// Saved under the AudioLeveling key.
		PlayerPrefs.SetString("AudioLeveling", allWorldsUnlocked.ToString());
	}
	
	public void GetCrewNumber()
	{
		// The crew number is stored as text; int.Parse throws if the stored text is not a whole
		// number.
		currentCrewNumber = int.Parse(PlayerPrefs.GetString("Crew", "0"));
	}
	
	public void SetCrewNumber(int pNumber)
	{
        currentCrewNumber = pNumber;
		PlayerPrefs.SetString("Crew", pNumber.ToString());
	}

    public void GetHQ()
    {
        // Quality is saved as its enum integer, and the default "1" is cast to whichever QUALITY
        // member has the value 1.
        quality = (QUALITY)int.Parse(PlayerPrefs.GetString("Quality", "1"));
    }

    public void SetHQ(QUALITY pHQ)
    {
        quality = pHQ;
        // Stored as the integer text of the enum so that GetHQ can parse it and cast it back.
        PlayerPrefs.SetString("Quality", ((int)quality).ToString());
    }

    public void GetEveryplay()
    {
        useEveryPlay = bool.Parse(PlayerPrefs.GetString("Everyplay", "false"));
    }

    public void SetEveryplay(bool pEveryplay)
    {
        useEveryPlay = pEveryplay;
        PlayerPrefs.SetString("Everyplay", pEveryplay.ToString());
    }

    public void GetSound()
	{
		useSound = bool.Parse(PlayerPrefs.GetString("Sound", "true"));	
	}
	
	public void SetSound(bool pSound)
	{
        useSound = pSound;
		PlayerPrefs.SetString("Sound", pSound.ToString());
	}

    public void GetShadows()
    {
        useShadows = bool.Parse(PlayerPrefs.GetString("Shadows", "true"));
    }

    public void SetShadows(bool pShadows)
    {
        useShadows = pShadows;
        PlayerPrefs.SetString("Shadows", pShadows.ToString());
    }
	
	public void GetMusic()
	{
		useMusic = bool.Parse(PlayerPrefs.GetString("Music", "true"));
	}
	
	public void SetMusic(bool pSound)
	{
		useMusic = pSound;
		PlayerPrefs.SetString("Music", pSound.ToString());
	}
	
	public void GetAd()
	{
		// The ad flag lives under TestSettings; when the key is missing, ads are on.
		useAds = bool.Parse(PlayerPrefs.GetString("TestSettings", "true"));
	}

    public void SetAd(bool pSound)
    {
        useAds = pSound;
        PlayerPrefs.SetString("TestSettings", pSound.ToString());
    }
	
	public void GetAllLevelCompleted()
	{
		// Each call returns an array of the requested length, with -1 in every slot that has no
		// saved value, so an unplayed level reads as -1.
		world1Completed = PlayerPrefsX.GetIntArray("World1StarsNew", -1, world1LevelNum);
		world2Completed = PlayerPrefsX.GetIntArray("World2StarsNew", -1, world2LevelNum);
		world3Completed = PlayerPrefsX.GetIntArray("World3StarsNew", -1, world3LevelNum);
		world4Completed = PlayerPrefsX.GetIntArray("World4StarsNew", -1, world4LevelNum);
		world5Completed = PlayerPrefsX.GetIntArray("World5StarsNew", -1, world5LevelNum);
		world6Completed = PlayerPrefsX.GetIntArray("World6StarsNew", -1, world6LevelNum);
		world7Completed = PlayerPrefsX.GetIntArray("World7StarsNew", -1, world7LevelNum);
		world8Completed = PlayerPrefsX.GetIntArray("World8StarsNew", -1, world8LevelNum);
		world9Completed = PlayerPrefsX.GetIntArray("World9StarsNew", -1, world9LevelNum);
        world10Completed = PlayerPrefsX.GetIntArray("World10StarsNew", -1, world10LevelNum);

        // Debug mode sets every level to 0 stars in memory only. Nothing is saved until
        // SetAllLevelCompleted runs, which each SetStars call triggers.
        if (DEBUGMODE)
        {
            for (int i = 0; i < GameManager.world1LevelNum; i++)
            {
                world1Completed[i] = 0;
                world2Completed[i] = 0;
                world3Completed[i] = 0;
                world4Completed[i] = 0;
                world5Completed[i] = 0;
                world6Completed[i] = 0;
                world7Completed[i] = 0;
                world8Completed[i] = 0;
                world9Completed[i] = 0;
                world10Completed[i] = 0;
            }
        }
	}
	
	public void SetAllLevelCompleted()
	{
		// Writes all ten arrays on every call; SetStars loads them first if any of them is null.
		PlayerPrefsX.SetIntArray("World1StarsNew", world1Completed);
		PlayerPrefsX.SetIntArray("World2StarsNew", world2Completed);
		PlayerPrefsX.SetIntArray("World3StarsNew", world3Completed);
		PlayerPrefsX.SetIntArray("World4StarsNew", world4Completed);
		PlayerPrefsX.SetIntArray("World5StarsNew", world5Completed);
		PlayerPrefsX.SetIntArray("World6StarsNew", world6Completed);
		PlayerPrefsX.SetIntArray("World7StarsNew", world7Completed);
		PlayerPrefsX.SetIntArray("World8StarsNew", world8Completed);
		PlayerPrefsX.SetIntArray("World9StarsNew", world9Completed);
        PlayerPrefsX.SetIntArray("World10StarsNew", world10Completed);
	}
	
	public void GetCurrentWorld()
	{
		// Defaults to world 1 when nothing has been saved.
		currentWorld = PlayerPrefs.GetInt("CurrentWorld", 1);
	}
	
	public void SetCurrentWorld(int pWorld)
	{
		currentWorld = pWorld;
		PlayerPrefs.SetInt("CurrentWorld", pWorld);	
	}

    public void GetBonusUnLocked()
    {
        // Both store values give false for unsaved entries; 20 flags in all.
        if (store == STORE.AMAZON || store == STORE.GOOGLEPLAY)
        {
            bonusLevel = PlayerPrefsX.GetBoolArray("AudioConnect", false, 20);
        }
        else
        {
            bonusLevel = PlayerPrefsX.GetBoolArray("AudioConnect", true, 20);
        }
    }

    public void SetBonusUnLocked()
    {
        PlayerPrefsX.SetBoolArray("AudioConnect", bonusLevel);
    }

    public void UnLockBonus(int pNumber)
    {
        // pNumber must lie between 0 and 19; the whole array is saved at once.
        bonusLevel[pNumber] = true;
        SetBonusUnLocked();
    }

    public bool IsBonusUnlocked(int pNumber)
    {
        return true;
    }
	
	public void GetCrewUnLocked()
	{
		if (store == STORE.AMAZON || store == STORE.GOOGLEPLAY)
		{
			// Both store values give false for unsaved crew flags.
			crewUnlocked = PlayerPrefsX.GetBoolArray("TestSettingsNew", false, 100);
		} else {
			crewUnlocked = PlayerPrefsX.GetBoolArray("TestSettingsNew", true, 100);
		}
		
		// Index 0 is always unlocked after loading, whatever was saved.
		crewUnlocked[0] = true;
	}
	
	public void SetCrewUnLocked()
	{
		PlayerPrefsX.SetBoolArray("TestSettingsNew", crewUnlocked);
	}
	
	public void UnLockCrew(int pNumber)
	{
		// pNumber must lie between 0 and 99; each unlock rewrites the whole array to PlayerPrefs.
		crewUnlocked[pNumber] = true;
		
		SetCrewUnLocked();
	}
	
	public bool IsCrewUnlocked(int pNumber)
    {
        return true;
    }

    public void GetUnlockMessages()
    {
        // Four flags, defaulting to false when nothing was saved.
        worldUnlockMessage = PlayerPrefsX.GetBoolArray("WorldUnLockMessages", false, 4);
    }

    public void SetUnlockMessages()
    {
        PlayerPrefsX.SetBoolArray("WorldUnLockMessages", worldUnlockMessage);
    }

    public void SetUnlockMessageNumber(int pWorld, bool pState)
    {
        // pWorld is 1-based, so world 1 maps to index 0; only worlds 1 to 4 fit the four saved
        // flags.
        worldUnlockMessage[pWorld - 1] = pState;

        SetUnlockMessages();
    }

    public bool GetUnlockMessageNumber(int pWorld)
    {
        return worldUnlockMessage[pWorld - 1];
    }
	
	public int GetWorldLength(int pWorld)
	{
		// World numbers without a case return 0.
		int length = 0;
		switch (pWorld)
		{
			case 1:
				length = world1LevelNum;
				break;
			case 2:
				length = world2LevelNum;
				break;
			case 3:
				length = world3LevelNum;
				break;
			case 4:
				length = world4LevelNum;
				break;
            case 5:
                length = world4LevelNum;
                break;
			default :
				break;
		}
		return length;
	}
	
	public int GetStars(int pWorld, int pLevel)
	{
		// pLevel is a 0-based index. Worlds outside 1 to 10 return -1, the same value as an
		// unplayed level.
		switch (pWorld)
		{
			case 1:
				return world1Completed[pLevel];
            case 2:
				return world2Completed[pLevel];
			case 3:
				return world3Completed[pLevel];
			case 4:
				return world4Completed[pLevel];
			case 5:
				return world5Completed[pLevel];
			case 6:
				return world6Completed[pLevel];
			case 7:
				return world7Completed[pLevel];
			case 8:
				return world8Completed[pLevel];
			case 9:
				return world9Completed[pLevel];
            case 10:
				return world10Completed[pLevel];
			default :
				break;
		}
		
		return -1;
	}
	
	public void SetCurrentStars(int pStars)
	{
        // currentLevel is 1-based while the arrays start at 0, so level 3 writes index 2.
        SetStars(currentWorld, currentLevel-1, pStars);
	}
	
	public void SetStars(int pWorld, int pLevel, int pStars)
	{
		// If any array is missing, all ten are loaded from PlayerPrefs, so SetStars works even
		// before Init has run.
		if (world1Completed == null || world2Completed == null || world3Completed == null || world4Completed == null || world5Completed == null || world6Completed == null || world7Completed == null || world8Completed == null || world9Completed == null || world10Completed == null)
		{
			GetAllLevelCompleted();
		}
		
		switch (pWorld)
		{
			case 1:
				world1Completed[pLevel] = pStars;
				break;
			case 2:
				world2Completed[pLevel] = pStars;
				break;
			case 3:
				world3Completed[pLevel] = pStars;
				break;
			case 4:
				world4Completed[pLevel] = pStars;
				break;
			case 5:
				world5Completed[pLevel] = pStars;
				break;
			case 6:
				world6Completed[pLevel] = pStars;
				break;
			case 7:
				world7Completed[pLevel] = pStars;
				break;
			case 8:
				world8Completed[pLevel] = pStars;
				break;
			case 9:
				world9Completed[pLevel] = pStars;
                break;
            case 10:
				world10Completed[pLevel] = pStars;
				break;
			default :
				break;
		}
		
		// Every star change is saved immediately.
		SetAllLevelCompleted();
	}
	
	public int GetAllStars()
	{
        int stars = 0;
		// Walks level indices using world 1's length and adds only positive entries, so -1 and 0
		// add nothing. Worlds 4 and 5 count only when enabled, and worlds 6 to 10 are not summed.
		// Example: if world 1 holds 3, 2 and -1 in its first three slots, those add 5.
		for (int i = 0; i < world1Completed.Length; i++)
		{
			if (world1Completed[i] > 0)
			{
				stars += world1Completed[i];
			}
			if (world2Completed[i] > 0)
            {
				stars += world2Completed[i];
			}
            if (world3Completed[i] > 0)
            {
				stars += world3Completed[i];
			}
            if (world4Enabled && world4Completed[i] > 0)
            {
				stars += world4Completed[i];
			}
           
                 if (world5Enabled && world5Completed[i] > 0)
            {
				stars += world5Completed[i];
			}
		}
		
		return stars;
	}
	
	public bool isWorldUnLocked(int pWorld)
    {
        // Purchases that unlock worlds set this flag through SetAllWorldsUnLocked, which ends the
        // check here.
        if (allWorldsUnlocked)
        {
            return true;
        }

		bool unlocked = false;
		
		// Each later world needs 30 more stars: world 2 at 30, world 3 at 60, world 4 at 90, world
		// 5 at 120. World 1 always passes because the sum of positive entries is never below 0.
		// Any other number stays locked.
		switch (pWorld)
		{
			case 1:
				if (GetAllStars() >= 0)
				{
				    unlocked = true;
			    }
				break;
			case 2:
				if (GetAllStars() >= 30)
				{
				  unlocked = true;
				}
				break;
			case 3:
				if (GetAllStars() >= 60)
				{
				  unlocked = true;
				}
				break;
			case 4:
				if (GetAllStars() >= 90)
				{
				  unlocked = true;
				}
				break;
			case 5:
				if (GetAllStars() >= 120)
				{
				  unlocked = true;
			    }
				break;
			default :
				break;
		}
		
		return unlocked;
	}
	
	public int GetAllPossibleStars()
	{
        // Three stars per level. With 30 levels per world, that gives 450 with world 5 and 360
        // without it.
        if (world5Enabled)
        {
            return (world1LevelNum + world2LevelNum + world3LevelNum + world4LevelNum + world5LevelNum) * 3;
        }
		return (world1LevelNum + world2LevelNum + world3LevelNum + world4LevelNum) * 3;
	}
	
	public void Init()
	{
		// Settings load before the first-run block, so InitAfterWWWLoad sees the saved useAds
		// value and the audio calls below see the saved music and sound flags.
		GetAllLevelCompleted();
		GetMusic();
		GetSound();
		GetAd();
		GetCrewNumber();
        GetHQ();
        GetShadows();
        GetUnlockMessages();
        GetEveryplay();
		GetCrewUnLocked();
		GetAllWorldsUnLocked();
		GetCurrentWorld();
		GetAlternativeSteering();
        GetBonusUnLocked();

        if (firstStart)
        {
            // Subscribed only under firstStart, so repeated Init calls do not add duplicate
            // handlers.
            GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;

            Application.targetFrameRate = 60;
            firstStart = false;

            if (store == STORE.GOOGLEPLAY)
            {
				// These IDs are the SKUs matched in OnProcessingPurchasedProduct; BuyCrew builds
				// the same crewN names.
				AndroidInAppPurchaseManager.Client.AddProduct("crew1");
				AndroidInAppPurchaseManager.Client.AddProduct("crew2");
				AndroidInAppPurchaseManager.Client.AddProduct("crew3");
				AndroidInAppPurchaseManager.Client.AddProduct("crew4");
				AndroidInAppPurchaseManager.Client.AddProduct("crew5");
				AndroidInAppPurchaseManager.Client.AddProduct("crew6");
				AndroidInAppPurchaseManager.Client.AddProduct("noads");
                AndroidInAppPurchaseManager.Client.AddProduct("unlockall");
                AndroidInAppPurchaseManager.Client.AddProduct("unlockworlds");

                // The handlers are attached before Connect, so OnBillingConnected is already
                // subscribed when the setup result is raised.
                AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
				AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
				AndroidInAppPurchaseManager.Client.Connect();
            }

            // Both branches reach InitAfterWWWLoad: GetInfo calls it on timeout, on error, on an
            // empty reply, or at the end of SetVariables.
            if (!OFFLINEMODE)
            {
                StartCoroutine(GetInfo()); 
            }
            else
            {
                InitAfterWWWLoad();
            }
        }

        // Applies the saved audio flags on every Init, but only when the audio manager exists; the
        // bus name must match an SFX bus set up in MasterAudio.
        if (DarkTonic.MasterAudio.MasterAudio.SafeInstance != null)
		{
			if (useMusic)
			{
				DarkTonic.MasterAudio.MasterAudio.UnmutePlaylist();
			}
			else
			{
				DarkTonic.MasterAudio.MasterAudio.MutePlaylist();
			}
			
			if (useSound)
			{
				DarkTonic.MasterAudio.MasterAudio.UnmuteBus("SFX");
			}
			else
			{
				DarkTonic.MasterAudio.MasterAudio.MuteBus("SFX");
			}
		}
	}

    private static void OnBillingConnected(BillingResult result)
    {
        // Unsubscribes itself, so it runs once for each subscription made in Init.
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;

        if (result.IsSuccess)
        {
            // Requests product details; OnRetrieveProductsFinised handles the result and also
            // unsubscribes itself.
            AndroidInAppPurchaseManager.Client.RetrieveProducDetails();

            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;

            //remove ads if already purchased. Customer might have bought ads on another device.
            bool ads = UM_InAppPurchaseManager.Client.IsProductPurchased("noads");
            if (ads)
            {
                GameManager.Instance().SetAd(false);
            }

            Debug.Log("Connected");
        }
        else
        {
            Debug.Log("Connection failed");
        }
    }

    private static void OnRetrieveProductsFinised(BillingResult result)
    {
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;

        if (result.IsSuccess)
        {
            //Store loaded
            if (SceneManager.GetActiveScene().buildIndex == 1)
            {
                MenuGUI.Instance.SetupPrices();
            }
        }
    }

    void InitAfterWWWLoad()
    {
        // The ad SDKs, the banner and the first interstitial load are set up only when ads are on
        // at this moment.
        if (useAds)
        {
            ChartboostSDK.Chartboost.CreateWithAppId(chartboostappid, chartboostsignature);
            ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Quit);

            GoogleMobileAd.Init();
            GoogleMobileAd.SetBannersUnitID(admobbanner, string.Empty, string.Empty);
            GoogleMobileAd.SetInterstisialsUnitID(admobinterstitial, string.Empty, string.Empty);
            // Requests an interstitial and creates the banner up front, so a later Show call can
            // find an ad already loaded.
            RequestInterstitial();
            RequestBanner();
        }

        if (UnityEngine.Advertisements.Advertisement.isSupported && useAds)
        {
            UnityEngine.Advertisements.Advertisement.Initialize(unityadsid, enableTestMode);
        }
    }
	
	IEnumerator GetInfo()
    {
        // Random.Range with integer bounds excludes the maximum, so rNumber runs from 0 to 100.
        // The hashed text is (rNumber+3), then secretKey, then rNumber, joined as strings: for 7
        // that is "10", the key, then "7".
        int rNumber = UnityEngine.Random.Range(0, 101);
        string hash = Md5Sum((rNumber+3).ToString() + secretKey + rNumber.ToString());
        // The number is sent in plain text next to its hash as two query parameters.
        string post_url = phpURL + "?hash=" + hash + "&number=" + rNumber.ToString();
        
        // Post the URL to the site and create a download object to get the result.
        WWW hs_post = new WWW(post_url);
		
		float timer = 0;
		bool failed = false;
        // Gives up after about 2 seconds of frame time, summed from Time.deltaTime and checked
        // once per frame.
        while (!hs_post.isDone)
		{
            if (timer > 2.0f)
			{
				failed = true;
				break;
			}
			timer += Time.deltaTime;
			yield return null;
		}
		
		if(failed)
		{
			// On timeout, the request is disposed and the SDKs start with the values already in
			// the fields.
			hs_post.Dispose();
            InitAfterWWWLoad();
            Debug.Log("Failed");
		} else {
            if (hs_post.error != null)
			{
                InitAfterWWWLoad();
                Debug.Log("There was an error connecting to server: " + hs_post.error);
            }
			else
			{
				// Only a non-empty reply is parsed; SetVariables then starts the SDKs itself.
				if(hs_post.text != string.Empty)
				{
	                SetVariables(hs_post.text);
				} else {
                    InitAfterWWWLoad();
                }
            }
            hs_post.Dispose();
        }
    }

    void SetVariables(string pInput)
    {
        // Expects pairs in parentheses, as (key=value)(key=value). Splitting on the parentheses
        // drops the empty pieces, then each piece splits on '=' into key and value. Example:
        // "(a=1)(b=2)" gives ["a","1"] and ["b","2"].
        IEnumerable<string[]> valueSplit =
              from substring in pInput.Split(new char []{'(', ')'}, StringSplitOptions.RemoveEmptyEntries)
                        select substring.Split(new char []{'='});

        adsDict = new Dictionary<string, string>();

        foreach (var v in valueSplit)
        {
            // Add throws on a repeated key, and a piece without '=' has no v[1]. Text after a
            // second '=' in a piece is ignored.
            adsDict.Add(v[0], v[1]);
        }

        //*-----Ad Networks----*//
        switch (adsDict["afterlevelads"])
        {
            case "chartboost":
                adNetWork = ADNETWORK.CHARTBOOST;
                break;
            case "admob":

                adNetWork = ADNETWORK.ADMOB;
                break;
            case "unityads":

                adNetWork = ADNETWORK.UNITYADS;
                break;
            default:
                break;
        }

        switch (adsDict["afterfailads"])
        {
            case "chartboost":

                adNetWorkFail = ADNETWORK.CHARTBOOST;
                break;
            case "admob":

                adNetWorkFail = ADNETWORK.ADMOB;
                break;
            case "unityads":

                adNetWorkFail = ADNETWORK.UNITYADS;
                break;
            default:
                break;
        }

        switch (adsDict["afterrepeatads"])
        {
            case "chartboost":

                adNetWorkRepeat = ADNETWORK.CHARTBOOST;
                break;
            case "admob":

                adNetWorkRepeat = ADNETWORK.ADMOB;
                break;
            case "unityads":

                adNetWorkRepeat = ADNETWORK.UNITYADS;
                break;
            default:
                break;
        }

        switch (adsDict["menuads"])
        {
            case "chartboost":

                adNetWorkMenu = ADNETWORK.CHARTBOOST;
                break;
            case "admob":

                adNetWorkMenu = ADNETWORK.ADMOB;
                break;
            case "unityads":

                adNetWorkMenu = ADNETWORK.UNITYADS;
                break;
            default:
                break;
        }
        //**********************************//

        // A frequency that is not a positive number keeps the one before, as the ads are shown
        // each time the count is a multiple of it.
        int frequency;
        if (int.TryParse(adsDict["frequency"], out frequency) && frequency > 0)
        {
            WWWFrequency = frequency;
        }
        if (int.TryParse(adsDict["frequencyFail"], out frequency) && frequency > 0)
        {
            WWWFrequencyFail = frequency;
        }
        if (int.TryParse(adsDict["frequencyRepeat"], out frequency) && frequency > 0)
        {
            WWWFrequencyRepeat = frequency;
        }
        // TryParse writes its out value even when parsing fails. An unparsable adstartlevel
        // becomes 0 and an unparsable flag becomes false, unlike the frequency checks above, which
        // keep the old value.
        int.TryParse(adsDict["adstartlevel"], out adstartlevel);
        bool.TryParse(adsDict["usemenuads"], out useAdsMenu);
        bool.TryParse(adsDict["repeatad"], out repeatad);

        // Empty values keep the IDs already in the fields.
        if (!string.Equals(adsDict["admobinterstitial"], string.Empty))
        {
            admobinterstitial = adsDict["admobinterstitial"];
        }

        if (!string.Equals(adsDict["admobbanner"], string.Empty))
        {
            admobbanner = adsDict["admobbanner"];
        }

        if (!string.Equals(adsDict["chartboostappid"], string.Empty))
        {
            chartboostappid = adsDict["chartboostappid"];
        }

        if (!string.Equals(adsDict["chartboostsignature"], string.Empty))
        {
            chartboostsignature = adsDict["chartboostsignature"];
        }

        if (!string.Equals(adsDict["unityadsid"], string.Empty))
        {
            unityadsid = adsDict["unityadsid"];
        }

        if (!string.Equals(adsDict["unityadsvideoid"], string.Empty))
        {
            unityadsvideoid = adsDict["unityadsvideoid"];
        }

        if (!string.Equals(adsDict["unityadsrewardedvideoid"], string.Empty))
        {
            unityadsrewardedvideoid = adsDict["unityadsrewardedvideoid"];
        }

        if (!string.Equals(adsDict["inapppurchasesid"], string.Empty))
        {
            inapppurchasesid = adsDict["inapppurchasesid"];
        }

        bool.TryParse(adsDict["canSkipLevel"], out canSkipLevel);
        bool.TryParse(adsDict["adsafterfail"], out adsAfterFail);
        bool.TryParse(adsDict["randomads"], out randomAds);


        // The SDKs start with the IDs just read from the reply.
        InitAfterWWWLoad();
    }

    public string Md5Sum(string strToEncrypt)
    {
        // The UTF-8 bytes of the input are hashed, and each hash byte is then written as two
        // lower-case hex digits.
        System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // hash bytes
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hash bytes to a string (base 16)
        string hashString = "";

        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Convert.ToString in base 16 drops leading zeros, so PadLeft restores them: byte 10
            // becomes "a", then "0a". The 16 bytes of an MD5 give 32 characters, so the final
            // PadLeft leaves the length unchanged.
            hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }

    public void ShowInterstitialDelay(float pDelay)
    {
        if (useAds)
        {
            // Schedules ShowInterstitial after pDelay seconds; its start-level and frequency
            // checks run when it fires, not now.
            LeanTween.delayedCall(pDelay, ShowInterstitial);
        }
    }

    public void ShowInterstitialDelayFail(float pDelay)
    {
        if (useAds)
        {
            LeanTween.delayedCall(pDelay, ShowInterstitialFail);
        }
    }

    public void ShowInterstitialBonus()
    {
        if (useAds)
        {
            // Bonus levels skip the frequency counter and the start-level check.
            ShowNormalVideo();
        }
    }

    public void ShowInterstitial()
    {
        if (useAds)
        {
            // && binds tighter than ||, so this reads as (world 1 and level at least adstartlevel)
            // or any later world. Example: with adstartlevel 3, world 1 level 2 is skipped, level
            // 3 counts, and every level of world 2 counts.
            if (currentWorld == 1 && currentLevel >= adstartlevel || currentWorld > 1)
            {
                frequencyCount++;

                // The counter grows only when the gate above passes. WWWFrequency must stay above
                // 0 for this modulo.
                if (frequencyCount % WWWFrequency == 0)
                {
                    if (randomAds)
                    {
                        // Random.Range(0, 2) with integers gives 0 or 1, so only the ADNETWORK
                        // members with those values can be picked. The pick stays in the field for
                        // later calls.
                        adNetWork = (ADNETWORK)UnityEngine.Random.Range(0, 2);
                    }

                    switch (adNetWork)
                    {
                        case ADNETWORK.ADMOB:
                            // If no interstitial is loaded, this call shows nothing and only
                            // starts a load for next time. After a show, the next ad starts
                            // loading at once.
                            if (GoogleMobileAd.IsInterstitialReady)
                            {
                                GoogleMobileAd.ShowInterstitialAd();
                                GoogleMobileAd.LoadInterstitialAd();
                            }
                            else
                            {
                                GoogleMobileAd.LoadInterstitialAd();
                            }
                            break;
                        case ADNETWORK.UNITYADS:
                            ShowNormalVideo();

                            break;
                        case ADNETWORK.CHARTBOOST:

                            ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Quit);

                            break;
                        default:
                            break;
                    }
                }
            }
        }
    }

    public void ShowInterstitialFail()
    {
        if (useAds)
        {
            if (currentWorld == 1 && currentLevel >= adstartlevel || currentWorld > 1)
            {
                // Uses its own counter and divisor, so failure ads keep a rhythm separate from the
                // level-end ads.
                frequencyCountFail++;

                if (frequencyCountFail % WWWFrequencyFail == 0)
                {
                    if (randomAds)
                    {
                        adNetWorkFail = (ADNETWORK)UnityEngine.Random.Range(0, 2);
                    }

                    switch (adNetWorkFail)
                    {
                        case ADNETWORK.ADMOB:
                            if (GoogleMobileAd.IsInterstitialReady)
                            {
                                GoogleMobileAd.ShowInterstitialAd();
                                GoogleMobileAd.LoadInterstitialAd();
                            }
                            else
                            {
                                GoogleMobileAd.LoadInterstitialAd();
                            }
                            break;
                        case ADNETWORK.UNITYADS:
                            ShowNormalVideo();

                            break;
                        case ADNETWORK.CHARTBOOST:
                            ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Quit);

                            break;
                        default:
                            break;
                    }
                }
            }
        }
    }

    public void ShowInterstitialRepeat()
    {
        if (useAds)
        {
            if (currentWorld == 1 && currentLevel >= adstartlevel || currentWorld > 1)
            {
                // Same gate as the other interstitials, with the Repeat counter and divisor.
                frequencyCountRepeat++;

                if (frequencyCountRepeat % WWWFrequencyRepeat == 0)
                {
                    if (randomAds)
                    {
                        adNetWorkRepeat = (ADNETWORK)UnityEngine.Random.Range(0, 2);
                    }

                    switch (adNetWorkRepeat)
                    {
                        case ADNETWORK.ADMOB:
                            if (GoogleMobileAd.IsInterstitialReady)
                            {
                                GoogleMobileAd.ShowInterstitialAd();
                                GoogleMobileAd.LoadInterstitialAd();
                            }
                            else
                            {
                                GoogleMobileAd.LoadInterstitialAd();
                            }
                            break;
                        case ADNETWORK.UNITYADS:
                            ShowNormalVideo();
                            break;
                        case ADNETWORK.CHARTBOOST:
                            ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Quit);

                            break;
                        default:
                            break;
                    }
                }
            }
        }
    }

    public void ShowInterstitialMenu()
    {
        // Menu ads skip the start-level and frequency checks; the usemenuads value from the server
        // can turn them off.
        if (useAds && useAdsMenu)
        {
            switch (adNetWorkMenu)
            {
                case ADNETWORK.ADMOB:
                    if (GoogleMobileAd.IsInterstitialReady)
                    {
                        GoogleMobileAd.ShowInterstitialAd();
                        GoogleMobileAd.LoadInterstitialAd();
                    }
                    else
                    {
                        GoogleMobileAd.LoadInterstitialAd();
                    }
                    break;
                case ADNETWORK.UNITYADS:
                     ShowNormalVideo();
                    break;
                case ADNETWORK.CHARTBOOST:
                    ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Quit);
                    break;
                default:
                    break;
            }
        }
    }

    public void ShowNormalVideo()
    {
        // Shows nothing when Unity Ads is not initialized or not ready, and queues no retry. The
        // placement ID may come from the server reply.
        if (UnityEngine.Advertisements.Advertisement.isInitialized && UnityEngine.Advertisements.Advertisement.IsReady())
        {
            UnityEngine.Advertisements.Advertisement.Show(unityadsvideoid);
        }
    }

    public void ShowRewardVideo()
    {
      
        if (UnityEngine.Advertisements.Advertisement.isInitialized && UnityEngine.Advertisements.Advertisement.IsReady())
        {
            UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions();
            // HandleShowResult receives the outcome and advances the level when the video
            // finishes.
            options.resultCallback = HandleShowResult;
            UnityEngine.Advertisements.Advertisement.Show(unityadsrewardedvideoid, options);
        }
    }

    public void ShowRewardVideoMenu()
    {
        if (UnityEngine.Advertisements.Advertisement.isInitialized && UnityEngine.Advertisements.Advertisement.IsReady())
        {
            UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions();
            // Uses the same placement as ShowRewardVideo, but HandleShowResultMenu receives the
            // outcome.
            options.resultCallback = HandleShowResultMenu;
            UnityEngine.Advertisements.Advertisement.Show(unityadsrewardedvideoid, options);
        }
    }

    private void RequestInterstitial()
    {
        GoogleMobileAd.LoadInterstitialAd();
    }

    private void LoadInterstitial()
    {
        // Only logs; HandleOnAdClosed calls it after an ad closes.
        MonoBehaviour.print("UNITY AD: LoadInterstitial");
    }

    public void HandleOnAdClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("OnAdClosed event received.");
        LoadInterstitial();
    }

    public void HandleOnAdLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("OnAdLoaded event received.");
    }
	
	private void RequestBanner()
	{
        banner = GoogleMobileAd.CreateAdBanner(TextAnchor.UpperCenter, GADBannerSize.SMART_BANNER);
        // The banner stays hidden until SetBanner(true) is called.
        banner.ShowOnLoad = false;
	}

    public void SetBanner(bool pVisible)
    {
        // Needs the banner that RequestBanner creates, which happens only when InitAfterWWWLoad
        // ran with useAds true.
        if (!pVisible)
        {
            banner.Hide();
        }
        else
        {
            banner.Show();
        }
    }
	
	void Awake()
	{
		// Keeps this object across scene loads. Awake runs before Start, so _instance is set
		// before Init.
		DontDestroyOnLoad(this); 		
		
		_instance = this;
	}
	
	void Start () 
	{
		// Init runs on every Start; the firstStart flag limits its one-time setup.
		Init();
	}
	
	void Update ()
	{
	}
	
	public void BuyAdFree()
	{
        // The product ID may have been replaced from the server reply in SetVariables.
        BuyProductID(inapppurchasesid);
    }
	
	public void BuyAll()
	{
        BuyProductID(inapppurchasesidAll);
	}

    public void BuyUnLockAllWorlds()
    {
        BuyProductID(unlockallWorldspurchasesid);
    }
	
	public void BuyCrew(int pCrew)
	{
        // pCrew 1 gives "crew1", matching a product registered in Init.
        BuyProductID("crew"+pCrew);
	}

    private void BuyProductID(string productId)
    {
		AndroidInAppPurchaseManager.Client.Purchase(productId);
    }
	
	private void OnProductPurchased(BillingResult result)
	{
		// On failure, the REMOVE_ADS_FAIL message appears only if the menu popup manager exists;
		// the result is logged either way.
		if(result.IsSuccess) 
		{  
			OnProcessingPurchasedProduct(result.Purchase);
		} else {
            if (PopUpManagerMenu.Instance != null)
            {
                PopUpManagerMenu.Instance.SetPopUp(POPUPTYPEMENU.NONE);
                PopUpManagerMenu.Instance.MakeMessage(I2.Loc.ScriptLocalization.Get("REMOVE_ADS_HEAD"), I2.Loc.ScriptLocalization.Get("REMOVE_ADS_FAIL"));
            }
         }
			
		Debug.Log("Purchased Responce: " + result.Response.ToString() + " " + result.Message);
	}

	private void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase)
	{
        Debug.Log(purchase.SKU);

        // SKUs are compared ordinally, so the case must match the registered IDs exactly.
        if (string.Equals(purchase.SKU, inapppurchasesid, StringComparison.Ordinal))
        {
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", purchase.SKU));
            SetAd(false);

            // Build index 1 uses the menu popups; other scenes hide the buyAds object on
            // PopUpManager.
            if (SceneManager.GetActiveScene().buildIndex == 1)
            {
                PopUpManagerMenu.Instance.SetPopUp(POPUPTYPEMENU.NONE);
                PopUpManagerMenu.Instance.MakeMessage(I2.Loc.ScriptLocalization.Get("REMOVE_ADS_HEAD"), I2.Loc.ScriptLocalization.Get("REMOVE_ADS_TEXT"));
            }
            else
            {
                PopUpManager.Instance.buyAds.SetActive(false);
            }
        }
		else if (string.Equals(purchase.SKU, unlockallWorldspurchasesid, StringComparison.Ordinal))
        {
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", purchase.SKU));
            // The unlock is saved through SetAllWorldsUnLocked, then the three achievement IDs are
            // sent to Google Play.
            SetAllWorldsUnLocked(true);

			//Unlock Achievements
			GooglePlayManager.Instance.UnlockAchievementById("YOUR_ACHIEVEMENT_NEW_WORLD_ID");
			GooglePlayManager.Instance.UnlockAchievementById("YOUR_ACHIEVEMENT_NEW_WORLD_3_ID");
			GooglePlayManager.Instance.UnlockAchievementById("YOUR_ACHIEVEMENT_NEW_WORLD_5_ID");			

            if (SceneManager.GetActiveScene().buildIndex == 1)
            {
                PopUpManagerMenu.Instance.SetPopUp(POPUPTYPEMENU.NONE);
                // Refreshes the locker for currentWorld so the unlocked state shows at once.
                Locker.Instance.UpdateLocker(GameManager.Instance().currentWorld);
                PopUpManagerMenu.Instance.MakeMessage(I2.Loc.ScriptLocalization.Get("REMOVE_ADS_HEAD"), I2.Loc.ScriptLocalization.Get("UNLOCKWORLD_TEXT"));
            }
        }
        else if (string.Equals(purchase.SKU, inapppurchasesidAll, StringComparison.Ordinal))
        {
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", purchase.SKU));
            SetAllWorldsUnLocked(true);
			
			//Unlock Achievements
			GooglePlayManager.Instance.UnlockAchievementById("YOUR_ACHIEVEMENT_NEW_WORLD_ID");
			GooglePlayManager.Instance.UnlockAchievementById("YOUR_ACHIEVEMENT_NEW_WORLD_3_ID");
			GooglePlayManager.Instance.UnlockAchievementById("YOUR_ACHIEVEMENT_NEW_WORLD_5_ID");
			
            SetAd(false);
            // Crews 1 to 6 are unlocked and saved one at a time, and each call rewrites the whole
            // crew array.
            UnLockCrew(1);
            UnLockCrew(2);
            UnLockCrew(3);
            UnLockCrew(4);
            UnLockCrew(5);
            UnLockCrew(6);

            if (SceneManager.GetActiveScene().buildIndex == 1)
            {
                PopUpManagerMenu.Instance.SetPopUp(POPUPTYPEMENU.NONE);
                Locker.Instance.UpdateLocker(GameManager.Instance().currentWorld);
                PopUpManagerMenu.Instance.MakeMessage(I2.Loc.ScriptLocalization.Get("REMOVE_ADS_HEAD"), I2.Loc.ScriptLocalization.Get("UNLOCK_EVERYTHING"));
            }
        }
        //Crew purchases
		else if (string.Equals(purchase.SKU, "crew1", StringComparison.Ordinal))
        {
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", purchase.SKU));
            // Crew unlocks are applied only while PopUpManagerMenu.Instance exists; otherwise the
            // purchase is only logged.
            if (PopUpManagerMenu.Instance != null)
            {
                UnLockCrew(1);
                TouchControlCrew.Instance.crewPopUp.SetLock();
            }
        }
		else if (string.Equals(purchase.SKU, "crew2", StringComparison.Ordinal))
        {
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", purchase.SKU));
            if (PopUpManagerMenu.Instance != null)
            {
                UnLockCrew(2);
                TouchControlCrew.Instance.crewPopUp.SetLock();
            }
        }
		else if (string.Equals(purchase.SKU, "crew3", StringComparison.Ordinal))
        {
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", purchase.SKU));
            if (PopUpManagerMenu.Instance != null)
            {
                UnLockCrew(3);
                TouchControlCrew.Instance.crewPopUp.SetLock();
            }
        }
		else if (string.Equals(purchase.SKU, "crew4", StringComparison.Ordinal))
        {
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", purchase.SKU));
            if (PopUpManagerMenu.Instance != null)
            {
                UnLockCrew(4);
                TouchControlCrew.Instance.crewPopUp.SetLock();
            }
        }
		else if (string.Equals(purchase.SKU, "crew5", StringComparison.Ordinal))
        {
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", purchase.SKU));
            if (PopUpManagerMenu.Instance != null)
            {
                UnLockCrew(5);
                TouchControlCrew.Instance.crewPopUp.SetLock();
            }
        }
		else if (string.Equals(purchase.SKU, "crew6", StringComparison.Ordinal))
        {
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", purchase.SKU));
            if (PopUpManagerMenu.Instance != null)
            {
                UnLockCrew(6);
                TouchControlCrew.Instance.crewPopUp.SetLock();
            }
        }
    }
    //Rewards
    private void HandleShowResult(UnityEngine.Advertisements.ShowResult result)
    {
        switch (result)
        {
            // A finished video calls SetNilStars and NextLevel, but only when PopUpManager exists.
            // Skipped or failed views give no reward.
            case UnityEngine.Advertisements.ShowResult.Finished:
                Debug.Log("Video completed. User rewarded credits.");
                if (PopUpManager.Instance != null)
                {
                    PopUpManager.Instance.SetNilStars();
                    PopUpManager.Instance.NextLevel();
                }

                break;
            case UnityEngine.Advertisements.ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                break;
            case UnityEngine.Advertisements.ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                break;
        }
    }

    private void HandleShowResultMenu(UnityEngine.Advertisements.ShowResult result)
    {
        switch (result)
        {
            case UnityEngine.Advertisements.ShowResult.Finished:
                Debug.Log("Video completed. User rewarded credits.");

                // Finds the first level in the current world that holds -1 and sets it to 0 stars,
                // so GetLastLevelLocked no longer sees it as locked. A result of -10 means no
                // locked level is left.
                int lastLevelLocked = GetLastLevelLocked();

                if (lastLevelLocked > -10)
                {
                    SetStars(currentWorld, lastLevelLocked, 0);
                    PopUpManagerMenu.Instance.UpdateLevelPopUps();
                }

                break;
            case UnityEngine.Advertisements.ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                break;
            case UnityEngine.Advertisements.ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                break;
        }
    }

    public int GetLastLevelLocked()
    {
        // Uses world1LevelNum as the bound for every world and returns a 0-based index, or -10
        // when no level holds -1.
        for (int i = 0; i < world1LevelNum; i++)
        {
            if (GetStars(currentWorld, i) == -1)
            {
                return i;
            }
        }

        return -10;
    }
}
