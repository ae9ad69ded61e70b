/*
 * The four ware names as one shared array, in a fixed order.
 */
namespace drataVio.models.types
{
    public static class WareTypes
    {
        public static readonly string[] ALL = { "money", "food", "wood", "iron" };
    }
}
