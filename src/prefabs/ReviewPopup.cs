using drataVio;
using UnityEngine;

namespace prefabs
{
    // Asks the player to rate the app; either button closes it.
    public class ReviewPopup : MonoBehaviour
    {
        public void OnRateClick()
        {
            App.OpenStore();
            Destroy(gameObject);
        }

        public void OnLaterClick()
        {
            Destroy(gameObject);
        }
    }
}
