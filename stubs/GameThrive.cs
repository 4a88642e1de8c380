// Stand-in for the GameThrive push notification service: Init keeps the handler and logs a line;
// no notification arrives here.
using System.Collections.Generic;
using UnityEngine;

public class GameThrive
{
    public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

    public static NotificationReceived Handler { get; private set; }

    public static void Init(string appId, string googleProjectNumber, NotificationReceived inNotificationDelegate)
    {
        Handler = inNotificationDelegate;
        Debug.Log("GameThrive: notifications set up for " + appId);
    }
}
