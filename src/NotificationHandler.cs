/*
 * Schedules local notifications for each of the next five days, with texts picked at random and
 * without repeats from ten numbered messages. This only happens when
 * GlobalManager.TimeNotificationIsOver returns true, and the start time is recorded afterwards.
 * Start loads each message's enabled state into timeNotificationsState. SetTimeNotification then
 * draws five uids, computes a delay per day and sends each one. Every used uid is marked disabled
 * locally and in GlobalManager, so later batches draw from the rest until fewer than five remain
 * and the pool is reset. Weekend targets are 08:30 UTC and weekday targets 15:30 UTC.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class NotificationHandler : MonoBehaviour
{
	private const int TIME_NOTIFICATION_COUNT              = 10;

	private const int TIME_NOTIFICATION_HOUR_UTC_WEEKDAY   = 15;
	private const int TIME_NOTIFICATION_MINUTE_UTC_WEEKDAY = 30;
	
	private const int TIME_NOTIFICATION_HOUR_UTC_WEEKEND   = 8;
	private const int TIME_NOTIFICATION_MINUTE_UTC_WEEKEND = 30;

    private GameXmlParser gameXmlParser;

	/// <summary>
	/// Maps message uid 1..10 to whether it is still unused in the current cycle.
	/// </summary>
	private Dictionary<int, bool> timeNotificationsState = new Dictionary<int, bool>();

	void Start()
	{
	    gameXmlParser = GetComponent<GameXmlParser>();
		if (GlobalManager.TimeNotificationIsOver())
		{
            Debug.Log("ENTER NOTIFICATIONS");
			for (int i = 0; i < TIME_NOTIFICATION_COUNT; i++)
			{
				// Keys start at 1 to match the uid suffix used for the text lookup.
				timeNotificationsState.Add(i + 1, GlobalManager.IsNotificationEnable(i + 1));
			}
			SetTimeNotification();
			GlobalManager.SetStartNotificationTime();
		}
	}
	
	private void SetTimeNotification()
	{

		TimeSpan[] notificationTimeIntervals = GetNotificationTimeIntervals(); 
		// Must run after Start has filled timeNotificationsState, because the uids are drawn from
		// it.
		int[] notificationsUid = GetNoGeneratingNotifications();

		// Both arrays hold five entries, so index i pairs the delay for the i-th following day
		// with the i-th drawn message.
		for (int index = 0; index < notificationTimeIntervals.Length; index++)
		{
			int notificationUid = notificationsUid[index];
		    string notificationText = gameXmlParser.GetRowText("str_notification_time_" + notificationUid);
			// The total is what the platform call uses; for example, a delay of 1 day 2 hours
			// gives 93600 seconds.
			int seconds = (int)notificationTimeIntervals[index].TotalSeconds;
			DateTime dateTime = DateTime.UtcNow;
			// Applies the same delay to the current UTC time component by component to get the
			// absolute fire time that is logged and passed along.
			dateTime = dateTime.AddDays(notificationTimeIntervals[index].Days);
			dateTime = dateTime.AddHours(notificationTimeIntervals[index].Hours);
			dateTime = dateTime.AddMinutes(notificationTimeIntervals[index].Minutes);
			dateTime = dateTime.AddSeconds(notificationTimeIntervals[index].Seconds);
            
            Debug.Log("SendNotification  id = " + (index+1) + " text = " + notificationText  + " date = " + dateTime + " seconds = " + seconds + " interval = " + notificationTimeIntervals[index]);
			// The notification id is the slot 1..5, not the message uid.
			SendNotification(index + 1, notificationText, dateTime, seconds);
			// Marking the uid as used here and in GlobalManager keeps it out of later draws until
			// the pool is reset.
			timeNotificationsState[notificationUid] = false;
			GlobalManager.SetNotificationDisable(notificationUid);
		}
	}

	/// <summary>
	/// Returns the offset from the current clock time to the target clock time. Components may be
	/// negative; the TimeSpan constructor combines them. Example: at 10:45:20 with a weekday
	/// target, 5 h, -15 min and -20 s give 4:44:40.
	/// </summary>
	private TimeSpan GetNotificationTimeSpan(DayOfWeek day, DateTime currentTime)
	{
		TimeSpan notificationTime;
		// The weekend or weekday choice depends on the target day passed in, not on today.
		if (day == DayOfWeek.Sunday || day == DayOfWeek.Saturday)
		{
            Debug.Log("WEEKEND TIME " + day);
			notificationTime = new TimeSpan(TIME_NOTIFICATION_HOUR_UTC_WEEKEND - currentTime.Hour, TIME_NOTIFICATION_MINUTE_UTC_WEEKEND - currentTime.Minute, -currentTime.Second);
		}
		else
		{
            Debug.Log("WEEKDAY TIME " + day);
			notificationTime = new TimeSpan(TIME_NOTIFICATION_HOUR_UTC_WEEKDAY - currentTime.Hour, TIME_NOTIFICATION_MINUTE_UTC_WEEKDAY - currentTime.Minute, -currentTime.Second);
		}

		return notificationTime;
	}

	/// <summary>
	/// Each entry is the clock offset from GetNotificationTimeSpan plus N whole days for the N-th
	/// following day. Example on Friday at 10:00: entry 0 targets Saturday, so 8:30 - 10:00 =
	/// -1:30, plus 1 day = 22:30.
	/// </summary>
	private TimeSpan[] GetNotificationTimeIntervals()
	{
		TimeSpan[] timeIntervals = new TimeSpan[5];
		DateTime currentDateTime = DateTime.UtcNow;

		// Each case lists the five days after today in order, so the switch only decides whether
		// each entry uses weekend or weekday timing.
		switch (currentDateTime.DayOfWeek)
		{
			case DayOfWeek.Monday:
				timeIntervals[0] = GetNotificationTimeSpan(DayOfWeek.Tuesday,   currentDateTime) + new TimeSpan(1, 0, 0, 0);
				timeIntervals[1] = GetNotificationTimeSpan(DayOfWeek.Wednesday, currentDateTime) + new TimeSpan(2, 0, 0, 0);
				timeIntervals[2] = GetNotificationTimeSpan(DayOfWeek.Thursday,  currentDateTime) + new TimeSpan(3, 0, 0, 0);
				timeIntervals[3] = GetNotificationTimeSpan(DayOfWeek.Friday,    currentDateTime) + new TimeSpan(4, 0, 0, 0);
				timeIntervals[4] = GetNotificationTimeSpan(DayOfWeek.Saturday,  currentDateTime) + new TimeSpan(5, 0, 0, 0);
				break;
			case DayOfWeek.Tuesday:
				timeIntervals[0] = GetNotificationTimeSpan(DayOfWeek.Wednesday, currentDateTime) + new TimeSpan(1, 0, 0, 0);
				timeIntervals[1] = GetNotificationTimeSpan(DayOfWeek.Thursday,  currentDateTime) + new TimeSpan(2, 0, 0, 0);
				timeIntervals[2] = GetNotificationTimeSpan(DayOfWeek.Friday,    currentDateTime) + new TimeSpan(3, 0, 0, 0);
				timeIntervals[3] = GetNotificationTimeSpan(DayOfWeek.Saturday,  currentDateTime) + new TimeSpan(4, 0, 0, 0);
				timeIntervals[4] = GetNotificationTimeSpan(DayOfWeek.Sunday,    currentDateTime) + new TimeSpan(5, 0, 0, 0);
				break;
			case DayOfWeek.Wednesday:
				timeIntervals[0] = GetNotificationTimeSpan(DayOfWeek.Thursday,  currentDateTime) + new TimeSpan(1, 0, 0, 0);
				timeIntervals[1] = GetNotificationTimeSpan(DayOfWeek.Friday,    currentDateTime) + new TimeSpan(2, 0, 0, 0);
				timeIntervals[2] = GetNotificationTimeSpan(DayOfWeek.Saturday,  currentDateTime) + new TimeSpan(3, 0, 0, 0);
				timeIntervals[3] = GetNotificationTimeSpan(DayOfWeek.Sunday,    currentDateTime) + new TimeSpan(4, 0, 0, 0);
				timeIntervals[4] = GetNotificationTimeSpan(DayOfWeek.Monday,    currentDateTime) + new TimeSpan(5, 0, 0, 0);
				break;
			case DayOfWeek.Thursday:
				timeIntervals[0] = GetNotificationTimeSpan(DayOfWeek.Friday,    currentDateTime) + new TimeSpan(1, 0, 0, 0);
				timeIntervals[1] = GetNotificationTimeSpan(DayOfWeek.Saturday,  currentDateTime) + new TimeSpan(2, 0, 0, 0);
				timeIntervals[2] = GetNotificationTimeSpan(DayOfWeek.Sunday,    currentDateTime) + new TimeSpan(3, 0, 0, 0);
				timeIntervals[3] = GetNotificationTimeSpan(DayOfWeek.Monday,    currentDateTime) + new TimeSpan(4, 0, 0, 0);
				timeIntervals[4] = GetNotificationTimeSpan(DayOfWeek.Tuesday,    currentDateTime) + new TimeSpan(5, 0, 0, 0);
				break;
			case DayOfWeek.Friday:
				timeIntervals[0] = GetNotificationTimeSpan(DayOfWeek.Saturday,  currentDateTime) + new TimeSpan(1, 0, 0, 0);
				timeIntervals[1] = GetNotificationTimeSpan(DayOfWeek.Sunday,    currentDateTime) + new TimeSpan(2, 0, 0, 0);
				timeIntervals[2] = GetNotificationTimeSpan(DayOfWeek.Monday,    currentDateTime) + new TimeSpan(3, 0, 0, 0);
				timeIntervals[3] = GetNotificationTimeSpan(DayOfWeek.Tuesday,    currentDateTime) + new TimeSpan(4, 0, 0, 0);
				timeIntervals[4] = GetNotificationTimeSpan(DayOfWeek.Wednesday,    currentDateTime) + new TimeSpan(5, 0, 0, 0);
				break;
			case DayOfWeek.Saturday:
				timeIntervals[0] = GetNotificationTimeSpan(DayOfWeek.Sunday,    currentDateTime) + new TimeSpan(1, 0, 0, 0);
				timeIntervals[1] = GetNotificationTimeSpan(DayOfWeek.Monday,    currentDateTime) + new TimeSpan(2, 0, 0, 0);
				timeIntervals[2] = GetNotificationTimeSpan(DayOfWeek.Tuesday,    currentDateTime) + new TimeSpan(3, 0, 0, 0);
				timeIntervals[3] = GetNotificationTimeSpan(DayOfWeek.Wednesday,    currentDateTime) + new TimeSpan(4, 0, 0, 0);
				timeIntervals[4] = GetNotificationTimeSpan(DayOfWeek.Thursday,    currentDateTime) + new TimeSpan(5, 0, 0, 0);
				break;
			case DayOfWeek.Sunday:
				timeIntervals[0] = GetNotificationTimeSpan(DayOfWeek.Monday,  currentDateTime) + new TimeSpan(1, 0, 0, 0);
				timeIntervals[1] = GetNotificationTimeSpan(DayOfWeek.Tuesday,    currentDateTime) + new TimeSpan(2, 0, 0, 0);
				timeIntervals[2] = GetNotificationTimeSpan(DayOfWeek.Wednesday,    currentDateTime) + new TimeSpan(3, 0, 0, 0);
				timeIntervals[3] = GetNotificationTimeSpan(DayOfWeek.Thursday,    currentDateTime) + new TimeSpan(4, 0, 0, 0);
				timeIntervals[4] = GetNotificationTimeSpan(DayOfWeek.Friday,    currentDateTime) + new TimeSpan(5, 0, 0, 0);
				break;
		}

		return timeIntervals;
	}

	/// <summary>
	/// Returns five distinct uids drawn at random from those still enabled.
	/// </summary>
	private int[] GetNoGeneratingNotifications()
	{
		List<int> enableNotificationsUid = new List<int>();
		foreach (KeyValuePair<int, bool> notificationState in timeNotificationsState)
		{
			if (notificationState.Value == true)
			{
				enableNotificationsUid.Add(notificationState.Key);
			}
		}

		// Five is the batch size. With ten messages, two batches use up the pool, and the third
		// call resets GlobalManager and makes every key eligible again.
		if (enableNotificationsUid.Count < 5)
		{
			GlobalManager.ResetNotifications();
			enableNotificationsUid.Clear();
			// The keys are copied first, because writing through the indexer while enumerating
			// Keys can invalidate the enumerator.
			List<int> keys = new List<int>(timeNotificationsState.Keys);
			foreach (int key in keys)
			{
				timeNotificationsState[key] = true;
				enableNotificationsUid.Add(key);
			}
		}

		int[] notificationsUid = new int[5];
		for (int i = 0; i < 5; i++)
		{
			// The integer Random.Range excludes its maximum, so randValue is 1..Count; for
			// example, Count 7 gives indexes 0..6. Removing the picked entry prevents repeats.
			int randValue = UnityEngine.Random.Range(1, enableNotificationsUid.Count + 1);
			notificationsUid[i] = enableNotificationsUid[randValue-1];
			enableNotificationsUid.RemoveAt(randValue-1);
		}

		return notificationsUid;
	}

	/// <summary>
	/// Only the slot id, the delay in seconds, the app's product name as title, and the text reach
	/// LocalNotification.
	/// </summary>
	private void SendNotification(int id, string text, DateTime dateForiOS, int secondsForAndroid)
	{
		LocalNotification.SendNotification(id, secondsForAndroid, Application.productName, text);
	}
}
