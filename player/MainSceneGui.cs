/*
 * Builds the main scene's NGUI interface under one "UI Root" and hands each button, label and
 * panel to the GUIImpl context field it belongs to, returning the GUILogic that MainScene wires to
 * the managers. Panels that open on demand are made through Panel and collected in
 * GUILogic.invisiblePanels. The tower and trap choice panels get one typed button and price label
 * per building type. Build also stores the price container in a static field that Icon later
 * parents icons to, so Build must run before Icon.
 */
using TowerDefence.UI;
using TowerDefence.Units;
using UnityEngine;

namespace TowerDefence.Player
{
	/// <summary>
	/// The main scene's GUI: GUILogic, GUIImpl and every panel with its buttons and labels.
	/// </summary>
	public static class MainSceneGui
	{
		/// <summary>
		/// Set by Build to the building panel's price container; until Build has run it is null,
		/// and Icon makes unparented objects.
		/// </summary>
		static GameObject iconParent;

		public static GUILogic Build()
		{
			GameObject root = SceneKit.Object("UI Root", null);
			GameObject logicGo = SceneKit.Object("GUI", root);
			GUILogic logic = logicGo.AddComponent<GUILogic>();
			GUIImpl gui = logicGo.AddComponent<GUIImpl>();
			// UICamera.currentCamera is set by SceneKit.Cameras, so the cameras must exist before
			// the GUI is built, as in MainScene.Build.
			logic.raycastCam = UICamera.currentCamera;
			logic.errorText = SceneKit.Label("ErrorText", "", root);
			// The error label gets a panel of its own and starts hidden, outside the
			// invisiblePanels list.
			logic.errorText.gameObject.AddComponent<UIPanel>();
			logic.errorText.gameObject.SetActive(false);

			gui.staticUI.Instance = SceneKit.Object("StaticUI", root);
			gui.staticUI.MenuButton = SceneKit.Button("MenuButton", "Menu", gui.staticUI.Instance);

			GameObject hud = gui.buildingUI.Instance = SceneKit.Object("BuildingUI", root);
			gui.buildingUI.foodCount = SceneKit.Label("Food", "0", hud);
			gui.buildingUI.crystalsCount = SceneKit.Label("Crystals", "0", hud);
			gui.buildingUI.HunterFirstButton = SceneKit.Button("HunterButton1", "Hunt", hud);
			gui.buildingUI.HunterSecondButton = SceneKit.Button("HunterButton2", "Hunt", hud);
			gui.buildingUI.TrapsButton = SceneKit.Button("TrapsButton", "Traps", hud);
			gui.buildingUI.StoreButton = SceneKit.Button("StoreButton", "Store", hud);

			GameObject fight = gui.fightingUI.Instance = SceneKit.Object("FightingUI", root);
			gui.fightingUI.FoodInCaveCount = SceneKit.Label("FoodInCave", "0", fight);
			gui.fightingUI.RaisedFoodCount = SceneKit.Label("RaisedFood", "0", fight);
			gui.fightingUI.VillagersInTowersCount = SceneKit.Label("VillagersInTowers", "0", fight);
			gui.fightingUI.AllVillagersCount = SceneKit.Label("AllVillagers", "0", fight);
			gui.fightingUI.EnemiesLeftCount = SceneKit.Label("EnemiesLeft", "0", fight);
			gui.fightingUI.EnemiesInSceneCount = SceneKit.Label("EnemiesInScene", "0", fight);
			gui.fightingUI.FoodSlider = SceneKit.Object("FoodSlider", fight).AddComponent<UISlider>();

			BuildingRootPanel building = gui.buildingRootPanel;
			building.Instance = Panel("BuildingPanel", root);
			building.background = SceneKit.Object("Background", building.Instance).AddComponent<UISlicedSprite>();
			// Build, Upgrade, Sell, Speed and Unbuild sit under the UIGrid object, which lays out
			// its children. Cancel is parented to the panel itself, outside the grid.
			RootPanelBuildingButtonsContext buttons = building.buttonsContext;
			buttons.Instance = SceneKit.Object("BuildingButtons", building.Instance);
			buttons.Instance.AddComponent<UIGrid>();
			buttons.Build = SceneKit.Button("BuildButton", "Build", buttons.Instance);
			buttons.Upgrade = SceneKit.Button("UpgradeButton", "Upgrade", buttons.Instance);
			buttons.Sell = SceneKit.Button("SellButton", "Sell", buttons.Instance);
			buttons.Speed = SceneKit.Button("SpeedButton", "Speed", buttons.Instance);
			buttons.Unbuild = SceneKit.Button("UnbuildButton", "Unbuild", buttons.Instance);
			buttons.Cancel = SceneKit.Button("BuildingCancelButton", "Cancel", building.Instance);
			building.pricesContext.Instance = SceneKit.Object("Prices", building.Instance);
			building.pricesContext.Food = SceneKit.Label("PriceFood", "", building.pricesContext.Instance);
			// Icon parents building icons here, next to the food price label.
			iconParent = building.pricesContext.Instance;

			GameObject menu = gui.menuPanel.Instance = Panel("MenuPanel", root);
			gui.menuPanel.SettingsButton = SceneKit.Button("SettingsButton", "Settings", menu);
			gui.menuPanel.ResetButton = SceneKit.Button("ResetButton", "Reset", menu);
			gui.menuPanel.VisitSiteButton = SceneKit.Button("VisitSiteButton", "Visit site", menu);
			gui.menuPanel.ExitButton = SceneKit.Button("ExitButton", "Exit", menu);
			gui.menuPanel.CancelButton = SceneKit.Button("MenuCancelButton", "Cancel", menu);

			GameObject settings = gui.settingsPanel.Instance = Panel("SettingsPanel", root);
			UISlider volume = SceneKit.Object("VolumeSlider", settings).AddComponent<UISlider>();
			// The slider reports changes by sending OnVolumeChange to the GUI object, so a method
			// of exactly that name must exist on one of that object's components.
			volume.eventReceiver = logicGo;
			volume.functionName = "OnVolumeChange";
			gui.settingsPanel.CancelButton = SceneKit.Button("SettingsCancelButton", "Cancel", settings);

			GameObject fightPanel = gui.fightingPanelForBuilding.Instance = Panel("TowerFightPanel", root);
			gui.fightingPanelForBuilding.PlusButton = SceneKit.Button("PlusButton", "+", fightPanel);
			gui.fightingPanelForBuilding.MinusButton = SceneKit.Button("MinusButton", "-", fightPanel);

			GameObject wave = gui.choiseWaveRootPanel.Instance = Panel("WavePanel", root);
			gui.choiseWaveRootPanel.EasyButton = SceneKit.Button("EasyButton", "Easy", wave);
			gui.choiseWaveRootPanel.EasyFoodCount = SceneKit.Label("EasyFood", "", wave);
			gui.choiseWaveRootPanel.MiddleButton = SceneKit.Button("MiddleButton", "Middle", wave);
			gui.choiseWaveRootPanel.MiddleFoodCount = SceneKit.Label("MiddleFood", "", wave);
			gui.choiseWaveRootPanel.HardButton = SceneKit.Button("HardButton", "Hard", wave);
			gui.choiseWaveRootPanel.HardFoodCount = SceneKit.Label("HardFood", "", wave);
			gui.choiseWaveRootPanel.CancelButton = SceneKit.Button("WaveCancelButton", "Cancel", wave);

			GameObject towers = gui.choiceTowerPanel.Instance = Panel("TowerPanel", root);
			// One item per tower type, each with a typed button and an empty price label; the type
			// is kept both on the context and on the button's ButtonTowerType.
			foreach (BuildingType type in new[] { BuildingType.Bastion, BuildingType.Mouth, BuildingType.HotRain })
			{
				GameObject item = SceneKit.Object(type + "Item", towers);
				gui.choiceTowerPanel.buttonsContext.Add(new TowerPanelButtonsContext {
					BuildingType = type, Instance = item, Button = TypedButton(type, item), LabelFood = SceneKit.Label(type + "Price", "", item),
				});
			}
			gui.choiceTowerPanel.CancelButton = SceneKit.Button("TowerCancelButton", "Cancel", towers);

			GameObject traps = gui.choiceTrapPanel.Instance = Panel("TrapPanel", root);
			// Same layout as the tower panel, for the three trap types.
			foreach (BuildingType type in new[] { BuildingType.PricklyBush, BuildingType.StoneCollapse, BuildingType.Coals })
			{
				GameObject item = SceneKit.Object(type + "Item", traps);
				gui.choiceTrapPanel.buttonsContext.Add(new TrapPanelButtonsContext {
					BuildingType = type, Instance = item, Button = TypedButton(type, item), LabelFood = SceneKit.Label(type + "Price", "", item),
				});
			}
			gui.choiceTrapPanel.CancelButton = SceneKit.Button("TrapCancelButton", "Cancel", traps);

			// The seven on-demand panels. The static UI, HUD, fighting UI and error label are left
			// out of the list.
			logic.invisiblePanels = new[] {
				building.Instance, menu, settings, fightPanel, wave, towers, traps,
			};
			return logic;
		}

		/// <summary>
		/// The icon a building panel shows for a kind of building (BuildingInfo.UIPrefab).
		/// </summary>
		public static GameObject Icon(BuildingType type)
		{
			return SceneKit.Object(type + "Icon", iconParent);
		}

		static GameObject Panel(string name, GameObject root)
		{
			// A panel is a plain object with a UIPanel, parented to the given root.
			GameObject go = SceneKit.Object(name, root);
			go.AddComponent<UIPanel>();
			return go;
		}

		static GameObject TypedButton(BuildingType type, GameObject parent)
		{
			// For BuildingType.Mouth this gives an object named "MouthButton" labelled "Mouth",
			// whose ButtonTowerType records Mouth.
			GameObject button = SceneKit.Button(type + "Button", type.ToString(), parent);
			button.AddComponent<ButtonTowerType>().BtnTowerType = type;
			return button;
		}
	}
}
