// Replacement of the RSG C-Sharp-Promise library: settles waits as its owner reports the passing time in Update.
using System;
using System.Collections.Generic;

namespace RSG
{
    public class PromiseTimer : IPromiseTimer
    {
        private class Wait
        {
            public Promise promise;
            public Func<TimeData, bool> predicate;
            public float startTime;
        }

        private readonly List<Wait> waits = new List<Wait>();
        private float currentTime;

        public IPromise WaitFor(float seconds)
        {
            return WaitUntil(timeData => timeData.elapsedTime >= seconds);
        }

        public IPromise WaitWhile(Func<TimeData, bool> predicate)
        {
            return WaitUntil(timeData => !predicate(timeData));
        }

        public IPromise WaitUntil(Func<TimeData, bool> predicate)
        {
            var wait = new Wait { promise = new Promise(), predicate = predicate, startTime = currentTime };
            waits.Add(wait);
            return wait.promise;
        }

        // Rejects a pending wait with PromiseCancelledException; false when the promise is no wait of this timer.
        public bool Cancel(IPromise promise)
        {
            var wait = waits.Find(w => w.promise == promise);
            if (wait == null)
            {
                return false;
            }
            waits.Remove(wait);
            wait.promise.Reject(new PromiseCancelledException("Promise was cancelled."));
            return true;
        }

        // Waits added while updating are first tested in the next Update.
        public void Update(float deltaTime)
        {
            currentTime += deltaTime;
            // RSG walks its live linked list, so a wait added from a callback is tested in that
            // same Update there, while iterating this copy puts it off to the next one.
            foreach (var wait in waits.ToArray())
            {
                if (!waits.Contains(wait))
                {
                    continue;
                }
                var timeData = new TimeData { elapsedTime = currentTime - wait.startTime, deltaTime = deltaTime };
                bool finished;
                try
                {
                    finished = wait.predicate(timeData);
                }
                catch (Exception ex)
                {
                    if (waits.Remove(wait))
                    {
                        wait.promise.Reject(ex);
                    }
                    continue;
                }
                if (finished && waits.Remove(wait))
                {
                    wait.promise.Resolve();
                }
            }
        }
    }
}
