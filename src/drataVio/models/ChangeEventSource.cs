using System;

namespace drataVio.models
{
    /// <summary>
    /// Holds the current model of type T (read through Models) and its static Changed event.
    /// </summary>
    public abstract class ChangeEventSource<T> where T : ChangeEventSource<T>
    {
        public static event Action Changed;

        internal static T current;
        private static bool _updated;

        public int version;

        protected abstract Models.Types type { get; }

        /// <summary>
        /// A candidate of the same or a newer version replaces the current model.
        /// </summary>
        public static void MaybeUpdate(T candidate)
        {
            if (current == null || candidate.version >= current.version)
            {
                current = candidate;
                _updated = true;
            }
        }

        /// <summary>
        /// Raises Changed once after one or more updates and returns this model's flag, else 0.
        /// </summary>
        public static Models.Types FireIfUpdated()
        {
            if (!_updated)
            {
                return 0;
            }
            _updated = false;
            Changed?.Invoke();
            return current.type;
        }
    }
}
