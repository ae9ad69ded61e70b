using drataVio.models.Town;

namespace drataVio.core.actions
{
    // Starts the upgrade of the building named building, paid with the town's wares.
    public class UpgradeBuilding : AbstractAction<DefaultResult>
    {
        public string building;

        public UpgradeBuilding(ActionButton button, Building building) : base(button)
        {
            this.building = building.name;
        }
    }
}
