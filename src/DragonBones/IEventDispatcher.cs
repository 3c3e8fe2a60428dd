/*
 * Generic event contract for DragonBones objects: listeners are added, removed, checked and
 * invoked by string event type with a payload of type T.
 */
namespace DragonBones
{
    /// <private/>
    public delegate void ListenerDelegate<T>(string type, T eventObject);

    /// <private/>
    public interface IEventDispatcher<T>
    {
        bool HasDBEventListener(string type);
        void DispatchDBEvent(string type, T eventObject);
        void AddDBEventListener(string type, ListenerDelegate<T> listener);
        void RemoveDBEventListener(string type, ListenerDelegate<T> listener);
    }
}
