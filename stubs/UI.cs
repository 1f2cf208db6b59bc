// A stand-in of Unity UI, so that the scripts in src/ run here.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine.EventSystems
{
    // TileManager only names this namespace; a namespace needs a type to reach another assembly.
    class EventSystem
    {
    }
}
