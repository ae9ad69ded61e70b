/*
 * Singleton scene controller that owns the scene's controllers and views and navigates between
 * view states kept as a history stack. Each navigation runs a transition that returns a promise. A
 * single busy flag rejects new navigation while one runs, and view updates that arrive meanwhile
 * are deferred to its end. It also reacts to user and town model changes with dialogs, feedback
 * and tutorials, routes Escape to the topmost dismissible layer, and resolves a static promise in
 * Start.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using drataVio.core;
using drataVio.core.actions;
using drataVio.map;
using drataVio.models;
using drataVio.models.types;
using drataVio.sharedUI;
using drataVio.tutorial;
using drataVio.town;
using merc.core.payment;
using prefabs;
using prefabs.intro;
using prefabs.ui;
using prefabs.ui.hud;
using prefabs.ui.overlay.animated;
using UnityEngine;
using UnityEngine.UI;
using drataVio.core.serverEvent;
using scene.audio;
using scene.transitions;
using Debug = UnityEngine.Debug;
using RSG;

namespace scene {
    public class GameController : MonoBehaviour {
		public static GameController instance;
        
        /// <summary>
        /// Resolved in Start, which runs after Awake for the scene's objects, so handlers chained
        /// on it, such as PerformanceController's feature checks, run with the scene set up.
        /// </summary>
        public static readonly Promise startPromise = new Promise();

        public TownController town;
		public MapController map;
		public BattleGuideArea battleGuideArea;
		public BattleController battle;
		public SpecialEventsController specialEvents;
		public AnimatedOverlayController animatedOverlay;
		public QuestTutorial questTutorial;
        public HudGroupWarCountdown groupWarCountdown;
        public HudGroupWarStandings groupWarStandings;

        public GameStartController gameStart;
		public IntroController intro;
		public IPaymentController payment;
        public AView[] views;
        public Switcher switcher;

        /// <summary>
        /// The top entry is the current view state. ToggleMap swaps the top two entries, and
        /// ViewBack refuses to pop when only two remain.
        /// </summary>
        private readonly Stack<IViewState> _stateHistory = new Stack<IViewState>();
        /// <summary>
        /// Set when navigation or an update starts and cleared when its promise chain completes.
        /// While it is set, ViewBack, AddOrReplaceView and ToggleMap return at once, and UpdateView
        /// is deferred.
        /// </summary>
        private bool _transitionIsRunning;
        private Func<IPromise> UpdateViewDeferred;
		private bool _prevDailyRewardAvailable;
		private bool _runOnce;
        private int _namelessUserID;

		private void Awake() {
			instance = this;

            foreach (var view in views) {
                view.Init();
            }

            // Map is pushed first, so the town state starts on top with the map under it;
            // ToggleMap swaps these two.
            _stateHistory.Push(new MapState.Default());
			_stateHistory.Push(new TownController.DefaultState());

			payment = new UnityPaymentController();
			var buttons = Resources.FindObjectsOfTypeAll<Button>();

			foreach (var button in buttons) {
				// For color-tint buttons the highlighted color is set to the normal color, so
				// highlighting shows no tint change.
				if (button.transition != Selectable.Transition.ColorTint) {
					continue;
				}

				var colors = button.colors;
				colors.highlightedColor = colors.normalColor;
				button.colors = colors;
			}
		}

		private void Start() {
            startPromise.Resolve();
			gameStart.Run();
        }

		public void Register() {
			User.Changed += OnUserChanged;
            Town.Changed += OnTownChanged;
            Models.AddListener(Models.Types.group|Models.Types.all, RefreshGroupWarInfo);
		}

		/// <summary>
		/// Because of the Conditional attribute, calls are compiled only when UNITY_ANDROID is
		/// defined. There it asks the current Android activity to move its task to the back instead
		/// of quitting.
		/// </summary>
		[Conditional("UNITY_ANDROID")]
		private void MoveTaskToBack() {
			var pluginClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			var activity = pluginClass.GetStatic<AndroidJavaObject>("currentActivity");
			activity.Call<bool>("moveTaskToBack", true);
		}

		private void OnUserChanged() {
            if (Models.user.needsVerification)
            {
                Fullscreen.Show<VerifyEmail>();
            }
			else if (string.IsNullOrEmpty(Models.user.name)) {
                _namelessUserID = Models.user.userID;
				Fullscreen.Show<NameOrLogin>();
				if (Models.user.hasActivePin) {
					Fullscreen.Show<EnterPin>();
				}
			} else {
				// Edge detection: feedback is added only when the reward flips to available, not
				// on every user update while it stays available.
				if (_prevDailyRewardAvailable != Models.user.dailyReward.available) {
					if (Models.user.dailyReward.available) {
						Feedback.AddDailyReward();
					}
					_prevDailyRewardAvailable = Models.user.dailyReward.available;
				}

                // Game-start feedback and server events fire only on the first update with a named
                // user who needs no verification.
                if (_runOnce) {
					return;
				}

                OnGameStart();
				ServerEventStore.Fire();

				_runOnce = true;
			}
        }

        public void OnGameStart() {
            if (Models.user.numUnreadBattles > 0) {
                Feedback.AddFeedbackMessage(Models.i18n.Get("feedback.battleReports.unread"), Sound.NEW_MESSAGE);
                new MarkBattlesRead().Run();
            }

            // A user who has just passed the name dialog has the recorded nameless ID, so no news
            // flash is queued for them.
            if (Models.user.NewsUnread()
                && Models.user.userID != _namelessUserID) {
                Feedback.AddNewsFlash();
                }

            Feedback.Show();
        }

        private void RefreshGroupWarInfo() {
            groupWarCountdown.Refresh();
            groupWarStandings.Refresh();
        }

        private void OnTownChanged()
        {
            Feedback.AddTutorialStep(Tutorial.TrainingStep())
                .AddTutorialStep(Tutorial.ClanTentReadyStep())
                .AddTutorialStep(Tutorial.EnergyStep())
                .MaybeShowTutorial();
        }

        private void Update() {
            // The first match handles Escape. A running intro sends the app to the back, and an
            // active battle goes back one view. Otherwise the animated overlay, an escapable
            // fullscreen dialog or a window is closed, in that order. A non-escapable dialog, or
            // nothing open, also sends the app back.
            if (Input.GetKeyUp(KeyCode.Escape)) {
                if (intro.IsRunning()) {
                    MoveTaskToBack();
                } else if (battle.IsActive()) {
                    ViewBackInstant();
				} else if (AnimatedOverlay.IsVisible()) {
					AnimatedOverlay.Close();
				} else if (Fullscreen.IsVisible()) {
					if (Fullscreen.IsEscapable()) {
						Fullscreen.Back();
					} else {
						MoveTaskToBack();
					}
				} else if (Window.IsVisible()) {
					Window.Hide();
				} else {
					MoveTaskToBack();
				}
            }
        }

        public void OnLastViewInstantClick() {
            Sound.BUTTON.Play();
            ViewBackInstant();
        }

        public void ViewBackInstant() {
            ViewBack(Transitions.INSTANT);
        }

        public void OnLastViewPanClick() {
            Sound.BUTTON.Play();
            ViewBackPan();
        }

        public void ViewBackPan() {
            ViewBack(Transitions.PAN);
        }

        public void NextView(ITransition transition, IViewState target, Action customRestoreAction = null) {
			AddOrReplaceView(transition, target, Mode.ADD, customRestoreAction);
		}

		public void ReplaceView(ITransition transition, IViewState target, Action customRestoreAction = null) {
			AddOrReplaceView(transition, target, Mode.REPLACE, customRestoreAction);
        }

        public void ViewBack(ITransition transition) {
            if (_transitionIsRunning) { 
                Debug.LogWarning("ViewBack() is skipped, transitionRunning");
                return;
            }
            if (_stateHistory.Count == 2) { //Avoid escape into empty (black) if only intro state and first real state left.
                return;
            }

			_transitionIsRunning = true;
			Debug.Log("ViewBack() on [ " + string.Join(", ", _stateHistory.Select(s => s.ToString()).ToArray()) + " ]");
			DoRunTransition(transition, _stateHistory.Pop(), _stateHistory.Peek());
		}

		/// <summary>
		/// While a transition runs, the update is stored and DoRunTransition runs it at the end; a
		/// second call in the meantime overwrites the first.
		/// </summary>
		public void UpdateView(IViewState updated, params Type[] toUpdate) {
            if (_transitionIsRunning) {
                UpdateViewDeferred = () => DoUpdateView(updated, toUpdate).Then(() => UpdateViewDeferred = null);
                return;
			}

            _transitionIsRunning = true;
			DoUpdateView(updated, toUpdate).Done(() => _transitionIsRunning = false);
		}

		private enum Mode { ADD, REPLACE }

		private void AddOrReplaceView(ITransition transition, IViewState target, Mode mode, Action customRestoreAction) {
			if (_transitionIsRunning) {
				Debug.LogWarning("AddOrReplaceView(" + target + ", " + mode + ") is skipped, transitionRunning");
				return;
			}

			_transitionIsRunning = true;
			Debug.Log("AddOrReplaceView(" + target + ", " + mode + ") on [ " + string.Join(", ", _stateHistory.Select(s => s.ToString()).ToArray()) + " ]");

			var lastView = _stateHistory.Peek();
			// Replacing, or adding a state of the same type as the top, drops the top entry, so
			// adding a town state over a town state swaps it rather than stacking a second.
			if (mode == Mode.REPLACE || lastView.GetType() == target.GetType()) {
				_stateHistory.Pop();
			}
            if (customRestoreAction != null)
            {
                // The restore action goes on the state that will sit below the target, so it runs
                // in OnEnter when navigation later returns to it.
                _stateHistory.Peek().SetEnterAction(customRestoreAction);
            }
            // The state being left is snapshotted for its camera, and the target is pushed only
            // after its transition finishes.
            DoRunTransition(transition, lastView.MakeSnapshot(), target, () => _stateHistory.Push(target));
		}

		private IPromise DoUpdateView(IViewState updated, Type[] toUpdate) {
			Debug.Log("UpdateView(" + updated + ", " + string.Join(", ", toUpdate.Select(s => s.ToString()).ToArray()) + ") [ "+ string.Join(", ", _stateHistory.Select(s => s.ToString()).ToArray()) + " ]");

			// The type match is exact, so subclasses of a listed type are not marked. Marked
			// states below the top are swapped in when a later transition reaches them.
			foreach (var state in _stateHistory) {
				if (toUpdate.Contains(state.GetType())) {
					state.Updated = updated;
				}
			}
			var lastView = _stateHistory.Peek();
			return lastView.Updated == null
			    ? Promise.Resolved()
			    : ReplaceUpdated(lastView);
		}

		private IPromise ReplaceUpdated(IViewState target) {
			return Transitions.INSTANT.Run(target, target.Updated).Then(() => {
				_stateHistory.Pop();
				_stateHistory.Push(target.Updated);
            });
		}

		private void DoRunTransition(ITransition transition, IViewState origin, IViewState target, Action doneHandler = null) {
			var promise = transition.Run(origin, target);
			if (doneHandler != null) {
				promise = promise.Then(doneHandler);
			}
			// Runs once the target is on top of the history, which ReplaceUpdated swaps.
			if (target.Updated != null) {
				promise = promise.Then(() => ReplaceUpdated(target));
			}
			// Read when the transition ends, so an update deferred while it ran is included.
			promise = promise.Then(() => UpdateViewDeferred != null ? UpdateViewDeferred() : Promise.Resolved());
            promise.Done(() => _transitionIsRunning = false);
        }

        public void ToggleMap() {
            if (_transitionIsRunning) {
                return;
            }
            Sound.BUTTON.Play();
            _transitionIsRunning = true;
			// Pops the top two entries and pushes them back in reverse order once the instant
			// transition ends, so [town over map] becomes [map over town]. The state being left is
			// snapshotted first.
			var origin = _stateHistory.Pop().MakeSnapshot();
			var target = _stateHistory.Pop();
			DoRunTransition(Transitions.INSTANT, origin, target, () => {
                _stateHistory.Push(origin);
                _stateHistory.Push(target);
            });
		}
	}
}
