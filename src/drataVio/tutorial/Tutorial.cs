using drataVio.models;
using drataVio.models.types;

namespace drataVio.tutorial
{
    // The town's tutorial steps. Each factory gives its step while the town calls for it and it was not shown yet,
    // otherwise null.
    public static class Tutorial
    {
        // Units can be trained.
        public static ATutorialStep TrainingStep()
        {
            return Step("training", UnitClass.BATTLE.GetRecruitableUnitCount() > 0);
        }

        // The clan tent stands, and the player has no clan yet.
        public static ATutorialStep ClanTentReadyStep()
        {
            return Step("clanTentReady", Models.user.builtBuildings.ContainsKey("clanTent") && !Models.user.hasGroup);
        }

        // The builder is idle.
        public static ATutorialStep EnergyStep()
        {
            return Step("energy", Models.town.nexts.Length == 0);
        }

        private static ATutorialStep Step(string key, bool due)
        {
            return due && !ATutorialStep.IsDone(key) ? new HintStep(key) : null;
        }

        private class HintStep : ATutorialStep
        {
            public HintStep(string key) : base(key)
            {
            }

            public override string GetText()
            {
                return Models.i18n.Get("tutorial." + key);
            }
        }
    }
}
