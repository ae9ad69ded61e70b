namespace battle {
	/// <summary>
	/// The opponent shown on the pre-battle screen.
	/// </summary>
	public class BattleTargetModel {
		public string name;
	}
}
