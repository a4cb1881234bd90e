/*
 * Save data written and read through a database manager, then applied.
 */
namespace TowerDefence.Save {
	public interface ISaveData {
		void Save(IDatabaseManager manager);
		void Load(IDatabaseManager manager);
		void Apply();
	}
}
