using System.Collections.Generic;

namespace drataVio.models.profiles
{
    /// <summary>
    /// A player's town as the environment shows it: building levels by name and owned decorations.
    /// </summary>
    public interface IUserProfileable
    {
        int userID { get; }
        Dictionary<string, int> builtBuildings { get; }
        int[] townDecorations { get; }
    }
}
