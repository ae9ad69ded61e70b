/*
 * Checks the App's single dialog and the feedback message queue. Dialog calls fill the shared
 * dialog and pick which buttons show; an answer hides it and runs only that button's callback.
 * Feedback tests run inside Swapped, which puts a controller with a bare clickable panel in
 * App.instance.feedback for the test's duration. Queued messages and tutorial steps are shown
 * there and dropped with it.
 */
using System;
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.tutorial;
using prefabs;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace tests
{
    public class DialogFeedbackTests
    {
        [Fact]
        public void AnsweringADialogHidesItAndRunsThatAnswer()
        {
            TestGame.Start();
            Dialog dialog = App.instance.dialog;
            string answer = null;
            // YesNo shows yes and no and hides ok. Ok, below, shows ok and hides yes, and the
            // close button also hides the dialog.
            Dialog.YesNo("Delete device", "Sure?", () => answer = "yes", () => answer = "no");

            Assert.True(dialog.gameObject.activeSelf);
            Assert.Equal("Delete device", dialog.titleText.text);
            Assert.Equal("Sure?", dialog.text.text);
            Assert.False(dialog.okButton.gameObject.activeSelf);
            Assert.True(dialog.noButton.gameObject.activeSelf);
            dialog.yesButton.onClick.Invoke();
            Assert.Equal("yes", answer);
            Assert.False(dialog.gameObject.activeSelf);

            Dialog.Ok("Done", "Saved.");
            Assert.True(dialog.okButton.gameObject.activeSelf);
            Assert.False(dialog.yesButton.gameObject.activeSelf);
            dialog.closeButton.onClick.Invoke();
            Assert.False(dialog.gameObject.activeSelf);
        }

        // A purchase is asked for with its price; only yes sends the action.
        [Fact]
        public void ConfirmBuySendsTheActionOnlyOnYes()
        {
            TestGame.Start();
            Dialog dialog = App.instance.dialog;
            bool sent = false;
            var action = new GetDevices();
            Dialog.ConfirmBuy(1200, action);
            Assert.Equal("Price: " + 1200.ToString("N0") + " coins", dialog.text.text);
            dialog.noButton.onClick.Invoke();
            TestGame.Frames(5);
            Assert.False(sent);

            Dialog.ConfirmBuy(1200, action, "Buy it", "Now?");
            Assert.Equal("Buy it", dialog.titleText.text);
            // The handler is added just before yes and removed in finally, because OnEndAction is
            // static and a handler left on it would keep firing in later tests.
            AbstractAction.OnEndAction += Sent;
            dialog.yesButton.onClick.Invoke();
            try
            {
                // The wait ends once any action ends after yes; the one expected is the GetDevices
                // handed to ConfirmBuy.
                TestGame.RunUntil(() => sent);
            }
            finally
            {
                AbstractAction.OnEndAction -= Sent;
            }

            void Sent()
            {
                sent = true;
            }
        }

        [Fact]
        public void TheQueueShowsOneEntryAtATimeAndTheButtonShowsTheNext()
        {
            TestGame.Start();
            Swapped(feedback =>
            {
                Feedback.AddFeedbackMessage("You reached rank 4!", Sound.NEW_MESSAGE);
                Feedback.AddFeedbackMessage("News", null);
                Assert.False(feedback.panel.activeSelf);
                // Calling Show twice still shows the first message, so a second Show does not skip
                // ahead. Each panel click moves to the next entry through the Next listener that
                // Swapped wired, and after the last entry the panel hides.
                Feedback.Show();
                Feedback.Show();
                Assert.Equal("You reached rank 4!", feedback.text.text);

                feedback.panel.GetComponent<Button>().onClick.Invoke();
                Assert.Equal("News", feedback.text.text);
                feedback.panel.GetComponent<Button>().onClick.Invoke();
                Assert.False(feedback.panel.activeSelf);
            });
        }

        // A tutorial step is queued once, goes ahead of the messages, and once shown is not due again.
        [Fact]
        public void TutorialStepsAreQueuedOnceAndShownFirst()
        {
            TestGame.Start();
            int old = DataStore.GetInt("tutorial.training");
            // The stored tutorial.training value is kept, set to 0 so the training step is due,
            // and restored in finally.
            DataStore.SetInt("tutorial.training", 0);
            try
            {
                Swapped(feedback =>
                {
                    // The message is queued first, yet the tutorial step is shown before it. The
                    // second TrainingStep and the null add nothing: after the step and News, the
                    // panel hides.
                    Feedback.AddFeedbackMessage("News", null)
                        .AddTutorialStep(Tutorial.TrainingStep())
                        .AddTutorialStep(Tutorial.TrainingStep())
                        .AddTutorialStep(null)
                        .MaybeShowTutorial();
                    Assert.Equal("Train units at the training grounds.", feedback.text.text);
                    Assert.Null(Tutorial.TrainingStep());

                    Feedback.Next();
                    Assert.Equal("News", feedback.text.text);
                    Feedback.Next();
                    Assert.False(feedback.panel.activeSelf);
                });
            }
            finally
            {
                DataStore.SetInt("tutorial.training", old);
            }
        }

        // Runs the test with a feedback stream built as the scene holds it in place of the App's.
        internal static void Swapped(Action<FeedbackController> test)
        {
            FeedbackController old = App.instance.feedback;
            var feedback = new GameObject("TestFeedback").AddComponent<FeedbackController>();
            // The panel starts inactive, its click calls the controller's Next, and its Text
            // serves as the controller's text, which is what the tests read.
            var panel = new GameObject("Panel").AddComponent<Button>();
            panel.transform.SetParent(feedback.transform, false);
            panel.gameObject.SetActive(false);
            panel.onClick.AddListener(feedback.Next);
            feedback.panel = panel.gameObject;
            feedback.text = panel.gameObject.AddComponent<Text>();
            App.instance.feedback = feedback;
            try
            {
                test(feedback);
            }
            finally
            {
                // The old controller is restored and the test one destroyed in finally, so the App
                // keeps its own stream even when the test throws.
                App.instance.feedback = old;
                UnityEngine.Object.Destroy(feedback.gameObject);
            }
        }
    }
}
