// Replacement of the RSG C-Sharp-Promise library: arguments of Promise.UnhandledException.
using System;

namespace RSG
{
    public class ExceptionEventArgs : EventArgs
    {
        public ExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
    }
}
