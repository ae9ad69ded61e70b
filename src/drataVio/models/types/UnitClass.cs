/*
 * Typed unit-class key with one instance, BATTLE. Its two counts are read from the current town's
 * recruitableUnits and nextUnits tables, using the name given at construction as the key. The
 * private constructor keeps the static fields as the only instances.
 */
namespace drataVio.models.types
{
    public class UnitClass
    {
        public static readonly UnitClass BATTLE = new UnitClass("battle");

        private readonly string _name;

        private UnitClass(string name)
        {
            _name = name;
        }

        public int GetRecruitableUnitCount()
        {
            return Models.town.recruitableUnits[_name];
        }

        public int GetNextUnitCount()
        {
            return Models.town.nextUnits[_name];
        }
    }
}
