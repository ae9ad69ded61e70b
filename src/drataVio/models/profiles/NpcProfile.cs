using UnityEngine;

namespace drataVio.models.profiles
{
    /// <summary>
    /// The profile of a computer opponent, as a battle target. faction is regional, wessex,
    /// harald, scarecrow, frosty or bunny; the first three show shieldSprite.
    /// </summary>
    public class NpcProfile : INpcProfile
    {
        public string faction { get; set; }
        public Sprite shieldSprite { get; set; }

        public void Accept(IProfileView view)
        {
            view.Visit(this);
        }
    }
}
