namespace scene.ui
{
    // The head-up display's layouts: before a battle and during it.
    public enum HUDView
    {
        START,
        PLAY
    }
}
