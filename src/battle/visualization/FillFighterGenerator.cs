using town.citizens;
using UnityEngine;

namespace battle.visualization
{
    /// <summary>
    /// Gives the fighter on this object a random look of its character type.
    /// </summary>
    public class FillFighterGenerator : MonoBehaviour
    {
        public enum CharacterType
        {
            Viking
        }

        public VikingGenerator.Character viking;

        /// <summary>
        /// The chosen pieces go under parent, or under this object when it is null; the others
        /// are destroyed.
        /// </summary>
        public void Generate(CharacterType type, Transform parent)
        {
            switch (type)
            {
                case CharacterType.Viking:
                    viking.Prepare(parent != null ? parent : transform);
                    break;
            }
        }
    }
}
