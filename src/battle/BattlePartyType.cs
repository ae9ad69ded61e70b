namespace battle {
	/// <summary>
	/// The side a unit fights for.
	/// </summary>
	public enum BattlePartyType {
		OWN,
		OPPONENT
	}
}
