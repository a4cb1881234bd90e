/*
 * Three wave difficulty levels, numbered 0 to 2 in rising order.
 */
namespace TowerDefence.WaveSettings
{
	public enum WaveLevel
	{
		Easy = 0,
		Middle = 1,
		Hard = 2
	}
}
