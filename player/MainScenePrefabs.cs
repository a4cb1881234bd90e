/*
 * Builds in code every template object the main scene spawns from, and registers each one with the
 * game's managers. Build first creates one stone projectile and passes it to the tower, villager
 * and enemy builders. It then fills BuildingsGlobal's info lists with prices, gives
 * VillagersManager and GameResourceManger their templates, lays a PathManager along
 * MainScenePlatforms.EnemyPath and adds nine waves to the WaveManager. Each template starts from a
 * root, either a box collider made by Template or a bare object, gets children placed by Child and
 * reflection-filled fields, and is finished by Done. Clips, Parts and Points fill public fields by
 * their type, naming each created clip or child after its field.
 */
using System.Collections.Generic;
using System.Reflection;
using TowerDefence.Core;
using TowerDefence.Units;
using TowerDefence.Units.VillagerProfessions;
using TowerDefence.WaveSettings;
using UnityEngine;

namespace TowerDefence.Player
{
	/// <summary>
	/// The prefabs (villagers, towers, traps, enemies, food packs, projectiles), held outside the scene
	/// and spawned through the pools, and the buildings' infos and prices.
	/// </summary>
	public static class MainScenePrefabs
	{
		public static void Build(GameObject game, WaveManager waves)
		{
			// One projectile template serves every shooter: tower templates, both villagers (their
			// stone throw) and all six enemy kinds receive this same object.
			GameObject stone = Projectile("Stone");
			BuildingsGlobal global = game.GetComponent<BuildingsGlobal>();
			// Houses and bridges go into BuildingsInfos with a blank Model prefab; the last
			// argument is the single food price, e.g. a Hut costs 50 food and a SimpleBridge 20.
			Info<BuildingInfo>(global.BuildingsInfos, BuildingType.Hut, Model("Hut"), 50f);
			Info<BuildingInfo>(global.BuildingsInfos, BuildingType.HutTypeTwo, Model("HutTypeTwo"), 50f);
			Info<BuildingInfo>(global.BuildingsInfos, BuildingType.Garden, Model("Garden"), 20f);
			Info<BuildingInfo>(global.BuildingsInfos, BuildingType.HunterHut, Model("HunterHut"), 30f);
			Info<BuildingInfo>(global.BuildingsInfos, BuildingType.Stonework, Model("Stonework"), 60f);
			Info<BuildingInfo>(global.BuildingsInfos, BuildingType.StorytellerFireplace, Model("StorytellerFireplace"), 60f);
			Info<BuildingInfo>(global.BuildingsInfos, BuildingType.MasonBridge, Model("MasonBridge"), 40f);
			Info<BuildingInfo>(global.BuildingsInfos, BuildingType.SimpleBridge, Model("SimpleBridge"), 20f);
			// Towers pass a null list, so Info adds nothing itself; the returned TowerInfo is
			// added to TowersInfos here instead.
			global.TowersInfos.Add(Info<TowerInfo>(null, BuildingType.Bastion, Tower<Bastion>("Bastion", stone), 25f));
			global.TowersInfos.Add(Info<TowerInfo>(null, BuildingType.Mouth, Tower<Mouth>("Mouth", stone), 40f));
			global.TowersInfos.Add(Info<TowerInfo>(null, BuildingType.HotRain, Tower<HotRain>("HotRain", stone), 50f));
			// Traps register in TrapInfos through Info's own list argument.
			Info<BuildingInfo>(global.TrapInfos, BuildingType.PricklyBush, Trap("PricklyBush"), 10f);
			Info<BuildingInfo>(global.TrapInfos, BuildingType.StoneCollapse, Trap("StoneCollapse"), 15f);
			Info<BuildingInfo>(global.TrapInfos, BuildingType.Coals, Trap("Coals"), 20f);

			VillagersManager villagers = game.GetComponent<VillagersManager>();
			villagers.ManVilager = Villager("Man", stone);
			villagers.WomanVilager = Villager("Woman", stone);
			villagers.EntitiesAnimations = AllClips("Villager");
			game.GetComponent<GameResourceManger>().ResourcePrefab = Pack();

			// The enemies' route gets one child waypoint per point of
			// MainScenePlatforms.EnemyPath, in order: four waypoints, from x 58 in the east to x
			// -45 by the cave.
			PathManager path = SceneKit.Object("EnemyPath", null).AddComponent<PathManager>();
			path.width = 1f;
			path.waypoints = new Transform[MainScenePlatforms.EnemyPath.Length];
			for (int i = 0; i < path.waypoints.Length; i++)
			{
				path.waypoints[i] = SceneKit.Object("Waypoint" + i, path.gameObject).transform;
				path.waypoints[i].position = MainScenePlatforms.EnemyPath[i];
			}
			// Each enemy template is built once and shared by every wave below that names it.
			GameObject pygmy = Enemy<Pygmy>("Pygmy", stone), thick = Enemy<ThickPygmy>("ThickPygmy", stone);
			GameObject panther = Enemy<Panther>("Panther", stone), bear = Enemy<CaveBear>("CaveBear", stone);
			GameObject ostrich = Enemy<Strutiozavr>("Strutiozavr", stone), rex = Enemy<Tyrannosaur>("Tyrannosaur", stone);
			// Three waves per technical level (Zero, Third, Sixth), one per difficulty. The
			// arguments after the path alternate prefab and count; e.g. the Zero Hard wave sends 4
			// Pygmy, 2 ThickPygmy and 1 Panther, seven enemies, for 150 food.
			Wave(waves, GameTechnicalLevel.Zero, WaveLevel.Easy, 60f, path, pygmy, 3);
			Wave(waves, GameTechnicalLevel.Zero, WaveLevel.Middle, 100f, path, pygmy, 3, thick, 2);
			Wave(waves, GameTechnicalLevel.Zero, WaveLevel.Hard, 150f, path, pygmy, 4, thick, 2, panther, 1);
			Wave(waves, GameTechnicalLevel.Third, WaveLevel.Easy, 90f, path, pygmy, 3, panther, 2);
			Wave(waves, GameTechnicalLevel.Third, WaveLevel.Middle, 150f, path, thick, 3, panther, 2, bear, 1);
			Wave(waves, GameTechnicalLevel.Third, WaveLevel.Hard, 220f, path, thick, 4, bear, 2, ostrich, 1);
			Wave(waves, GameTechnicalLevel.Sixth, WaveLevel.Easy, 150f, path, panther, 3, ostrich, 2);
			Wave(waves, GameTechnicalLevel.Sixth, WaveLevel.Middle, 250f, path, bear, 3, ostrich, 2, rex, 1);
			Wave(waves, GameTechnicalLevel.Sixth, WaveLevel.Hard, 350f, path, bear, 4, ostrich, 3, rex, 2);
		}

		/// <summary>
		/// A hunt: its food and its enemies, given as prefab, count, prefab, count ...
		/// </summary>
		static void Wave(WaveManager waves, GameTechnicalLevel technical, WaveLevel level, float food, PathManager path, params object[] groups)
		{
			// Every wave spawns at the same 2-second interval; only the food and the enemy groups
			// differ.
			WaveManager.Wave wave = new WaveManager.Wave { TechnicalLevel = technical, Level = level, SpawnInterval = 2f };
			wave.Food = new GameResource(GameResourceType.Food, food);
			// Groups are read in pairs, so they must alternate a GameObject and a boxed int. A
			// wrong type fails its cast, and an odd length puts groups[i + 1] out of range.
			for (int i = 0; i < groups.Length; i += 2)
				wave.Enemies.Add(new WaveManager.EnemyGroup { Prefab = (GameObject)groups[i], Count = (int)groups[i + 1], Path = path });
			waves.Waves.Add(wave);
		}

		static T Info<T>(List<BuildingInfo> list, BuildingType type, GameObject prefab, float food) where T : BuildingInfo, new()
		{
			// Every info takes its UI icon from MainSceneGui.Icon for the same type and gets
			// exactly one price entry, in food.
			T info = new T { BuildingType = type, GamePrefab = prefab, UIPrefab = MainSceneGui.Icon(type) };
			info.Prices = new List<GameResource> { new GameResource(GameResourceType.Food, food) };
			// With a null list the caller stores the info itself, as Build does for towers.
			if (list != null) list.Add(info);
			return info;
		}

		/// <summary>
		/// A template: a box collider on the root; Done takes it out of the scene once assembled.
		/// </summary>
		static GameObject Template(string name, string layer, Vector3 size)
		{
			// Box raises the collider's center by half the height, so the box rests on the root's
			// origin; e.g. a tower's 6-high box spans y 0 to 6.
			return MainScenePlatforms.Box(name, Vector3.zero, size, layer);
		}

		/// <summary>
		/// The prefab of a building that stands in the scene: a blank model its info names.
		/// </summary>
		static GameObject Model(string name)
		{
			// Gets no collider and no components: only the object that the info points to.
			return Done(SceneKit.Object(name, null));
		}

		static GameObject Done(GameObject go)
		{
			// Every builder returns through here as its last step, after all children and fields
			// are attached.
			Engine.MarkPrefab(go);
			return go;
		}

		static GameObject Child(string name, GameObject parent, Vector3 offset)
		{
			GameObject go = SceneKit.Object(name, parent);
			// The offset is local, so children move with their parent. Children of a level model
			// are also hidden while that model is inactive.
			go.transform.localPosition = offset;
			return go;
		}

		/// <summary>
		/// A short clip for every kind of action (a profession's own clips, the villagers' shared ones).
		/// </summary>
		public static List<ActionAnimationPair> AllClips(string owner)
		{
			List<ActionAnimationPair> clips = new List<ActionAnimationPair>();
			// Makes one 0.5-second clip per EntityActionType value, each named owner plus the
			// value's name.
			foreach (EntityActionType type in System.Enum.GetValues(typeof(EntityActionType)))
				clips.Add(new ActionAnimationPair { ActionType = type, Clip = SceneKit.Clip(owner + type, 0.5f) });
			return clips;
		}

		/// <summary>
		/// Every AnimationClip field of the component gets a short clip named after the field.
		/// </summary>
		public static void Clips(Component component)
		{
			// GetType gives the runtime class, so public fields inherited from base classes are
			// filled too; fields of any other type are left untouched.
			foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				if (field.FieldType == typeof(AnimationClip)) field.SetValue(component, SceneKit.Clip(field.Name, 0.5f));
		}

		/// <summary>
		/// A tower with three levels: its range sphere (Ignore Raycast), range indicator, health bar,
		/// entrance and, per level, its model, status panel and the points its villagers work at.
		/// </summary>
		static GameObject Tower<T>(string name, GameObject projectile) where T : TowerBase
		{
			GameObject go = Template(name, "Tower", new Vector3(5f, 6f, 5f));
			T tower = go.AddComponent<T>();
			tower.DefaultHealth_ = 5;
			MainScenePlatforms.Stages(tower, 2);
			tower.Entrance = Child("Entrance", go, new Vector3(0f, 0f, -4f)).AddComponent<ActionPoint>();
			tower.Entrance.gameObject.AddComponent<Node>();
			GameObject range = Child("RangeTrigger", go, Vector3.zero);
			range.layer = 2;
			// The sphere's radius is not set here; each level's radius is kept in its
			// UpgradeOptions.
			SphereCollider sphere = range.AddComponent<SphereCollider>();
			sphere.isTrigger = true;
			range.AddComponent<RangeTrigger>();
			tower.RangeTrigger = range.transform;
			tower.RangeIndicator = Child("RangeIndicator", go, Vector3.zero);
			SceneKit.Renderer(tower.RangeIndicator, new Vector3(2f, 0.1f, 2f)).enabled = false;
			tower.HealthBarGO = Child("HealthBar", go, new Vector3(0f, 7f, 0f)).AddComponent<UISlider>();
			GameObject[] models = MainScenePlatforms.Models(go, 3);
			// Per level the stats grow step by step. Level 0 has damage 1, one target, radius 15
			// and one villager inside; level 2 has damage 3, three targets, radius 21 and two
			// inside.
			for (int level = 0; level < 3; level++)
			{
				UpgradeOptions options = new UpgradeOptions {
					shootDelay = 1f, damage = 1 + level, targetCount = 1 + level, radius = 15f + 3f * level,
					AllowedUnitsCountInside = level == 0 ? 1 : 2, SwapModel = models[level],
					StatusPanelPosition = Child("StatusPanelPosition", models[level], new Vector3(0f, 8f, 0f)),
				};
				// The status panel and its position both sit 8 units up under the level's model,
				// and the panel is also switched off on its own.
				options.StatusPanel = Child("StatusPanel", models[level], new Vector3(0f, 8f, 0f)).AddComponent<StatusPanel>();
				options.StatusPanel.gameObject.SetActive(false);
				options.PointsContainer = Points(tower, models[level]);
				tower.Options.Add(options);
			}
			// Only towers deriving from ShootingTower get the projectile, a shot position at the
			// top of the 6-high box and 2.5 forward, and a 90-degree shot angle.
			ShootingTower shooting = tower as ShootingTower;
			if (shooting != null)
			{
				shooting.projectile = projectile;
				shooting.shotPos = Child("ShotPosition", go, new Vector3(0f, 6f, 2.5f)).transform;
				shooting.ShotAngle = 90f;
			}
			Mouth mouth = tower as Mouth;
			if (mouth != null)
			{
				mouth.BottomPart = Child("BottomPart", go, Vector3.zero);
				mouth.BottomPart.SetActive(false);
			}
			return Done(go);
		}

		/// <summary>
		/// The points a tower's villagers work at on one level, in the container its class reads.
		/// </summary>
		static MonoBehaviour Points(TowerBase tower, GameObject model)
		{
			GameObject go = Child("Points", model, Vector3.zero);
			// The container class follows the tower class; any tower that is neither Bastion nor
			// Mouth gets the HotRain container.
			MonoBehaviour container = tower is Bastion ? go.AddComponent<BastionPointContainer>()
				: tower is Mouth ? go.AddComponent<MouthPointContainer>()
				: (MonoBehaviour)go.AddComponent<HotRainPointContainer>();
			int i = 0;
			// Each Transform field gets a child named after it. The children form a row one unit
			// apart from x -1.5, at height 5, in the order GetFields returns the fields.
			foreach (FieldInfo field in container.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				if (field.FieldType == typeof(Transform))
					field.SetValue(container, Child(field.Name, go, new Vector3(-1.5f + i++, 5f, 1f)).transform);
			return container;
		}

		static GameObject Trap(string name)
		{
			GameObject go = Template(name, "Building", new Vector3(5f, 1f, 5f));
			// Trap, pack and projectile boxes are all triggers.
			go.GetComponent<BoxCollider>().isTrigger = true;
			TrapBase trap = go.AddComponent<TrapBase>();
			// Unlike a tower's entrance, a trap's entrance gets no Node.
			trap.Entrance = Child("Entrance", go, new Vector3(0f, 0f, -3f)).AddComponent<ActionPoint>();
			return Done(go);
		}

		static GameObject Pack()
		{
			GameObject go = Template("FoodPack", "ResourcePack", new Vector3(1f, 1f, 1f));
			go.GetComponent<BoxCollider>().isTrigger = true;
			go.AddComponent<StolenPackage>();
			return Done(go);
		}

		static GameObject Projectile(string name)
		{
			GameObject go = Template(name, "Ignore Raycast", new Vector3(0.5f, 0.5f, 0.5f));
			go.GetComponent<BoxCollider>().isTrigger = true;
			go.AddComponent<FlyingProjectile>().speed = 30f;
			return Done(go);
		}

		/// <summary>
		/// A villager: its clips, an Animation, its tools and professions, the points it
		/// carries food and throws stones from.
		/// </summary>
		static GameObject Villager(string name, GameObject stone)
		{
			GameObject go = Template(name, "Entity", new Vector3(1f, 2f, 1f));
			go.tag = "Entity";
			go.AddComponent<Animation>();
			Villager villager = go.AddComponent<Villager>();
			// Clips fills the villager's own AnimationClip fields; Parts then gives each part
			// component it creates its own clips.
			Clips(villager);
			villager.CarryResourcePoint = Child("CarryResourcePoint", go, new Vector3(0f, 2f, 0f)).transform;
			villager.ThrowStonePoint_ = Child("ThrowStonePoint", go, new Vector3(0f, 2f, 0.5f)).transform;
			villager.StoneProjectile_ = stone;
			// Parts must run before the loop below, because the loop reads the components that
			// Parts stored in the fields.
			Parts(villager, go);
			foreach (FieldInfo field in typeof(Villager).GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				// For each field whose declared type has an Animations field, the component held
				// in that field gets the full clip list, named after the field.
				FieldInfo animations = field.FieldType.GetField("Animations");
				if (animations != null) animations.SetValue(field.GetValue(villager), AllClips(field.Name));
			}
			return Done(go);
		}

		/// <summary>
		/// An enemy of kind T: the root on the Enemies layer with its clips and Animation; a body collider
		/// child (the only part tower ranges meet) and its sensors for towers and food packs as children.
		/// </summary>
		public static GameObject Enemy<T>(string name, GameObject stone) where T : Enemy
		{
			// Built without Template, so the root has no collider; the Body child's box is its
			// only solid collider.
			GameObject go = SceneKit.Object(name, null);
			go.layer = LayerMask.NameToLayer("Enemies");
			go.tag = "Ground";
			go.AddComponent<Animation>();
			T enemy = go.AddComponent<T>();
			Clips(enemy);
			enemy.DefaultHealth_ = 3;
			enemy.projectile = stone;
			enemy.CarryResourcePoint = Child("CarryResourcePoint", go, new Vector3(0f, 2f, 0f)).transform;
			enemy.ShootPosition = Child("ShootPosition", go, new Vector3(0f, 1.5f, 0.5f)).transform;
			GameObject body = Child("Body", go, Vector3.zero);
			// Body shares the Enemies layer. Its collider stays centered on the root, not raised
			// the way Box raises its collider.
			body.layer = go.layer;
			body.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
			// The tower sensor has radius 6 and the pack sensor radius 2; each sensor's component
			// is pointed back at this enemy.
			Sensor<EnemyTowerTrigger>("TowerSensor", go, 6f).enemy = enemy;
			Sensor<EnemyResoureTrigger>("PackSensor", go, 2f).enemy = enemy;
			return Done(go);
		}

		static T Sensor<T>(string name, GameObject parent, float radius) where T : Component
		{
			GameObject go = Child(name, parent, Vector3.zero);
			// Every sensor sits on the EnemySensor layer.
			go.layer = LayerMask.NameToLayer("EnemySensor");
			SphereCollider sphere = go.AddComponent<SphereCollider>();
			sphere.isTrigger = true;
			sphere.radius = radius;
			// Returns the added component so the caller can set its fields.
			return go.AddComponent<T>();
		}

		/// <summary>
		/// The component fields a designer fills with a part of the entity itself (tools, professions).
		/// </summary>
		static void Parts(Component owner, GameObject go)
		{
			foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				// Only MonoBehaviour-typed fields that are still null are filled, so fields the
				// caller has already set are kept.
				if (!typeof(MonoBehaviour).IsAssignableFrom(field.FieldType) || field.GetValue(owner) != null) continue;
				GameObject part = Child(field.Name, go, Vector3.zero);
				// The component is added with the field's declared type, and each part then gets
				// its own clips.
				Component component = part.AddComponent(field.FieldType);
				Clips(component);
				field.SetValue(owner, component);
			}
		}
	}
}
