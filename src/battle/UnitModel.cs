namespace battle {
	/// <summary>
	/// A squad: the number of units of one type on one side.
	/// </summary>
	public class UnitModel {
		public readonly BattlePartyType partyType;
		public readonly string type;
		public readonly int num;

		public UnitModel(BattlePartyType partyType, string type, int num) {
			this.partyType = partyType;
			this.type = type;
			this.num = num;
		}
	}
}
