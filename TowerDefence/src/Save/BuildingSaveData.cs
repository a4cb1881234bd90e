/*
 * Saves and restores a building's built and static flags, upgrade level, creation-stage model
 * index and job state, on top of the data the base unit save keeps. Save writes the base data
 * first and then each value under a key made from its tag. Load reads the base data first and then
 * each value, but only where the manager can load its key. SavingType returns the name that
 * SaveDataFactory matches to make this class again.
 */
using TowerDefence.Units;

namespace TowerDefence.Save {
	public class BuildingSaveData : GameUnitSaveData {
		private const string IS_BUILT_TAG = "isBuilt";
		private const string IS_STATIC_TAG = "isStatic";
		private const string UPGRADE_LEVEL_TAG = "upgradeLevel";
		private const string CREATION_STAGE_TAG = "creationStage";
		private const string INTERNAL_STATE_TAG = "internalState";

		public static new string Type() {
			return "BuildingSaveData";
		}

		public BuildingSaveData(int index) : base(index) {
		}

		public bool IsBuilt { get; set; }
		public bool IsStatic { get; set; }
		public int CurrentUpgradeLevel { get; set; }
		public int CurrentCreationStageModelIndex { get; set; }
		public BuildingInternalState InternalState { get; set; }

		public override string SavingType() {
			return Type();
		}

		/// <summary>
		/// Towers and traps come from the prefabs of their building infos.
		/// </summary>
		protected override GameUnit spawn(string prefab) {
			return spawn("Towers", BuildingsGlobal.GetInstance().GetPrefab(prefab));
		}

		public override void Save(IDatabaseManager manager) {
			base.Save(manager);
			manager.Save(constractName(IS_BUILT_TAG), IsBuilt);
			manager.Save(constractName(IS_STATIC_TAG), IsStatic);
			manager.Save(constractName(UPGRADE_LEVEL_TAG), CurrentUpgradeLevel);
			manager.Save(constractName(CREATION_STAGE_TAG), CurrentCreationStageModelIndex);
			// Stored as the enum's integer value and cast back on Load, so the enum numbers must
			// stay fixed.
			manager.Save(constractName(INTERNAL_STATE_TAG), (int)InternalState);
		}

		public override void Load(IDatabaseManager manager) {
			base.Load(manager);
			// A missing key leaves its property at the default (false, 0 or None), so a save
			// without that key still loads.
			if (manager.CanLoad(constractName(IS_BUILT_TAG))) {
				IsBuilt = manager.Load<bool>(constractName(IS_BUILT_TAG));
			}
			if (manager.CanLoad(constractName(IS_STATIC_TAG))) {
				IsStatic = manager.Load<bool>(constractName(IS_STATIC_TAG));
			}
			if (manager.CanLoad(constractName(UPGRADE_LEVEL_TAG))) {
				CurrentUpgradeLevel = manager.Load<int>(constractName(UPGRADE_LEVEL_TAG));
			}
			if (manager.CanLoad(constractName(CREATION_STAGE_TAG))) {
				CurrentCreationStageModelIndex = manager.Load<int>(constractName(CREATION_STAGE_TAG));
			}
			if (manager.CanLoad(constractName(INTERNAL_STATE_TAG))) {
				InternalState = (BuildingInternalState)manager.Load<int>(constractName(INTERNAL_STATE_TAG));
			}
		}
	}
}
