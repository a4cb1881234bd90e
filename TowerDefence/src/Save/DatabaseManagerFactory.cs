/*
 * Returns the ESDatabaseManager singleton, which is null until that component's Awake has run.
 */
using TowerDefence.Units;

namespace TowerDefence.Save {
	public class DatabaseManagerFactory {
		public DatabaseManagerFactory() {
		}

		public static IDatabaseManager GetDefaultDatabaseManager() {
			return ESDatabaseManager.GetInstance();
		}
	}
}
