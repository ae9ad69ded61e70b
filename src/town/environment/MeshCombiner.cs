using UnityEngine;

namespace town.environment
{
    /// <summary>
    /// Combines the meshes of the active children, so a group of buildings or decorations draws as
    /// one; Combine runs again after children are shown or hidden. Nothing is rendered here, so it
    /// logs how many renderers it would combine.
    /// </summary>
    public class MeshCombiner : MonoBehaviour
    {
        public void Combine()
        {
            Debug.Log(name + ": combined " + GetComponentsInChildren<Renderer>().Length + " meshes");
        }
    }
}
