/*
 * Static helpers shared across the game: 2D physics lookups that find colliders at a point, in a
 * circle or in a box whose names contain a given substring, canvas-group show and hide, score
 * formatting, screen-bounds tests, connectivity and UI-pointer checks, per-platform file paths,
 * and DevToDev analytics events. Every method is static and none touches instance state, so
 * callers use the class name even though it derives from MonoBehaviour. On Android the path
 * helpers copy bundled files out of streaming assets into persistent storage before they return a
 * path, so calling them writes files there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Common;
using UnityEngine;
using DevToDev;


using UnityEngine.Purchasing;

using UnityEngine.EventSystems;

namespace Common
{
	public class Methods : MonoBehaviour {
		/// <summary>
		/// Checks every collider that overlaps the point and returns true on the first one whose
		/// GameObject name contains name as a substring. For example, "cell" also matches
		/// "cell(Clone)". The comparison is case-sensitive.
		/// </summary>
		public static bool IsIntersect(Vector3 position, string name)
		{
			Collider2D[] intersecting = Physics2D.OverlapPointAll(position);
			for (int i = 0; i < intersecting.Length; ++i)
			{
				if (intersecting[i].name.Contains(name))
				{
					intersecting = null;
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Uses the same substring search as IsIntersect but returns the matching collider's
		/// GameObject, or null when nothing at the point matches. When several colliders match, the
		/// order the physics query returns them in decides which one wins.
		/// </summary>
		public static GameObject GetIntersectObject(Vector3 position, string name)
		{
			Collider2D[] intersecting = Physics2D.OverlapPointAll(position);
			for (int i = 0; i < intersecting.Length; ++i)
			{
				if (intersecting[i].name.Contains(name))
				{
					GameObject obj = intersecting[i].gameObject;
					intersecting = null;
					return obj;
				}
			}
			return null;
		}
		public static GameObject GetIntersectObjectInCircle(Vector3 position, string name)
		{
			// The radius is 0.2 world units, which gives a small tolerance around the point
			// compared with the exact point test in GetIntersectObject.
			Collider2D[] intersecting = Physics2D.OverlapCircleAll(position, 0.2f);
			for (int i = 0; i < intersecting.Length; ++i)
			{
				if (intersecting[i].name.Contains(name))
				{
					GameObject obj = intersecting[i].gameObject;
					intersecting = null;
					return obj;
				}
			}
			return null;
		}
		/// <summary>
		/// Collects every collider inside the axis-aligned box spanned by the two corners whose
		/// name contains name. It adds the collider's parent GameObject, not its own, so each
		/// matching collider must have a parent transform. A parent is added once per matching
		/// child collider, so the list can hold duplicates.
		/// </summary>
		public static List<GameObject> GetIntersectObjects(Vector2 position_1, Vector2 position_2, string name)
		{
			List<GameObject> objects = new List<GameObject>();
			Collider2D[] intersecting = Physics2D.OverlapAreaAll(position_1, position_2);
			for (int i = 0; i < intersecting.Length; ++i)
			{
				if (intersecting[i].name.Contains(name))
				{
					objects.Add(intersecting[i].transform.parent.gameObject);
				}
			}
			return objects;
		}

		/// <summary>
		/// Makes the group fully visible and lets it take clicks and raycasts. CanvasGroupHide is
		/// the exact inverse, so the pair can toggle a panel without deactivating its GameObject.
		/// </summary>
		public static void CanvasGroupShow(CanvasGroup group)
		{
			group.alpha = 1f;
			group.interactable = true;
			group.blocksRaycasts = true;
		}
		public static void CanvasGroupHide(CanvasGroup group)
		{
			group.alpha = 0f;
			group.interactable = false;
			group.blocksRaycasts = false;
		}

		/// <summary>
		/// Finds the instantiated cell at the position and returns the first element of its
		/// Cell.GetNumber(). The value 0 is returned both when no cell is there and when the object
		/// has no Cell component, so 0 also stands for "no cell".
		/// </summary>
		public static float GetCellIndex(Vector3 position)
		{
			GameObject cell = Methods.GetIntersectObject(position, "cell(Clone)");
			if (cell)
			{
				Cell c = cell.GetComponent<Cell>();
				if (c)
				{
					return c.GetNumber()[0];
				}
				return 0;
			}
			return 0;
		}

		/// <summary>
		/// Left-pads the decimal text with zeros to six characters, so 42 becomes "000042". A value
		/// with six or more digits is returned unchanged, because countZero is then zero or
		/// negative and the loop never runs.
		/// </summary>
		public static string GetText(int value)
		{
			int length = value.ToString().Length;
			int countZero = 6 - length;

			string result = string.Empty;
			for (int i = 0; i < countZero; ++i)
			{
				result += "0";
			}
			result += value.ToString();

			return result;
		}

		/// <summary>
		/// Converts the screen corners to world coordinates with the main camera, then tests
		/// whether the position lies inside that rectangle widened by offset on each side. Only the
		/// lower-left and upper-right corners take part in the test. Example: if the world x range
		/// is -5 to 5 and offset.x is 1, any x from -6 to 6 passes.
		/// </summary>
		public static bool OnScreen(Vector3 currentPosition, Vector2 offset, float downBorder)
		{
			float width = Camera.main.pixelWidth;
			float height = Camera.main.pixelHeight;
			
			//левая нижняя граница
			Vector2 lL = Camera.main.ScreenToWorldPoint(new Vector2(0, 0));
			//правая нижняя граница
			Vector2 rL = Camera.main.ScreenToWorldPoint(new Vector2(width, 0));
			//левая верхняя граница
			Vector2 lR = Camera.main.ScreenToWorldPoint(new Vector2(0, height));
			//правая верхняя граница
			Vector2 rR = Camera.main.ScreenToWorldPoint(new Vector2(width, height));

			// Adding downBorder raises the bottom edge, shrinking the accepted area from below,
			// while the top edge stays put; a negative value lowers the edge instead.
			lL.y += downBorder;
			rL.y += downBorder;
			if (currentPosition.x >= lL.x - offset.x && currentPosition.x <= rR.x + offset.x &&
				currentPosition.y >= lL.y - offset.y && currentPosition.y <= rR.y + offset.y)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Ads count as on until Purchaser reports a receipt for product 2.
		/// </summary>
		public static bool IsAdsOn()
		{
			return !Purchaser.HasReceipt(2);
		}

		/// <summary>
		/// Any reachability other than NotReachable counts as online. The log lines only record
		/// which kind of link was found.
		/// </summary>
		public static bool IsNetworkAvailable()
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				return false;
			}
			if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
			{
				Debug.Log("internetReachability ReachableViaCarrierDataNetwork");
				return true;
			}
			if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
			{
				Debug.Log("internetReachability ReachableViaLocalAreaNetwork");
				return true;
			}
			return false;
		}
        
        
        /// <summary>
        /// Builds a pointer event at the current mouse position and raycasts it against every UI
        /// raycaster of the current EventSystem; any hit at all returns true. EventSystem.current
        /// must exist when this is called.
        /// </summary>
        public static bool IsPointerOverUIObject()
        {
            PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
            eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
            return results.Count > 0;
        }

		//Get path to file
		public static string GetPathFile(string nameFile = "", bool isFile = true)
		{
			// Resolves nameFile to a platform path and appends the .data extension unless isFile
			// is false, in which case nameFile names a folder. On iOS the path is the bundle's Raw
			// folder; on platforms other than iOS and Android it is the StreamingAssets folder
			// under dataPath, returned without copying.
			string expansion = ".data";
			string fileName = string.Empty;

			if (!isFile)
			{
				expansion = string.Empty;
			}

			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				fileName = Application.dataPath + "/Raw/" + nameFile + expansion;
			}
            else if (Application.platform == RuntimePlatform.Android)
			{
                // On every Android call, makes sure the bases and bases/blocks folders exist under
                // persistentDataPath before anything is copied.
                string path = Application.persistentDataPath;
                if (!Directory.Exists(path + "/bases"))
                {
                    Directory.CreateDirectory(path + "/bases");
                }
                if (!Directory.Exists(path + "/bases/blocks"))
                {
                    Directory.CreateDirectory(path + "/bases/blocks");
                }
				if (isFile)
				{
					// Android streaming assets sit inside the package and can only be read through
					// a web request. The file is fetched with WWW, the calling thread spins until
					// isDone, and the bytes are written to persistentDataPath, overwriting any
					// earlier copy. The returned path is that copy.
					string filePath = System.IO.Path.Combine(Application.streamingAssetsPath, nameFile + expansion);
					WWW local = new WWW(filePath);
					while (!local.isDone)
                    {
					}

					string destPath = Application.persistentDataPath + "/" + nameFile + expansion;
					File.WriteAllBytes(destPath, local.bytes);
					local.Dispose();

					fileName = destPath;
				}
				else
				{
					// Folders are not copied; only their persistent path is returned.
					fileName = Application.persistentDataPath + "/" + nameFile;
				}
			}
			else
			{
				fileName = Application.dataPath + "/StreamingAssets/" + nameFile + expansion;
			}
				


			return fileName;
		}
		//Get path to file
		public static string GetPathSaves()
		{
			// Android, iOS and Windows builds save under persistentDataPath; every other platform,
			// the editor included, uses a Data folder under dataPath. That folder must already
			// exist for File.WriteAllText in GlobalManager to succeed.
			string oPath;
			
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
			{
				oPath = Application.persistentDataPath + "/save.data";
			}
            else if (Application.platform == RuntimePlatform.WindowsPlayer)
				oPath = Application.persistentDataPath + "/save.data";
			else 
			{
				oPath = Application.dataPath + "/Data/save.data";

			}
			
			
			return oPath;
		}

		//Get path to strings
		public static string GetPathStrings(string lang)
		{
			// English uses the file with no suffix, and any other code gets an underscore suffix:
			// "en" resolves to strings.xml and "de" to strings_de.xml.
			if (lang == "en")
			{
				lang = string.Empty;
			}
			else
			{
				lang = "_" + lang;
			}
			
			string oPath;
			
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				oPath = Application.dataPath + "/Raw/strings" + lang + ".xml";
			}
            else if (Application.platform == RuntimePlatform.Android)
			{
			
				string destPath = Application.persistentDataPath;
				
				//Then move it out of the streamingAssets folder to the persistentDataPath so you can write to it
				string filePath = System.IO.Path.Combine(Application.streamingAssetsPath, "strings" + lang + ".xml");
				// This is the same Android copy as in GetPathFile: read the file from the package
				// through WWW, block until it finishes, then overwrite the copy in persistent
				// storage.
				WWW local = new WWW(filePath);
				while(!local.isDone){}
				
				string path = Application.persistentDataPath + "/strings" + lang + ".xml";
				File.WriteAllBytes(path, local.bytes);
				oPath = path;
			}
			else
				oPath = Application.dataPath + "/StreamingAssets/strings" + lang + ".xml";           
			
			return oPath;
		}

		
		public static void SendAnalyticsDataGetTablets(string source, int count)
		{
			// Sends a DevToDev custom event recording where tablets came from and how many.
			// GlobalManager.BuySmallPack and BuyBigPack call it with their pack sizes.
			string eventName = "CustomEventGrannyRunGetTablet";
			CustomEventParams eventParams = new CustomEventParams();

			eventParams.AddParam("get_tablets_source", source);
			eventParams.AddParam("get_tablets_count", count);
			
			Analytics.CustomEvent(eventName, eventParams);
			Debug.Log("SendAnalyticsDataGetTablets get_tablets_source = " + source + "get_tablets_count = " + count);
		}
		public static void SendAnalyticsDataUseTablets(string target, int count)
		{
			// This is the counterpart event for spending tablets. GlobalManager.BuyTileSkin
			// reports the target as "skin_" plus the skin index, and the skin's price as the
			// count.
			string eventName = "CustomEventGrannyRunUseTablet";
			CustomEventParams eventParams = new CustomEventParams();
			
			eventParams.AddParam("use_tablets_target", target);
			eventParams.AddParam("use_tablets_count", count);
			
			Analytics.CustomEvent(eventName, eventParams);
		}
		public static void SendAnalyticsDataBuyNoAds()
		{
			// no_ads_state is always 1. GlobalManager.BuyNoAds sends this event after it has saved
			// the flag.
			string eventName = "CustomEventGrannyRunBuyNoAds";
			CustomEventParams eventParams = new CustomEventParams();
			
			eventParams.AddParam("no_ads_state", 1);
			
			Analytics.CustomEvent(eventName, eventParams);
		}
		public static void SendAnalyticsDataGameOver(int tiles, int cats, int useContinue)
		{
			string eventName = "CustomEventGrannyRunGameOver";
			CustomEventParams eventParams = new CustomEventParams();
			
			eventParams.AddParam("use_tiles_count", tiles);
			eventParams.AddParam("get_cats_count", cats);
			eventParams.AddParam("use_continue", useContinue);
			
			Analytics.CustomEvent(eventName, eventParams);
		}
		public static void SendAnalyticsDataTouchMoreGames()
		{
			string eventName = "CustomEventGrannyRunTouchMoreGames";
			CustomEventParams eventParams = new CustomEventParams();
			
			eventParams.AddParam("touch_more_games", 1);
			
			Analytics.CustomEvent(eventName, eventParams);
		}
		public static void AnalyticsConnectingSocialNetwork(string typeNet)
		{
			// Any value other than exactly "vk" is reported as Facebook, including an empty string
			// or a different casing such as "VK".
			SocialNetwork tN;
			if (typeNet == "vk")
			{
				tN = SocialNetwork.Vk;
			}
			else
			{
				tN = SocialNetwork.Facebook;
			}
			Analytics.SocialNetworkConnect(tN);
		}
		public static void AnalyticsPostingSocialNetwork(string typeNet, string reason)
		{
			// Uses the same mapping as AnalyticsConnectingSocialNetwork; reason is passed straight
			// through to the post event.
			SocialNetwork tN;
			if (typeNet == "vk")
			{
				tN = SocialNetwork.Vk;
			}
			else
			{
				tN = SocialNetwork.Facebook;
			}
			Analytics.SocialNetworkPost(tN, reason);
		}
		public static void AnalyticsInAppPurchases(string purchaseId, string purchaseType, int purchaseAmount,
		                                           decimal purchasePrice, string purchaseCurrency,
		                                           string localizedPriceString)
		{
			// The purchase call receives the price as a 16-bit integer. Convert.ToInt16 rounds to
			// the nearest whole number with ties to even, so 1.99 is sent as 2 and 0.5 as 0. A
			// price above 32767 throws OverflowException.
			Analytics.InAppPurchase(purchaseId, purchaseType, purchaseAmount,
			                        Convert.ToInt16(purchasePrice), purchaseCurrency);

			string eventName = "CustomEventInAppPurchases";
			CustomEventParams eventParams = new CustomEventParams();
			
			eventParams.AddParam("purchaseId", purchaseId);
			eventParams.AddParam("purchaseType", purchaseType);
			// The custom event keeps the fractional price by passing it through float to double,
			// so 1.99 arrives as roughly 1.99 rather than 2.
			eventParams.AddParam("purchasePrice", (double)(float)purchasePrice);
			eventParams.AddParam("purchaseCurrency", purchaseCurrency);
			eventParams.AddParam("localizedPriceString", localizedPriceString);
			
			Analytics.CustomEvent(eventName, eventParams);
		}
		public static void AnalyticsRealPayment(string paymentId, decimal inAppPrice, string inAppName, string inAppCurrencyISOCode)
		{
			// Unlike AnalyticsInAppPurchases, this keeps the fractional price as a float.
			Analytics.RealPayment(paymentId, (float)inAppPrice, inAppName, inAppCurrencyISOCode);
		}
	}
}
