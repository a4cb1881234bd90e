/*
 * The database the save classes go through: registering items, saving and loading values by name,
 * and first-run flags.
 */
namespace TowerDefence.Save {
	public interface IDatabaseManager {
		bool Register(IDatabaseItem item);
		void UnRegister(IDatabaseItem item);
		void Reset();
		void Save<T>(string name, T value);
		bool CanLoad(string name);
		T Load<T>(string name);
		bool IsRestoringComplite();
		bool IsFirstRunFlagExist();
		bool IsFirstHomeCreated();
		void SetFirstHomeCreated();
		void SetFirstRunFlag();
	}
}
