/*
 * Builds a random Viking look on Awake. One random item from each list (heads, torsos, legs, shoes
 * and variable items) is activated and placed under this object. The unchosen items of each list
 * are destroyed as it goes, and any direct child still inactive afterwards is destroyed too.
 */
using System.Linq;
using UnityEngine;

namespace town.citizens
{
    public class VikingGenerator : MonoBehaviour
    {
        [System.Serializable]
        public class Character
        {
            public GameObject[] heads;
            public GameObject[] torsos;
            public GameObject[] legs;
            public GameObject[] shoes;
            public GameObject[] varItems;
            
            public void Prepare(Transform parent)
            {
                Prepare(heads, parent);
                Prepare(torsos, parent);
                Prepare(legs, parent);
                Prepare(shoes, parent);
                Prepare(varItems, parent);
            }

            private void Prepare(GameObject[] source, Transform parent)
            {
                // Each list needs at least one entry; with an empty list the index is out of
                // range.
                var item = source[Random.Range(0, source.Length)];
                
                item.SetActive(true);
                item.transform.parent = parent;
                // After the chosen item is activated, every entry of the same list that is still
                // inactive is destroyed, wherever it sits in the hierarchy. The catch is that an
                // item which starts out active is never removed here.
                foreach (var v in source.Where(x => !x.activeSelf))
                {
                    Destroy(v);
                }
            }
        }
        
        public Character viking;

        private void Awake()
        {
            viking.Prepare(transform);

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
