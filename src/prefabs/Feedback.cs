/*
 * Static shortcut that forwards each call to the FeedbackController held by App.instance. The
 * controller is looked up on every call, so it follows the current App, and it needs App's Awake
 * to have run. It adds no behaviour of its own.
 */
using drataVio;
using drataVio.tutorial;
using scene.audio;

namespace prefabs
{
    public static class Feedback
    {
        private static FeedbackController feedback()
        {
            return App.instance.feedback;
        }

        public static void Show()
        {
            feedback().Show();
        }

        public static void Next()
        {
            feedback().Next();
        }

        public static FeedbackController AddFeedbackMessage(string message, Sound sound)
        {
            return feedback().AddFeedbackMessage(message, sound);
        }

        public static FeedbackController AddTutorialStep(ATutorialStep step)
        {
            return feedback().AddTutorialStep(step);
        }

        public static void MaybeShowTutorial()
        {
            feedback().MaybeShowTutorial();
        }

        public static void AddPaymentOffer()
        {
            feedback().AddPaymentOffer();
        }

        public static void AddDailyReward()
        {
            feedback().AddDailyReward();
        }

        public static void AddNewsFlash()
        {
            feedback().AddNewsFlash();
        }

        public static void DiscardBattleReport(int battleID)
        {
            feedback().DiscardBattleReport(battleID);
        }
    }
}
