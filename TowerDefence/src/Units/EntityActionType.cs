namespace TowerDefence.Units
{
	/// <summary>
	/// Keys of per-entity animation dictionaries, so every member is distinct.
	/// </summary>
	public enum EntityActionType
	{
		Unknown = 0,
		Walking,
		Running,
		Jump,
		Fall,
		IdleStand,
		IdleSit,
		Action,
		Building,
		CarryStone,
		TakeStone,
		PutStone,
		ThrowStone,
		DraggingResource,
		PickResource,
		RaisingResource,
		PutFood,
		TakeFood,
		Gathering,
		Tillage,
		GetLiquid,
		PourLiquid,
		PrepareLiquid,
		DraggingLogsToFire,
		InflatingFire,
		TellingFirstLegends,
		GettingDamage,
		GettingStun,
		GotDamageAndMoveOut,
		MeleeAttack,
		RangedAttack,
		ShieldBlock
	}
}
