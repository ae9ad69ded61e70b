using drataVio.core.actions;
using drataVio.town;
using scene.transitions;
using UnityEngine;

namespace scene {
    /// <summary>
    /// Starts the session once the game scene runs.
    /// </summary>
    public class GameStartController : MonoBehaviour {
        /// <summary>
        /// The listeners are registered before InitApp is sent, so its answer is the first user
        /// change they handle. The town is entered before that answer arrives, so the town's
        /// environment follows it too.
        /// </summary>
        public void Run() {
            GameController.instance.Register();
            Debug.Log("game start: listeners registered, sending initApp");
            new InitApp().Run();
            GameController.instance.ReplaceView(Transitions.INSTANT, new TownController.DefaultState());
        }
    }
}
