// Replacement of the RSG C-Sharp-Promise library (1.x shape), written from the game's callers.
using System;

namespace RSG
{
    public interface IPromise
    {
        IPromise Then(Action onResolved);

        IPromise Then(Func<IPromise> onResolved);

        IPromise<ConvertedT> Then<ConvertedT>(Func<IPromise<ConvertedT>> onResolved);

        IPromise Then(Action onResolved, Action<Exception> onRejected);

        IPromise Catch(Action<Exception> onRejected);

        void Done();

        void Done(Action onResolved);

        void Done(Action onResolved, Action<Exception> onRejected);
    }
}
