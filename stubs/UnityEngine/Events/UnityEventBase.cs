// Stand-in for UnityEngine.Events.UnityEventBase: the base of the game's notifications.
namespace UnityEngine.Events
{
    public abstract class UnityEventBase
    {
    }
}
