namespace drataVio.core.actions
{
    public class GetBattleInfo : AbstractAction<GetBattleInfo.Result>
    {
        // The data of a running battle.
        public class Result : AResult
        {
        }
    }
}
