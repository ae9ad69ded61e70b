/*
 * Gates and runs rewarded-video claims for several reward kinds. Each PlayFor method first checks
 * IsAvailable for its type and returns silently if the check fails. Otherwise ProcessClaim shows
 * an ad through UnityAdsHelper and runs a claim action built around the given button, but only
 * when the view reached Finished; a skipped view grants nothing. Track then reports finished views
 * to Facebook, Firebase and AppsFlyer. The two ProcessClaim overloads differ only in whether the
 * success callback receives the claim's result.
 */
using System;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using core.helper;
using RSG;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

namespace core.unityAds
{
    public static class VideoReward
    {
        public enum Type
        {
            Coin,
            Construction,
            DoubleLoot,
            FinishTransport,
            PveOpponent,
            PvpOpponent,
            RankBoost,
            SalesBoost
        }

        /// <summary>
        /// Threshold for IsAvailableInTime, compared strictly: a remaining value of 60 gives false
        /// and 61 gives true.
        /// </summary>
        private const double MIN_REMAINING_TIME = 60;

        public static bool IsAvailableInTime(Type type, double remaining)
        {
            return IsAvailable(type) && remaining > MIN_REMAINING_TIME;
        }

        public static bool IsAvailable(Type type)
        {
            // Payer status blocks only the Coin reward; every type also needs at least one
            // rewarded-video token and an ad ready to show.
            bool isPayer = type == Type.Coin && Models.payment.aPayer;
            return !isPayer && Models.user.rewardedVideoToken > 0 && UnityAdsHelper.IsAvailable();
        }
        
        private static Action<ShowResult> Track(Type type)
        {
            return showResult =>
            {
                // Skipped views are not reported to any analytics helper.
                if (showResult != ShowResult.Finished)
                {
                    return;
                }

                FacebookHelper.FireRewardedAdView(type);
                FirebaseHelper.FireRewardedAdView(type);
                AppsFlyerHelper.TrackVideoWatched(type);
            };
        }

        private static IPromise<ShowResult> ProcessClaim<T>(AbstractAction<T> claimRequest, Action onSuccess = null)
            where T : AResult
        {
            // Adapts a parameterless callback to the Action<T> overload. A null onSuccess becomes
            // a no-op lambda, so the inner overload always takes its Run(onSuccess) branch.
            return ProcessClaim<T>(claimRequest, a =>
            {
                if (onSuccess != null)
                {
                    onSuccess();
                }
            });
        }

        private static IPromise<ShowResult> ProcessClaim<T>(AbstractAction<T> claimRequest, Action<T> onSuccess = null)
            where T : AResult
        {
            return UnityAdsHelper.ShowAd().Then(showResult =>
            {
                // Only a Finished view runs the claim; Skipped resolves the chain without
                // contacting the claim action.
                if (showResult != ShowResult.Finished)
                {
                    return;
                }

                if (onSuccess == null)
                {
                    claimRequest.Run();
                }
                else
                {
                    claimRequest.Run(onSuccess);
                }
            });
        }

        public static void PlayForCoin(Button button, Action onSuccess = null)
        {
            if (!IsAvailable(Type.Coin))
            {
                return;
            }

            // The claim is built up front but runs only after a finished view; Track is chained so
            // it sees the same ShowResult.
            ProcessClaim(new ClaimVideoRewardCoin(new ActionButton(button)), onSuccess).Then(Track(Type.Coin)).Done();
        }
        
        public static void PlayForConstruction(Button button, int nextID, Action onSuccess = null)
        {
            if (!IsAvailable(Type.Construction))
            {
                return;
            }

            ProcessClaim(new ClaimVideoRewardConstruction(new ActionButton(button), nextID), onSuccess)
                .Then(Track(Type.Construction)).Done();
        }

        public static void PlayForFinishTransport(Button button, string wareType, Action onSuccess = null)
        {
            if (!IsAvailable(Type.FinishTransport))
            {
                return;
            }

            ProcessClaim(new ClaimVideoRewardFinishTransport(new ActionButton(button), wareType), onSuccess)
                .Then(Track(Type.FinishTransport)).Done();
        }

        public static void PlayForPveOpponent(Button button, int sectorID, Action onSuccess = null)
        {
            if (!IsAvailable(Type.PveOpponent))
            {
                return;
            }

            ProcessClaim(new ClaimVideoRewardPveOpponent(new ActionButton(button), sectorID), onSuccess)
                .Then(Track(Type.PveOpponent)).Done();
        }

        public static void PlayForRankBoost(Button button, Action onSuccess = null)
        {
            if (!IsAvailable(Type.RankBoost))
            {
                return;
            }

            ProcessClaim(new ClaimVideoRewardRankBoost(new ActionButton(button)), onSuccess)
                .Then(Track(Type.RankBoost)).Done();
        }

        public static void PlayForSalesBoost(Button button, Action onSuccess = null)
        {
            if (!IsAvailable(Type.SalesBoost))
            {
                return;
            }

            ProcessClaim(new ClaimVideoRewardSalesBoost(new ActionButton(button)), onSuccess)
                .Then(Track(Type.SalesBoost)).Done();
        }

        /// <summary>
        /// A result-typed callback selects the Action&lt;T&gt; overload, so the handler receives
        /// the double-loot claim's result.
        /// </summary>
        public static void PlayForDoubleLoot(Button button, int battleID,
            Action<ClaimVideoRewardDoubleLoot.Result> onSuccess = null)
        {
            if (!IsAvailable(Type.DoubleLoot))
            {
                return;
            }

            ProcessClaim(new ClaimVideoRewardDoubleLoot(new ActionButton(button), battleID), onSuccess)
                .Then(Track(Type.DoubleLoot)).Done();
        }

        /// <summary>
        /// The callback is typed to GetDuelOpponent.Result, so the handler gets the duel opponent
        /// data returned by this claim.
        /// </summary>
        public static void PlayForPvpOpponent(Button button, Action<GetDuelOpponent.Result> onSuccess = null)
        {
            if (!IsAvailable(Type.PvpOpponent))
            {
                return;
            }

            ProcessClaim(new ClaimVideoRewardPvpOpponent(new ActionButton(button)), onSuccess)
                .Then(Track(Type.PvpOpponent)).Done();
        }
    }
}
