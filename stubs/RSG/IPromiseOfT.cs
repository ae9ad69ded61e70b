// Replacement of the RSG C-Sharp-Promise library (1.x shape): the promise of a value.
using System;

namespace RSG
{
    public interface IPromise<PromisedT>
    {
        IPromise<PromisedT> Then(Action<PromisedT> onResolved);

        void Done();

        void Done(Action<PromisedT> onResolved, Action<Exception> onRejected);
    }
}
