/*
 * Defines the building-stage and fighting-stage menus as panels derived from GUIMenuBase. Each
 * panel implements one or more menu interfaces whose Show takes the clicked building or grid cell,
 * hands that source to Setup, refreshes through OnSourceChanged and then displays the menu. Init
 * binds each button GameObject to a command object through associateButton, so Init runs once
 * before the first Show. The serializable context classes only group the scene objects and labels
 * a panel edits, and the panels read and toggle them.
 */
using TowerDefence.Core;
using TowerDefence.Units;
using UnityEngine;
using System.Collections.Generic;


namespace TowerDefence.UI
{
    // BUILDING PANELS
    #region BUILDING_PANELS

    [System.Serializable]
    public class BuildingRootPanel : GUIMenuBase, IBuildingStageTowerGUIMenu, IBuildingStageHouseGUIMenu, IBuildingStageGridGUIMenu
    {
        public RootPanelBuildingButtonsContext buttonsContext;
        /// <summary>
        /// Holds the price labels; only the food price is filled in, from the BuildingInfo of the
        /// current context.
        /// </summary>
        public RootPanelBuildingPricesContext pricesContext;

        public UISlicedSprite background;

        #region Implementation Of The Interfaces

        /// <summary>
        /// activeButtons is shared by every Show variant, so each one clears it before choosing its
        /// buttons. Show then enables exactly those.
        /// </summary>
        void IBuildingStageTowerGUIMenu.Show(IBuilding building)
        {
            activeButtons.Clear();
            activeButtons.Add(buttonsContext.Upgrade);
            activeButtons.Add(buttonsContext.Sell);
            
            Setup(building);
            Show();
        }

        void IBuildingStageHouseGUIMenu.Show(IBuilding building)
        {
            activeButtons.Clear();
            // Houses get only Upgrade, while towers also get Sell.
            activeButtons.Add(buttonsContext.Upgrade);
            Setup(building);
            Show();
        }

        void IBuildingStageGridGUIMenu.Show(GridCell cell)
        {
            activeButtons.Clear();
            // An occupied cell offers Speed and Unbuild. An empty one offers only Build.
            if (cell.IsTaken)
            {
                activeButtons.Add(buttonsContext.Speed);
                activeButtons.Add(buttonsContext.Unbuild);
            }
            else
            { 
                activeButtons.Add(buttonsContext.Build);
            }

            Setup(cell);
            Show();
        }

        #endregion

        #region Override Functions

        /// <summary>
        /// Init must run before any Show, because activeButtons is created here.
        /// </summary>
        public override void Init()
        {
            associateButton(buttonsContext.Build, new BuildCommand(this));
            associateButton(buttonsContext.Cancel, new CancelCommand(this));
            associateButton(buttonsContext.Sell, new SellCommand(this));
            associateButton(buttonsContext.Speed, new SpeedCommand(this));
            associateButton(buttonsContext.Upgrade, new UpgradeCommand(this));
            associateButton(buttonsContext.Unbuild, new UnbuildCommand(this));

            activeButtons = new List<GameObject>();
        }

        public override void Show()
        {
            // This override refreshes from the source itself. The other panels keep the base Show
            // and call OnSourceChanged in their interface Show methods instead.
            OnSourceChanged();

            // DeactivateAll does not touch Cancel, so Cancel keeps whatever state it already has.
            buttonsContext.DeactivateAll();
            foreach (GameObject btn in activeButtons)
            {
                NGUITools.SetActive(btn, true);
            }
            // This runs after the buttons are switched on, and it uses activeButtons.Count, so the
            // row is centred for exactly the buttons chosen by the calling Show variant.
            AdjustPanelButtons();
            
            // Price labels and the building's UI prefab are only touched when the context carries
            // BuildingInfo; otherwise they keep their previous state.
            if (Context.BuildingInfo != null)
            {
                pricesContext.SetPrices(Context.BuildingInfo);
                NGUITools.SetActive(Context.BuildingInfo.UIPrefab, true);
            }

            base.Show();
        }

        /// <summary>
        /// Shifts the button row left by half its span, so the active buttons are centred on the
        /// parent. Example: 3 buttons with cellWidth 100 puts the row at x = -100.
        /// </summary>
        protected override void AdjustPanelButtons()
        {
            UIGrid grid = buttonsContext.Instance.GetComponent<UIGrid>();
            // The division is done in float, so 2 buttons at cellWidth 100 give 50 rather than a
            // truncated value; a single button gives 0 and stays at x = 0.
            float paddingLeft = grid.cellWidth * (activeButtons.Count - 1) / 2;
            // localPosition returns a Vector3 copy, so x is changed on the copy and the whole
            // vector is assigned back.
            Vector3 parentPosition = buttonsContext.Instance.transform.localPosition;
            parentPosition.x = -paddingLeft;
            buttonsContext.Instance.transform.localPosition = parentPosition;
            // Asks UIGrid to lay out its children again, since the set of active buttons has just
            // changed.
            grid.repositionNow = true;
        }

        #endregion
        
    }

    [System.Serializable]
    public class RootPanelBuildingButtonsContext
    {
        /// <summary>
        /// Root of the button row; it carries the UIGrid and is the transform that
        /// AdjustPanelButtons shifts.
        /// </summary>
        public GameObject Instance;

        public GameObject Build;
        public GameObject Cancel;
        public GameObject Sell;
        public GameObject Upgrade;
        public GameObject Speed;
        public GameObject Unbuild;

        public void DeactivateAll()
        {
            NGUITools.SetActive(Build, false);
            NGUITools.SetActive(Sell, false);
            NGUITools.SetActive(Upgrade, false);
            NGUITools.SetActive(Speed, false);
            NGUITools.SetActive(Unbuild, false);
        }
    }

    [System.Serializable]
    public class RootPanelBuildingPricesContext
    {
        public GameObject Instance;

        public UILabel Food;

        /// <summary>
        /// Only the food price is written; no other resource type has a label here.
        /// </summary>
        public void SetPrices(BuildingInfo info)
        {
            Food.text = info.GetPrice(GameResourceType.Food).ToString();
        }
    }

    [System.Serializable]
    public class ChoiceTowerPanel : GUIMenuBase, IBuildingStageChoiceTowerGUIMenu
    {
        public GameObject CancelButton;

        /// <summary>
        /// Each entry pairs a building type with its row object, build button and food price label.
        /// Init and Show both walk this list in order.
        /// </summary>
        public List<TowerPanelButtonsContext> buttonsContext;

        #region Implementation of the interfaces

        /// <summary>
        /// Tower entries whose type the cell cannot build, or that have no BuildingInfo, are hidden
        /// on every Show.
        /// </summary>
        void IBuildingStageChoiceTowerGUIMenu.Show(GridCell cell)
        {
            Setup(cell);
            OnSourceChanged();

            foreach (TowerPanelButtonsContext item in buttonsContext)
            {
                BuildingType buildingType = item.BuildingType;
                // An entry that Init enabled can still be hidden here when this cell cannot build
                // its type, so visibility depends on the last cell shown.
                NGUITools.SetActive(item.Instance, cell.CanBuild(buildingType) && BuildingsGlobal.GetInstance().GetBuildingsInfo(buildingType) != null);
            }



            Show();
        }

        #endregion

        #region Override

        
        /// <summary>
        /// Price labels and commands are set once here. Entries whose building type has no
        /// BuildingInfo stay hidden and get no command.
        /// </summary>
        public override void Init()
        {
            foreach (TowerPanelButtonsContext item in buttonsContext)
            {
                BuildingType buildingType = item.BuildingType;
                BuildingInfo buildingInfo = BuildingsGlobal.GetInstance().GetBuildingsInfo(buildingType);
                if (buildingInfo != null)
                {
                    item.LabelFood.text = buildingInfo.GetPrice(GameResourceType.Food).ToString();
                    NGUITools.SetActive(item.Instance, true);
                    // Each button gets its own command object bound to this panel; the building
                    // type is not passed to the command.
                    associateButton(item.Button, new BuildTowerCommand(this));
                }
                else
                {
                    NGUITools.SetActive(item.Instance, false);
                }

            }
            // Cancel is bound even when no entry has BuildingInfo, so the panel can always be
            // closed.
            associateButton(CancelButton, new CancelCommand(this));
        }

        #endregion

    }

    [System.Serializable]
    public class TowerPanelButtonsContext
    {
        /// <summary>
        /// ChoiceTowerPanel uses this type both to look up prices in Init and to filter entries per
        /// cell in Show.
        /// </summary>
        public BuildingType BuildingType;
        public GameObject Instance;

        public GameObject Button;
        public UILabel LabelFood;

    }

    [System.Serializable]
    public class ChoiceTrapPanel : GUIMenuBase, IBuildingStageChoiceTrapGUIMenu
    {
        public GameObject CancelButton;

        public List<TrapPanelButtonsContext> buttonsContext;

        #region Implementation of the interfaces

        /// <summary>
        /// Unlike the tower panel, this Show does not filter entries by what the cell can build.
        /// </summary>
        void IBuildingStageChoiceTrapGUIMenu.Show(GridCell cell)
        {
            Setup(cell);
            OnSourceChanged();
            // Every entry enabled in Init stays visible here, whatever cell was clicked.
            Show();
        }

        #endregion

        #region Override

        public override void Init()
        {
            foreach (TrapPanelButtonsContext item in buttonsContext)
            {
                // The building type comes from the button's ButtonTowerType component, not from
                // the item's BuildingType field.
                BuildingType buildingType = item.Button.GetComponent<ButtonTowerType>().BtnTowerType;
                BuildingInfo buildingInfo = BuildingsGlobal.GetInstance().GetBuildingsInfo(buildingType);
                if (buildingInfo != null)
                {
                    item.LabelFood.text = buildingInfo.GetPrice(GameResourceType.Food).ToString();
                    NGUITools.SetActive(item.Instance, true);
                    // As with towers, each trap button gets its own command object bound to this
                    // panel.
                    associateButton(item.Button, new BuildTrapCommand(this));
                }
                else
                {
                    NGUITools.SetActive(item.Instance, false);
                }
            }
            associateButton(CancelButton, new CancelCommand(this));
        }

        #endregion

    }

    [System.Serializable]
    public class TrapPanelButtonsContext
    {
        public BuildingType BuildingType;
        public GameObject Instance;

        public GameObject Button;
        public UILabel LabelFood;

    }
    #endregion
    // FIGHTING PANELS
    #region FIGHTING_PANELS

    [System.Serializable]
    public class FightingPanelForBuilding : GUIMenuBase, IFightingStageHouseGUIMenu
    {
        /// <summary>
        /// PlusButton and MinusButton are bound in Init to PlusCommand and MinusCommand, each
        /// created with this panel.
        /// </summary>
        public GameObject PlusButton;
        public GameObject MinusButton;


        void IFightingStageHouseGUIMenu.Show(IBuilding building)
        {
            // Same order as the choice panels: the source is set first, then refreshed, then the
            // menu is displayed with the base Show.
            Setup(building);
            OnSourceChanged();
            Show();
        }

        /// <summary>
        /// Unlike the building root panel, Init creates no active-button list, because this panel
        /// shows both buttons without choosing between them.
        /// </summary>
        public override void Init()
        {
            associateButton(PlusButton, new PlusCommand(this));
            associateButton(MinusButton, new MinusCommand(this));
        }
    }


    #endregion

}
