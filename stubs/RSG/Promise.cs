// Replacement of the RSG C-Sharp-Promise library (1.x shape): a promise without a value.
// Callbacks run synchronously when the promise settles.
using System;
using System.Collections.Generic;
using System.Linq;

namespace RSG
{
    public class Promise : IPromise
    {
        public static event EventHandler<ExceptionEventArgs> UnhandledException;

        private readonly PromiseCore core = new PromiseCore();

        public PromiseState CurState
        {
            get { return core.state; }
        }

        public static IPromise Resolved()
        {
            var promise = new Promise();
            promise.Resolve();
            return promise;
        }

        public static IPromise Rejected(Exception ex)
        {
            var promise = new Promise();
            promise.Reject(ex);
            return promise;
        }

        public static IPromise All(params IPromise[] promises)
        {
            return All((IEnumerable<IPromise>)promises);
        }

        // Resolves when every promise has resolved; rejects with the first rejection.
        public static IPromise All(IEnumerable<IPromise> promises)
        {
            var result = new Promise();
            var list = promises.ToList();
            var remaining = list.Count;
            if (remaining == 0)
            {
                result.Resolve();
            }
            foreach (var promise in list)
            {
                promise.Done(() =>
                {
                    remaining--;
                    if (remaining == 0 && result.CurState == PromiseState.Pending)
                    {
                        result.Resolve();
                    }
                }, result.RejectIfPending);
            }
            return result;
        }

        // Settles as the first of the promises settles.
        public static IPromise Race(params IPromise[] promises)
        {
            // RSG's Race throws InvalidOperationException when it is given no promises; here an
            // empty array gives a promise that stays pending for ever.
            var result = new Promise();
            foreach (var promise in promises)
            {
                promise.Done(() =>
                {
                    if (result.CurState == PromiseState.Pending)
                    {
                        result.Resolve();
                    }
                }, result.RejectIfPending);
            }
            return result;
        }

        internal static void PropagateUnhandledException(object sender, Exception ex)
        {
            if (UnhandledException != null)
            {
                UnhandledException(sender, new ExceptionEventArgs(ex));
            }
        }

        public void Resolve()
        {
            core.Settle(PromiseState.Resolved, null, null);
        }

        public void Reject(Exception ex)
        {
            core.Settle(PromiseState.Rejected, ex, null);
        }

        private void RejectIfPending(Exception ex)
        {
            if (CurState == PromiseState.Pending)
            {
                Reject(ex);
            }
        }

        public IPromise Then(Action onResolved)
        {
            return Then(onResolved, null);
        }

        // A rejection handled by onRejected resolves the returned promise.
        public IPromise Then(Action onResolved, Action<Exception> onRejected)
        {
            var result = new Promise();
            core.Listen(() => result.SettleWith(onResolved), ex =>
            {
                if (onRejected == null)
                {
                    result.Reject(ex);
                }
                else
                {
                    result.SettleWith(() => onRejected(ex));
                }
            });
            return result;
        }

        public IPromise Then(Func<IPromise> onResolved)
        {
            var result = new Promise();
            core.Listen(() =>
            {
                IPromise next;
                try
                {
                    next = onResolved();
                }
                catch (Exception ex)
                {
                    result.Reject(ex);
                    return;
                }
                next.Done(result.Resolve, result.Reject);
            }, result.Reject);
            return result;
        }

        public IPromise<ConvertedT> Then<ConvertedT>(Func<IPromise<ConvertedT>> onResolved)
        {
            var result = new Promise<ConvertedT>();
            core.Listen(() =>
            {
                IPromise<ConvertedT> next;
                try
                {
                    next = onResolved();
                }
                catch (Exception ex)
                {
                    result.Reject(ex);
                    return;
                }
                next.Done(result.Resolve, result.Reject);
            }, result.Reject);
            return result;
        }

        public IPromise Catch(Action<Exception> onRejected)
        {
            return Then(null, onRejected);
        }

        public void Done()
        {
            core.Done(this, () => { }, null);
        }

        public void Done(Action onResolved)
        {
            core.Done(this, onResolved, null);
        }

        public void Done(Action onResolved, Action<Exception> onRejected)
        {
            core.Done(this, onResolved, onRejected);
        }

        // Resolves with the handler's completion, or rejects with what it throws.
        private void SettleWith(Action handler)
        {
            try
            {
                if (handler != null)
                {
                    handler();
                }
            }
            catch (Exception ex)
            {
                Reject(ex);
                return;
            }
            Resolve();
        }
    }
}
