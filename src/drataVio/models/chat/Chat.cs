namespace drataVio.models.chat
{
    /// <summary>
    /// The chat's unread count comes with the user model (User.numUnreadMessages), so there is
    /// nothing to register at start.
    /// </summary>
    public static class Chat
    {
        public static void Init()
        {
        }
    }
}
