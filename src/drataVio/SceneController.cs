using RSG;
using scene;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace drataVio
{
    /// <summary>
    /// Loads the game scene behind the loading screen and starts it once the app is ready.
    /// </summary>
    public class SceneController : MonoBehaviour
    {
        public const string GAME_SCENE = "Game";

        public LoadingScreen loadingScreen;

        private AsyncOperation _loading;
        private float _reported;

        /// <summary>
        /// This object (the app's root, with the loading screen under it) stays when the game scene
        /// replaces the start scene. The scene is held back at 90% until StartGameScene.
        /// </summary>
        public IPromise LoadGameScene()
        {
            DontDestroyOnLoad(gameObject);
            loadingScreen.Show();
            _loading = SceneManager.LoadSceneAsync(GAME_SCENE);
            _loading.allowSceneActivation = false;
            return App.promiseTimer.WaitUntil(t =>
            {
                if (_loading.progress != _reported)
                {
                    _reported = _loading.progress;
                    Debug.Log("loading game scene: " + _reported.ToString("P0"));
                }
                loadingScreen.SetProgress(_loading.progress);
                return _loading.progress >= 0.9f;
            });
        }

        /// <summary>
        /// Resolves when the game scene's GameController has started and the first answer has brought
        /// the player's model, which App's ready steps read.
        /// </summary>
        public IPromise StartGameScene()
        {
            _loading.allowSceneActivation = true;
            return App.promiseTimer.WaitUntil(t => _loading.isDone && models.Models.user != null)
                .Then(() => GameController.startPromise);
        }

        public void HideLoadingScreen()
        {
            loadingScreen.Hide();
        }
    }
}
