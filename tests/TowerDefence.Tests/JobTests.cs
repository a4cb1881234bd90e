/*
 * Plays the game's jobs end to end in the main scene. These cover the opening screen, panels and
 * prices, workplaces, towers, traps, bridges and houses, upgrades and sales, a hunt and its fight,
 * repair, the menu and settings, reset and quit, saving on pause and restoring, cinematics, and
 * building without food. Most tests call Start, then the base's Build and Play helpers, and read
 * the text that Host.Screen gives, often through Lines with a prefix. RunThePlayer instead starts
 * the program in its own process with the test's data folder, so a quit and a fresh start share
 * one save.
 */
using System;
using System.IO;
using System.Linq;
using TowerDefence.Core;
using TowerDefence.Player;
using TowerDefence.Save;
using TowerDefence.Units;
using UnityEngine;
using Xunit;

namespace TowerDefence.Tests
{
	/// <summary>
	/// The jobs of the game, each driven from the start with the commands a player types.
	/// </summary>
	public class JobTests : SceneTest
	{
		/// <summary>
		/// Hunter hut, garden, the bridge to the second platform, its hut and the stonework: every food
		/// the start gives but 50.
		/// </summary>
		static void BuildToTheStonework()
		{
			Build("HunterHut", "BuildButton", 25);
			Build("Garden1", "BuildButton", 25);
			Build("Bridge1to2", "BuildButton", 30);
			Build("HutTypeTwo", "BuildButton", 35);
			Build("Stonework", "BuildButton", 35);
		}

		[Fact]
		public void IntroOpensTheMainSceneWhoseFirstHutBringsTwoVillagers()
		{
			Start();

			// The start gives two villagers, both in SimpleVillagerRole, and 250 food.
			string screen = Host.Screen();
			Assert.StartsWith("scene Main", screen);
			Assert.Contains("building Hut1 Hut built, level 0, villagers 2", screen);
			Assert.Equal(2, Lines("villager ").Length);
			Assert.All(Lines("villager "), l => Assert.EndsWith("SimpleVillagerRole", l));
			Assert.Contains("label Food: 250", screen);
		}

		[Fact]
		public void CellsOpenTheirPanelsWithTheirButtonsAndPrices()
		{
			Start();

			Play("click HunterHut", "wait 0.5");
			Assert.Contains("button BuildButton \"Build\"\nbutton BuildingCancelButton \"Cancel\"\nlabel PriceFood: 30", Host.Screen());
			Play("click BuildingCancelButton", "wait 0.5", "click Bridge1to2", "wait 0.5");
			// The bridge's Build shows as disabled at the start, with its price of 40.
			Assert.Contains("button BuildButton \"Build\" (disabled)", Host.Screen());
			Assert.Contains("label PriceFood: 40", Host.Screen());
			Play("click TrapCell1", "wait 0.5");
			string traps = Host.Screen();
			Assert.Contains("button PricklyBushButton \"PricklyBush\"\nlabel PricklyBushPrice: 10", traps);
			Assert.Contains("label StoneCollapsePrice: 15", traps);
			Assert.Contains("label CoalsPrice: 20", traps);
			Play("click TrapCancelButton", "wait 0.5");

			// Once the hunter hut stands, the tower cell offers the Bastion at 25 and no Mouth.
			Play("click HunterHut", "wait 0.5", "click BuildButton", "wait 25", "click TowerCell1A", "wait 0.5");
			string towers = Host.Screen();
			Assert.Contains("button BastionButton \"Bastion\"\nlabel BastionPrice: 25", towers);
			Assert.DoesNotContain("MouthButton", towers);
		}

		[Fact]
		public void AWorkplaceATowerAndATrapAreBuiltAndTheLevelRises()
		{
			Start();
			Assert.Equal(GameTechnicalLevel.First, Level);

			Build("HunterHut", "BuildButton", 25);
			Assert.Contains("building HunterHut HunterHut built, level 0, villagers 1", Host.Screen());
			Assert.Contains(Lines("villager "), l => l.EndsWith("HunterHutVillagerRole, Spear"));
			Assert.Single(Lines("button HunterButton1"));
			// The hunter hut raises the level to Second, and the bastion raises it to Third.
			Assert.Equal(GameTechnicalLevel.Second, Level);
			Assert.Contains("cell TowerCell1A Tower free, flashing", Host.Screen());

			Build("TowerCell1A", "BastionButton", 25);
			Assert.Contains("cell TowerCell1A Tower taken", Host.Screen());
			Assert.Contains("tower Bastion(Clone) Bastion built, level 0", Host.Screen());
			Assert.Equal(GameTechnicalLevel.Third, Level);

			Build("TrapCell1", "PricklyBushButton", 5);
			Assert.Contains("cell TrapCell1 Trap taken", Host.Screen());
			Assert.Single(Lines("trap PricklyBush(Clone)"));
			// 250 less the hut's 30, the bastion's 25 and the bush's 10 leaves 185.
			Assert.Equal(250f - 30f - 25f - 10f, Food);
		}

		[Fact]
		public void ABridgeAndAHouseAreBuiltAndTheHouseBringsItsVillagers()
		{
			Start();
			Build("HunterHut", "BuildButton", 25);
			Build("Garden1", "BuildButton", 25);
			Assert.Contains("building Garden1 Garden built, level 0, villagers 1", Host.Screen());
			Assert.Contains(Lines("villager "), l => l.EndsWith("GardenVillagerRole, Hoe"));

			Build("Bridge1to2", "BuildButton", 30);
			Assert.Contains("building Bridge1to2 MasonBridge built", Host.Screen());
			Assert.Contains("building HutTypeTwo HutTypeTwo not built, flashing", Host.Screen());

			Build("HutTypeTwo", "BuildButton", 35);
			// HutTypeTwo brings two more villagers, four in all, and the level reaches Fifth.
			Assert.Contains("building HutTypeTwo HutTypeTwo built, level 0, villagers 2", Host.Screen());
			Assert.Equal(4, Lines("villager ").Length);
			Assert.Equal(GameTechnicalLevel.Fifth, Level);
		}

		[Fact]
		public void ABuiltTowerIsUpgradedAndSold()
		{
			Start();
			Build("HunterHut", "BuildButton", 25);
			Build("TowerCell1A", "BastionButton", 25);

			Play("click TowerCell1A", "wait 0.5");
			Assert.Contains("button UpgradeButton \"Upgrade\"\nbutton SellButton \"Sell\"", Host.Screen());
			Play("click UpgradeButton", "wait 30");
			// Within the 30 seconds waited, the upgrade has taken the tower to level 1.
			Assert.Contains("tower Bastion(Clone) Bastion built, level 1", Host.Screen());

			Build("Bastion(Clone)", "SellButton", 35);
			// Selling removes the tower and frees its cell, which flashes again.
			Assert.Empty(Lines("tower "));
			Assert.Contains("cell TowerCell1A Tower free, flashing", Host.Screen());
		}

		[Fact]
		public void AHouseUpgradeRaisesItsLevelAndBringsOneMoreVillager()
		{
			Start();
			BuildToTheStonework();
			Assert.Equal(4, Lines("villager ").Length);
			Assert.Contains(Lines("villager "), l => l.EndsWith("StoneworkVillagerRole, StoneBed, StoneHammer"));

			Build("Hut1", "UpgradeButton", 35);

			// The upgrade raises Hut1 to level 1 and adds a fifth villager.
			Assert.Contains("building Hut1 Hut built, level 1", Host.Screen());
			Assert.Equal(5, Lines("villager ").Length);
		}

		[Fact]
		public void AHuntBringsEnemiesThatAreFoughtUntilTheFoodIsBanked()
		{
			Start();
			Build("HunterHut", "BuildButton", 25);
			Build("TowerCell1A", "BastionButton", 25);
			float food = Food;

			Play("click HunterButton1", "wait 0.5");
			Assert.Contains("button EasyButton \"Easy\"\nlabel EasyFood: 90", Host.Screen());
			Play("click EasyButton", "wait 1");
			Assert.Equal(GameState.Fighting, GameHandler.GetInstance().GetGameState());
			// Easy moves the hunt's 90 food into the cave and starts the fight; the hunter button
			// is gone until the fight ends.
			Assert.Contains("label FoodInCave: 90", Host.Screen());
			Assert.Empty(Lines("button HunterButton1"));

			Build("TowerCell1A", "PlusButton", 15);
			Assert.Contains("label VillagersInTowers: 1", Host.Screen());
			Play("wait 20");
			Assert.NotEmpty(Lines("enemy "));
			// Some enemy has been hurt below health 3 or is carrying food, and the tower has taken
			// damage.
			Assert.Contains(Lines("enemy "), l => !l.EndsWith("health 3") || l.Contains("carrying food"));
			Assert.Contains(Lines("tower "), l => !l.EndsWith("health 5/5"));
			// Enemies have taken food out of the cave.
			Assert.True(Cave.GetInstance().Amount(GameResourceType.Food).Amount < 90f);

			Build("TowerCell1A", "MinusButton", 5);
			Assert.Contains("label VillagersInTowers: 0", Host.Screen());
			// With the tower emptied, waits in 10-second steps, at most 20 of them, for the fight
			// to end.
			for (int i = 0; i < 20 && GameHandler.GetInstance().GetGameState() == GameState.Fighting; i++) Play("wait 10");

			Assert.Equal(GameState.Building, GameHandler.GetInstance().GetGameState());
			Assert.Empty(Lines("enemy "));
			Assert.Single(Lines("button HunterButton1"));
			// Food ends above its value before the hunt, and the label shows the new amount.
			Assert.True(Food > food);
			Assert.Contains("label Food: " + Food, Host.Screen());
		}

		[Fact]
		public void ABrokenTowersVillagerFallsRepairsItAndGoesBackIn()
		{
			Start();
			Build("HunterHut", "BuildButton", 25);
			Build("TowerCell1A", "BastionButton", 25);
			Play("click HunterButton1", "wait 0.5", "click EasyButton", "wait 1");
			Build("TowerCell1A", "PlusButton", 5);
			for (int i = 0; i < 30 && !Lines("villager ").Any(l => l.Contains("BastionShooterRole")); i++) Play("wait 1");

			// The blows the enemies' shots deal, all at once.
			TowerBase tower = Host.Find("Bastion(Clone)").GetComponent<TowerBase>();
			// Ten damage leaves Health at or below zero, and the shooter falls out.
			tower.Hit(10);
			Play("wait 1");
			Assert.Contains(Lines("villager "), l => l.Contains("VillagerFallRole"));
			for (int i = 0; i < 15 && !Lines("villager ").Any(l => l.Contains("RepairBuildingRole")); i++) Play("wait 1");
			Assert.Contains(Lines("villager "), l => l.Contains("RepairBuildingRole"));
			Assert.True(tower.Health <= 0);
			// Waits until the repair brings Health above 0, then one more second for the shooter
			// to go back in.
			for (int i = 0; i < 15 && tower.Health <= 0; i++) Play("wait 1");
			Play("wait 1");

			Assert.True(tower.Health > 0);
			Assert.Contains(Lines("villager "), l => l.Contains("BastionShooterRole"));
		}

		[Fact]
		public void TheMenuOpensSettingsWhoseSliderSetsTheVolumeAndAClickOffTheGuiClosesIt()
		{
			Start();

			Play("click MenuButton", "wait 0.5");
			Assert.Single(Lines("button SettingsButton"));
			Play("click SettingsButton", "wait 0.5");
			Assert.Empty(Lines("button SettingsButton"));
			Play("click VolumeSlider 0.3");
			// The slider click at 0.3 sets the volume to 0.3, checked to three decimal places.
			Assert.Equal(0.3f, AudioListener.volume, 3);
			Play("click SettingsCancelButton", "wait 0.5");
			Assert.Empty(Lines("slider VolumeSlider"));

			// A click on Ground, off the GUI, closes the menu.
			Play("click MenuButton", "wait 0.5", "click Ground", "wait 0.5");
			Assert.Empty(Lines("button SettingsButton"));
			Assert.False(GlobalGameContext.GetInstance().IsMenuDisplayed);
		}

		[Fact]
		public void VisitSiteOpensTheSiteResetStartsAfreshAndExitQuits()
		{
			Start();
			Build("HunterHut", "BuildButton", 25);

			Play("pause", "click MenuButton", "wait 0.5", "click VisitSiteButton");
			// The URL goes to the engine log rather than to a browser.
			Assert.Contains("Application.OpenURL: http://www.gamesite.example/", Engine.Log);
			Play("click ResetButton", "wait 2");
			// Reset puts the hunter hut back to unbuilt and food back to 250, removes the save,
			// and marks the next run as the first.
			Assert.Contains("building HunterHut HunterHut not built, flashing", Host.Screen());
			Assert.Contains("label Food: 250", Host.Screen());
			Assert.False(ESDatabaseManager.GetInstance().IsSavingExist());
			Assert.True(ApplicationManager.GetInstance().IsTheFirstRun());

			Play("click MenuButton", "wait 0.5", "click ExitButton");
			Assert.True(Engine.QuitRequested);
		}

		/// <summary>
		/// The start as a player runs it: a process of its own fed the commands, its output returned.
		/// </summary>
		string RunThePlayer(string commands)
		{
			// Runs the built program under dotnet. Its commands are written to standard input, and
			// the input is closed so the program reaches the end of them. The output is read
			// before WaitForExit so that a full pipe cannot stall the child.
			System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo("dotnet", "\"" + typeof(Program).Assembly.Location + "\"") {
				RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false,
			};
			// Points the program at the test's data folder, so both runs of one test share a save
			// file.
			info.Environment["TD_DATA_PATH"] = data;
			using (System.Diagnostics.Process player = System.Diagnostics.Process.Start(info))
			{
				player.StandardInput.Write(commands);
				player.StandardInput.Close();
				string output = player.StandardOutput.ReadToEnd();
				player.WaitForExit();
				return output;
			}
		}

		[Fact]
		public void QuitAndStartAgainRestoresTheSavedGameAndItGoesOn()
		{
			// The first run builds the hunter hut, the bastion and the bush, then quits six
			// seconds into the garden's build.
			string before = RunThePlayer("click PlayButton\nwait 1\nclick HunterHut\nwait 0.5\nclick BuildButton\nwait 25\n"
				+ "click TowerCell1A\nwait 0.5\nclick BastionButton\nwait 25\nclick TrapCell1\nwait 0.5\nclick PricklyBushButton\nwait 5\n"
				+ "click Garden1\nwait 0.5\nclick BuildButton\nwait 6\nscreen\nquit\n");

			// Each screen begins with "scene Main". So after[1] is the screen just after the
			// restore, after[2] is the one 30 seconds later, and after[3] is the one once the hunt
			// starts.
			string[] after = RunThePlayer("click PlayButton\nwait 2\nscreen\nwait 30\nscreen\nclick HunterButton1\nwait 0.5\nclick EasyButton\nwait 1\nscreen\nquit\n")
				.Split("scene Main");

			string restored = after[1];
			foreach (string seen in new[] { "label Food: 165", "technical level Third", "building HunterHut HunterHut built, level 0, villagers 1",
				"HunterHutVillagerRole, Spear", "button HunterButton1", "tower Bastion(Clone) Bastion built", "cell TowerCell1A Tower taken",
				"trap PricklyBush(Clone)", "cell TrapCell1 Trap taken" })
			{
				Assert.Contains(seen, before);
				Assert.Contains(seen, restored);
			}
			// The restore leaves exactly two villagers, with none doubled.
			Assert.Equal(2, restored.Split('\n').Count(l => l.StartsWith("villager ")));
			// The garden left in the middle of its build is taken up again and finished.
			Assert.Contains("ResumeCreateBuildingRole", restored);
			Assert.Contains("building Garden1 Garden built", after[2]);
			Assert.Contains("label FoodInCave: 90", after[3]);
		}

		[Fact]
		public void APauseSavesTheGameBeforeAnyQuit()
		{
			Start();
			Build("HunterHut", "BuildButton", 25);
			string file = Path.Combine(data, ESDatabaseManager.STORE_FILE_NAME);
			// No save file exists before the pause.
			Assert.False(File.Exists(file));

			Play("pause");

			string[] saved = File.ReadAllLines(file);
			// The HunterHut's id key gives its index. For example, id_index_3 gives _index_3,
			// which then names isBuilt_index_3.
			string index = saved.Single(l => l.StartsWith("id_index_") && l.EndsWith("\tHunterHut")).Split('\t')[0].Substring("id".Length);
			Assert.Contains("isBuilt" + index + "\tBoolean\tTrue", saved);
			Assert.Contains("value_0_index_0\tSingle\t" + Food, saved);

			// A pause on the next start, before the save is restored, leaves the saved game as it is.
			Engine.LoadScene(Scenes.First);
			Engine.Frame();
			// The pause comes right after PlayButton, and two seconds later the restored hunter
			// hut is there.
			Play("click PlayButton", "pause", "wait 2");
			Assert.Contains("building HunterHut HunterHut built", Host.Screen());
		}

		[Fact]
		public void ANumberKeyPlaysACinematicWithoutTheGuiAndSpaceStopsItAndTheSheetSteps()
		{
			Start();
			// The waterfall's offset is taken first, so the sheet's step can be seen later.
			Vector2 before = MainScene.TextureOffset(Host.Find("Waterfall"));

			// Key 1 plays the camera and hides every button and label; space stops it and brings
			// the menu button back.
			Play("key 1");
			Assert.Single(Lines("camera Main Camera playing"));
			Assert.Empty(Lines("button "));
			Assert.Empty(Lines("label "));
			Play("key space");
			Assert.Empty(Lines("camera "));
			Assert.Single(Lines("button MenuButton"));

			Play("wait 0.35");
			// 0.35 seconds on, the sheet has stepped to another offset.
			Assert.NotEqual(before, MainScene.TextureOffset(Host.Find("Waterfall")));
		}

		[Fact]
		public void AnEnemyMenuItemsFightButtonPutsItsFoodIntoTheCaveAndStartsTheFight()
		{
			Start();
			GameObject go = new GameObject("EnemyMenuItem");
			EnemyMenuItem item = go.AddComponent<EnemyMenuItem>();
			item.Title = SceneKit.Label("Title", "", go);
			item.Description = SceneKit.Label("Description", "", go);
			item.FightButton = SceneKit.Button("FightButton", "Fight", go);
			// The item is built by hand from SceneKit's label and button and is given 40 food.
			item.Init(new EnemyMenuItemContext {
				Title = "Pygmies", Description = "A few pygmies", Resource = new GameResource(GameResourceType.Food, 40f),
			});
			Play("wait 0.1");

			Play("click FightButton");

			Assert.Contains("label Title: Pygmies", Host.Screen());
			// The fight button moves the item's 40 food into the cave and starts the fight.
			Assert.Equal(40f, Cave.GetInstance().Amount(GameResourceType.Food).Amount);
			Assert.Equal(GameState.Fighting, GameHandler.GetInstance().GetGameState());
			Assert.Contains("label FoodInCave: 40", Host.Screen());
		}

		[Fact]
		public void BuildingWithoutTheFoodForItChangesNothing()
		{
			Start();
			BuildToTheStonework();
			Build("Hut1", "UpgradeButton", 35);
			// The last 50 food left by BuildToTheStonework go on Hut1's upgrade, leaving 0.
			Assert.Equal(0f, Food);

			Play("click TowerCell1B", "wait 0.5");
			// The disabled button refuses the click. Twenty seconds later the cell is still free,
			// there is no tower, and the food is still 0.
			Assert.Equal("BastionButton is disabled", Host.Execute("click BastionButton"));
			Play("wait 20");

			Assert.Contains("cell TowerCell1B Tower free, flashing", Host.Screen());
			Assert.Empty(Lines("tower "));
			Assert.Equal(0f, Food);
		}
	}
}
