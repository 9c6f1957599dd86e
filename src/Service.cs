/*
 * Holds stateless static helpers. They cover 2D physics queries that find objects whose collider
 * name contains a substring, showing and hiding a CanvasGroup, and a cell lookup built on those
 * queries. They also build platform-dependent paths for data, saves and localized strings, pad
 * scores, check reachability and send DevToDev analytics. On Android, when a file is requested,
 * the path helpers first copy it from StreamingAssets into persistent storage. The returned path
 * can then be read with ordinary file I/O.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Service : MonoBehaviour
{
	#region Поиск объектов по коллайдерам
	/// <summary>
	/// Matches by substring of the collider's object name, so "cell" also matches "cell(Clone)".
	/// Returns true on the first hit among all colliders under the point.
	/// </summary>
	static public bool IsIntersect(Vector3 position, string name)
	{
		Collider2D[] overlaps = Physics2D.OverlapPointAll(position);
		for (int i = 0; i < overlaps.Length; i++)
		{
			if (overlaps[i].name.Contains(name))
			{
				overlaps = null;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the GameObject of the first collider under the point whose name contains the
	/// substring, or null if none does.
	/// </summary>
	static public GameObject GetIntersectObject(Vector3 position, string name)
	{
		Collider2D[] overlaps = Physics2D.OverlapPointAll(position); 
		for (int i = 0; i < overlaps.Length; i++)
		{
			if (overlaps[i].name.Contains(name))
			{
				GameObject go = overlaps[i].gameObject;
				overlaps = null;
				return go;
			}
		}

		return null;
	}

	static public GameObject GetIntersectObjectInCircle(Vector3 position, string name)
	{
		// Uses a fixed radius of 0.2 world units, so a point slightly off a collider can still
		// find it.
		Collider2D[] overlaps = Physics2D.OverlapCircleAll(position, .2f);
		for (int i = 0; i < overlaps.Length; i++)
		{
			if (overlaps[i].name.Contains(name))
			{
				GameObject go = overlaps[i].gameObject;
				overlaps = null;
				return go;
			}
		}
		return null;
	}

	/// <summary>
	/// The two positions are opposite corners of an axis-aligned box. Each match adds its parent,
	/// so two matching colliders under one parent add that parent twice.
	/// </summary>
	static public List<GameObject> GetIntersectObjects(Vector2 position_1, Vector2 position_2, string name)
	{
		List<GameObject> gameObjects = new List<GameObject>();
		Collider2D[] overlaps = Physics2D.OverlapAreaAll(position_1, position_2);
		for (int i = 0; i < overlaps.Length; i++)
		{
			if (overlaps[i].name.Contains(name))
			{
				gameObjects.Add(overlaps[i].transform.parent.gameObject);
			}
		}
		return gameObjects;
	}
	#endregion


	#region Скрытие-показ UI
	/// <summary>
	/// Setting all three fields makes the group visible, clickable and a blocker of raycasts.
	/// Hiding reverses them so hidden UI cannot catch taps.
	/// </summary>
	static public void CanvasGroupShow(CanvasGroup group)
	{
		group.alpha = 1f;
		group.interactable = true;
		group.blocksRaycasts = true;
	}

	static public void CanvasGroupHide(CanvasGroup group)
	{
		group.alpha = 0f;
		group.interactable = false;
		group.blocksRaycasts = false;
	}
	#endregion


	#region Для игрового поля
	/// <summary>
	/// Returns the first element of the cell's number. Returns 0 when no cell collider or no Cell
	/// component is at the position.
	/// </summary>
	static public float GetCellIndex(Vector3 position)
	{
		GameObject go = GetIntersectObject(position, "cell(Clone)");
		if (go)
		{
			Cell c = go.GetComponent<Cell>();
			if (c)
			{
				// The float return comes from GetNumber()[0].
				return c.GetNumber()[0];
			}
			else
			{
				return 0;
			}
		}
		return 0;
	}
	#endregion


	#region Пути к файлам
	/// <summary>
	/// Appends ".data" unless isFile is false. For example, nameFile "levels" gives
	/// ".../levels.data" on desktop.
	/// </summary>
	static public string GetPathFile(string nameFile = "", bool isFile = true)
	{
		string pDatafile = ".data";
		string result = string.Empty;
		if (!isFile)
		{
			pDatafile = string.Empty;
		}
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			result = Application.dataPath + "/Raw/" + nameFile + pDatafile;
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			// Creates the bases and bases/blocks folders under persistent storage on every Android
			// call, whether or not a file is requested.
			string path = Application.persistentDataPath;
			if (!System.IO.Directory.Exists(path + "/bases"))
			{
				System.IO.Directory.CreateDirectory(path + "/bases");
			}
			if (!System.IO.Directory.Exists(path + "/bases/blocks"))
			{
				System.IO.Directory.CreateDirectory(path + "/bases/blocks");
			}
			if (isFile)
			{
				string filePath = System.IO.Path.Combine(Application.streamingAssetsPath, nameFile + pDatafile);
				WWW www = new WWW(filePath);
				// Waits until the whole StreamingAssets file has been read, so the copy written
				// next holds the complete bytes.
				while (!www.isDone) { }
				string pathFileToSave = Application.persistentDataPath + "/" + nameFile + pDatafile;
				System.IO.File.WriteAllBytes(pathFileToSave, www.bytes);
				result = pathFileToSave;
			}
			else
			{
				// A folder request on Android returns a path under persistent storage without
				// copying anything.
				result = Application.persistentDataPath + "/" + nameFile;
			}
		}
		else
		{
			result = Application.dataPath + "/StreamingAssets/" + nameFile + pDatafile;
		}
		return result;
	}

	static public string GetPathSaves()
	{
		string path;
		// Mobile and Windows players both save under persistentDataPath. Other platforms,
		// including the editor, use a Data folder under dataPath.
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			path = Application.persistentDataPath + "/save.data";
		}
		else if (Application.platform == RuntimePlatform.WindowsPlayer)
		{
			path = Application.persistentDataPath + "/save.data";
		}
		else
		{
			path = Application.dataPath + "/Data/save.data";
		}
		return path;
	}

	static public string GetPathStrings(string lang)
	{
		// "en" maps to the unsuffixed file, so "en" gives strings.xml and "ru" gives
		// strings_ru.xml.
		if (lang == "en")
		{
			lang = string.Empty;
		}
		else
		{
			lang = "_" + lang;
		}
		string path;
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			path = Application.dataPath + "/Raw/strings" + lang + ".xml";
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			string _path = Application.persistentDataPath;
			string filePath = System.IO.Path.Combine(Application.streamingAssetsPath, "strings" + lang + ".xml");
			WWW www = new WWW(filePath);
			// Reading and copying follow the same pattern as GetPathFile. The file is rewritten on
			// each call.
			while (!www.isDone) {	}
			string pathFileToSave = Application.persistentDataPath + "/strings" + lang + ".xml";
			System.IO.File.WriteAllBytes(pathFileToSave, www.bytes);
			path = pathFileToSave;
		}
		else
		{
			path = Application.dataPath + "/StreamingAssets/strings" + lang + ".xml";
		}
		return path;
	}
	#endregion


	#region Для очков
	static public string GetText(int value)
	{
		int count = value.ToString().Length;
		// Left-pads with zeros to six characters. For example, 42 gives "000042", while 1234567
		// stays "1234567" because addZero is negative and the loop does not run.
		int addZero = 6 - count;
		string addZeroString = string.Empty;
		for (int i = 0; i < addZero; i++)
		{
			addZeroString += "0";
		}
		addZeroString += value.ToString();
		return addZeroString;
	}
	#endregion


	/// <summary>
	/// Reports true for both mobile data and local network, logging which one applies.
	/// </summary>
	static public bool IsNetworkAvailable()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			return false;
		}
		else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
		{
			Debug.Log("internetReachability ReachableViaCarrierDataNetwork");
			return true;
		}
		else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
		{
			Debug.Log("internetReachability ReachableViaLocalAreaNetwork");
			return true;
		}
		return false;
	}


	// Аналитика

	static public void SendAnalyticsDataGetTablets(string source, int count)
	{
		// Sends a custom event with the source and the amount gained.
		var eventName = "CustomEventGrannyRunGetTablet";
		DevToDev.CustomEventParams eventParams = new DevToDev.CustomEventParams();
		eventParams.AddParam("get_tablets_source", source);
		eventParams.AddParam("get_tablets_count", count);
		DevToDev.Analytics.CustomEvent(eventName, eventParams);
		Debug.Log("SendAnalyticsDataGetTablets get_tablets_source = " + source + "get_tablets_count = " + count);
	}

	static public void SendAnalyticsDataUseTablets(string target, int count)
	{
		var eventName = "CustomEventGrannyRunUseTablet";
		DevToDev.CustomEventParams eventParams = new DevToDev.CustomEventParams();
		eventParams.AddParam("use_tablets_target", target);
		eventParams.AddParam("use_tablets_count", count);
		DevToDev.Analytics.CustomEvent(eventName, eventParams);
	}

	static public void SendAnalyticsDataBuyNoAds()
	{
		var eventName = "CustomEventGrannyRunBuyNoAds";
		DevToDev.CustomEventParams eventParams = new DevToDev.CustomEventParams();
		eventParams.AddParam("no_ads_state", 1);
		DevToDev.Analytics.CustomEvent(eventName, eventParams);
	}

	static public void SendAnalyticsDataGameOver(int tiles, int cats, int useContinue)
	{
		var eventName = "CustomEventGrannyRunGameOver";
		DevToDev.CustomEventParams eventParams = new DevToDev.CustomEventParams();
		eventParams.AddParam("use_tiles_count", tiles);
		eventParams.AddParam("get_cats_count", cats);
		eventParams.AddParam("use_continue", useContinue);
		DevToDev.Analytics.CustomEvent(eventName, eventParams);
	}

	static public void AnalyticsConnectingSocialNetwork(string typeNet)
	{
		DevToDev.SocialNetwork network;
		// Any value other than "vk" is reported as Facebook.
		if (typeNet == "vk")
		{
			network = DevToDev.SocialNetwork.Vk;
		}
		else
		{
			network = DevToDev.SocialNetwork.Facebook;
		}
		DevToDev.Analytics.SocialNetworkConnect(network);
	}

	static public void AnalyticsPostingSocialNetwork(string typeNet, string reason)
	{
		DevToDev.SocialNetwork network;
		if (typeNet == "vk")
		{
			network = DevToDev.SocialNetwork.Vk;
		}
		else
		{
			network = DevToDev.SocialNetwork.Facebook;
		}
		DevToDev.Analytics.SocialNetworkPost(network, reason);
	}

	static public void AnalyticsInAppPurchases(string purchaseId, string purchaseType, int purchaseAmount, decimal purchasePrice, string purchaseCurrency, string localizedPriceString)
	{
		// Convert.ToInt32 rounds the decimal price to the nearest integer, with halves going to
		// the even number. 0.99 becomes 1 and 2.5 becomes 2. The custom event below keeps the
		// fractional price as a float.
		DevToDev.Analytics.InAppPurchase(purchaseId, purchaseType, purchaseAmount, System.Convert.ToInt32(purchasePrice), purchaseCurrency);
		var eventName = "CustomEventInAppPurchases";
		DevToDev.CustomEventParams eventParams = new DevToDev.CustomEventParams();
		eventParams.AddParam("purchaseId", purchaseId);
		eventParams.AddParam("purchaseType", purchaseType);
		eventParams.AddParam("purchasePrice", (float)purchasePrice);
		eventParams.AddParam("purchaseCurrency", purchaseCurrency);
		eventParams.AddParam("localizedPriceString", localizedPriceString);
		DevToDev.Analytics.CustomEvent(eventName, eventParams);
	}

	static public bool IsAdsOn()
	{
		// Ads count as on unless the purchaser reports a receipt for product 2.
		return !Purchaser.HasReceipt(2);
	}
}
