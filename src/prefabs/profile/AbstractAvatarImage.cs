using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.profile
{
    // Draws an avatar as layered images from an avatar string of item ids, "id.id.…" in the order of Slot.
    public abstract class AbstractAvatarImage : MonoBehaviour
    {
        // One image per slot before the frame, in the order of Slot.
        public Image[] layers;

        protected int[] parseAvatarString(string value)
        {
            return value.Split('.').Select(int.Parse).ToArray();
        }

        protected void SetAllPositions(Vector3[] positions)
        {
            for (int i = 0; i < layers.Length; i++)
            {
                layers[i].transform.localPosition = positions[i];
            }
        }

        protected void SetAllImages(int[] avatarIds)
        {
            for (int i = 0; i < layers.Length; i++)
            {
                layers[i].sprite = scene.ResourceHolder.avatarItemsNamed[avatarIds[i]];
            }
        }
    }
}
