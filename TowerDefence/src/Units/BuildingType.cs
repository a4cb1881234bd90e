namespace TowerDefence.Units
{
	/// <summary>
	/// Stored as integers, so values stay fixed. House1..House3 are contiguous; towers and traps
	/// have the values TowerType and TrapType give them.
	/// </summary>
	public enum BuildingType
	{
		Unknown = 0,
		House1 = 1,
		House2 = 2,
		House3 = 3,
		Hut = 4,
		HutTypeTwo = 5,
		Garden = 6,
		HunterHut = 7,
		Bastion = 8,
		WideBastion = 9,
		Mouth = 10,
		HotRain = 11,
		Stonework = 12,
		PricklyBush = 13,
		StoneCollapse = 14,
		Coals = 15,
		StorytellerFireplace = 16,
		Cave = 17,
		MasonBridge = 18,
		SimpleBridge = 19
	}
}
