/*
 * A server event whose payload is a single Achievement holding the unlocked achievement's acvID.
 */
namespace drataVio.core.serverEvent
{
    // The player unlocked an achievement.
    public class AchievementEvent : AServerEvent<AchievementEvent>
    {
        public class Achievement
        {
            public int acvID;
        }

        public Achievement achievement;
    }
}
