/*
 * Builds a random pedestrian look on Awake. The body type is fat when Random.Range(0, 10) is 0 to
 * 3, which is 4 out of 10 cases, and skinny otherwise. One random part from each list is activated
 * and placed under this object, and every direct child left inactive is then destroyed.
 */
using UnityEngine;

namespace town.citizens
{
    public class PedestrianGenerator : MonoBehaviour
    {
        [System.Serializable]
        public class Character
        {
            public GameObject[] hair;
            public GameObject[] heads;
            public GameObject[] torsos;
            public GameObject[] legs;

            public void Prepare(Transform parent)
            {
                Prepare(hair, parent);
                Prepare(heads, parent);
                Prepare(torsos, parent);
                Prepare(legs, parent);
            }

            private void Prepare(GameObject[] source, Transform parent)
            {
                // Each part list needs at least one entry; with an empty list the index is out of
                // range.
                var item = source[Random.Range(0, source.Length)];
                
                item.SetActive(true);
                item.transform.parent = parent;
            }
        }
        
        public Character fat;
        public Character skinny;

        private void Awake()
        {
            var c = Random.Range(0, 10) < 4 ? fat : skinny;
            
            c.Prepare(transform);

            // Only direct children are checked, so the parts that were not chosen must start
            // inactive under this object for them to be removed.
            foreach (Transform t in transform)
            {
                if (!t.gameObject.activeSelf)
                {
                    Destroy(t.gameObject);
                }
            }
        }
    }
}
