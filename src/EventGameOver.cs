/*
 * Ends a game by notifying both game-over events, and only the typed one receives the type. It
 * then reports the cat and tablet totals as achievement increments and analytics data, and finally
 * loads a replay scene.
 */
using UnityEngine;

public class EventGameOver : MonoBehaviour {

	public static event Handler OnGameOverEvent;

	public static event HandlerWithType OnGameOverWithTypeEvent;

	public delegate void Handler();

	public delegate void HandlerWithType(string type);

	public static void Publish(string type, GameObject currentObject) {
		print ("EventGameOver publish");
		if (OnGameOverEvent != null)
			OnGameOverEvent();
		if (OnGameOverWithTypeEvent != null)
			OnGameOverWithTypeEvent(type);
		print ("EventGameOver handlers");
		GoogleGamesHandler.IncrementAchievement("cat", GameManager.GetCats ());
		GoogleGamesHandler.IncrementAchievement("tablet", GameManager.GetTablets ());
		print ("EventGameOver devtodev");
		Common.Methods.SendAnalyticsDataGetTablets("game", GameManager.GetTablets());
		Common.Methods.SendAnalyticsDataGameOver(GameManager.GetTiles(), GameManager.GetCats(), GameManager.GetUseContinue ());
		// The scene load comes last, after all notifications and reports, and it picks the banner
		// variant when ads are on.
		if (Common.Methods.IsAdsOn ()) {
			Loading.LoadNewScene ("replay_banner");
		} else {
			Loading.LoadNewScene ("replay");
		}
	}
}
