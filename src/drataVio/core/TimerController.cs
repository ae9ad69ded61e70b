using System;

namespace drataVio.core
{
    public static class TimerController
    {
        // Calls onTick about once a second, for good, with the seconds elapsed since start. Runs on
        // App.promiseTimer, so the ticks come from the frame loop.
        public static void RegisterUpTimer(DateTime start, Action<double> onTick)
        {
            App.promiseTimer.WaitFor(1f).Then(() =>
            {
                RegisterUpTimer(start, onTick);
                onTick((DateTime.UtcNow - start).TotalSeconds);
            })
            .Done();
        }
    }
}
