// Stands in for the local notification plug-in: each scheduled notification is recorded and logged.
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotification
{
    public static readonly List<(int id, long delaySeconds, string title, string message)> Sent = new();

    public static void SendNotification(int id, long delaySeconds, string title, string message)
    {
        Sent.Add((id, delaySeconds, title, message));
        Debug.Log("[LocalNotification] " + id + " in " + delaySeconds + " s: " + title + " - " + message);
    }
}
