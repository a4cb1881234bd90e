/*
 * Holds the scene's GUI panels as serializable objects set in the inspector, and exposes them
 * through the menu interfaces the game logic uses. Awake registers the singleton. Start gets the
 * GUILogic instance and calls Init on each panel, which connects its buttons to command objects
 * through associateButton. Each nested panel class subclasses GUIMenuBase and overrides Init, and
 * some also override Show or Hide.
 */
using UnityEngine;
using System;
using TowerDefence.Core;
using TowerDefence.UI;
using TowerDefence.WaveSettings;

namespace TowerDefence {
    // NOTE do not inherit it!
    public class GUIImpl : MonoBehaviour {

        public FightingPanelForBuilding fightingPanelForBuilding;

        public BuildingRootPanel buildingRootPanel;
        public ChoiseWaveRootPanel choiseWaveRootPanel;
        public MenuPanel menuPanel;
        public SettingsPanel settingsPanel;

        public ChoiceTrapPanel choiceTrapPanel;
        public ChoiceTowerPanel choiceTowerPanel;

        public BuildingUI buildingUI;
        public FightingUI fightingUI;
        public StaticUI staticUI;

        public Transform Progress;

        /// <summary>
        /// These three properties return the same buildingRootPanel, so one object serves the
        /// tower, house and grid menus. Replacing that field changes all three.
        /// </summary>
        public IBuildingStageTowerGUIMenu BuildingStageTowerGUIMenu {
            get {return buildingRootPanel;}
        }

        public IBuildingStageHouseGUIMenu BuildingStageHouseGUIMenu {
            get {return buildingRootPanel;}
        }

        public IBuildingStageGridGUIMenu BuildingStageGridGUIMenu {
            get {return buildingRootPanel;}
        }

        public IFightingStageHouseGUIMenu FightingStageHouseGUIMenu {
            get {return fightingPanelForBuilding;}
        }

        public IBuildingStageChoiceTowerGUIMenu BuildingStageChoiceTowerGUIMenu {
            get {return choiceTowerPanel;}
        }

        public IBuildingStageChoiceTrapGUIMenu BuildingStageChoiceTrapGUIMenu {
            get {return choiceTrapPanel;}
        }

        private GUILogic gui;
        private static GUIImpl instance;

        public void Awake() {
            instance = this;
        }

        public static GUIImpl GetInstance() {
            return instance;
        }

        /// <summary>
        /// Every panel field must be set in the inspector, since each Init is called without a null
        /// check.
        /// </summary>
        public void Start() {
            gui = GUILogic.GetInstance();

            staticUI.Init();
            buildingUI.Init();

            buildingRootPanel.Init();
            menuPanel.Init();
            fightingPanelForBuilding.Init();
            choiseWaveRootPanel.Init();
            settingsPanel.Init();

            choiceTrapPanel.Init();
            choiceTowerPanel.Init();
        }

        // -- Model --

        [Serializable]
        public class ChoiseWaveRootPanel : GUIMenuBase {
            /// <summary>
            /// Each button's command holds a reference to this panel.
            /// </summary>
            public GameObject CancelButton;
            public GameObject EasyButton;
            public GameObject MiddleButton;
            public GameObject HardButton;

            public UILabel EasyFoodCount;
            public UILabel MiddleFoodCount;
            public UILabel HardFoodCount;

            public override void Init () {
                associateButton(CancelButton, new CancelCommand(this));
                // All three difficulty buttons use ChoiseWaveCommand, told apart only by their
                // WaveLevel.
                associateButton(EasyButton, new ChoiseWaveCommand(this, WaveLevel.Easy));
                associateButton(MiddleButton, new ChoiseWaveCommand(this, WaveLevel.Middle));
                associateButton(HardButton, new ChoiseWaveCommand(this, WaveLevel.Hard));
            }

            /// <summary>
            /// The labels are filled before base.Show, so the food amounts for the current
            /// technical level are already there when the panel appears.
            /// </summary>
            public override void Show () {
                WaveManager waveManager = WaveManager.GetInstance();
                TechnicalLevelManger leveler = TechnicalLevelManger.GetInstance();

                EasyFoodCount.text = waveManager.GetWaveResources(leveler.TheLevel, WaveLevel.Easy).Amount.ToString();
                MiddleFoodCount.text = waveManager.GetWaveResources(leveler.TheLevel, WaveLevel.Middle).Amount.ToString();
                HardFoodCount.text = waveManager.GetWaveResources(leveler.TheLevel, WaveLevel.Hard).Amount.ToString();

                base.Show();
            }

        }//~ ChoiseWaveRootPanel

        [Serializable]
        public class MenuPanel : GUIMenuBase {
            public GameObject SettingsButton;
            public GameObject CancelButton;
            public GameObject ExitButton;
            public GameObject ResetButton;
            public GameObject VisitSiteButton;

            public override void Init () {
                // Each of the five buttons gets its own command instance bound to this panel.
                associateButton(ResetButton, new ResetGameCommand(this));
                associateButton(SettingsButton, new SettingsCommand(this));
                associateButton(CancelButton, new CancelCommand(this));
                associateButton(ExitButton, new ExitCommand(this));
                associateButton(VisitSiteButton, new VisitSiteCommand(this));
            }

            /// <summary>
            /// Both overrides only pass through to GUIMenuBase.
            /// </summary>
            public override void Show() {

                base.Show();
            }

            public override void Hide() {
                base.Hide();
            }

        }// ~ MenuPanel

        [Serializable]
        public class StorePanel {
        }// ~ StorePanel

        [Serializable]
        public class StaticUI : GUIMenuBase {
            public GameObject MenuButton;

            public override void Init () {
                // The menu button is the only control this panel connects.
                associateButton(MenuButton, new MenuCommand(this));
            }
        }// ~ StaticUI

        [Serializable]
        public class BuildingUI : GUIMenuBase {
            public GameObject TrapsButton;
            public GameObject StoreButton;

            public GameObject HunterFirstButton;
            public GameObject HunterSecondButton;

            public UILabel foodCount;
            public UILabel crystalsCount;

            /// <summary>
            /// Only the two hunter buttons are associated here, each with its own
            /// HunterGoToHuntCommand instance.
            /// </summary>
            public override void Init () {
                associateButton(HunterFirstButton, new HunterGoToHuntCommand(this));
                associateButton(HunterSecondButton, new HunterGoToHuntCommand(this));
            }
        }// ~ BuildingUI

        [Serializable]
        public class FightingUI : GUIMenuBase {
            /// <summary>
            /// This panel has only labels and a slider, so its Init connects no buttons.
            /// </summary>
            public UILabel FoodInCaveCount;
            public UILabel RaisedFoodCount;

            public UILabel VillagersInTowersCount;
            public UILabel AllVillagersCount;

            public UILabel EnemiesLeftCount;
            public UILabel EnemiesInSceneCount;

            public UISlider FoodSlider;

            // -- Methods

            public override void Init () {

            }

        }//~FightingUI

        [Serializable]
        public class SettingsPanel : GUIMenuBase {

            public GameObject CancelButton;
            public override void Init () {
                // The cancel button uses the same CancelCommand type as the other panels, bound to
                // this one.
                associateButton(CancelButton, new CancelCommand(this));
            }
        }//~ SettingsPanel
    }
}
