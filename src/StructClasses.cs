/*
 * Declares two plain data structs with no methods: one gathers integer counters, flags, date-time
 * parts and arrays under Player, the other holds profile text fields plus a Texture2D.
 */
using UnityEngine;

/// <summary>
/// Being a struct, copying a Player copies its fields, but the four arrays stay shared references
/// between copies.
/// </summary>
public struct Player
{
    public int cats;
    public int tablets;
    public int isCompleteTutorial;
    public int[] tutorial;
    public string currentLevel;
    public int currentTileSkin;
    public int[] skins;
    public int currentCharSkin;
    public int[] charSkins;
    public int isNoAds;
    public int music;
    public int sound;
    public int record;
    public int tv;
    public int isCoolingDown;
    /// <summary>
    /// Dates are split into separate year-to-second integers here and below, with no range checks.
    /// </summary>
    public int waitingYear;
    public int waitingMonth;
    public int waitingDay;
    public int waitingHour;
    public int waitingMin;
    public int waitingSec;
    public int adsForTablets;
    public int currentYear;
    public int currentMonth;
    public int currentDay;
    public int currentHour;
    public int currentMin;
    public int currentSec;
    public int notificationYear;
    public int notificationMonth;
    public int notificationDay;
    public int notificationHour;
    public int notificationMin;
    public int notificationSec;
    public int[] timeNotifications;
}
public struct SocialProfile
{
    public string userId;
    public string firstName;
    public string lastName;
    public string urlPic;
    /// <summary>
    /// Copies of a SocialProfile point to the same texture object.
    /// </summary>
    public Texture2D texPic;
}
