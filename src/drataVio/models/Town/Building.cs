using drataVio.models.manager;
using drataVio.models.types;

namespace drataVio.models.Town
{
    public class Building
    {
        public string name;
        public int level;
        public Wares upgradeCosts;

        /// <summary>
        /// The running upgrade of this building, or null.
        /// </summary>
        public NextEntry GetNext()
        {
            return NextModelManager.GetNext(name);
        }
    }
}
