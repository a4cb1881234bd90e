using System;
using TowerDefence.Units;
using UnityEngine;

namespace TowerDefence.Save {
	public class GameUnitSaveData : ISaveData {
		private const string TRANSFORM_TAG = "transform";
		private const string PREFAB_NAME_TAG = "prefabName";
		private const string ID_TAG = "id";

		public static string Type() {
			return "GameUnitSaveData";
		}

		protected int index;
		private Transform transform;
		private string prefabName;
		private string id;

		public GameUnitSaveData(int index) {
			this.index = index;
		}

		public virtual string SavingType() {
			return Type();
		}

		public virtual string SavingId() {
			return id;
		}

		public virtual void Save(IDatabaseManager manager) {
			manager.Save(constractName(ESDatabaseManager.SAVE_DATA_ITEM_TYPE_TAG), SavingType());
			manager.Save(constractName(TRANSFORM_TAG), transform);
			manager.Save(constractName(PREFAB_NAME_TAG), prefabName);
			manager.Save(constractName(ID_TAG), id);
		}

		public virtual void Load(IDatabaseManager manager) {
			if (manager.CanLoad(constractName(TRANSFORM_TAG))) {
				transform = manager.Load<Transform>(constractName(TRANSFORM_TAG));
			}
			if (manager.CanLoad(constractName(PREFAB_NAME_TAG))) {
				prefabName = manager.Load<string>(constractName(PREFAB_NAME_TAG));
			}
			if (manager.CanLoad(constractName(ID_TAG))) {
				id = manager.Load<string>(constractName(ID_TAG));
			}
		}

		public virtual void Apply() {
			// A unit with an empty id cannot be matched and is skipped. A null id is not caught
			// here.
			if (id == string.Empty) {
				return;
			}
			GameUnit unit = GameUnit.FindGameUnit(id);
			// A unit spawned while playing is not in the scene after a restart: it is spawned again
			// from its prefab. Saved state is applied only to an active unit with the same id.
			if (unit == null) {
				unit = spawn(prefabName.Replace("(Clone)", string.Empty));
			}
			if (unit != null && unit.active) {
				unit.Restore(this);
			}
		}

		/// <summary>
		/// The unit brought back from the named prefab; null where the saved unit has none.
		/// </summary>
		protected virtual GameUnit spawn(string prefab) {
			return null;
		}

		/// <summary>
		/// Spawns the prefab through the pool at the saved place and gives it the saved id.
		/// </summary>
		protected GameUnit spawn(string poolName, GameObject prefab) {
			if (prefab == null) {
				return null;
			}
			GameUnit unit = PoolManager.GetInstance().Pools[poolName].Spawn(prefab, transform.position, transform.rotation).GetComponent<GameUnit>();
			unit.Id_ = id;
			return unit;
		}

		public virtual bool CanBeSaved(IDatabaseManager manager) {
			return true;
		}

		public virtual bool CanBeLoaded(IDatabaseManager manager) {
			return true;
		}

		public Transform Transform {
			get {
				return transform;
			}

			set {
				transform = value;
			}
		}

		public string Id {
			get {
				return id;
			}

			set {
				id = value;
			}
		}

		public string PrefabName {
			get {
				return prefabName;
			}
			set {
				prefabName = value;
			}
		}

		protected string constractName(string name) {
			return ESDatabaseManager.ConstructName(name, index);
		}
	}
}
