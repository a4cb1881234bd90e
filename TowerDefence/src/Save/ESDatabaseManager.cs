/*
 * Keeps a list of registered items and, through ES2Adapter, writes each one as save data under
 * keys built from a store file name, a tag and the item's list index. Awake publishes the
 * component as the singleton. Start queues an ESRestoreActionHandler with GameHandler, so LoadData
 * runs later as a late-update action. Loading builds and loads every save data object first and
 * applies them only after that. The restoringComplite flag links saving to loading: SaveAll writes
 * nothing until a restore has finished. A separate run-flags file holds the first-run and
 * first-home flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TowerDefence.Units;
using TowerDefence.Core;

namespace TowerDefence.Save {
	[Serializable()]
	public class ESDatabaseManagerSettings {
		public bool SaveOnApplicationQuit = true;
		public bool LoadOnStart = true;
	}

	public class ESDatabaseManager : MonoBehaviour, IDatabaseManager {
		public ESDatabaseManagerSettings DatabaseManagerSettings_ = new ESDatabaseManagerSettings();

		public const string RUN_FLAGS_FILE_NAME = "run_flags.txt";
		public const string FIRST_RUN_TAG = "first_run_flag";
		public const string INITIAL_HOME_CRETED_TAG = "init_home_created";
		public const string STORE_FILE_NAME = "hod_database.txt";
		public const string ITEMS_COUNT_TAG = "itemsCount";
		public const string SAVE_DATA_ITEM_TYPE_TAG = "type";
		private const string TAG_TAG = "?tag=";
		private const string INDEX_TAG = "_index_";

		private List<IDatabaseItem> items = new List<IDatabaseItem>();
		/// <summary>
		/// Set by LoadData whether or not a save existed, and until then SaveAll does nothing.
		/// </summary>
		private bool restoringComplite = false;

		/// <summary>
		/// Keys take the form file?tag=name, for example run_flags.txt?tag=first_run_flag. The part
		/// before ?tag= is the bare file name that Exists and Delete are also called with.
		/// </summary>
		private static string ConstructRunFlagsName(string name) {
			return RUN_FLAGS_FILE_NAME + TAG_TAG + name;
		}

		public static string ConstructName(string name) {
			return STORE_FILE_NAME + TAG_TAG + name;
		}

		/// <summary>
		/// Per-item key: ConstructName("type", 3) gives "hod_database.txt?tag=type_index_3", so
		/// each item's values are kept apart by its list index.
		/// </summary>
		public static string ConstructName(string name, int index) {
			return ConstructName(name) + INDEX_TAG + index;
		}

		private static ESDatabaseManager instance;

		/// <remarks>
		/// it is incorrect to subscribe to listener in awake.
		/// there is no guarantee that target object will be initialized by this time.
		/// </remarks>
		public void Awake() {
			instance = this;
		}

		public void Start() {
			// The restore is handed to GameHandler as a late-update action instead of running
			// here, so LoadData runs after startup.
			GameHandler.GetInstance().gameObject.BroadcastMessage(GameHandler.ADD_LATE_UPDATE_ACTION_HANDLER, new ESRestoreActionHandler());
		}

		public static ESDatabaseManager GetInstance() {
			return instance;
		}

		public void OnApplicationQuit() {
			SaveAll();
		}

		public void OnApplicationPause() {
			SaveAll();
		}

		/// <summary>
		/// Nothing is saved before the save is restored, so the saved game is not overwritten by a
		/// fresh one.
		/// </summary>
		public void SaveAll() {
			if (!DatabaseManagerSettings_.SaveOnApplicationQuit || !restoringComplite) {
				return;
			}
			SaveData();
		}

		/// <summary>
		/// List order sets each item's save index. A duplicate is logged and refused with false.
		/// </summary>
		public bool Register(IDatabaseItem item) {
			if (items.Contains(item)) {
				Debug.LogError("[DatabaseManager::Register] register twice");
				return false;
			}
			items.Add(item);
			return true;
		}

		public void UnRegister(IDatabaseItem item) {
			if (!items.Contains(item)) {
				Debug.LogError("[DatabaseManager::UnRegister] try to unregister not existing object");
				return;
			}
			items.Remove(item);
		}

		/// <summary>
		/// True only when the file, the tag and a stored true all exist. The short-circuit means
		/// Load is reached only after both Exists checks pass.
		/// </summary>
		public bool IsFirstRunFlagExist() {
			return ES2Adapter.Exists(RUN_FLAGS_FILE_NAME) && ES2Adapter.Exists(ConstructRunFlagsName(FIRST_RUN_TAG)) && ES2Adapter.Load<bool>(ConstructRunFlagsName(FIRST_RUN_TAG));
		}

		public bool IsFirstHomeCreated() {
			return ES2Adapter.Exists(RUN_FLAGS_FILE_NAME) && ES2Adapter.Exists(ConstructRunFlagsName(INITIAL_HOME_CRETED_TAG)) && ES2Adapter.Load<bool>(ConstructRunFlagsName(INITIAL_HOME_CRETED_TAG));
		}

		public void SetFirstHomeCreated() {
			ES2Adapter.Save(true, ConstructRunFlagsName(INITIAL_HOME_CRETED_TAG));
		}

		public void SetFirstRunFlag() {
			ES2Adapter.Save(true, ConstructRunFlagsName(FIRST_RUN_TAG));
		}

		public bool IsSavingExist() {
			return ES2Adapter.Exists(STORE_FILE_NAME);
		}

		/// <summary>
		/// Deletes both files by their bare names, which clears the saved game and both run flags.
		/// </summary>
		public void Reset() {
			if (ES2Adapter.Exists(STORE_FILE_NAME)) {
				ES2Adapter.Delete(STORE_FILE_NAME);
			}
			if (ES2Adapter.Exists(RUN_FLAGS_FILE_NAME)) {
				ES2Adapter.Delete(RUN_FLAGS_FILE_NAME);
			}
		}

		public void Save<T>(string name, T value) {
			ES2Adapter.Save(value, name); //tag available only for files, not for properties.
		}

		public bool CanLoad(string name) {
			return ES2Adapter.Exists(name);
		}

		public T Load<T>(string name) {
			return ES2Adapter.Load<T>(name);
		}

		/// <summary>
		/// The store file is deleted once it has been applied, so IsSavingExist stays false until
		/// SaveData writes again. restoringComplite is set even when there is no save, so a new
		/// game can still be saved.
		/// </summary>
		public void LoadData() {
			if (ES2Adapter.Exists(STORE_FILE_NAME)) {
				loadHelper(STORE_FILE_NAME);
				ES2Adapter.Delete(STORE_FILE_NAME);
			}
			restoringComplite = true;
		}

		/// <summary>
		/// Writes the item count first, then each item under its index i. On load, this count
		/// bounds how many indexes are read. The first-run flag is written only on the first save.
		/// </summary>
		public void SaveData() {
			ES2Adapter.Save(items.Count, ConstructName(ITEMS_COUNT_TAG));
			for (int i = 0; i < items.Count; i++) {
				items[i].Store(i).Save(this);
			}
			if (!IsFirstRunFlagExist()) {
				SetFirstRunFlag();
			}
		}

		public bool IsRestoringComplite() {
			return restoringComplite;
		}

		private void loadHelper(string filename) {
			// Applying starts only after every item has been loaded, so no Apply call runs while
			// later items are still unread.
			int itemsCount = ES2Adapter.Load<int>(ConstructName(ITEMS_COUNT_TAG));
			List<ISaveData> saveDatas = new List<ISaveData>();
			for (int i = 0; i < itemsCount; i++) {
				loadItem(i, saveDatas);
			}
			foreach (ISaveData saveData in saveDatas) {
				saveData.Apply();
			}
			restoringComplite = true;
		}

		private void loadItem(int index, List<ISaveData> saveDatas) {
			// The type string that each item saved under its "type" key lets SaveDataFactory pick
			// the ISaveData class. The object is built with the same index so its keys match.
			string type = ES2Adapter.Load<string>(ConstructName(SAVE_DATA_ITEM_TYPE_TAG, index));
			ISaveData saveData = SaveDataFactory.GetInstance().Create(type, index);
			saveData.Load(this);
			saveDatas.Add(saveData);
		}
	}
}
