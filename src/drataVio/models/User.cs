using System;
using System.Collections.Generic;
using System.Linq;
using drataVio.models.profiles;
using drataVio.models.types;
using Newtonsoft.Json;

namespace drataVio.models
{
    /// <summary>
    /// The logged-in player.
    /// </summary>
    public class User : ChangeEventSource<User>, IUserProfileable, IUserProfile
    {
        public int userID { get; set; }
        public string name;
        /// <summary>
        /// The avatar string of item ids, one per slot, e.g. "3.12.40.7".
        /// </summary>
        public string image { get; set; }
        public int partnerID;
        public bool hasGroup;
        public int groupID;
        public bool needsVerification;
        public bool hasActivePin;
        public Log.LogLevel logLevel;
        public bool appsFlyerTracked;
        public int coin;
        public int rewardedVideoToken;
        public int numUnreadBattles;
        public int numUnreadMessages;
        public int numUnreadNews;
        public DailyReward dailyReward;
        public Quest[] quests;
        /// <summary>
        /// The end time of each running duration item by type, e.g. "rankBoost".
        /// </summary>
        public Dictionary<string, DateTime> durationItems;
        public int[] avatarItems;
        public int[] townDecorations { get; set; }
        public EasterEvent easterEvent;
        public AdventCalendarEvent adventCalendarEvent;
        public XmasEvent xmasEvent;
        public HalloweenEvent halloweenEvent;

        protected override Models.Types type => Models.Types.user;

        /// <summary>
        /// The level of each building of the player's town that stands, taken from the town model.
        /// </summary>
        [JsonIgnore]
        public Dictionary<string, int> builtBuildings
        {
            get { return Models.town.buildings.Where(b => b.level > 0).ToDictionary(b => b.name, b => b.level); }
        }

        public bool NewsUnread()
        {
            return numUnreadNews > 0;
        }

        public void Accept(IProfileView view)
        {
            view.Visit(this);
        }

        public class DailyReward
        {
            public bool available;
        }

        public class Quest
        {
            public bool completed;
        }

        public class EasterEvent
        {
        }

        public class AdventCalendarEvent
        {
        }

        public class XmasEvent
        {
        }

        public class HalloweenEvent
        {
        }
    }
}
