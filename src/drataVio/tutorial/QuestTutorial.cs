using UnityEngine;

namespace drataVio.tutorial
{
    // The quest tutorial's place in the scene.
    public class QuestTutorial : MonoBehaviour
    {
    }
}
