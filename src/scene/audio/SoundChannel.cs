namespace scene.audio
{
    // A mixer channel; its name is the exposed volume parameter of the mixer.
    public class SoundChannel
    {
        public static readonly SoundChannel SFX = new SoundChannel("sfxVolume");
        public static readonly SoundChannel AMBIENCE = new SoundChannel("ambienceVolume");
        public static readonly SoundChannel MUSIC = new SoundChannel("musicVolume");

        public readonly string name;

        private SoundChannel(string name)
        {
            this.name = name;
        }
    }
}
