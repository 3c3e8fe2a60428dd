/*
 * Lazily created global event hub that keeps a list of delegates for each event type string.
 * Posting calls every delegate registered for that type, in registration order.
 */
using System.Collections.Generic;

/// <summary>
/// 通知中心：按类型登记监听，发送时调用该类型的全部监听
/// </summary>
public class MyNotificationCenter
{
    private static MyNotificationCenter instance;

    private Dictionary<string, List<EventListenerDelegate>> listeners = new Dictionary<string, List<EventListenerDelegate>>();

    public static MyNotificationCenter GetInstance()
    {
        if (instance == null)
        {
            // Created on the first GetInstance call and never reset.
            instance = new MyNotificationCenter();
        }
        return instance;
    }

    //添加监听
    public void RegisterObserver(string type, EventListenerDelegate listener)
    {
        List<EventListenerDelegate> list;
        if (!listeners.TryGetValue(type, out list))
        {
            list = new List<EventListenerDelegate>();
            listeners.Add(type, list);
        }
        // Duplicates are allowed, so a listener registered twice is called twice.
        list.Add(listener);
    }

    //移除监听
    public void RemoveObserver(string type, EventListenerDelegate listener)
    {
        List<EventListenerDelegate> list;
        if (listeners.TryGetValue(type, out list))
        {
            // Only the first matching entry is removed. An emptied list stays in the dictionary.
            list.Remove(listener);
        }
    }

    //发送通知
    public void PostNotification(NotifyEvent evt)
    {
        List<EventListenerDelegate> list;
        // A type nobody registered for is ignored.
        if (!listeners.TryGetValue(evt.Type, out list))
            return;
        // Calls over a copy, so a handler may register or remove listeners.
        foreach (var listener in list.ToArray())
        {
            listener(evt);
        }
    }
}
