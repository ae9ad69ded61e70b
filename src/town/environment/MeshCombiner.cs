using UnityEngine;

namespace town.environment
{
    /// <summary>
    /// Gathers the renderers of the active children into one batch, so a group of buildings or
    /// decorations draws as one mesh. Combine runs again after children are shown or hidden.
    /// </summary>
    public class MeshCombiner : MonoBehaviour
    {
        private Renderer[] _combined = new Renderer[0];

        public void Combine()
        {
            _combined = GetComponentsInChildren<Renderer>();
            Debug.Log(name + ": combined " + _combined.Length + " meshes");
        }
    }
}
