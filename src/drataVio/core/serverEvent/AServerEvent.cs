using System;

namespace drataVio.core.serverEvent
{
    // Something that happened on the server, sent along with an answer or pushed; its "$type" is the
    // class name without "Event" in lowerCamelCase, e.g. {"$type":"rankUp","newRank":4}.
    public abstract class AServerEvent
    {
        public abstract void Fire();
    }

    public abstract class AServerEvent<T> : AServerEvent where T : AServerEvent<T>
    {
        public static event Action<T> On;

        public override void Fire()
        {
            if (On != null)
            {
                On((T)this);
            }
        }
    }
}
