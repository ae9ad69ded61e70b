using System.Collections.Generic;
using System.Linq;
using drataVio.core;
using models;
using prefabs;
using prefabs.shop;
using UnityEngine;
using UnityEngine.UI;

namespace scene.ui
{
    // The scene's UI hub: the head-up display, the overlay and the offscreen unit renderers.
    public class UiController : MonoBehaviour
    {
        public static readonly ColorBlock DEFAULT_COLORS =
            Utilities.SimpleColorBlock(VikColor.TRUE_WHITE, null, new Color(0.8f, 0.8f, 0.8f), new Color(0.5f, 0.5f, 0.5f));

        public static readonly HeadUpDisplay headUpDisplay = new HeadUpDisplay();
        public static readonly Overlay overlay = new Overlay();

        // One layout per HUDView value, in the enum's order.
        public GameObject[] hudViews;
        // The cameras and models that render the units into their textures.
        public GameObject renderUnitsRoot;
        public RenderUnit[] renderUnits;

        private static UiController _instance;
        private Dictionary<string, RenderUnit> _renderUnits;

        private void Awake()
        {
            _instance = this;
            _renderUnits = renderUnits.ToDictionary(u => u.unitType);
        }

        public static void EnableRenderUnits(bool enabled)
        {
            _instance.renderUnitsRoot.SetActive(enabled);
        }

        public static Dictionary<string, RenderUnit> GetRenderUnits()
        {
            return _instance._renderUnits;
        }

        public class HeadUpDisplay
        {
            public void Show(HUDView view)
            {
                GameObject[] views = _instance.hudViews;
                for (int i = 0; i < views.Length; i++)
                {
                    views[i].SetActive(i == (int)view);
                }
            }
        }

        public class Overlay
        {
            // The coin shop is the shop window on its coins page.
            public void ShowCoinShop()
            {
                Fullscreen.Show<Shop>(shop => shop.ShowPage("coins"));
            }
        }
    }
}
