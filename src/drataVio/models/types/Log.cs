namespace drataVio.models.types
{
    public static class Log
    {
        /// <summary>
        /// In order of increasing verbosity.
        /// </summary>
        public enum LogLevel
        {
            none,
            error,
            warn,
            info
        }
    }
}
