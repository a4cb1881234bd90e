using UnityEngine;

namespace TowerDefence.Save {
	/// <summary>
	/// Makes the save-data class a saved type string names, ready to load its index.
	/// </summary>
	public class SaveDataFactory {
		private static SaveDataFactory instance;

		public static SaveDataFactory GetInstance() {
			if (instance == null) {
				instance = new SaveDataFactory();
			}
			return instance;
		}

		/// <summary>
		/// An unknown type gives a save data that loads and applies nothing, so the rest still
		/// restores.
		/// </summary>
		public ISaveData Create(string type, int index) {
			if (type == GameResourceManagerSaveData.Type()) {
				return new GameResourceManagerSaveData(index);
			}
			if (type == GameUnitSaveData.Type()) {
				return new GameUnitSaveData(index);
			}
			if (type == BuildingSaveData.Type()) {
				return new BuildingSaveData(index);
			}
			if (type == VillagerSaveData.Type()) {
				return new VillagerSaveData(index);
			}
			Debug.LogError("[SaveDataFactory::Create] unknown type " + type);
			return new UnknownSaveData();
		}

		private class UnknownSaveData : ISaveData {
			public void Save(IDatabaseManager manager) {
			}

			public void Load(IDatabaseManager manager) {
			}

			public void Apply() {
			}
		}
	}
}
