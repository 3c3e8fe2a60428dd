/// <summary>
/// 一次通知：类型和发送者
/// </summary>
public class NotifyEvent
{
    /// <summary>
    /// Type is the key MyNotificationCenter uses to look up listeners. Both values are set only by
    /// the constructor.
    /// </summary>
    public string Type { get; private set; }
    public object Sender { get; private set; }

    public NotifyEvent(string type, object sender)
    {
        Type = type;
        Sender = sender;
    }
}
