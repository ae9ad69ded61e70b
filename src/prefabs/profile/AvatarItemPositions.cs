using UnityEngine;

namespace prefabs.profile
{
    // Where each avatar layer sits (by Slot, frame excluded), per sex of the face.
    public static class AvatarItemPositions
    {
        public static readonly Vector3[] logoMale =
        {
            new Vector3(0, 0, 0),
            new Vector3(0, -20, 0),
            new Vector3(0, 12, 0),
            new Vector3(0, 30, 0),
            new Vector3(0, 36, 0)
        };

        public static readonly Vector3[] logoFemale =
        {
            new Vector3(0, 0, 0),
            new Vector3(0, -22, 0),
            new Vector3(0, 10, 0),
            new Vector3(0, 26, 0),
            new Vector3(0, 32, 0)
        };
    }
}
