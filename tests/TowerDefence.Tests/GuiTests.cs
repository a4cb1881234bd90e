using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TowerDefence.Core;
using TowerDefence.Player;
using TowerDefence.UI;
using TowerDefence.Units;
using UnityEngine;
using Xunit;

namespace TowerDefence.Tests
{
	public class GuiTests : IDisposable
	{
		readonly string data = Path.Combine(Path.GetTempPath(), "td-gui-" + Guid.NewGuid().ToString("N"));

		public GuiTests()
		{
			Directory.CreateDirectory(data);
			Engine.PersistentDataPath = data;
		}

		public void Dispose()
		{
			Directory.Delete(data, true);
		}

		static GUILogic Logic()
		{
			Engine.Reset();
			Engine.Echo = false;
			SceneKit.Layers();
			new GameObject("Global Context").AddComponent<GlobalGameContext>();
			return new GameObject("GUI").AddComponent<GUILogic>();
		}

		/// <summary>
		/// The GUI of the host's main scene, started as the player starts it.
		/// </summary>
		static GUIImpl Gui()
		{
			Engine.Reset();
			Engine.Echo = false;
			Scenes.Register();
			Engine.LoadScene(Scenes.First);
			Engine.Frame();
			Assert.Null(Host.Execute("click PlayButton"));
			Engine.Run(1f);
			Assert.Empty(Engine.Exceptions);
			return GUILogic.GetInstance().GetComponent<GUIImpl>();
		}

		static BuildingRootPanel RootPanel()
		{
			BuildingRootPanel panel = new BuildingRootPanel();
			panel.Instance = new GameObject("BuildingRootPanel");
			RootPanelBuildingButtonsContext buttons = new RootPanelBuildingButtonsContext();
			buttons.Instance = SceneKit.Object("Buttons", panel.Instance);
			buttons.Instance.AddComponent<UIGrid>();
			buttons.Build = SceneKit.Button("Build", "Build", buttons.Instance);
			buttons.Cancel = SceneKit.Button("Cancel", "Cancel", buttons.Instance);
			buttons.Sell = SceneKit.Button("Sell", "Sell", buttons.Instance);
			buttons.Upgrade = SceneKit.Button("Upgrade", "Upgrade", buttons.Instance);
			buttons.Speed = SceneKit.Button("Speed", "Speed", buttons.Instance);
			buttons.Unbuild = SceneKit.Button("Unbuild", "Unbuild", buttons.Instance);
			panel.buttonsContext = buttons;
			panel.pricesContext = new RootPanelBuildingPricesContext();
			panel.pricesContext.Food = SceneKit.Label("Food", "", panel.Instance);
			panel.Init();
			panel.Instance.SetActive(false);
			return panel;
		}

		static string Shown(BuildingRootPanel panel)
		{
			RootPanelBuildingButtonsContext b = panel.buttonsContext;
			GameObject[] all = { b.Build, b.Sell, b.Upgrade, b.Speed, b.Unbuild };
			return string.Join(" ", all.Where(go => go.activeSelf).Select(go => go.name));
		}

		static bool Enabled(GameObject button)
		{
			return button.GetComponent<UIButton>().isEnabled;
		}

		static UpgradeCostOptions Level(float food)
		{
			UpgradeCostOptions level = new UpgradeCostOptions();
			level.cost = new[] { food };
			return level;
		}

		[Fact]
		public void GridMenuOffersBuildOnAnEmptyCellAndSpeedAndUnbuildOnATakenOne()
		{
			Logic();
			new GameObject("Buildings").AddComponent<BuildingsGlobal>();
			HouseGridCell cell = new GameObject("HouseCell").AddComponent<HouseGridCell>();
			BuildingRootPanel panel = RootPanel();
			IBuildingStageGridGUIMenu menu = panel;

			menu.Show(cell);

			Assert.Equal("Build", Shown(panel));
			Assert.True(Enabled(panel.buttonsContext.Build));
			Assert.False(Enabled(panel.buttonsContext.Sell));
			Assert.Same(cell, panel.Context.Cell);
			Assert.True(panel.Instance.activeSelf);
			Assert.True(GlobalGameContext.GetInstance().IsMenuDisplayed);

			cell.State = GridCellState.Taken;
			menu.Show(cell);

			Assert.Equal("Speed Unbuild", Shown(panel));
		}

		[Fact]
		public void BuildingMenusOfferUpgradeAndSellForATowerAndEnableSellOnlyForAnIdleOne()
		{
			Logic();
			new GameObject("Buildings").AddComponent<BuildingsGlobal>();
			new GameObject("Grid").AddComponent<GridManager>();
			Building tower = new GameObject("Tower").AddComponent<Building>();
			BuildingRootPanel panel = RootPanel();

			((IBuildingStageTowerGUIMenu)panel).Show(tower);

			Assert.Equal("Sell Upgrade", Shown(panel));
			Assert.Same(tower, panel.Context.Building);
			Assert.True(Enabled(panel.buttonsContext.Sell));
			Assert.False(Enabled(panel.buttonsContext.Upgrade));
			Assert.False(Enabled(panel.buttonsContext.Build));

			tower.InternalState = BuildingInternalState.Building;
			((IBuildingStageTowerGUIMenu)panel).Show(tower);

			Assert.False(Enabled(panel.buttonsContext.Sell));

			((IBuildingStageHouseGUIMenu)panel).Show(tower);

			Assert.Equal("Upgrade", Shown(panel));
		}

		[Fact]
		public void TrapMenuEnablesATrapOnlyWhileItsPriceCanBePaid()
		{
			Logic();
			BuildingsGlobal buildings = new GameObject("Buildings").AddComponent<BuildingsGlobal>();
			BuildingInfo bush = new BuildingInfo();
			bush.BuildingType = BuildingType.PricklyBush;
			bush.Prices = new List<GameResource> { new GameResource(GameResourceType.Food, 30f) };
			buildings.BuildingsInfos.Add(bush);
			GameResourceManger resources = new GameObject("Resources").AddComponent<GameResourceManger>();
			resources.storage.AddResourceValue(new GameResource(GameResourceType.Food, 20f));
			TrapGridCell cell = new GameObject("TrapCell").AddComponent<TrapGridCell>();
			ChoiceTrapPanel panel = new ChoiceTrapPanel();
			panel.Instance = new GameObject("ChoiceTrapPanel");
			TrapPanelButtonsContext item = new TrapPanelButtonsContext();
			item.Instance = SceneKit.Object("Bush", panel.Instance);
			item.Button = SceneKit.Button("BushButton", "Prickly bush", item.Instance);
			item.Button.AddComponent<ButtonTowerType>().BtnTowerType = BuildingType.PricklyBush;
			item.LabelFood = SceneKit.Label("BushFood", "", item.Instance);
			panel.buttonsContext = new List<TrapPanelButtonsContext> { item };
			panel.CancelButton = SceneKit.Button("Cancel", "Cancel", panel.Instance);
			panel.Init();
			panel.Instance.SetActive(false);
			IBuildingStageChoiceTrapGUIMenu menu = panel;

			menu.Show(cell);

			Assert.Equal("30", item.LabelFood.text);
			Assert.False(Enabled(item.Button));
			Assert.True(Enabled(panel.CancelButton));

			resources.storage.AddResourceValue(new GameResource(GameResourceType.Food, 20f));
			menu.Show(cell);

			Assert.True(Enabled(item.Button));
		}

		[Fact]
		public void ShowClosesTheOtherOpenMenuAndCancelClosesItsOwn()
		{
			GUIImpl gui = Gui();

			gui.menuPanel.Show();
			Engine.Run(0.3f);

			Assert.True(gui.menuPanel.Instance.activeSelf);
			Assert.Equal(1f, gui.menuPanel.Instance.GetComponent<UIPanel>().alpha);

			gui.settingsPanel.Show();
			Engine.Run(0.3f);

			Assert.False(gui.menuPanel.Instance.activeSelf);
			Assert.True(gui.settingsPanel.Instance.activeSelf);
			Assert.True(GlobalGameContext.GetInstance().IsMenuDisplayed);

			Assert.Null(Host.Execute("click SettingsCancelButton"));
			Engine.Run(0.3f);

			Assert.False(gui.settingsPanel.Instance.activeSelf);
			Assert.False(GlobalGameContext.GetInstance().IsMenuDisplayed);
		}

		[Fact]
		public void AClickOffTheGuiClosesTheOpenMenusAndAClickOnItDoesNot()
		{
			GUIImpl gui = Gui();
			gui.menuPanel.Show();
			Engine.Run(0.3f);

			Engine.MousePosition = UICamera.currentCamera.WorldToScreenPoint(gui.menuPanel.CancelButton.transform.position);
			Engine.MouseDown(0);
			Engine.Run(0.3f);

			Assert.True(gui.menuPanel.Instance.activeSelf);

			Engine.MousePosition = UICamera.currentCamera.WorldToScreenPoint(SceneKit.GuiOrigin);
			Engine.MouseDown(0);
			Engine.Run(0.3f);

			Assert.False(gui.menuPanel.Instance.activeSelf);
			Assert.False(GlobalGameContext.GetInstance().IsMenuDisplayed);
		}

		[Fact]
		public void AnErrorShowsForTwoSecondsAndARepeatOfTheTextShownDoesNothing()
		{
			GUIImpl gui = Gui();
			GUILogic logic = GUILogic.GetInstance();
			UILabel error = logic.errorText;

			logic.StartCoroutine(logic.DisplayError("Not enough food"));
			Engine.Run(1.9f);

			Assert.True(error.gameObject.activeSelf);
			Assert.Equal("Not enough food", error.text);

			Engine.Run(0.4f);

			Assert.False(error.gameObject.activeSelf);
			Assert.Equal("", error.text);

			logic.StartCoroutine(logic.DisplayError("Not enough food"));
			gui.menuPanel.Show();
			Engine.Run(0.3f);
			Assert.False(error.gameObject.activeSelf);

			logic.StartCoroutine(logic.DisplayError("Not enough food"));

			Assert.False(error.gameObject.activeSelf);
		}

		[Fact]
		public void SellPriceIsThePaidLevelsLessTheSellLoss()
		{
			GUILogic logic = Logic();
			logic.towerScript = logic.gameObject.AddComponent<TowerManager>();
			logic.towerScript.sellLoss = 25f;
			GameObject tower = new GameObject("Tower");
			Upgrade upgrade = tower.AddComponent<Upgrade>();
			upgrade.options.Add(Level(100f));
			upgrade.options.Add(Level(50f));
			upgrade.curLvl = 1;
			GameHandler.resources = new float[1];

			logic.SetTowerComponents(tower);

			Assert.Equal(new[] { 112.5f }, logic.GetSellPrice());
		}

		[Fact]
		public void AnUpgradeIsOfferedBelowTheLastLevelAndCostsTheNextLevel()
		{
			GUILogic logic = Logic();
			GameObject tower = new GameObject("Tower");
			Upgrade upgrade = tower.AddComponent<Upgrade>();
			upgrade.options.Add(Level(100f));
			upgrade.options.Add(Level(50f));
			upgrade.options.Add(Level(80f));
			GameHandler.resources = new[] { 60f };
			logic.SetTowerComponents(tower);

			Assert.True(logic.AvailableUpgrade());
			Assert.Equal(new[] { 50f }, logic.GetUpgradePrice());
			Assert.True(logic.AffordableUpgrade());

			logic.UpgradeTower();

			Assert.Equal(1, upgrade.curLvl);
			Assert.Equal(new[] { 10f }, GameHandler.resources);
			Assert.Equal(new[] { 80f }, logic.GetUpgradePrice());
			Assert.False(logic.AffordableUpgrade());

			upgrade.curLvl = 2;

			Assert.False(logic.AvailableUpgrade());
			Assert.Equal(new[] { 0f }, logic.GetUpgradePrice());

			logic.SetTowerComponents(new GameObject("Plain tower"));

			Assert.False(logic.AvailableUpgrade());
		}
	}
}
