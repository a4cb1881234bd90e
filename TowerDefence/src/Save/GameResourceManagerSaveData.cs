/*
 * Saves and restores the game resource manager's resource list as one indexed save item: a count,
 * then each resource's type as an int and its amount. Load rebuilds the list, and Apply passes
 * this object to GameResourceManger.Restore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TowerDefence.Units;
using TowerDefence.Core;
using UnityEngine;

namespace TowerDefence.Save {
	public class GameResourceManagerSaveData : ISaveData {
		private const string RESOURCES_TAG = "resources";
		private const string RESOURCE_NAME_TAG = "name";
		private const string RESOURCE_VALUE_TAG = "value";

		public static string Type() {
			return "GameResourceManagerSaveData";
		}

		private int index;
		private List<GameResource> resources;

		public List<GameResource> Resources {
			get {
				return resources;
			}

			set {
				resources = value;
			}
		}

		public GameResourceManagerSaveData(int index) {
			this.index = index;
		}

		public string SavingType() {
			return Type();
		}

		public string SavingId() {
			return SavingType();
		}

		/// <summary>
		/// Keys carry both the resource position and the item index. For example, resource 2 of
		/// item 0 is saved under "name_2", which becomes hod_database.txt?tag=name_2_index_0.
		/// Resources must be set before this runs.
		/// </summary>
		public void Save(IDatabaseManager manager) {
			manager.Save(constractName(ESDatabaseManager.SAVE_DATA_ITEM_TYPE_TAG), SavingType());
			manager.Save(constractName(RESOURCES_TAG), resources.Count);
			for (int i = 0; i < resources.Count; i++) {
				manager.Save(constractName(RESOURCE_NAME_TAG + "_" + i), (int)resources[i].Type);
				manager.Save(constractName(RESOURCE_VALUE_TAG + "_" + i), resources[i].Amount);
			}
		}

		public void Load(IDatabaseManager manager) {
			// Starts from an empty list, so a missing count gives no resources. A resource whose
			// name or value key is absent is logged and skipped, so the list can end up shorter
			// than the count.
			resources = new List<GameResource>();
			if (!manager.CanLoad(constractName(RESOURCES_TAG))) {
				return;
			}
			int gameResCount = manager.Load<int>(constractName(RESOURCES_TAG));
			for (int i = 0; i < gameResCount; i++) {
				if (manager.CanLoad(constractName(RESOURCE_NAME_TAG + "_" + i)) && manager.CanLoad(constractName(RESOURCE_VALUE_TAG + "_" + i))) {
					// The enum was stored as its int value, so reordering GameResourceType members
					// would change what old saves load as.
					GameResourceType gameResType = (GameResourceType)manager.Load<int>(constractName(RESOURCE_NAME_TAG + "_" + i));
					float amount = manager.Load<float>(constractName(RESOURCE_VALUE_TAG + "_" + i));
					resources.Add(new GameResource(gameResType, amount));
				}
				else
					Debug.Log("[GameResourceManagerSaveData::Load] cannot load data");
			}

		}

		public bool CanBeSaved(IDatabaseManager manager) {
			return true;
		}

		public bool CanBeLoaded(IDatabaseManager manager) {
			return true;
		}

		public void Apply() {
			GameResourceManger.GetInstance().Restore(this);
		}

		protected string constractName(string name) {
			return ESDatabaseManager.ConstructName(name, index);
		}
	}
}
