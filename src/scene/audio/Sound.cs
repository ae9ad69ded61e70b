namespace scene.audio
{
    // A sound effect; its name is the name of the AudioSource that SoundController plays for it.
    public class Sound
    {
        public static readonly Sound BUTTON = new Sound("button");
        public static readonly Sound WINDOW_OPEN = new Sound("windowOpen");
        public static readonly Sound WINDOW_CLOSE = new Sound("windowClose");
        public static readonly Sound COINS_SPENT = new Sound("coinsSpent");
        public static readonly Sound NEW_MESSAGE = new Sound("newMessage");

        public readonly string name;

        private Sound(string name)
        {
            this.name = name;
        }

        public void Play()
        {
            SoundController.PlaySound(this);
        }
    }
}
