/*
 * Read-only access to an NPC profile: its faction and shield sprite.
 */
using UnityEngine;

namespace drataVio.models.profiles
{
    public interface INpcProfile : IProfile
    {
        string faction { get; }
        Sprite shieldSprite { get; }
    }
}
