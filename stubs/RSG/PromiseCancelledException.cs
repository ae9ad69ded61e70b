// Replacement of the RSG C-Sharp-Promise library: the rejection of a cancelled wait.
using System;

namespace RSG
{
    public class PromiseCancelledException : Exception
    {
        public PromiseCancelledException(string message) : base(message)
        {
        }
    }
}
