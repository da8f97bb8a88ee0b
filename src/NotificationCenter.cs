/*
 * Static publish-subscribe hub that keeps one handler list per notification ID and calls the
 * handlers in subscription order when that ID is sent. The registry lives for the whole run, so
 * each component unsubscribes the same delegate it subscribed, as the OnDestroy methods do.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class NotificationCenter
{
    /// <summary>
    /// Lists are created on first use by any method, including Send and Unsubscribe, and are never
    /// removed.
    /// </summary>
    static Dictionary<Notification.ID, List<Action<Notification>>> items = new Dictionary<Notification.ID, List<Action<Notification>>>();

    static List<Action<Notification>> GetSubscribers(Notification.ID id)
    {
        if (!items.ContainsKey(id))
            items.Add(id, new List<Action<Notification>>());
        return items[id];
    }

    #region Notification.ID type methods

    public static void Send(Notification.ID id)
    {
        Notification n = new Notification(id);
        List<Action<Notification>> subscribers = GetSubscribers(n.Id);

        // Count is read on each pass, so a handler subscribed during dispatch is called in the
        // same dispatch. Each handler's exception is logged so the remaining handlers still run.
        for (int i = 0; i < subscribers.Count; i++)
        {
            Action<Notification> func = subscribers[i];

            try
            {
                func(n);
            }
            catch (Exception e)
            {
                Debug.LogError("{0} Exception caught:  " + e);
            }
        }
    }

    #endregion

    #region Notification type methods

    /// <summary>
    /// Unlike the ID overload, this passes the caller's own object with its Data and catches
    /// nothing. A throwing handler stops the remaining ones, and the exception reaches the sender.
    /// </summary>
    public static void Send(Notification notification)
    {
        List<Action<Notification>> subscribers = GetSubscribers(notification.Id);
        for (int i = 0; i < subscribers.Count; i++)
        {
            Action<Notification> func = subscribers[i];
            func(notification);
        }
    }

    #endregion

    #region Subscribe

    public static void Subscribe(Notification.ID id, Action<Notification> func)
    {
        List<Action<Notification>> subscribers = GetSubscribers(id);
        // Duplicates are allowed, so subscribing one delegate twice calls it twice; Remove takes
        // out only one occurrence per call.
        subscribers.Add(func);
    }

    public static void Subscribe(Notification.ID[] ids, Action<Notification> func)
    {
        foreach (Notification.ID id in ids)
        {
            List<Action<Notification>> subscribers = GetSubscribers(id);
            subscribers.Add(func);  
        }
    }

    public static void Unsubscribe(Notification.ID id, Action<Notification> func)
    {
        List<Action<Notification>> subscribers = GetSubscribers(id);
        subscribers.Remove(func);
    }

    public static void Unsubscribe(Notification.ID[] ids, Action<Notification> func)
    {
        foreach (Notification.ID id in ids)
        {
            List<Action<Notification>> subscribers = GetSubscribers(id);
            subscribers.Remove(func);
        }
    }

    #endregion
}
