// Stands in for the Unity engine's events (UnityEngine.Events): only the members src/ calls.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (var call in listeners.ToArray())
            {
                call();
            }
        }
    }
}
