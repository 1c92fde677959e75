// Stand-in for the Android native plug-in's base classes (not the plug-in): a kept singleton
// object per service and a string-keyed event dispatcher, as the services below use them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnionAssets.FLE
{
    public delegate void EventHandlerFunction();

    public class EventDispatcher : MonoBehaviour
    {
        readonly Dictionary<string, List<EventHandlerFunction>> listeners = new Dictionary<string, List<EventHandlerFunction>>();

        public void addEventListener(string eventName, EventHandlerFunction handler)
        {
            if (!listeners.ContainsKey(eventName))
                listeners[eventName] = new List<EventHandlerFunction>();
            listeners[eventName].Add(handler);
        }

        public void dispatch(string eventName)
        {
            if (listeners.TryGetValue(eventName, out List<EventHandlerFunction> handlers))
                foreach (EventHandlerFunction handler in handlers.ToList())
                    handler();
        }
    }
}

/// <summary>instance makes, once, a kept object holding T.</summary>
public abstract class SA_Singleton<T> : UnionAssets.FLE.EventDispatcher where T : MonoBehaviour, new()
{
    static T kept;

    public static T instance
    {
        get
        {
            if (kept == null)
            {
                GameObject holder = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(holder);
                kept = holder.AddComponent<T>();
            }
            return kept;
        }
    }
}
