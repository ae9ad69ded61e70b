using drataVio.models;
using UnityEngine.UI;

namespace prefabs
{
    // The outposts window for one ware type; its title names the building that stores the ware.
    public class OutpostsPageController : FullscreenWindow
    {
        public Text title;

        public void SetType(string wareType)
        {
            string building = wareType == "money" ? "moneyDepot" : Constants.Outpost.WARETYPE_TO_SHOP[wareType];
            title.text = Models.i18n.Get("building." + building + ".name");
        }
    }
}
