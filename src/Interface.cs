/*
 * Declares two nested enums that name interface panels and buttons; the MonoBehaviour itself has
 * no fields or methods.
 */
using UnityEngine;

public class Interface : MonoBehaviour 
{
	#region VARIABLES

	public enum Panels
	{
		Continue, Record, Granny, Death, Tutorial, Wait, empty
	}
	
	/// <summary>
	/// Members take implicit values from zero in declaration order, so inserting one renumbers
	/// every member after it.
	/// </summary>
	public enum Buttons
	{
		Play, Pause, Resume, Menu, ContinueTablets, ContinueAdvertising, ContinueClose, Shop, 
		Options, BackToMenu, BuySmallPack, BuyBigPack, ByNoads, BuySkin, Music, Sound, Tv, 
		Credits, Support, TermsOfUse, PrivatePolicy, Replay, Home, Top, Rate, Share, RecordReplay, 
		Ads, Ok, Yes, No, Restart, Facebook, Vkontakte, ShareFacebook, ShareVkontakte, ChangeFacebook, 
		ChangeVkontakte, Login, Everyplay, VkWindow, Logout, VkCommunity, VkGames, VkInvite, 
		MoreGames, VkInviteWindow, empty
	}	
	#endregion
}
