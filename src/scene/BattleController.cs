using System.Linq;
using battle;
using UnityEngine;

namespace scene {
    /// <summary>
    /// Holds the battle screens of the scene.
    /// </summary>
    public class BattleController : MonoBehaviour {
        public ABattleController[] battles;

        /// <summary>
        /// True while any battle screen shows one of its views.
        /// </summary>
        public bool IsActive() {
            return battles.Any(b => b.IsActive());
        }
    }
}
