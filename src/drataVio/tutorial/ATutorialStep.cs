using drataVio.core;

namespace drataVio.tutorial
{
    // A hint shown once in the feedback stream; the DataStore remembers that it was shown.
    public abstract class ATutorialStep
    {
        public readonly string key;

        protected ATutorialStep(string key)
        {
            this.key = key;
        }

        public abstract string GetText();

        public void Done()
        {
            DataStore.SetInt("tutorial." + key, 1);
        }

        public static bool IsDone(string key)
        {
            return DataStore.GetInt("tutorial." + key, 0) != 0;
        }
    }
}
