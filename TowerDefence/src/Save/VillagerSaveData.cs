/*
 * Saves and restores a villager's unit data plus the building it belongs to. That building is
 * stored as its Id_, or as an empty string when it has none. On load the Id_ is looked up with
 * GameUnit.FindGameUnit, and a result that is not a Building leaves BelongsTo null.
 */
using TowerDefence.Units;

namespace TowerDefence.Save {
	public class VillagerSaveData : GameUnitSaveData {
		private const string BELONGS_TO_TAG = "belongsTo";

		public static new string Type() {
			return "VillagerSaveData";
		}

		public VillagerSaveData(int index) : base(index) {
		}

		/// <summary>
		/// Saved as the building's Id_ and found again by it when loading.
		/// </summary>
		public Building BelongsTo { get; set; }

		public override string SavingType() {
			return Type();
		}

		protected override GameUnit spawn(string prefab) {
			VillagersManager villagers = VillagersManager.GetInstance();
			// Any prefab name other than the woman villager's spawns the man villager.
			return spawn("Villagers", villagers.WomanVilager.name == prefab ? villagers.WomanVilager : villagers.ManVilager);
		}

		public override void Save(IDatabaseManager manager) {
			base.Save(manager);
			manager.Save(constractName(BELONGS_TO_TAG), BelongsTo != null ? BelongsTo.Id_ : string.Empty);
		}

		public override void Load(IDatabaseManager manager) {
			base.Load(manager);
			if (manager.CanLoad(constractName(BELONGS_TO_TAG))) {
				BelongsTo = GameUnit.FindGameUnit(manager.Load<string>(constractName(BELONGS_TO_TAG))) as Building;
			}
		}
	}
}
