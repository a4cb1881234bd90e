/*
 * Builds the main game scene in code: cameras and layer collisions first, then one Game Manager
 * object with the shared managers, separate wave and tower managers, the GUI, the platforms and
 * the prefabs, wired to each other by direct field assignment. Describe turns a scene object into
 * one line of text for the player. It tries component checks in a fixed order and returns null
 * when none match, and Where and Role add position and role.
 */
using System.Text;
using TowerDefence.Conditions.DynamicBuildings;
using TowerDefence.Core;
using TowerDefence.Units;
using TowerDefence.Units.VillagerProfessions;
using UnityEngine;

namespace TowerDefence.Player
{
	/// <summary>
	/// The main game scene: the managers, the GUI, the platforms and the prefabs, built in code in
	/// place of the scene file.
	/// </summary>
	public static class MainScene
	{
		public static void Build()
		{
			// Layers names the user layers before Collisions looks them up by name.
			SceneKit.Layers();
			Collisions();
			// The main camera returned here becomes both the raycast camera and the cinematic
			// camera, which gets two blank clips of three and two seconds.
			Camera cam = SceneKit.Cameras();
			cam.gameObject.AddComponent<Animation>();
			AnimatedCamera cinematic = cam.gameObject.AddComponent<AnimatedCamera>();
			cinematic.Clips.Add(SceneKit.Clip("Flyover", 3f));
			cinematic.Clips.Add(SceneKit.Clip("Closeup", 2f));

			GameObject game = SceneKit.Object("Game Manager", null);
			GameHandler handler = game.AddComponent<GameHandler>();
			handler.startResources = new float[] { 250f, 0f };
			game.AddComponent<GlobalGameContext>();
			game.AddComponent<UpdateContextManager>().RaycastCam = cam;
			game.AddComponent<StaticVariables>();
			game.AddComponent<ApplicationManager>();
			game.AddComponent<TowerDefence.Save.ESDatabaseManager>();
			game.AddComponent<GameResourceManger>().storage.resources.Add(new GameResource(GameResourceType.Food, 250f));
			game.AddComponent<BuildingsGlobal>();
			game.AddComponent<VillagersManager>();
			game.AddComponent<TowersManager>();
			game.AddComponent<EnemiesManager>();
			game.AddComponent<GridManager>();
			game.AddComponent<NodesManager>();
			game.AddComponent<PoolManager>();
			game.AddComponent<BastionStaticCondition>();
			game.AddComponent<MouthStaticCondition>();
			game.AddComponent<HotRainStaticCondition>();
			TechnicalLevelManger levels = game.AddComponent<TechnicalLevelManger>();
			WaveManager waves = SceneKit.Object("Wave Manager", null).AddComponent<WaveManager>();
			TowerManager towerManager = SceneKit.Object("Tower Manager", null).AddComponent<TowerManager>();
			towerManager.sellLoss = 25f;

			// MainSceneGui.Build makes "GUI" a child of "UI Root", so the parent of the logic's
			// transform is that root, and the cinematic camera gets it as GuiRoot.
			GUILogic logic = MainSceneGui.Build();
			cinematic.GuiRoot = logic.transform.parent.gameObject;
			logic.towerScript = towerManager;
			logic.gridScript = game.GetComponent<GridManager>();
			MainScenePlatforms.Build(levels, game.GetComponent<NodesManager>());
			MainScenePrefabs.Build(game, waves);

			// The waterfall gets a renderer the size of its box so that TextureOffset has a
			// material to read when Describe reports it through AnimatedTextureUV.
			GameObject waterfall = MainScenePlatforms.Box("Waterfall", new Vector3(-55f, 0f, 30f), new Vector3(4f, 8f, 2f), "Default");
			SceneKit.Renderer(waterfall, new Vector3(4f, 8f, 2f));
			waterfall.AddComponent<AnimatedTextureUV>();
		}

		/// <summary>
		/// Tower range spheres (layer Ignore Raycast) meet only enemy bodies; enemy sensors only towers
		/// and food packs.
		/// </summary>
		static void Collisions()
		{
			// Layer 2 is the tower range layer. Across all 32 layers, the range layer stops
			// colliding with everything but Enemies, and the sensor with everything but Tower and
			// ResourcePack; each also stops colliding with its own layer. After SceneKit.Layers,
			// Enemies is layer 8, so (2, 8) is the only pair left on for the range layer.
			int range = 2, sensor = LayerMask.NameToLayer("EnemySensor");
			int enemies = LayerMask.NameToLayer("Enemies"), tower = LayerMask.NameToLayer("Tower"), pack = LayerMask.NameToLayer("ResourcePack");
			for (int layer = 0; layer < 32; layer++)
			{
				if (layer != enemies) Physics.IgnoreLayerCollision(range, layer, true);
				if (layer != tower && layer != pack) Physics.IgnoreLayerCollision(sensor, layer, true);
			}
		}

		/// <summary>
		/// The world objects of the main scene as a player sees them; null for anything else.
		/// </summary>
		public static string Describe(GameObject go)
		{
			StringBuilder sb = new StringBuilder();
			// A house carries both a Building and a HouseGridCell, so the building branch, tried
			// first, wins. TrapBase is checked before it so that traps get no building details.
			Building building = go.GetComponent<Building>();
			GridCell cell = go.GetComponent<GridCell>();
			HighlightableObject flash = go.GetComponent<HighlightableObject>();
			Entity entity = go.GetComponent<Entity>();
			if (building is TrapBase)
				sb.Append("trap ").Append(go.name);
			else if (building != null)
			{
				// A built tower named T might read "tower T Bastion built, level 1, villagers 2,
				// health 7/10". Health is added only for built towers.
				sb.Append(building is TowerBase ? "tower " : "building ").Append(go.name).Append(' ').Append(building.BuildingType);
				sb.Append(building.IsBuilt ? " built, level " + building.CurrentUpgradeLevel : " not built");
				if (building.InternalState != BuildingInternalState.None) sb.Append(", ").Append(building.InternalState);
				if (building.VillagersCount > 0) sb.Append(", villagers ").Append(building.VillagersCount);
				if (building is TowerBase && building.IsBuilt) sb.Append(", health ").Append(building.Health).Append('/').Append(building.MaxHealth);
			}
			else if (cell != null)
				sb.Append("cell ").Append(go.name).Append(' ').Append(cell.Type).Append(cell.IsTaken ? " taken" : " free");
			else if (entity is Villager)
			{
				sb.Append("villager ").Append(go.name).Append(Where(go)).Append(Role(entity));
				foreach (EquipmentBase tool in go.GetComponentsInChildren<EquipmentBase>()) sb.Append(", ").Append(tool.Type());
			}
			else if (entity is Enemy)
				sb.Append("enemy ").Append(go.name).Append(Where(go)).Append(", health ").Append(entity.Health).Append(((Enemy)entity).IsDragging() ? ", carrying food" : "");
			else if (go.GetComponent<TechnicalLevelManger>() != null)
				sb.Append("technical level ").Append(go.GetComponent<TechnicalLevelManger>().TheLevel);
			else if (go.GetComponent<AnimatedTextureUV>() != null)
				sb.Append("texture ").Append(go.name).Append(" offset ").Append(TextureOffset(go).x.ToString("0.###"));
			else if (go.GetComponent<Camera>() != null && go.GetComponent<Animation>() != null && go.GetComponent<Animation>().isPlaying)
				sb.Append("camera ").Append(go.name).Append(" playing");
			else
				return null;
			// The flashing note can follow any matched branch, because unmatched objects have
			// already returned null.
			if (flash != null && flash.Flashing) sb.Append(", flashing");
			return sb.ToString();
		}

		/// <summary>
		/// The sheet offset the object's material shows.
		/// </summary>
		public static Vector2 TextureOffset(GameObject go)
		{
			// Reads the offset of the material's main texture, so the object needs a renderer.
			return go.renderer.material.GetTextureOffset("_MainTex");
		}

		static string Where(GameObject go)
		{
			Vector3 p = go.transform.position;
			// Only x and z are shown, rounded to whole units: (-29.6, 0, 5.2) gives " at (-30,
			// 5)".
			return " at (" + p.x.ToString("0") + ", " + p.z.ToString("0") + ")";
		}

		static string Role(Entity entity)
		{
			// The role's runtime class name, so a role of class R gives ", R"; an entity without a
			// role gives an empty string.
			return entity.Role != null ? ", " + entity.Role.GetType().Name : "";
		}
	}
}
