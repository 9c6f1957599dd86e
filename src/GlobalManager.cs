/*
 * Keeps the player's progress in one static Player object and persists it: most mutators change a
 * field and then rewrite the whole object as JSON, encrypted through Common.DataProtection, to the
 * path from Methods.GetPathSaves. Awake must run first, because it keeps the object alive across
 * scenes, loads or creates the save, and fetches the Facebook and VK handlers the login queries
 * use. Time stamps are stored as six separate integers and rebuilt into DateTime values. They
 * drive a ten-minute cooldown, a daily reset of the ads-for-tablets counter and a five-day
 * notification interval. Run and death counters live only in memory for the session.
 */
using UnityEngine;
using System;

using LitJson;

using System.IO;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

/// <summary>
/// Every member except Awake and InitSaves is static, so other scripts call through the class name,
/// and they rely on Awake having already run on the scene instance.
/// </summary>
public class GlobalManager : MonoBehaviour {

	//Social
	public static SocialProfile[] friendList;
	public static SocialProfile currentProfile;

	/// <summary>
	/// A new save starts with SMALL_PACK_TABLETS tablets. Both constants are also the amounts the
	/// pack purchases add.
	/// </summary>
	const int SMALL_PACK_TABLETS = 25;
	const int BIG_PACK_TABLETS = 100;

	//cooling down
	const int COOLING_DOWN_TIME_MINUTE = 10;
	/// <summary>
	/// COOLING_DOWN_TIME_MINUTE drives TimeWaitingIsOver and GetLeftTime. UPDATE_RUNS_TIME_DAY is
	/// the number of whole days TimeUpdateIsOver waits before the daily reset.
	/// </summary>
	const int UPDATE_RUNS_TIME_DAY = 1;

	//encrypt and decrypt
	const string KEY_SAVE_CRYPT = "6u8*2dq#1?";
	//arrays of save info
	static int[] TILE_SKIN_COST = new int[9]{15, 15, 35, 75, 35, 15, 100, 35, 75};
	//player info
	private static Player player = new Player();

	/// <summary>
	/// These counters belong to the current session only; they are not fields of Player, so
	/// WriteSaves never stores them.
	/// </summary>
	static int runs = 0;
	static int death = 0;

	/// <summary>
	/// Fetched in Awake from this same GameObject. IsLoginOn and GetCurrentLogin dereference both
	/// handlers, so they need Awake to have run and both components to be present.
	/// </summary>
	static FBHandler fb;
	static VKHandler vk;
    /// <summary>
    /// Set by LoadAdditiveScene to the scene that was active before the additive load.
    /// </summary>
    static Scene mainScene;


	//++++++++++++START+++++++++++++++++++++++++++++++++++++++++++++++++++++++++
	void Awake()
	{
		// Keeps this object, and with it the handler components it carries, alive through scene
		// changes. The static fields would survive a scene change on their own.
		DontDestroyOnLoad(gameObject);

		// Saves are loaded before fb and vk are fetched, so nothing reached during loading may use
		// those handlers.
		InitSaves();
        fb = GetComponent<FBHandler>();
		vk = GetComponent<VKHandler>();
	}

	/// <summary>
	/// Creates a fresh save when no file exists at the save path and reads the existing one
	/// otherwise; either way, player is fully populated afterwards.
	/// </summary>
	public void InitSaves()
	{

		//получить путь до файла
		string oPath = Common.Methods.GetPathSaves();

		//если файла нет
		if (!File.Exists(oPath))
		{
			//create and null new player
			player = new Player();

			player.cats = 0;
			// A new player starts with 25 tablets, level tutorial_1 and every skin locked, with
			// music, sound, record and tv all switched on.
			player.tablets = SMALL_PACK_TABLETS;

			player.isCompleteTutorial = 0;
			player.tutorial = new int[7];
			player.currentTileSkin = 0;
			player.currentCharSkin = 0;
			player.currentLevel = "tutorial_1";

			// These array sizes fix the limits the rest of the class indexes into: 9 tile skins
			// matching TILE_SKIN_COST, 20 character skins, 7 tutorial steps and 30 notification
			// flags.
			player.skins = new int[9];
			player.charSkins = new int[20];

			player.isNoAds = 0;
			player.music = 1;
			player.sound = 1;
			player.record = 1;
			player.tv = 1;

			player.isCoolingDown = 0;
			// Both the cooldown stamp and the daily-reset stamp start at the current local time,
			// so the first daily reset comes one full day after the save is created.
			int[] waitingTime = GetCurrentTimeLocalForSave();
			player.waitingYear = waitingTime[0];
			player.waitingMonth = waitingTime[1];
			player.waitingDay = waitingTime[2];
			player.waitingHour = waitingTime[3];
			player.waitingMin = waitingTime[4];
			player.waitingSec = waitingTime[5];

			player.currentYear = waitingTime[0];
			player.currentMonth = waitingTime[1];
			player.currentDay = waitingTime[2];
			player.currentHour = waitingTime[3];
			player.currentMin = waitingTime[4];
			player.currentSec = waitingTime[5];

			// The notification stamp is set five days in the past so that TimeNotificationIsOver,
			// which waits five whole days, already returns true on first launch: Days is 5, which
			// is not below 5.
			int[] notificationTime = GetCurrentTimeWithOffsetForSave(-5, 0, 0, 0);
			player.notificationYear = notificationTime[0];
			player.notificationMonth = notificationTime[1];
			player.notificationDay = notificationTime[2];
			player.notificationHour = notificationTime[3];
			player.notificationMin = notificationTime[4];
			player.notificationSec = notificationTime[5];

			player.adsForTablets = 0;
			// All 30 notification slots start enabled (set to 1).
			player.timeNotifications = new int[30]{1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1};

			//write save
			WriteSaves();
		}
		else
		{
			//read saves
			ReadSaves();
		}
	}
	/// <summary>
	/// Reads the save file, decrypts it with the same key WriteSaves uses, parses the JSON and
	/// copies each field into player. The keys from currentCharSkin onward are checked with
	/// Keys.Contains and fall back to defaults when absent, so saves written without them still
	/// load.
	/// </summary>
	private void ReadSaves()
	{

		//Get path to file
		string oPath = Common.Methods.GetPathSaves();

		//Read all text from file
		string sJsonOutput = File.ReadAllText(oPath);

		//decrypt
		sJsonOutput = Common.DataProtection.Decrypt(sJsonOutput, KEY_SAVE_CRYPT);
        
        
		//parse save info in player
		JsonData oJsonData = JsonMapper.ToObject(sJsonOutput);
		player.cats = Convert.ToInt32(oJsonData["cats"].ToString());
		player.tablets = Convert.ToInt32(oJsonData["tablets"].ToString());

		player.isCompleteTutorial = Convert.ToInt16(oJsonData["isCompleteTutorial"].ToString());
		player.tutorial = new int[7];
		// The array is always allocated with seven entries and filled from however many the JSON
		// holds; entries past the JSON array's length stay 0.
		for (int i = 0; i < oJsonData["tutorial"].Count; i++)
		{
			player.tutorial[i] = Convert.ToInt16(oJsonData["tutorial"][i].ToString());
		}

		player.currentTileSkin = Convert.ToInt16(oJsonData["currentTileSkin"].ToString());
		player.currentLevel = oJsonData["currentLevel"].ToString();

		player.skins = new int[9];
		for (int i = 0; i < oJsonData["skins"].Count; i++)
		{
			player.skins[i] = Convert.ToInt16(oJsonData["skins"][i].ToString());
		}

		player.isNoAds = Convert.ToInt16(oJsonData["isNoAds"].ToString());
		player.music = Convert.ToInt16(oJsonData["music"].ToString());
		player.sound = Convert.ToInt16(oJsonData["sound"].ToString());
		player.record = Convert.ToInt16(oJsonData["record"].ToString());

		player.isCoolingDown = Convert.ToInt16(oJsonData["isCoolingDown"].ToString());
		player.waitingYear = Convert.ToInt16(oJsonData["waitingYear"].ToString());
		player.waitingMonth = Convert.ToInt16(oJsonData["waitingMonth"].ToString());
		player.waitingDay = Convert.ToInt16(oJsonData["waitingDay"].ToString());
		player.waitingHour = Convert.ToInt16(oJsonData["waitingHour"].ToString());
		player.waitingMin = Convert.ToInt16(oJsonData["waitingMin"].ToString());
		player.waitingSec = Convert.ToInt16(oJsonData["waitingSec"].ToString());
		player.adsForTablets = Convert.ToInt16(oJsonData["adsForTablets"].ToString());

		player.currentYear = Convert.ToInt16(oJsonData["currentYear"].ToString());
		player.currentMonth = Convert.ToInt16(oJsonData["currentMonth"].ToString());
		player.currentDay = Convert.ToInt16(oJsonData["currentDay"].ToString());
		player.currentHour = Convert.ToInt16(oJsonData["currentHour"].ToString());
		player.currentMin = Convert.ToInt16(oJsonData["currentMin"].ToString());
		player.currentSec = Convert.ToInt16(oJsonData["currentSec"].ToString());

		// Character skins are read only together with currentCharSkin. Without that key, the
		// player gets skin 0 and all 20 character skins locked.
		if (oJsonData.Keys.Contains("currentCharSkin"))
		{
			player.currentCharSkin = Convert.ToInt16(oJsonData["currentCharSkin"].ToString());
			player.charSkins = new int[20];
			for (int i = 0; i < oJsonData["charSkins"].Count; i++)
			{
				player.charSkins[i] = Convert.ToInt16(oJsonData["charSkins"][i].ToString());
			}
		}
		else
		{
			player.currentCharSkin = 0;
			player.charSkins = new int[20];
		}

		if (oJsonData.Keys.Contains("tv"))
		{
			player.tv = Convert.ToInt16(oJsonData["tv"].ToString());
		}
		else
		{
			// When the tv key is absent, tv defaults to on.
			player.tv = 1;
		}

		if (oJsonData.Keys.Contains("timeNotifications"))
		{
			// The array is pre-filled with 1 so that slots beyond the JSON array's length stay
			// enabled.
			player.timeNotifications = new int[30]{1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1};
			for (int i = 0; i < oJsonData["timeNotifications"].Count; i++)
			{
				player.timeNotifications[i] = Convert.ToInt16(oJsonData["timeNotifications"][i].ToString());
			}
		}
		else
		{
			player.timeNotifications = new int[30]{1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1};
		}

		// When notificationYear exists, all six notification fields are read; otherwise the stamp
		// is set five days back, exactly as for a new save.
		if (oJsonData.Keys.Contains("notificationYear"))
		{
			player.notificationYear = Convert.ToInt16(oJsonData["notificationYear"].ToString());
			player.notificationMonth = Convert.ToInt16(oJsonData["notificationMonth"].ToString());
			player.notificationDay = Convert.ToInt16(oJsonData["notificationDay"].ToString());
			player.notificationHour = Convert.ToInt16(oJsonData["notificationHour"].ToString());
			player.notificationMin = Convert.ToInt16(oJsonData["notificationMin"].ToString());
			player.notificationSec = Convert.ToInt16(oJsonData["notificationSec"].ToString());
		}
		else
		{
			int[] notificationTime = GetCurrentTimeWithOffsetForSave(-5, 0, 0, 0);
			player.notificationYear = notificationTime[0];
			player.notificationMonth = notificationTime[1];
			player.notificationDay = notificationTime[2];
			player.notificationHour = notificationTime[3];
			player.notificationMin = notificationTime[4];
			player.notificationSec = notificationTime[5];
		}

		// Both checks can rewrite the save right after loading: the cooldown is cleared if ten
		// minutes have passed, and the ads counter is reset if a whole day has passed.
		CheckCoolingDown();
		CheckAdsForTablets();
	}

	public static void CheckCoolingDown()
	{
		// TimeWaitingIsOver is evaluated only while a cooldown is active. Clearing the cooldown
		// also zeroes adsForTablets, just as IsCoolingDown does.
		if (player.isCoolingDown == 1 && TimeWaitingIsOver())
		{
            print("CheckCoolingDown start");
			player.adsForTablets = 0;
			player.isCoolingDown = 0;

			WriteSaves();

            print("CheckCoolingDown complete");
		}
	}
	public static void CheckAdsForTablets()
	{
		// Once at least one whole day has passed since the last stamp, this zeroes adsForTablets
		// and restamps the current fields with now. The next reset therefore comes a day after
		// this call, not a day after the previous stamp.
		if (TimeUpdateIsOver())
		{
            print("CheckAdsForTablets start");
			player.adsForTablets = 0;

			int[] updateTime = GetCurrentTimeLocalForSave();
			player.currentYear = updateTime[0];
			player.currentMonth = updateTime[1];
			player.currentDay = updateTime[2];
			player.currentHour = updateTime[3];
			player.currentMin = updateTime[4];
			player.currentSec = updateTime[5];

			WriteSaves();

            print("CheckAdsForTablets complete");
		}
	}
	/// <summary>
	/// Restarts the five-day notification interval from now.
	/// </summary>
	public static void SetStartNotificationTime()
	{
		int[] updateTime = GetCurrentTimeLocalForSave();
		player.notificationYear = updateTime[0];
		player.notificationMonth = updateTime[1];
		player.notificationDay = updateTime[2];
		player.notificationHour = updateTime[3];
		player.notificationMin = updateTime[4];
		player.notificationSec = updateTime[5];

		WriteSaves();
	}
	/// <summary>
	/// Splits local now into {year, month, day, hour, minute, second}, the index order every caller
	/// relies on.
	/// </summary>
	private static int[] GetCurrentTimeLocalForSave()
	{
		int[] currentArrTime = new int[6];

		DateTime now = DateTime.Now;
		int year = now.Year;
		int month = now.Month;
		int day = now.Day;
		int hour = now.Hour;
		int minute = now.Minute;
		int second = now.Second;
		currentArrTime[0] = year;
		currentArrTime[1] = month;
		currentArrTime[2] = day;
		currentArrTime[3] = hour;
		currentArrTime[4] = minute;
		currentArrTime[5] = second;

		return currentArrTime;
	}
	/// <summary>
	/// The offsets are applied through DateTime, so carries across month and year boundaries come
	/// out right: with offsetDay -5 on the 3rd of a month, the result falls in the previous month.
	/// </summary>
	private static int[] GetCurrentTimeWithOffsetForSave(int offsetDay, int offsetHour, int offsetMinute, int offsetSecond)
	{
		int[] currentArrTime = new int[6];

		DateTime currentTime = DateTime.Now;
		currentTime = currentTime.AddDays(offsetDay);
		currentTime = currentTime.AddHours(offsetHour);
		currentTime = currentTime.AddMinutes(offsetMinute);
		currentTime = currentTime.AddSeconds(offsetSecond);

		Debug.Log("GetCurrentTimeWithOffsetForSave " + currentTime.ToString());

		int year = currentTime.Year;
		int month = currentTime.Month;
		int day = currentTime.Day;
		int hour = currentTime.Hour;
		int minute = currentTime.Minute;
		int second = currentTime.Second;
		currentArrTime[0] = year;
		currentArrTime[1] = month;
		currentArrTime[2] = day;
		currentArrTime[3] = hour;
		currentArrTime[4] = minute;
		currentArrTime[5] = second;

		return currentArrTime;
	}


	//*****************************get************************************************

	public static int GetPlayerCats()
	{
		return player.cats;
	}
	public static int GetPlayerTablets()
	{
		return player.tablets;
	}
	public static bool IsCompleteTutorial()
	{
		//если открыт
		if (player.isCompleteTutorial == 1)
		{
			return true;
		}
		//если не открыт
		return false;
	}
	/// <summary>
	/// Tutorial indexes are 1-based: index 1 reads tutorial[0], and an index of 0 or above the step
	/// count throws.
	/// </summary>
	public static bool IsShowTutorial(int index)
	{
		//если открыт
		if (player.tutorial[index - 1] == 1)
		{
			return true;
		}
		//если не открыт
		return false;
	}
	public static int GetCurrentTileSKin()
	{
		return player.currentTileSkin;
	}
	public static int GetCurrentCharSkin()
	{
		return player.currentCharSkin;
	}
	public static int GetTutorialCount()
	{
		return player.tutorial.Length;
	}
	public static string GetCurrentLevel()
	{
		return player.currentLevel;
	}
	public static bool IsNoAds()
	{
		//если открыт
		if (player.isNoAds == 1)
		{
			return true;
		}
		//если не открыт
		return false;
	}
	/// <summary>
	/// Index 0 is the default skin and counts as unlocked without using a slot. Index k reads
	/// skins[k-1], so valid indexes run from 0 to 9.
	/// </summary>
	public static bool IsEnableTileSkin(int index)
	{
		if (index == 0)
		{

			return true;
		}

		//если открыт
		if (player.skins[index - 1] == 1)
		{

			return true;
		}
		//если не открыт
		return false;
	}
	/// <summary>
	/// Character skins use the same scheme, with valid indexes from 0 to 20.
	/// </summary>
	public static bool IsEnableCharSkin(int index)
	{
		if (index == 0)
		{
			return true;
		}

		//если открыт
		if (player.charSkins[index - 1] == 1)
		{
			return true;
		}
		//если не открыт
		return false;
	}
	public static bool IsSelectedTileSkin(int index)
	{

		//если выбран
		if (index == player.currentTileSkin)
		{
			return true;
		}

		//если не выбран
		return false;
	}
	public static bool IsSelectedCharSkin(int index)
	{
		//если выбран
		if (index == player.currentCharSkin)
		{
			return true;
		}

		//если не выбран
		return false;
	}
	public static bool IsMusicOn()
	{
		//если включена
		if (player.music == 1)
		{
			return true;
		}
		//если не включена
		return false;
	}
	public static bool IsSoundOn()
	{
		//если включен
		if (player.sound == 1)
		{
			return true;
		}
		//если не включен
		return false;
	}
	public static bool IsTvOn()
	{
		//если включен
		if (player.tv == 1)
		{
			return true;
		}
		//если не включен
		return false;
	}
	/// <summary>
	/// Returns true when either handler reports a login; Facebook is asked first.
	/// </summary>
	public static bool IsLoginOn()
	{
		//если включен
		if (fb.IsLogin() || vk.IsLogin())
		{
			return true;
		}
		//если не включен
		return false;
	}
	/// <summary>
	/// Facebook takes precedence when both handlers are logged in, and an empty string means
	/// neither is.
	/// </summary>
	public static string GetCurrentLogin()
	{
		if (fb.IsLogin())
		{
			return "facebook";
		}
		if (vk.IsLogin())
		{
			return "vkontakte";
		}
		return string.Empty;
	}
	/// <summary>
	/// Returns the cooldown start stamp in the same six-part order that GetCurrentTimeLocalForSave
	/// produces.
	/// </summary>
	public static int[] GetWaitingTime()
	{
		return new int[6]{player.waitingYear, player.waitingMonth,
			player.waitingDay, player.waitingHour,
			player.waitingMin, player.waitingSec};
	}
	/// <summary>
	/// Returns {minutes, seconds} left until the cooldown ends, ten minutes after the waiting
	/// stamp. Example: start 12:00:00, now 12:03:20, end 12:10:00, so 6:40 remains and the result
	/// is {6, 40}. Only the minutes and seconds components of the span are used, and both turn
	/// negative once the end has passed.
	/// </summary>
	public static int[] GetLeftTime()
	{
		int[] leftTime = new int[2];
		// Difference in days, hours, and minutes.
		DateTime previousTime = new DateTime(player.waitingYear, player.waitingMonth,
			player.waitingDay, player.waitingHour,
			player.waitingMin, player.waitingSec);
		DateTime currentTime = DateTime.Now;
		TimeSpan overallTimeSpan = new TimeSpan(0, COOLING_DOWN_TIME_MINUTE, 0);
		DateTime nextTime = previousTime + overallTimeSpan;

		leftTime[0] = (nextTime - currentTime).Minutes;
		leftTime[1] = (nextTime - currentTime).Seconds;


		return leftTime;
	}
	public static int GetAdsForTablet()
	{
		return player.adsForTablets;
	}
	/// <summary>
	/// Notification indexes are 1-based like tutorial indexes, with valid values from 1 to 30.
	/// </summary>
	public static bool IsNotificationEnable(int index)
	{
		//если включено
		if (player.timeNotifications[index - 1] == 1)
		{
			return true;
		}
		//если не включено
		return false;
	}


	//******************************change************************************************
	public static void ChangePlayerCats(int value)
	{
		// Unlike ChangePlayerTablets, this replaces the count instead of adding to it.
		player.cats = value;

		WriteSaves();
	}
	public static void ChangePlayerTablets(int value)
	{
		// Adds a signed delta, so negative values spend tablets. The balance check before spending
		// is done in BuyTileSkin.
		player.tablets = player.tablets + value;

		WriteSaves();
	}


	//******************************set************************************************
	public static void SetShowTutorial(int index)
	{
		// Marks the 1-based step as seen and saves. When it is the last step, SetCompleteTutorial
		// sets the completion flag and saves a second time.
		player.tutorial[index - 1] = 1;

		//write saves
		WriteSaves();

		//последний туториал
		if (index == player.tutorial.Length)
		{
			SetCompleteTutorial();
		}
	}
	private static void SetCompleteTutorial()
	{
		player.isCompleteTutorial = 1;

		//write saves
		WriteSaves();
	}
	public static void SetCurrentTileSkin(int value)
	{
		player.currentTileSkin = value;

		//write saves
		WriteSaves();
	}
	public static void SetCurrentCharSkin(int value)
	{
		player.currentCharSkin = value;

		//write saves
		WriteSaves();
	}
	public static void SetCurrentLevel(string name)
	{
		player.currentLevel = name;

		//write saves
		WriteSaves();
	}


	//*************************************buy**********************************************

	public static void BuyNoAds()
	{
		// The flag is saved before the analytics event is sent.
		player.isNoAds = 1;

		//write saves
		WriteSaves();

		Common.Methods.SendAnalyticsDataBuyNoAds();
	}
	/// <summary>
	/// Costs are 1-based like the skin slots, so index must be 1 to 9; GetTileSkinCost is the
	/// variant that accepts 0. Example: index 3 costs 35. With 40 tablets, the skin unlocks and the
	/// save is written, then ChangePlayerTablets(-35) leaves 5 and writes again.
	/// </summary>
	public static bool BuyTileSkin(int index)
	{
		//если хватает таблеток
		if (player.tablets >= TILE_SKIN_COST[index - 1])
		{
			player.skins[index - 1] = 1;

			//write saves
			WriteSaves();

			ChangePlayerTablets(-TILE_SKIN_COST[index - 1]);
			Common.Methods.SendAnalyticsDataUseTablets("skin_" + index, TILE_SKIN_COST[index - 1]);
			return true;
		}
		//если не хватает таблеток
		return false;
	}
	/// <summary>
	/// Credits 25 tablets and reports small_pack as the source; BuyBigPack does the same with 100
	/// and big_pack.
	/// </summary>
	public static void BuySmallPack()
	{
		ChangePlayerTablets(SMALL_PACK_TABLETS);
		Common.Methods.SendAnalyticsDataGetTablets("small_pack", SMALL_PACK_TABLETS);
	}
	public static void BuyBigPack()
	{
		ChangePlayerTablets(BIG_PACK_TABLETS);
		Common.Methods.SendAnalyticsDataGetTablets("big_pack", BIG_PACK_TABLETS);
	}

	public static void ChangeMusic()
	{
		// Toggles between 1 and 0 by subtraction, which assumes the stored value is one of those
		// two; ChangeSound and ChangeTv follow the same rule.
		player.music = 1 - player.music;
		//write saves
		WriteSaves();
	}
	public static void ChangeSound()
	{
		player.sound = 1 - player.sound;
		//write saves
		WriteSaves();
	}
	public static void ChangeTv()
	{
		player.tv = 1 - player.tv;
		//write saves
		WriteSaves();
	}

	/// <summary>
	/// Starts the ten-minute cooldown from now. IsCoolingDown and CheckCoolingDown end it once
	/// TimeWaitingIsOver reports that enough time has passed.
	/// </summary>
	public static void SetCoolingDown()
	{
		int[] waitingTime = GetCurrentTimeLocalForSave();
		player.waitingYear = waitingTime[0];
		player.waitingMonth = waitingTime[1];
		player.waitingDay = waitingTime[2];
		player.waitingHour = waitingTime[3];
		player.waitingMin = waitingTime[4];
		player.waitingSec = waitingTime[5];

		player.isCoolingDown = 1;
		WriteSaves();
	}
	/// <summary>
	/// Capped at ADS_MAX_RUNS_COUNT; further calls change nothing and skip the write.
	/// </summary>
	public static void AddAdsToTablet()
	{
		// adsForTablets is zeroed again by the daily reset in CheckAdsForTablets and whenever a
		// cooldown ends.
		if (player.adsForTablets < GameManager.ADS_MAX_RUNS_COUNT)
		{
			player.adsForTablets += 1;
			WriteSaves();
		}
	}

	/// <summary>
	/// Turns off one 1-based notification slot; ResetNotifications turns all 30 back on.
	/// </summary>
	public static void SetNotificationDisable(int index)
	{
		player.timeNotifications[index - 1] = 0;

		//write saves
		WriteSaves();
	}
	public static void ResetNotifications()
	{
		player.timeNotifications = new int[30]{1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1};

		//write saves
		WriteSaves();
	}



    /// <summary>
    /// Serializes the whole player with LitJson, encrypts it with the same key ReadSaves uses and
    /// overwrites the file at the save path. Most mutators call this, so each change costs a full
    /// file write.
    /// </summary>
    private static void WriteSaves()
    {
        //Get path to file
        string oPath = Common.Methods.GetPathSaves();
        //create json from player
        string sJsonString = JsonMapper.ToJson(player);
        
        //encrypt
        sJsonString = Common.DataProtection.Encrypt(sJsonString, KEY_SAVE_CRYPT);
    
    
        //create and write to file
        File.WriteAllText(oPath, sJsonString);
    }

	public static void AddRun()
	{
		runs++;
	}
	public static int GetRuns()
	{
		return runs;
	}
	/// <summary>
	/// Index 0, the default skin, is free; any other index reads TILE_SKIN_COST[index-1].
	/// </summary>
	public static int GetTileSkinCost(int index)
	{
		if (index == 0)
		{
			return 0;
		}
		return TILE_SKIN_COST[index - 1];
	}
	/// <summary>
	/// This query has a side effect: if the cooldown has run out, it clears the cooldown, zeroes
	/// adsForTablets, rewrites the save and returns false.
	/// </summary>
	public static bool IsCoolingDown()
	{
		//if on
		if (player.isCoolingDown == 1)
		{
			if (TimeWaitingIsOver())
			{
				player.adsForTablets = 0;
				player.isCoolingDown = 0;
				WriteSaves();

				return false;
			}
			return true;
		}
		//if off
		return false;
	}

	/// <summary>
	/// Uses TotalMinutes, so fractions of a minute count: 9 minutes 59 seconds gives about 9.98,
	/// still under 10, so the result is false.
	/// </summary>
	private static bool TimeWaitingIsOver()
	{
		//Difference in days, hours, and minutes.
		DateTime previousTime = new DateTime(player.waitingYear, player.waitingMonth, player.waitingDay, player.waitingHour, player.waitingMin, player.waitingSec);
		DateTime currentTime = DateTime.Now;
        print("TimeWaitingIsOver start");
		if ((currentTime - previousTime).TotalMinutes < COOLING_DOWN_TIME_MINUTE)
		{
			return false;
		}
		return true;
	}
	/// <summary>
	/// Uses the whole-day component, so 23 hours 59 minutes gives Days 0 and keeps waiting; the
	/// reset fires only after a full 24 hours.
	/// </summary>
	private static bool TimeUpdateIsOver()
	{
		//Difference in days, hours, and minutes.
		DateTime previousTime = new DateTime(player.currentYear, player.currentMonth, player.currentDay, player.currentHour, player.currentMin, player.currentSec);
		DateTime currentTime = DateTime.Now;
        print("TimeUpdateIsOver start");
		if ((currentTime - previousTime).Days < UPDATE_RUNS_TIME_DAY)
		{
			return false;
		}
		return true;
	}
	/// <summary>
	/// Applies the same whole-day rule with a five-day threshold, measured from the notification
	/// stamp.
	/// </summary>
	public static bool TimeNotificationIsOver()
	{
		//Difference in days, hours, and minutes.
		DateTime previousTime = new DateTime(player.notificationYear, player.notificationMonth, player.notificationDay, player.notificationHour, player.notificationMin, player.notificationSec);
		DateTime currentTime = DateTime.Now;
		Debug.Log("TimeNotificationIsOver days = " + (currentTime - previousTime).Days.ToString());
		if ((currentTime - previousTime).Days < 5)
		{
			return false;
		}
		return true;
	}
	public static void AddDeath()
	{
		death++;
	}
	public static int GetDeathCount()
	{
		return death;
	}
    
    
    /// <summary>
    /// Records the active scene, then starts an asynchronous additive load of newScene, so
    /// GetMainScene can later return the scene that was loaded first. The call returns before
    /// newScene has finished loading.
    /// </summary>
    public static void LoadAdditiveScene(string newScene)
    {
        mainScene = SceneManager.GetActiveScene();
        GameObject camera = GameObject.Find("camera");
        GameObject eventSystem = GameObject.Find("EventSystem");
        SceneManager.LoadSceneAsync(newScene, LoadSceneMode.Additive);
    }
    public static Scene GetMainScene()
    {
        return mainScene;
    }
}
