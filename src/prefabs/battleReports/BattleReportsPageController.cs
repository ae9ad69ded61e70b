namespace prefabs.battleReports
{
    // The battle reports window.
    public class BattleReportsPageController : FullscreenWindow
    {
    }
}
