using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace drataVio.core.serverEvent
{
    // Keeps the server events of the answers until the game fires them.
    public static class ServerEventStore
    {
        // Maps "$type" names such as "rankUp" to the event classes such as RankUpEvent.
        private class EventBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                string className = char.ToUpperInvariant(typeName[0]) + typeName.Substring(1) + "Event";
                return typeof(AServerEvent).Assembly.GetType(typeof(AServerEvent).Namespace + "." + className, true);
            }
        }

        public static readonly SerializationBinder binder = new EventBinder();

        private static readonly List<AServerEvent> _events = new List<AServerEvent>();

        public static void Add(IEnumerable<AServerEvent> events)
        {
            _events.AddRange(events);
        }

        // Fires the stored events in the order they came; events stored meanwhile wait for the next call.
        public static void Fire()
        {
            AServerEvent[] events = _events.ToArray();
            _events.Clear();
            foreach (AServerEvent e in events)
            {
                e.Fire();
            }
        }
    }
}
