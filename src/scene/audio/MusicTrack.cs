namespace scene.audio
{
    // A music track; its name is the name of the AudioSource that SoundController plays for it.
    public class MusicTrack
    {
        public static readonly MusicTrack DEFAULT = new MusicTrack("musicDefault");

        public readonly string name;

        private MusicTrack(string name)
        {
            this.name = name;
        }

        public void Play()
        {
            SoundController.PlayMusic(this);
        }
    }
}
