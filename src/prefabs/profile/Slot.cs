namespace prefabs.profile
{
    // The parts of an avatar, in the order of the ids in an avatar string.
    public enum Slot
    {
        background,
        body,
        face,
        hair,
        helmet,
        frame
    }
}
