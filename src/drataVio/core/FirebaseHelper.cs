/*
 * Wraps Firebase Analytics behind one static promise that opens only after initialization. Init
 * checks the Firebase dependencies and repairs them if needed. It then turns collection on, sets
 * the user id and the partner and group properties, logs a login event, and resolves the promise;
 * if the dependencies cannot be made available, it rejects the promise instead. Every Fire method
 * chains its work onto that promise. Calls made before Init finishes are therefore queued and run
 * once it resolves, and they never run if it is rejected. Fire methods either log events or
 * overwrite user properties with the latest value.
 */
using Firebase;
using Firebase.Analytics;
using drataVio.models;
using global::core;
using core.unityAds;
using RSG;
using System.Threading.Tasks;
using System;
using System.Linq;
using System.Collections.Generic;

namespace drataVio.core
{
	public static class FirebaseHelper
	{
		/// <summary>
		/// This single gate is shared by Init, Use and every Fire method for the life of the
		/// process.
		/// </summary>
		private static readonly Promise _initializedPromise = new Promise();

		public static void Init(User user)
		{
			// Passing Reject as the failure handler makes a dependency failure mark analytics as
			// unusable for all queued and later calls.
			CheckDependencies().Then(delegate
			{
				FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
				FirebaseAnalytics.SetUserId(user.userID.ToString());
				FirebaseAnalytics.SetUserProperty("partnerID", user.partnerID.ToString());
				// The groupID property is set only for users in a group; FireJoinGroup sets it
				// later.
				if (user.hasGroup)
				{
					FirebaseAnalytics.SetUserProperty("groupID", user.groupID.ToString());
				}
				FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLogin);
				_initializedPromise.Resolve();
			}, _initializedPromise.Reject).Done();
		}

		private static IPromise CheckDependencies()
		{
			Promise promise = new Promise();
			// A synchronous check covers the common case. Otherwise a repair is attempted and the
			// status is checked again when it finishes.
			var status = FirebaseApp.CheckDependencies();
			if (status == DependencyStatus.Available) {
				promise.Resolve ();
			} else {
				// ContinueWith is given no scheduler here, so the promise may settle off Unity's
				// main thread.
				FirebaseApp.FixDependenciesAsync ().ContinueWith ((Task task) => {
					status = FirebaseApp.CheckDependencies();
					if (status == DependencyStatus.Available) {
						promise.Resolve ();
					} else {
						// The rejection message carries the final status that was still not
						// Available.
						promise.Reject (new PromiseCancelledException ("Could not resolve all Firebase dependencies: " + status));
					}
				});
			}
			return promise;
		}

		/// <summary>
		/// Lets other code wait for the same initialization without reaching the field.
		/// </summary>
		public static IPromise Use()
		{
			return _initializedPromise;
		}

		public static void FireEarnVirtualCurrency(int coin, string itemName, string itemVariant)
		{
			_initializedPromise.Then(delegate ()
			{
				// Earned currency is always reported under the currency name "coin".
				FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventEarnVirtualCurrency,
										   new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, "coin"),
										   new Parameter(FirebaseAnalytics.ParameterValue, coin),
										   new Parameter(FirebaseAnalytics.ParameterItemName, itemName),
										   new Parameter(FirebaseAnalytics.ParameterItemVariant, itemVariant));
			}).Done();
		}

		public static void FireSpendVirtualCurrency(string currency, int price, string name, string variant, Dictionary<string, string> extraParams = null)
		{
			_initializedPromise.Then(delegate ()
			{
				var parameters = new List<Parameter>
				{
					new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, currency),
					new Parameter(FirebaseAnalytics.ParameterValue, price),
					new Parameter(FirebaseAnalytics.ParameterItemName, name),
					new Parameter(FirebaseAnalytics.ParameterItemVariant, variant)
				};

				// Extra key/value pairs are added as string parameters after the four standard
				// ones; a null dictionary adds none.
				if(extraParams != null)
				{
					foreach(var param in extraParams)
					{
						parameters.Add(new Parameter(param.Key, param.Value));
					}
				}
				
				FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSpendVirtualCurrency, parameters.ToArray());
			}).Done();
		}

		public static void FireTutorialBegin()
		{
			_initializedPromise.Then(delegate ()
			{
				FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventTutorialBegin);
			}).Done();
		}

		public static void FireTutorialComplete()
		{
			_initializedPromise.Then(delegate ()
			{
				FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventTutorialComplete);
			}).Done();
		}

		public static void FireJoinGroup(int groupID)
		{
			_initializedPromise.Then(delegate ()
			{
				FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventJoinGroup, new Parameter(FirebaseAnalytics.ParameterGroupId, groupID));
				// The user property is updated along with the event, so later events carry the new
				// group.
				FirebaseAnalytics.SetUserProperty("groupID", groupID.ToString());
			}).Done();
		}

		public static void FireUnlockAchievement(int achievementID)
		{
			_initializedPromise.Then(delegate ()
			{
				FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventUnlockAchievement, new Parameter(FirebaseAnalytics.ParameterAchievementId, achievementID));
			}).Done();
		}

		public static void FireLevelUp(int newRank)
		{
			_initializedPromise.Then(delegate ()
			{
				FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLevelUp, new Parameter(FirebaseAnalytics.ParameterLevel, newRank));
			}).Done();
		}

		public static void FireSignUp(string usedSignUpMethod)
		{
			_initializedPromise.Then(delegate ()
			{
				FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSignUp, new Parameter(FirebaseAnalytics.ParameterSignUpMethod, usedSignUpMethod));
			}).Done();
		}

		public static void FirePaidCent(int paidCent)
		{
			_initializedPromise.Then(delegate ()
			{
				// This one, like FireCoins and FireQuestsReady, stores the latest value as a
				// string user property instead of logging an event.
				FirebaseAnalytics.SetUserProperty("paidCent", paidCent.ToString());
			}).Done();
		}

		public static void FireFirstInAppPurchase()
		{
			_initializedPromise.Then(delegate ()
			{
				// This event and those in FireMainLevel2 and FireRewardedAdView use custom names
				// rather than the library's predefined events.
				FirebaseAnalytics.LogEvent("First_InApp_Purchase");
			}).Done();
		}

		public static void FireMainLevel2()
		{
			_initializedPromise.Then(delegate ()
			{
				FirebaseAnalytics.LogEvent("Main_Level_2");
			}).Done();
		}

		public static void FireCoins(int coins)
		{
			_initializedPromise.Then(delegate ()
			{
				FirebaseAnalytics.SetUserProperty("coins", coins.ToString());
			}).Done();
		}

		public static void FireQuestsReady(int questsReadyCount)
		{
			_initializedPromise.Then(delegate ()
			{
				FirebaseAnalytics.SetUserProperty("questsReadyCount", questsReadyCount.ToString());
			}).Done();
		}

		public static void FireRewardedAdView(VideoReward.Type type)
		{
			_initializedPromise.Then(delegate ()
			{
				// This uses the overload with a single name/value parameter: the reward type's
				// enum name under "type".
				FirebaseAnalytics.LogEvent("Rewarded_Ad_View",
										   "type",
										   type.ToString());
			}).Done();
		}
	}
}
