/*
 * Shop page that shows itself only when the given key equals its serialized key, so calling this
 * on every page leaves only pages with that key visible.
 */
using UnityEngine;

namespace prefabs.shop.page {
    public class AShopPage : MonoBehaviour {
        [SerializeField] private string _key;

        public void SetStatusByCurrentKey(string currentKey) {
            gameObject.SetActive(currentKey == _key);
        }
    }
}
