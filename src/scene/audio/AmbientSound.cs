namespace scene.audio
{
    // An ambient loop; its name is the name of the AudioSource that SoundController plays for it.
    public class AmbientSound
    {
        public static readonly AmbientSound DEFAULT = new AmbientSound("ambientDefault");

        public readonly string name;

        private AmbientSound(string name)
        {
            this.name = name;
        }

        public void Play()
        {
            SoundController.PlayAmbient(this);
        }
    }
}
