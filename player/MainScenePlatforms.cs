using System.Reflection;
using TowerDefence.Units;
using UnityEngine;

namespace TowerDefence.Player
{
	/// <summary>
	/// The world: three platforms with their houses, workplaces, bridges and cells, the cave, the walkways
	/// (nodes) villagers walk, and the path enemies take to the cave. Seen from above: the first platform
	/// lies south-west, the second south-east, the third north; the enemies come from the east along z = 5.
	/// </summary>
	public static class MainScenePlatforms
	{
		public static readonly Vector3[] EnemyPath = {
			new Vector3(58f, 0f, 5f), new Vector3(20f, 0f, 5f), new Vector3(-20f, 0f, 5f), new Vector3(-45f, 0f, 8f),
		};

		static NodesManager walkways;

		public static void Build(TechnicalLevelManger levels, NodesManager nodes)
		{
			walkways = nodes;
			Node first = Hub("Walkway1", new Vector3(-30f, 0f, -25f));
			Node second = Hub("Walkway2", new Vector3(30f, 0f, -25f));
			Node third = Hub("Walkway3", new Vector3(0f, 0f, 35f));

			FirstPlatformContainer p1 = levels.FirstPlatformContainer;
			p1.Hut = House<Hut>("Hut1", new Vector3(-42f, 0f, -22f), first);
			p1.Hut.IsStaticObject = true;
			p1.Hut.IsBuilt = true;
			p1.Garden = House<Garden>("Garden1", new Vector3(-18f, 0f, -22f), first);
			p1.HunterHut = House<HunterHut>("HunterHut", new Vector3(-30f, 0f, -40f), first);
			p1.BridgeToSecondPlatform = Bridge<MasonBridge>("Bridge1to2", new Vector3(-7f, 0f, -25f), new Vector3(7f, 0f, -25f), first, second);
			p1.BridgeInTheMiddle = Bridge<SimpleBridge>("MiddleBridge", new Vector3(-44f, 0f, -32f), new Vector3(-56f, 0f, -32f), first, null);
			p1.towerCells.Add(TowerCell("TowerCell1A", new Vector3(-20f, 0f, -1f), first, GameTechnicalLevel.Zero));
			p1.towerCells.Add(TowerCell("TowerCell1B", new Vector3(-40f, 0f, -1f), first, GameTechnicalLevel.Zero));

			SecondPlatformContainer p2 = levels.SecondPlatformContainer;
			p2.HutTypeTwo = House<HutTypeTwo>("HutTypeTwo", new Vector3(18f, 0f, -22f), second);
			p2.Garden = House<Garden>("Garden2", new Vector3(42f, 0f, -22f), second);
			p2.Stonework = House<Stonework>("Stonework", new Vector3(30f, 0f, -40f), second);
			p2.BridgeToThirdPlatform = Bridge<MasonBridge>("Bridge2to3", new Vector3(48f, 0f, -10f), new Vector3(48f, 0f, 20f), second, third);
			p2.AdditionalBridgeToFirstPlatform = Bridge<SimpleBridge>("Bridge2to1", new Vector3(7f, 0f, -45f), new Vector3(-7f, 0f, -45f), second, first);
			p2.towerCells.Add(TowerCell("TowerCell2A", new Vector3(20f, 0f, -1f), second, GameTechnicalLevel.Second));
			p2.towerCells.Add(TowerCell("TowerCell2B", new Vector3(40f, 0f, -1f), second, GameTechnicalLevel.Second));

			ThirdPlatformContainer p3 = levels.ThirdPlatformContainer;
			p3.Hut = House<Hut>("Hut3", new Vector3(-12f, 0f, 45f), third);
			p3.Garden = House<Garden>("Garden3", new Vector3(12f, 0f, 45f), third);
			p3.Fireplace = House<Fireplace>("Fireplace", new Vector3(0f, 0f, 55f), third);
			p3.FirstAdditionalBridgeToFirstPlatform = Bridge<SimpleBridge>("Bridge3to1A", new Vector3(-30f, 0f, 30f), new Vector3(-30f, 0f, 16f), third, first);
			p3.SecondAdditionalBridgeToFirstPlatform = Bridge<SimpleBridge>("Bridge3to1B", new Vector3(-44f, 0f, 30f), new Vector3(-50f, 0f, -10f), third, first);
			p3.towerCells.Add(TowerCell("TowerCell3A", new Vector3(-12f, 0f, 12f), third, GameTechnicalLevel.Third));
			p3.towerCells.Add(TowerCell("TowerCell3B", new Vector3(12f, 0f, 12f), third, GameTechnicalLevel.Third));

			TrapCell("TrapCell1", new Vector3(-30f, 0f, 5f), first);
			TrapCell("TrapCell2", new Vector3(5f, 0f, 5f), first);
			TrapCell("TrapCell3", new Vector3(35f, 0f, 5f), second);

			GameObject caveGo = Box("Cave", new Vector3(-55f, 0f, 8f), new Vector3(8f, 6f, 8f), "Building");
			Cave cave = caveGo.AddComponent<Cave>();
			cave.Id_ = "Cave";
			cave.IsStaticObject = true;
			cave.IsBuilt = true;
			cave.Entrance = Point<ActionPoint>("Entrance", caveGo, new Vector3(6f, 0f, -6f), first).GetComponent<ActionPoint>();
			walkways.Nodes.Add(cave.Entrance.GetComponent<Node>());
			cave.caveVillagerEntrance = SceneKit.Object("VillagerEntrance", caveGo).AddComponent<CaveVillagerEntrance>();
			cave.caveVillagerEntrance.Entrance = cave.Entrance;

			Box("Ground", new Vector3(0f, -1f, 0f), new Vector3(120f, 1f, 120f), "WorldLimit");
			Box("EnemyRoad", new Vector3(5f, -0.4f, 5f), new Vector3(110f, 0.2f, 6f), "EnemyGround");
		}

		/// <summary>
		/// A walkway node (NodesManager's list): buildings link their entrances to the nearest one.
		/// </summary>
		static Node Hub(string name, Vector3 position)
		{
			GameObject go = SceneKit.Object(name, null);
			go.transform.position = position;
			Node node = go.AddComponent<Node>();
			walkways.Nodes.Add(node);
			return node;
		}

		static void Waypoint(string name, Vector3 position, Node hub)
		{
			if (hub != null) hub.Connect(Hub(name, position));
		}

		/// <summary>
		/// A point with a Node (and a component T, e.g. ActionPoint), linked to a walkway node.
		/// </summary>
		static GameObject Point<T>(string name, GameObject parent, Vector3 offset, Node link) where T : Component
		{
			GameObject go = SceneKit.Object(name, parent);
			go.transform.position = parent.transform.position + offset;
			if (typeof(T) != typeof(Node)) go.AddComponent<T>();
			Node node = go.AddComponent<Node>();
			if (link != null) link.Connect(node);
			return go;
		}

		public static GameObject Box(string name, Vector3 position, Vector3 size, string layer)
		{
			GameObject go = SceneKit.Object(name, null);
			go.transform.position = position;
			go.layer = LayerMask.NameToLayer(layer);
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = size;
			box.center = new Vector3(0f, size.y / 2f, 0f);
			return go;
		}

		/// <summary>
		/// The stages a villager builds one after another; each stage model shows while it is built.
		/// </summary>
		public static void Stages(Building building, int count)
		{
			for (int i = 1; i <= count; i++)
			{
				GameObject stage = SceneKit.Object("Stage" + i, building.gameObject);
				stage.SetActive(false);
				building.CreationStageModel.Add(stage);
			}
		}

		/// <summary>
		/// The finished model of each upgrade level, hidden until built.
		/// </summary>
		public static GameObject[] Models(GameObject parent, int count)
		{
			GameObject[] models = new GameObject[count];
			for (int i = 0; i < count; i++)
			{
				models[i] = SceneKit.Object("Level" + i + "Model", parent);
				models[i].SetActive(false);
			}
			return models;
		}

		/// <summary>
		/// A house or workplace standing on its own cell; its entrance and every spot its class names
		/// (the public Transform fields) are walkway nodes around it.
		/// </summary>
		static T House<T>(string name, Vector3 position, Node hub) where T : HouseBase
		{
			GameObject go = Box(name, position, new Vector3(6f, 4f, 6f), "Building");
			HouseGridCell cell = go.AddComponent<HouseGridCell>();
			T house = go.AddComponent<T>();
			house.Id_ = name;
			Node entrance = Point<ActionPoint>("Entrance", go, new Vector3(0f, 0f, position.z < hub.transform.position.z ? 4.5f : -4.5f), null).GetComponent<Node>();
			house.Entrance = entrance.GetComponent<ActionPoint>();
			cell.Entrence_ = house.Entrance.transform;
			int i = 0;
			foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (field.FieldType != typeof(Transform) || field.GetValue(house) != null) continue;
				float angle = Mathf.PI * (0.25f + 0.5f * i++);
				Vector3 offset = new Vector3(Mathf.Cos(angle) * 4.5f, 0f, Mathf.Sin(angle) * 4.5f);
				field.SetValue(house, Point<Node>(field.Name.TrimEnd('_'), go, offset, entrance).transform);
			}
			house.TheCell = cell;
			house.DefaultHealth_ = 10;
			Stages(house, 2);
			house.LevelModels.AddRange(Models(go, 2));
			return house;
		}

		/// <summary>
		/// A bridge standing on its own cell, from its entrance on one platform to its second entrance
		/// on the other; the crossing opens when it is built.
		/// </summary>
		static T Bridge<T>(string name, Vector3 from, Vector3 to, Node near, Node far) where T : BridgeBase
		{
			Vector3 middle = (from + to) / 2f;
			GameObject go = Box(name, middle, new Vector3(4f, 1f, 4f), "Building");
			BridgeGridCell cell = go.AddComponent<BridgeGridCell>();
			T bridge = go.AddComponent<T>();
			bridge.Id_ = name;
			bridge.TheCell = cell;
			bridge.Entrance = Point<ActionPoint>("Entrance", go, from - middle, null).GetComponent<ActionPoint>();
			bridge.SecondEntrance_ = Point<ActionPoint>("SecondEntrance", go, to - middle, null).GetComponent<ActionPoint>();
			Waypoint(name + "Near", from + (from - to).normalized * 3f, near);
			Waypoint(name + "Far", to + (to - from).normalized * 3f, far);
			cell.Entrence_ = bridge.Entrance.transform;
			cell.SecondEntrace_ = bridge.SecondEntrance_.transform;
			Stages(bridge, 2);
			foreach (GameObject model in Models(go, 2)) bridge.Options.Add(new BridgeUpgradeOptions { SwapModel = model });
			return bridge;
		}

		/// <summary>
		/// A tower cell; its lower shoot point, which a Mouth aims from, faces the enemies' road.
		/// </summary>
		static TowerGridCell TowerCell(string name, Vector3 position, Node hub, GameTechnicalLevel level)
		{
			GameObject go = Box(name, position, new Vector3(6f, 1f, 6f), "Grid");
			TowerGridCell cell = go.AddComponent<TowerGridCell>();
			cell.Level_ = level;
			cell.Entrence_ = Point<Node>("Entrance", go, new Vector3(0f, 0f, -4.5f), hub).transform;
			walkways.Nodes.Add(cell.Entrence_.GetComponent<Node>());
			float road = position.z < EnemyPath[0].z ? 1f : -1f;
			cell.LowerShootPoint = Point<ActionPoint>("LowerShootPoint", go, new Vector3(0f, 0.5f, 3f * road), null).GetComponent<ActionPoint>();
			cell.LowerShootPoint.transform.rotation = Quaternion.LookRotation(new Vector3(0f, 0f, road));
			return cell;
		}

		static TrapGridCell TrapCell(string name, Vector3 position, Node hub)
		{
			GameObject go = Box(name, position, new Vector3(5f, 0.5f, 5f), "Grid");
			TrapGridCell cell = go.AddComponent<TrapGridCell>();
			cell.Entrence_ = Point<Node>("Entrance", go, new Vector3(0f, 0f, -4f), hub).transform;
			walkways.Nodes.Add(cell.Entrence_.GetComponent<Node>());
			return cell;
		}
	}
}
