using drataVio.models.Town;

namespace drataVio.core.actions
{
    // Starts the upgrade of the building named building, paying what is missing with coins.
    public class BuyAndStartBuilding : BuyAndStart
    {
        public string building;

        public BuyAndStartBuilding(ActionButton button, Building building, int coins) : base(button, coins)
        {
            this.building = building.name;
        }
    }
}
