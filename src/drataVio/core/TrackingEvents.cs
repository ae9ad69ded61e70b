/*
 * Bridges game events to analytics. Init subscribes static handlers to server events and to
 * User.Changed. Five of the eight handlers forward to both Firebase and Facebook; the paid-cent,
 * main-level and user-change handlers report to Firebase only. Each call to Init adds another set
 * of subscriptions, so calling it twice would report every event twice. User.Changed drives
 * change-only reporting of the coin balance and the count of completed quests.
 */
using System.Linq;
using drataVio.core.serverEvent;
using drataVio.models;

namespace drataVio.core
{
    public static class TrackingEvents
    {
        public static void Init()
        {
            FreeCoinEarnEvent.On += OnFreeCoinEarnEvent;
            PaymentCoinEarnEvent.On += OnPaymentCoinEarnEvent;
            GroupJoinedEvent.On += OnGroupJoinedEvent;
            AchievementEvent.On += OnAchievementEvent;
            RankUpEvent.On += OnRankUpEvent;
            PaidCentEvent.On += OnPaidCentEvent;
            MainLevelEvent.On += OnMainLevelEvent;
            User.Changed += OnUserChanged;
        }

        private static void OnFreeCoinEarnEvent(FreeCoinEarnEvent e)
        {
            FirebaseHelper.FireEarnVirtualCurrency(e.coin, "free", e.clazz);
            FacebookHelper.FireEarnVirtualCurrencyCoin(e.coin, "free", e.clazz);
        }

        private static void OnPaymentCoinEarnEvent(PaymentCoinEarnEvent e)
        {
            FirebaseHelper.FireEarnVirtualCurrency(e.coin, "payment", e.productID);
            FacebookHelper.FireEarnVirtualCurrencyCoin(e.coin, "payment", e.productID);
        }

        private static void OnGroupJoinedEvent(GroupJoinedEvent e)
        {
            FirebaseHelper.FireJoinGroup(Models.group.groupID);
            FacebookHelper.FireJoinGroup(Models.group.groupID);
        }

        private static void OnAchievementEvent(AchievementEvent e)
        {
            FirebaseHelper.FireUnlockAchievement(e.achievement.acvID);
            FacebookHelper.FireUnlockAchievement(e.achievement.acvID);
        }

        private static void OnRankUpEvent(RankUpEvent e)
        {
            FirebaseHelper.FireLevelUp(e.newRank);
            FacebookHelper.FireLevelUp(e.newRank);
        }

        private static void OnPaidCentEvent(PaidCentEvent e)
        {
            // First purchase is detected only on the move from zero to a positive total: 0 to 199
            // fires it, 199 to 398 does not. The paid total is reported on every event.
            if (e.previousPaidCent == 0 && e.paidCent > 0)
            {
                FirebaseHelper.FireFirstInAppPurchase();
            }

            FirebaseHelper.FirePaidCent(e.paidCent);
        }

        private static void OnMainLevelEvent(MainLevelEvent e)
        {
            // Only reaching level 2 is reported; all other levels are ignored.
            if (e.level == 2)
            {
                FirebaseHelper.FireMainLevel2();
            }
        }

        private static void OnUserChanged()
        {
            // Comparing against the last reported value means repeated User.Changed notifications
            // without a coin change send nothing.
            if (Models.user.coin != _lastReportedCoins)
            {
                FirebaseHelper.FireCoins(Models.user.coin);
                _lastReportedCoins = Models.user.coin;
            }

            int readyToCompleteQuestsCount = Models.user.quests.Count(e => e.completed);
            if (readyToCompleteQuestsCount != _lastReportedQuestsReadyCount)
            {
                FirebaseHelper.FireQuestsReady(readyToCompleteQuestsCount);
                _lastReportedQuestsReadyCount = readyToCompleteQuestsCount;
            }
        }

        /// <summary>
        /// The -1 starting values make the first User.Changed report even a zero coin balance or a
        /// zero quest count.
        /// </summary>
        private static int _lastReportedCoins = -1;
        private static int _lastReportedQuestsReadyCount = -1;
    }
}
