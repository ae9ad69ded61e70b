using System;
using System.Collections.Generic;
using System.Linq;

namespace drataVio.models
{
    /// <summary>
    /// The current models, as last adopted through ChangeEventSource, and the listeners that run
    /// when the flagged models change.
    /// </summary>
    public static class Models
    {
        [Flags]
        public enum Types
        {
            user = 1,
            town = 2,
            con = 4,
            i18n = 8,
            group = 16,
            payment = 32,
            all = user | town | con | i18n | group | payment
        }

        private static readonly List<KeyValuePair<Types, Action>> _listeners = new List<KeyValuePair<Types, Action>>();

        public static User user => ChangeEventSource<User>.current;
        public static types.Town town => ChangeEventSource<types.Town>.current;
        public static Constants con => ChangeEventSource<Constants>.current;
        public static Localization i18n => ChangeEventSource<Localization>.current;
        public static Group group => ChangeEventSource<Group>.current;
        public static Payment payment => ChangeEventSource<Payment>.current;

        public static void AddListener(Types types, Action listener)
        {
            _listeners.Add(new KeyValuePair<Types, Action>(types, listener));
        }

        public static void RemoveListener(Action listener)
        {
            _listeners.RemoveAll(l => l.Value == listener);
        }

        /// <summary>
        /// Each listener runs once if any of its flags changed. A copy is walked, so a listener
        /// may remove itself.
        /// </summary>
        public static void MaybeFire(Types changed)
        {
            foreach (var listener in _listeners.ToArray())
            {
                if ((listener.Key & changed) != 0)
                {
                    listener.Value();
                }
            }
        }
    }
}
