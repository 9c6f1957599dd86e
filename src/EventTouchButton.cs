/*
 * Acts as a static hub that turns UI button presses into events. Publish raises the general
 * handler event for any button, then the one event matched to that button. PublishWithParameter
 * does the same for the two buttons that carry an int, without the general event. The events are
 * static, so a subscriber stays registered until it removes itself, and an event with no
 * subscribers is null, which each call checks before invoking.
 */
using UnityEngine;

public class EventTouchButton : MonoBehaviour
{
	/// <summary>
	/// Signatures for plain button events and for the two that pass an int argument.
	/// </summary>
	public delegate void Handler();
	public delegate void HandlerWithParameter(int parameter);

	/// <summary>
	/// Raised first on every Publish call, whichever button it names, before the specific event.
	/// </summary>
	public static event Handler handler;


	/// <summary>
	/// Each of these is raised by Publish for exactly one Interface.Buttons value.
	/// </summary>
	public static event Handler handlerPlay;
	public static event Handler handlerPause;
	public static event Handler handlerResume;
	public static event Handler handlerContinueTablets;
	public static event Handler handlerContinueAdvertising;
	public static event Handler handlerContinueClose;
	public static event Handler handlerShop;
	public static event Handler handlerOptions;
	public static event Handler handlerBackToMenu;
	public static event Handler handlerBuySmallPack;
	public static event Handler handlerBuyBigPack;
	public static event Handler handlerBuyNoads;

	/// <summary>
	/// Raised only by PublishWithParameter with BuySkin, receiving its int.
	/// </summary>
	public static event HandlerWithParameter handlerBuySkin;

	public static event Handler handlerMusic;
	public static event Handler handlerSound;
	public static event Handler handlerTv;
	public static event Handler handlerCredits;
	public static event Handler handlerSupport;
	public static event Handler handlerTermsOfUse;
	public static event Handler handlerPrivatePolicy;
	public static event Handler handlerReplay;
	public static event Handler handlerHome;
	public static event Handler handlerTop;
	public static event Handler handlerRate;
	public static event Handler handlerShare;
	public static event Handler handlerAds;
	public static event Handler handlerOk;
	public static event Handler handlerYes;
	public static event Handler handlerNo;
	public static event Handler handlerRestart;
	public static event Handler handlerMenu;

	/// <summary>
	/// Social network, login and sharing buttons; like the ones above, each maps to one case in
	/// Publish.
	/// </summary>
	public static event Handler handlerFacebook;
	public static event Handler handlerVkontakte;
	public static event Handler handlerShareFacebook;
	public static event Handler handlerShareVkontakte;
	public static event Handler handlerChangeFacebook;
	public static event Handler handlerChangeVkontakte;
	public static event Handler handlerLogin;
	public static event Handler handlerEveryplay;
	public static event Handler handlerVkWindow;
	public static event Handler handlerLogout;
	public static event Handler handlerVkCommunity;
	public static event Handler handlerVkGames;
	public static event Handler handlerMoreGames;
	public static event Handler handlerVkInviteWindow;
	/// <summary>
	/// Raised only by PublishWithParameter with VkInvite.
	/// </summary>
	public static event HandlerWithParameter handlerVkInvite;


	public static void Publish(Interface.Buttons button)
	{
		// The general handler fires even for buttons with no case below, such as BuySkin or
		// VkInvite passed here, which then raise nothing else.
		if (handler != null)
		{
			handler();
		}

		switch (button)
		{
			case Interface.Buttons.Play:
				CallEventHandler(handlerPlay);
				break;

			case Interface.Buttons.Pause:
				CallEventHandler(handlerPause);
				break;

			case Interface.Buttons.Resume:
				CallEventHandler(handlerResume);
				break;
			
			case Interface.Buttons.ContinueTablets:
				CallEventHandler(handlerContinueTablets);
				break;
			
			case Interface.Buttons.ContinueAdvertising:
				CallEventHandler(handlerContinueAdvertising);
				break;
			
			case Interface.Buttons.ContinueClose:
				CallEventHandler(handlerContinueClose);
				break;
			
			case Interface.Buttons.Shop:
				CallEventHandler(handlerShop);
				break;

			case Interface.Buttons.Options:
				CallEventHandler(handlerOptions);
				break;

			case Interface.Buttons.BackToMenu:
				CallEventHandler(handlerBackToMenu);
				break;

			case Interface.Buttons.BuySmallPack:
				CallEventHandler(handlerBuySmallPack);
				break;

			case Interface.Buttons.BuyBigPack:
				CallEventHandler(handlerBuyBigPack);
				break;

			// The enum value ByNoads raises handlerBuyNoads.
			case Interface.Buttons.ByNoads:
				CallEventHandler(handlerBuyNoads);
				break;

			case Interface.Buttons.Music:
				CallEventHandler(handlerMusic);
				break;

			case Interface.Buttons.Sound:
				CallEventHandler(handlerSound);
				break;

			case Interface.Buttons.Tv:
				CallEventHandler(handlerTv);
				break;

			case Interface.Buttons.Credits:
				CallEventHandler(handlerCredits);
				break;

			case Interface.Buttons.Support:
				CallEventHandler(handlerSupport);
				break;

			case Interface.Buttons.TermsOfUse:
				CallEventHandler(handlerTermsOfUse);
				break;

			case Interface.Buttons.PrivatePolicy:
				CallEventHandler(handlerPrivatePolicy);
				break;

			case Interface.Buttons.Replay:
				CallEventHandler(handlerReplay);
				break;

			case Interface.Buttons.Home:
				CallEventHandler(handlerHome);
				break;

			case Interface.Buttons.Top:
				CallEventHandler(handlerTop);
				break;

			case Interface.Buttons.Rate:
				CallEventHandler(handlerRate);
				break;

			case Interface.Buttons.Share:
				CallEventHandler(handlerShare);
				break;
			
			case Interface.Buttons.Ads:
				CallEventHandler(handlerAds);
				break;
			
			case Interface.Buttons.Ok:
				CallEventHandler(handlerOk);
				break;
			
			case Interface.Buttons.Yes:
				CallEventHandler(handlerYes);
				break;
			
			case Interface.Buttons.No:
				CallEventHandler(handlerNo);
				break;
			
			
			case Interface.Buttons.Restart:
				CallEventHandler(handlerRestart);
				break;
			
			case Interface.Buttons.Menu:
				CallEventHandler(handlerMenu);
				break;
			
			case Interface.Buttons.Facebook:
				CallEventHandler(handlerFacebook);
				break;
			
			case Interface.Buttons.Vkontakte:
				CallEventHandler(handlerVkontakte);
				break;
			
			case Interface.Buttons.ShareFacebook:
				CallEventHandler(handlerShareFacebook);
				break;
			
			case Interface.Buttons.ShareVkontakte:
				CallEventHandler(handlerShareVkontakte);
				break;
			
			case Interface.Buttons.ChangeFacebook:
				CallEventHandler(handlerChangeFacebook);
				break;
			
			case Interface.Buttons.ChangeVkontakte:
				CallEventHandler(handlerChangeVkontakte);
				break;
			
			case Interface.Buttons.Login:
				CallEventHandler(handlerLogin);
				break;
			
			case Interface.Buttons.Everyplay:
				CallEventHandler(handlerEveryplay);
				break;
			
			case Interface.Buttons.VkWindow:
				CallEventHandler(handlerVkWindow);
				break;
			
			case Interface.Buttons.Logout:
				CallEventHandler(handlerLogout);
				break;
			
			case Interface.Buttons.VkCommunity:
				CallEventHandler(handlerVkCommunity);
				break;
		
			case Interface.Buttons.VkGames:
				CallEventHandler(handlerVkGames);
				break;
			
			case Interface.Buttons.MoreGames:
				CallEventHandler(handlerMoreGames);
				break;
			
			case Interface.Buttons.VkInviteWindow:
				CallEventHandler(handlerVkInviteWindow);
				break;
		}
	}

	/// <summary>
	/// Handles only BuySkin and VkInvite; any other button is ignored, and the general handler
	/// event is not raised here.
	/// </summary>
	public static void PublishWithParameter(Interface.Buttons button, int parameter)
	{
		switch (button)
		{
			case Interface.Buttons.BuySkin:
				// Checked inline because CallEventHandler only takes parameterless handlers.
				if (handlerBuySkin != null)
				{
					handlerBuySkin(parameter);
				}
				break;
			
			case Interface.Buttons.VkInvite:
				if (handlerVkInvite != null)
				{
					handlerVkInvite(parameter);
				}
				break;
		}
	}



	/// <summary>
	/// The event's delegate arrives as a value, so the null check and the call use the same
	/// snapshot of subscribers even if one unsubscribes meanwhile.
	/// </summary>
	private static void CallEventHandler(Handler eventHandler)
	{
		if (eventHandler != null)
		{
			eventHandler();
		}
	}
}
