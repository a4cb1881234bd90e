/*
 * Drives the in-game menus: a singleton fades menu panels in and out by tweening each panel's
 * alpha, closes every open menu when a click misses the GUI layer, and prices, upgrades and sells
 * the selected tower through its Upgrade component. Clicks on grid cells and buildings go to
 * nested handler objects, which pick an action by cell type, building type and current game state
 * and show the matching GUIImpl menu. Two more nested handlers subscribe to game managers when
 * they are built and keep the building, fighting and static UI roots and their counters current.
 * Awake must run before any static ShowMenu or HideMenu call, because both reach the instance it
 * stores.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TowerDefence.Core;
using TowerDefence.Units;
using TowerDefence.UI;

namespace TowerDefence
{
    public class GUILogic : MonoBehaviour
    {
        public TowerManager towerScript;
        public GridManager gridScript;
        public Camera raycastCam;

        private RaycastHit gridHit;
        private RaycastHit buildingHit;
        private RaycastHit entityHit;
        private RaycastHit towHit;
        private Transform towerContainer;

        /// <summary>
        /// Set by SetTowerComponents together with upgrade.
        /// </summary>
        [HideInInspector]
        public TowerBase towerBase;
        /// <summary>
        /// Set by SetTowerComponents. Every price and upgrade method reads it, and AvailableUpgrade
        /// and AffordableUpgrade return false while it is null.
        /// </summary>
        [HideInInspector]
        public Upgrade upgrade;

        /// <summary>
        /// Both handlers are created in Start and subscribe themselves to managers in their
        /// constructors.
        /// </summary>
        private IGameResourceChangeDelegate resourceChangeHandler;
        private IGameStateDelegate gameStateHandler;

        private ClickOnCellForBuildingHandler clickOnCellForBuildingHandler = new ClickOnCellForBuildingHandler();
        private ClickOnBuildingHandler clickOnBuildingHandler = new ClickOnBuildingHandler();

        /// <summary>
        /// Set in Awake, so the last GUILogic to wake is the one the static helpers use.
        /// </summary>
        private static GUILogic instance;
        private int index;

        /// <summary>
        /// Menu roots that are recorded and hidden at Start. Their panels start at alpha zero, so
        /// the first fade-in starts from invisible.
        /// </summary>
        public GameObject[] invisiblePanels;
        public UILabel errorText;

        /// <summary>
        /// Maps each menu root to the UIPanels beneath it. The panels are gathered once, so fades
        /// need no new search, and the keys are the set of menus FadeOutAllMenus closes.
        /// </summary>
        public Dictionary<GameObject, List<UIPanel>> invisibleDic = new Dictionary<GameObject, List<UIPanel>>();
        /// <summary>
        /// Set to true in Start on Android and iPhone players.
        /// </summary>
        public bool mobile = false;

        public void Awake()
        {
            instance = this;
        }

        public static GUILogic GetInstance()
        {
            return instance;
        }

        public void Start()
        {
            // Each constructor fetches manager singletons and registers with them at once, so UI
            // updates start from this point.
            resourceChangeHandler = new UIHandler();
            gameStateHandler = new UIGameStateHandler();

            if (towerScript == null)
            {
                Debug.LogWarning("GUI TowerManager not set");
            }
            if (gridScript == null)
            {
                Debug.LogWarning("GUI GridManager not set");
            }
            if (gridScript == null)
            {
                Debug.LogWarning("GUI PowerUpManager not set");
            }
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                mobile = true;
            }
            // A scene object named "Tower Manager" must exist. Find returns null otherwise, and
            // reading transform then throws.
            towerContainer = GameObject.Find("Tower Manager").transform;
            
            // Each menu is recorded before it is deactivated, because recording needs the root
            // active for a moment.
            foreach (GameObject go in invisiblePanels)
            {
                StoreInvisiblePanels(go);
                NGUITools.SetActive(go, false);
            }
        }

        /// <summary>
        /// Records the UIPanels under gObj and sets each one's alpha to zero.
        /// GetComponentsInChildren without arguments skips inactive objects, so the root is
        /// switched on briefly and then put back in its former state. Panels on children that are
        /// themselves inactive are still skipped. Dictionary.Add throws on a key that is already
        /// present, which is why FadeIn and FadeOut test ContainsKey before calling this.
        /// </summary>
        public void StoreInvisiblePanels(GameObject gObj)
        {
            invisibleDic.Add(gObj, new List<UIPanel>());

            var wasActive = gObj.activeSelf;
            NGUITools.SetActive(gObj, true);

            var panels = gObj.GetComponentsInChildren<UIPanel>();

            NGUITools.SetActive(gObj, wasActive);
            

            for (int i = 0; i < panels.Length; i++)
            {
                // Panels wait at zero until FadeIn tweens them to 1.
                panels[i].alpha = 0;
                invisibleDic[gObj].Add(panels[i]);
            }
        }

        /// <summary>
        /// While a menu is flagged as shown, a left click whose ray from the current NGUI camera
        /// hits nothing on guiMask closes every menu. A click that lands on a GUI collider leaves
        /// the menus open.
        /// </summary>
        public void Update()
        {
            if (GlobalGameContext.GetInstance().IsMenuDisplayed && Input.GetMouseButtonDown(0))
            {
                Ray clickRay = UICamera.currentCamera.ScreenPointToRay(Input.mousePosition);

                RaycastHit hit;
                // The unlimited distance means a GUI collider anywhere along the ray counts as a
                // hit.
                if (!Physics.Raycast(clickRay.origin, clickRay.direction, out hit, float.PositiveInfinity, StaticVariables.guiMask))
                {
                    FadeOutAllMenus();
                }
            }
        }

        /// <summary>
        /// Call this with the selected tower before using the upgrade and price methods, which all
        /// read the components cached here. GetComponent yields null for a component the tower
        /// lacks.
        /// </summary>
        public void SetTowerComponents(GameObject tower)
        {
            upgrade = tower.GetComponent <Upgrade>();
            towerBase = tower.GetComponent <TowerBase>();
        }

        /// <summary>
        /// Returns true while a next level exists. options holds one entry per level: with 3
        /// options and curLvl 1, 1 &gt;= 2 fails and the result is true; with curLvl 2, 2 &gt;= 2
        /// holds and the result is false.
        /// </summary>
        public bool AvailableUpgrade()
        {
            if (upgrade == null)
            {
                return false;
            }
            bool avaliable = true;
            int lvl = upgrade.curLvl;

            if (lvl >= upgrade.options.Count - 1)
            {
                avaliable = false;
            }
            return avaliable;
        }

        /// <summary>
        /// Compares each resource with the next level's cost, index by index, and stops at the
        /// first shortfall. Resources {50, 10} against cost {40, 20} fail on the second entry. Each
        /// cost array needs at least as many entries as GameHandler.resources, or the indexing
        /// throws.
        /// </summary>
        public bool AffordableUpgrade()
        {
            if (upgrade == null)
            {
                return false;
            }
            bool affordable = true;
            int lvl = upgrade.curLvl;

            // Checking availability first keeps options[lvl + 1] within range.
            if (AvailableUpgrade())
            {
                for (int i = 0; i < GameHandler.resources.Length; i++)
                {
                    if (GameHandler.resources[i] < upgrade.options[lvl + 1].cost[i])
                    {
                        affordable = false;
                        break;
                    }
                }
            }
            else
            {
                affordable = false;
            }
            return affordable;
        }

        /// <summary>
        /// Returns the next level's cost for each resource, or all zeros when no next level exists.
        /// Unlike the two checks above, it reads upgrade without a null test, so a tower must
        /// already be set.
        /// </summary>
        public float[] GetUpgradePrice()
        {
            float[] price = new float[GameHandler.resources.Length];
            int lvl = upgrade.curLvl;

            if (AvailableUpgrade())
            {
                for (int i = 0; i < price.Length; i++)
                {
                    price[i] = upgrade.options[lvl + 1].cost[i];
                }
            }
            return price;
        }

        /// <summary>
        /// The refund is the summed cost of every level bought so far, levels 0 through curLvl,
        /// each cut by sellLoss percent. With curLvl 1, level costs 100 and 60 and sellLoss 25, an
        /// entry gets 100 * 0.75 + 60 * 0.75 = 120.
        /// </summary>
        public float[] GetSellPrice()
        {
            float[] cost = new float[GameHandler.resources.Length];
            int lvl = upgrade.curLvl;

            for (int i = 0; i < cost.Length; i++)
            {
                for (int level = 0; level < lvl + 1; level++)
                {
                    cost[i] += upgrade.options[level].cost[i] * (1f - (towerScript.sellLoss / 100f));
                }
            }
            return cost;
        }

        /// <summary>
        /// The cost subtracted is read at curLvl after LVLchange has run, so it is the price of the
        /// level the tower ends on. Neither availability nor funds are checked here.
        /// </summary>
        public void UpgradeTower()
        {
            upgrade.LVLchange();
            for (int i = 0; i < GameHandler.resources.Length; i++)
                GameHandler.resources[i] -= upgrade.options[upgrade.curLvl].cost[i];
        }

        public void OnVolumeChange(float value)
        {
            // This sets the global listener volume, which Unity treats as 0 to 1, so it affects
            // all audio.
            AudioListener.volume = value;
        }

        /// <summary>
        /// Must be started as a coroutine. It shows text for two seconds, fades it out over 0.2 s,
        /// then clears the label. A message equal to the one on screen is ignored. If another call
        /// replaced the text during the wait, this one stops without fading, so only the newest
        /// message's coroutine hides the label.
        /// </summary>
        public IEnumerator DisplayError(string text)
        {
            if (text == errorText.text)
            {
                yield break;
            }

            errorText.text = text;

            // FadeIn closes every recorded menu before showing the label. It also records the
            // label's object on first use, so later FadeOutAllMenus calls include it.
            StartCoroutine("FadeIn", errorText.gameObject);
            yield return new WaitForSeconds(2);

            if (text != errorText.text)
            {
                yield break;
            }
            StartCoroutine("FadeOut", errorText.gameObject);
            // Waiting as long as FadeOut's tween clears the text only after it is invisible.
            yield return new WaitForSeconds(0.2f);           

            // Clearing the text lets the same message be shown again, because the first check
            // compares with the current text.
            errorText.text = string.Empty;
            

        }

        #region Utils
        /// <summary>
        /// The fade runs as a coroutine on the GUILogic instance, so Awake must have run first.
        /// </summary>
        public static void ShowMenu(GUIMenuBase menu)
        {
            GUILogic logic = GetInstance();

            logic.StartCoroutine(logic.FadeIn(menu.GetGOInstance()));
        }

        public static void HideMenu(GUIMenuBase menu)
        {
            GUILogic logic = GetInstance();

            logic.StartCoroutine(logic.FadeOut(menu.GetGOInstance()));
        }

        #endregion

        #region Delegates
        /// <summary>
        /// Returns the same handler instance each time, created by the field initializer.
        /// </summary>
        public ICellDelegate GetGridCellDelegate()
        {
            return clickOnCellForBuildingHandler;
        }

        public IGameUnitDelegate GetBuildingDelegate()
        {
            return clickOnBuildingHandler;
        }

        #endregion

        #region Additional
        /// <summary>
        /// Starts FadeOut for every recorded root. FadeOut returns at once for roots already
        /// inactive, so only open menus animate.
        /// </summary>
        private void FadeOutAllMenus()
        {
            foreach (GameObject go in invisibleDic.Keys)
            {
                StartCoroutine(FadeOut(go));
            }
        }

        /// <summary>
        /// A menu that is already active is left as it is. Otherwise every recorded menu starts
        /// fading out, this one is activated, its panels tween from their current alpha to 1 over
        /// 0.2 s, and the menu flag is set.
        /// </summary>
        private IEnumerator FadeIn(GameObject gObj)
        {
            float duration = 0.2f;
            float alpha = 1.0f;

            if (gObj.activeInHierarchy)
            {
                yield break;
            }
            else
            {
                // Each FadeOut runs up to its first yield right away and clears IsMenuDisplayed.
                // Setting the flag at the end of this method leaves it true.
                FadeOutAllMenus();            
            }

            NGUITools.SetActive(gObj, true);
            
            // A menu not listed in invisiblePanels is recorded the first time it is shown. Its
            // panels drop to alpha zero here, so the tween below starts from invisible.
            if (!invisibleDic.ContainsKey(gObj))
            {
                StoreInvisiblePanels(gObj);
            }

            foreach (UIPanel panel in invisibleDic[gObj])
            {
                TweenAlpha.Begin(panel.gameObject, duration, alpha);
            }

            GlobalGameContext.GetInstance().IsMenuDisplayed = true;
        }

        /// <summary>
        /// The flag is cleared before the early return, so even a call for a null or inactive
        /// object leaves no menu marked as shown. The root is deactivated only after the wait, so
        /// the alpha tween plays while it is still active.
        /// </summary>
        private IEnumerator FadeOut(GameObject gObj)
        {
            GlobalGameContext.GetInstance().IsMenuDisplayed = false;
            float duration = 0.2f;
            float alpha = 0;

            if (gObj == null || !gObj.activeInHierarchy)
            {
                yield break;
            }

            // Recording sets the alphas to zero at once, so an unrecorded menu vanishes without a
            // visible fade.
            if (!invisibleDic.ContainsKey(gObj))
            {
                StoreInvisiblePanels(gObj);
            }

            foreach (UIPanel panel in invisibleDic[gObj])
            {
                TweenAlpha.Begin(panel.gameObject, duration, alpha);
            }

            yield return new WaitForSeconds(duration);
            NGUITools.SetActive(gObj, false);
        }

        #endregion

        #region InternalClasses

        /// <summary>
        /// Dispatches in two steps: the building type picks tower or house handling, then the
        /// current game state picks the menu. Types and states without an entry are ignored; a
        /// house clicked during Fighting opens nothing, because buildingClickActions holds only
        /// Building.
        /// </summary>
        public class ClickOnBuildingHandler : IGameUnitDelegate
        {
            private Dictionary<BuildingType, action> clickActions = new Dictionary<BuildingType, action>();
            private delegate void action(IBuilding building);

            private Dictionary<GameState, action> towerClickActions = new Dictionary<GameState, action>();
            private Dictionary<GameState, action> buildingClickActions = new Dictionary<GameState, action>();

            public ClickOnBuildingHandler()
            {
                clickActions.Add(BuildingType.WideBastion, onTowerClicked);
                clickActions.Add(BuildingType.Bastion, onTowerClicked);
                clickActions.Add(BuildingType.HotRain, onTowerClicked);
                clickActions.Add(BuildingType.Mouth, onTowerClicked);
                clickActions.Add(BuildingType.Hut, onBuildingClicked);
                clickActions.Add(BuildingType.Garden, onBuildingClicked);
                clickActions.Add(BuildingType.HunterHut, onBuildingClicked);
                clickActions.Add(BuildingType.HutTypeTwo, onBuildingClicked);
                clickActions.Add(BuildingType.Stonework, onBuildingClicked);
                clickActions.Add(BuildingType.StorytellerFireplace, onBuildingClicked);

                towerClickActions.Add(GameState.Building, onTowerClickInBuildingState);
                towerClickActions.Add(GameState.Fighting, onTowerClickInFightingState);

                buildingClickActions.Add(GameState.Building, onBuildingClickInBuildingState);
            }

            public void OnMouseClick(IGameUnit gameUntit)
            {
                 // The as cast gives null for a unit that is not an IBuilding, and onMouseClick
                 // reads BuildingType on it, so only buildings belong here.
                 onMouseClick(gameUntit as IBuilding);
            }

            public void OnMouseEnter(IGameUnit gameUntit)
            {
                onMouseEnter(gameUntit as IBuilding);
            }

            public void OnMouseLeave(IGameUnit gameUntit)
            {
                 onMouseLeave(gameUntit as IBuilding);
            }

            private void onMouseClick(IBuilding building)
            {
                if (!clickActions.ContainsKey(building.BuildingType))
                {
                    return;
                }
                clickActions[building.BuildingType](building);
            }

            private void onMouseEnter(IBuilding building)
            {

            }

            private void onMouseLeave(IBuilding building)
            {

            }

            private void onTowerClicked(IBuilding building)
            {
                GameState state = GameHandler.GetInstance().GetGameState();
                if (!towerClickActions.ContainsKey(state))
                {
                    return;
                }

                towerClickActions[state](building);
            }

            private void onBuildingClicked(IBuilding building)
            {
                GameState state = GameHandler.GetInstance().GetGameState();
                if (!buildingClickActions.ContainsKey(state))
                {
                    return;
                }

                buildingClickActions[state](building);
            }

            #region TowerActions

            private void onTowerClickInBuildingState(IBuilding building)
            {
                GUIImpl.GetInstance().BuildingStageTowerGUIMenu.Show(building);
            }

            private void onTowerClickInFightingState(IBuilding building)
            {
                GUIImpl.GetInstance().FightingStageHouseGUIMenu.Show(building);
            }

            #endregion

            #region HouseActions

            private void onBuildingClickInBuildingState(IBuilding building)
            {
                GUIImpl.GetInstance().BuildingStageHouseGUIMenu.Show(building);
            }

            #endregion
        }

        /// <summary>
        /// Maps cell type to the menu shown for that cell, with no regard to game state. House and
        /// bridge cells share the grid menu, and cell types without an entry are ignored.
        /// </summary>
        public class ClickOnCellForBuildingHandler : ICellDelegate
        {
            private delegate void action(GridCell cell);

            private Dictionary<GridCellType, action> clickActions = new Dictionary<GridCellType, action>();

            public ClickOnCellForBuildingHandler()
            {
                clickActions.Add(GridCellType.Tower, onTowerCellClick);
                clickActions.Add(GridCellType.Building, onHouseCellClick);
                clickActions.Add(GridCellType.Trap, onTrapCellClick);
                clickActions.Add(GridCellType.Bridge, onBridgeCellClick);
            }

            public void OnMouseClick(GridCell gridCell)
            {
                if (!clickActions.ContainsKey(gridCell.Type))
                {
                    return;
                }

                clickActions[gridCell.Type](gridCell);
            }

            public void OnMouseEnter(GridCell gridCell)
            {
            }

            public void OnMouseLeave(GridCell gridCell)
            {
            }

            private void onTowerCellClick(GridCell gridCell)
            {
                GUIImpl.GetInstance().BuildingStageChoiceTowerGUIMenu.Show(gridCell);
            }

            private void onHouseCellClick(GridCell gridCell)
            {
                GUIImpl.GetInstance().BuildingStageGridGUIMenu.Show(gridCell);
            }

            private void onTrapCellClick(GridCell gridCell)
            {
                GUIImpl.GetInstance().BuildingStageChoiceTrapGUIMenu.Show(gridCell);
            }

            private void onBridgeCellClick(GridCell gridCell)
            {
                GUIImpl.GetInstance().BuildingStageGridGUIMenu.Show(gridCell);
            }
        }

        /// <summary>
        /// Registers with the resource manager, the default resource holder, the cave, the towers
        /// manager, the game handler, the hunter hut and the wave manager in its constructor. It
        /// writes their changes into the labels, the food slider and the hunter buttons of
        /// GUIImpl's fighting and building UIs. GUILogic.Start builds it, so each of these
        /// singletons is reached at that point.
        /// </summary>
        public class UIHandler : ICaveDelegate, IGameStateDelegate, IGameResourceChangeDelegate, IResourceHolderDelegate, IVillagerCountListener, IEnemiesCountListener
        {

            private GUIImpl guiImpl;
            private GameResourceManger resMgr;

            public UIHandler()
            {
                guiImpl = GUIImpl.GetInstance();
                resMgr = GameResourceManger.GetInstance();
                resMgr.AddResourceDelegate(this);

                ResouceHolderFactory.GetInstance().GetDefaultResourceHolder().AddResourceHolderDelegate(this);
                Cave.GetInstance().AddDelegate(this);
                TowersManager.GetInstance().AddVillagerCountListener(this);
                GameHandler.GetInstance().AddGameStateDelegates(this);
                HunterHut.GetInstance().AddVillagerCountListener(this);
                WaveManager.GetInstance().AddEnemiesCountListener(this);
            }

            /// <summary>
            /// A missing food entry shows as 0. The slider shows remaining food divided by initial
            /// food and is left unchanged when the cave reports no initial amount.
            /// </summary>
            protected void updateCaveResourcesAmount()
            {
                GameResource foodAmount = Cave.GetInstance().Amount(GameResourceType.Food);
                if (foodAmount != null)
                {
                    guiImpl.fightingUI.FoodInCaveCount.text = foodAmount.Amount.ToString();
                }
                else
                {
                    guiImpl.fightingUI.FoodInCaveCount.text = (0).ToString();
                }

                GameResource initialFoodAmount = Cave.GetInstance().InitialFoodAmount();
                if (initialFoodAmount != null)
                {
                    guiImpl.fightingUI.FoodSlider.sliderValue = foodAmount != null ? foodAmount.Amount / initialFoodAmount.Amount : 0f;
                }
            }

            /// <summary>
            /// Explicit implementations let the two interfaces that declare OnResourceChanged each
            /// have their own body. This one shows the holder's raised food.
            /// </summary>
            void IResourceHolderDelegate.OnResourceChanged(GameResource resource)
            {
                guiImpl.fightingUI.RaisedFoodCount.text = resource.Amount.ToString();
            }

            void IGameResourceChangeDelegate.OnResourceChanged(GameResource resource)
            {
                // Only food changes a label. The crystal handler is empty and other types fall
                // through to default.
                switch (resource.Type)
                {
                    case GameResourceType.Crystal:
                        onCrystalsCountChanged(resource.Amount);
                        break;
                    case GameResourceType.Food:
                        onFoodCountChanged(resource.Amount); 
                        break;
                    
                    default:
                        break;
                }
            }

            protected void onFoodCountChanged(float newValue)
            {
                guiImpl.buildingUI.foodCount.text = newValue.ToString();
            }

            protected void onCrystalsCountChanged(float newValue)
            {
            }

            /// <summary>
            /// Both the towers manager and the hunter hut raise this, so the hunter buttons and the
            /// tower villager count refresh whichever one changed.
            /// </summary>
            public void VillagersCountChanged(IBuilding building)
            {
                updateHuntersButtons();
                guiImpl.fightingUI.VillagersInTowersCount.text = TowersManager.GetInstance().VillagersCountInTowers().ToString();
            }

            /// <summary>
            /// All three cave events redraw the same cave counters.
            /// </summary>
            public void OnResourceAdded()
            {
                updateCaveResourcesAmount();
            }

            public void OnResourceRemoved()
            {
                updateCaveResourcesAmount();
            }

            public void OnResourceEnded()
            {
                updateCaveResourcesAmount();
            }

            public void OnGameStateChanged(GameState oldGameState, GameState newGameState)
            {
                // States other than Fighting and Building change no counters. The visibility of
                // the UI roots is handled by UIGameStateHandler.
                if (newGameState == GameState.Fighting)
                {
                    initFightingUI();
                }
                else if (newGameState == GameState.Building)
                {
                    initBuildingUI();
                }
            }

            public void OnGameTechnicalLevelChanged(GameTechnicalLevel techLevel)
            {
            }

            /// <summary>
            /// Listeners fire only on changes, so entering Fighting fills every fighting counter
            /// from the managers at once.
            /// </summary>
            protected void initFightingUI()
            {

                guiImpl.fightingUI.AllVillagersCount.text = VillagersManager.GetInstance().VillagersCount().ToString();
                guiImpl.fightingUI.VillagersInTowersCount.text = TowersManager.GetInstance().VillagersCountInTowers().ToString();
                guiImpl.fightingUI.RaisedFoodCount.text = (ResouceHolderFactory.GetInstance().GetDefaultResourceHolder().Amount()).ToString();

                updateCaveResourcesAmount();
                EnemiesCountInSceneChanged(WaveManager.GetInstance().EnemiesAlive);
            }

            protected void initBuildingUI()
            {
                updateHuntersButtons();
            }

            /// <summary>
            /// Only counts 0 to 2 change the buttons, one button a hunter; counts above 2 change
            /// nothing.
            /// </summary>
            protected void updateHuntersButtons()
            {
                switch (HunterHut.GetInstance().VillagersCount)
                {
                    case 0:
                        NGUITools.SetActive(guiImpl.buildingUI.HunterFirstButton.gameObject, false);
                        NGUITools.SetActive(guiImpl.buildingUI.HunterSecondButton.gameObject, false);
                        break;
                    case 1:
                        NGUITools.SetActive(guiImpl.buildingUI.HunterFirstButton.gameObject, true);
                        NGUITools.SetActive(guiImpl.buildingUI.HunterSecondButton.gameObject, false);
                        break;
                    case 2:
                        NGUITools.SetActive(guiImpl.buildingUI.HunterFirstButton.gameObject, true);
                        NGUITools.SetActive(guiImpl.buildingUI.HunterSecondButton.gameObject, true);
                        break;
                    default:
                        break;
                }
            }

            public void EnemiesCountInSceneChanged(int enemiesAlive)
            {
                guiImpl.fightingUI.EnemiesInSceneCount.text = enemiesAlive.ToString();
            }
        }

        /// <summary>
        /// Shows the UI root for the new state. None hides the building and fighting roots;
        /// Building and Fighting hide both and then show their own root and the static root. The
        /// static root is never hidden here, so it stays on after entering None.
        /// </summary>
        public class UIGameStateHandler : IGameStateDelegate
        {
            private GUIImpl guiImpl;

            public UIGameStateHandler()
            {
                guiImpl = GUIImpl.GetInstance();
                // The actions field initializer runs before the constructor body, so the
                // dictionary exists here even though it is declared below.
                actions.Add(GameState.None, OnNoneStateSetuped);
                actions.Add(GameState.Building, OnBuildingStateSetup);
                actions.Add(GameState.Fighting, OnFightingStateSetup);
                
                GameHandler.GetInstance().AddGameStateDelegates(this);
            }

            private delegate void DoAction();
            private Dictionary<GameState, DoAction> actions = new Dictionary<GameState, DoAction>();

            public void OnGameStateChanged(GameState oldGameState, GameState newGameState)
            {
                if (actions.ContainsKey(newGameState))
                {
                    actions[newGameState]();
                }
            }

            public void OnGameTechnicalLevelChanged(GameTechnicalLevel techLevel)
            {
            }

            private void OnNoneStateSetuped()
            {
                NGUITools.SetActive(guiImpl.buildingUI.Instance, false);
                NGUITools.SetActive(guiImpl.fightingUI.Instance, false);
            }

            private void OnBuildingStateSetup()
            {
                OnNoneStateSetuped();
                NGUITools.SetActive(guiImpl.buildingUI.Instance, true);
                NGUITools.SetActive(guiImpl.staticUI.Instance, true);
            }

            private void OnFightingStateSetup()
            {
                OnNoneStateSetuped();
                NGUITools.SetActive(guiImpl.fightingUI.Instance, true);
                NGUITools.SetActive(guiImpl.staticUI.Instance, true);
            }
        }

        
        #endregion

    }
}
