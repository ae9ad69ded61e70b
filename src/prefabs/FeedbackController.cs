using System.Collections.Generic;
using drataVio.core;
using drataVio.core.serverEvent;
using drataVio.models;
using drataVio.tutorial;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    // The feedback stream: queued entries are shown one at a time on the panel; the panel's button (Next) shows
    // the next one.
    public class FeedbackController : MonoBehaviour
    {
        public GameObject panel;
        public Text text;

        private readonly List<Entry> _queue = new List<Entry>();
        private Entry _current;

        private class Entry
        {
            public string text;
            public Sound sound;
            public ATutorialStep step;
        }

        public void RegisterEvents()
        {
            RankUpEvent.On += e => AddFeedbackMessage(Models.i18n.Get("feedback.rankUp", "rank", e.newRank), Sound.NEW_MESSAGE);
            MainLevelEvent.On += e => AddFeedbackMessage(Models.i18n.Get("feedback.mainLevel", "level", e.level), Sound.NEW_MESSAGE);
        }

        // Shows the first queued entry unless one is shown.
        public void Show()
        {
            if (_current == null && _queue.Count > 0)
            {
                ShowEntry(_queue[0]);
            }
        }

        public void Next()
        {
            _current = null;
            panel.SetActive(false);
            Show();
        }

        public FeedbackController AddFeedbackMessage(string message, Sound sound)
        {
            _queue.Add(new Entry { text = message, sound = sound });
            return this;
        }

        // A null step (not due) is skipped, as is a step already queued.
        public FeedbackController AddTutorialStep(ATutorialStep step)
        {
            if (step != null && !_queue.Exists(e => e.step != null && e.step.key == step.key))
            {
                _queue.Add(new Entry { text = step.GetText(), step = step });
            }
            return this;
        }

        // Shows the first queued tutorial step unless an entry is shown.
        public void MaybeShowTutorial()
        {
            Entry entry = _queue.Find(e => e.step != null);
            if (_current == null && entry != null)
            {
                ShowEntry(entry);
            }
        }

        public void AddPaymentOffer()
        {
            AddFeedbackMessage(Models.i18n.Get("feedback.paymentOffer"), null);
        }

        public void AddDailyReward()
        {
            AddFeedbackMessage(Models.i18n.Get("feedback.dailyReward"), null);
        }

        public void AddNewsFlash()
        {
            AddFeedbackMessage(Models.i18n.Get("feedback.newsFlash"), Sound.NEW_MESSAGE);
        }

        // No battle report is queued in this stream, so there is none to discard.
        public void DiscardBattleReport(int battleID)
        {
        }

        private void ShowEntry(Entry entry)
        {
            _queue.Remove(entry);
            _current = entry;
            text.text = entry.text;
            UnityEngine.Debug.Log("feedback: " + entry.text);
            panel.SetActive(true);
            if (entry.sound != null)
            {
                entry.sound.Play();
            }
            if (entry.step != null)
            {
                entry.step.Done();
            }
        }
    }
}
