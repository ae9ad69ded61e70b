using drataVio.models;

namespace drataVio.core.actions
{
    // Uses one charge of an inventory item, on the target with targetId where the item needs one.
    public class ConsumeInventoryItem : AbstractAction<ConsumeInventoryItem.Result>
    {
        public string clazz;
        public string type;
        public string targetId;

        public ConsumeInventoryItem(ActionButton button, Inventory.Item item, string targetId) : base(button)
        {
            clazz = item.clazz.ToString();
            type = item.type;
            this.targetId = targetId;
        }

        public class Result : AResult
        {
            public int deltaCharges;
        }
    }
}
