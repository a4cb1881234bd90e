/*
 * Checks the main scene's GUI rules: when the sell and trap buttons are disabled, that a press on
 * the GUI keeps the menu open, how long an error shows, and the sell and upgrade prices GUILogic
 * works out. The screen tests click through Play and Host. The price tests attach an Upgrade with
 * hand-made cost levels to a bare GameObject and set GameHandler.resources directly before
 * SetTowerComponents.
 */
using System.Collections.Generic;
using TowerDefence.Core;
using TowerDefence.Player;
using UnityEngine;
using Xunit;

namespace TowerDefence.Tests
{
	/// <summary>
	/// The rules the menus and panels rest on, in the main scene's GUI.
	/// </summary>
	public class GuiTests : SceneTest
	{
		/// <summary>
		/// One cost entry per level, to match the one-element resources arrays the tests set.
		/// </summary>
		static UpgradeCostOptions UpgradeLevel(float food)
		{
			UpgradeCostOptions level = new UpgradeCostOptions();
			level.cost = new[] { food };
			return level;
		}

		[Fact]
		public void SellIsDisabledWhileTheTowerIsAtWork()
		{
			Start();
			Build("HunterHut", "BuildButton", 25);
			Build("TowerCell1A", "BastionButton", 25);
			// A short wait after UpgradeButton leaves the tower still at work when its panel
			// opens.
			Build("TowerCell1A", "UpgradeButton", 3);

			Play("click TowerCell1A", "wait 0.5");

			Assert.Contains("button SellButton \"Sell\" (disabled)", Host.Screen());
		}

		[Fact]
		public void ATrapIsDisabledWhileItsPriceCanNotBePaid()
		{
			Start();
			// Paying all but 5 food leaves less than the prickly bush's price of 10.
			Assert.True(new Invoice(new List<GameResource> { new GameResource(GameResourceType.Food, Food - 5f) }).Pay());

			Play("click TrapCell1", "wait 0.5");

			Assert.Equal("PricklyBushButton is disabled", Host.Execute("click PricklyBushButton"));
		}

		[Fact]
		public void AClickOnTheGuiLeavesTheOpenMenuOpen()
		{
			Start();
			Play("click MenuButton", "wait 0.3");

			// The press lands over MenuCancelButton, on the GUI, and the menu must still be shown
			// 0.3 seconds later.
			Engine.MousePosition = UICamera.currentCamera.WorldToScreenPoint(Host.Find("MenuCancelButton").transform.position);
			Engine.MouseDown(0);
			Engine.Run(0.3f);

			Assert.Single(Lines("button SettingsButton"));
			Assert.True(GlobalGameContext.GetInstance().IsMenuDisplayed);
		}

		[Fact]
		public void AnErrorShowsForTwoSecondsAndARepeatOfTheTextShownDoesNothing()
		{
			Start();
			GUILogic logic = GUILogic.GetInstance();
			UILabel error = logic.errorText;

			logic.StartCoroutine(logic.DisplayError("Not enough food"));
			Engine.Run(1.9f);

			// At 1.9 seconds the error still shows; at 2.3 seconds it is hidden and its text is
			// empty.
			Assert.True(error.gameObject.activeSelf);
			Assert.Equal("Not enough food", error.text);

			Engine.Run(0.4f);

			Assert.False(error.gameObject.activeSelf);
			Assert.Equal("", error.text);

			logic.StartCoroutine(logic.DisplayError("Not enough food"));
			Play("click MenuButton", "wait 0.3");
			// Opening the menu hides the error, and a repeat of the same text then leaves it
			// hidden.
			Assert.False(error.gameObject.activeSelf);

			logic.StartCoroutine(logic.DisplayError("Not enough food"));

			Assert.False(error.gameObject.activeSelf);
		}

		[Fact]
		public void SellPriceIsThePaidLevelsLessTheSellLoss()
		{
			Start();
			GUILogic logic = GUILogic.GetInstance();
			GameObject tower = new GameObject("Tower");
			Upgrade upgrade = tower.AddComponent<Upgrade>();
			upgrade.options.Add(UpgradeLevel(100f));
			upgrade.options.Add(UpgradeLevel(50f));
			upgrade.curLvl = 1;
			// One resource slot, so the sell price has one entry.
			GameHandler.resources = new float[1];

			logic.SetTowerComponents(tower);

			// Levels 0 and 1 were paid, 100 + 50 = 150. The price of 112.5 is three quarters of
			// that, so the loss is a quarter.
			Assert.Equal(new[] { 112.5f }, logic.GetSellPrice());
		}

		[Fact]
		public void AnUpgradeIsOfferedBelowTheLastLevelAndCostsTheNextLevel()
		{
			Start();
			GUILogic logic = GUILogic.GetInstance();
			GameObject tower = new GameObject("Tower");
			Upgrade upgrade = tower.AddComponent<Upgrade>();
			upgrade.options.Add(UpgradeLevel(100f));
			upgrade.options.Add(UpgradeLevel(50f));
			upgrade.options.Add(UpgradeLevel(80f));
			GameHandler.resources = new[] { 60f };
			logic.SetTowerComponents(tower);

			Assert.True(logic.AvailableUpgrade());
			Assert.Equal(new[] { 50f }, logic.GetUpgradePrice());
			// With 60 food the next level, 1, costs 50 and is affordable.
			Assert.True(logic.AffordableUpgrade());

			logic.UpgradeTower();

			Assert.Equal(1, upgrade.curLvl);
			// The upgrade takes 50, leaving 10. The next level costs 80, which is not affordable.
			Assert.Equal(new[] { 10f }, GameHandler.resources);
			Assert.Equal(new[] { 80f }, logic.GetUpgradePrice());
			Assert.False(logic.AffordableUpgrade());

			upgrade.curLvl = 2;

			// Level 2 is the last one, so no upgrade is offered and the price reads 0.
			Assert.False(logic.AvailableUpgrade());
			Assert.Equal(new[] { 0f }, logic.GetUpgradePrice());

			// An object without Upgrade offers no upgrade.
			logic.SetTowerComponents(new GameObject("Plain tower"));

			Assert.False(logic.AvailableUpgrade());
		}
	}
}
