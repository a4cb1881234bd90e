/*
 * Implemented by objects that give their save data for an index.
 */
namespace TowerDefence.Save {
	public interface IDatabaseItem {
		ISaveData Store(int index);
	}
}
