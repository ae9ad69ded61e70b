// Plain stand-in of the Unity engine: UnityEngine.SceneManagement.SceneManager.LoadSceneAsync and AsyncOperation.
// A scene is built by the builder the host registered under its name.
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Loads over the next frames; at the end the old scene's objects go, except those kept by DontDestroyOnLoad.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Host.tickers.Add(() =>
            {
                if (op.progress < 0.9f || !op.allowSceneActivation)
                {
                    op.progress = Mathf.Min(0.9f, op.progress + 0.3f);
                    return false;
                }
                foreach (var go in Host.objects.Where(go => go.transform.parent is null && !go.keepOnLoad).ToArray())
                {
                    Host.DestroyNow(go);
                }
                if (Host.scenes.TryGetValue(sceneName, out var build))
                {
                    build();
                }
                else
                {
                    Debug.LogError("Scene '" + sceneName + "' is not registered");
                }
                op.progress = 1;
                op.isDone = true;
                return true;
            });
            return op;
        }
    }
}
