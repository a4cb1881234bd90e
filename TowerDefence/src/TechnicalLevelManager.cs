/*
 * Tracks the game's technical level and ties buildings to the conditions that gate them. In Awake,
 * TechnicalLevelManger fills a table that maps each level to the check allowing the next one. Each
 * of the three platform containers then attaches a condition object to every building and tower
 * cell it holds, using buildings on other platforms as dependencies. In Start, the manager
 * collects the static conditions for dynamic buildings. Level groups the registered ILevelItme
 * objects by tag. Whenever the level changes or an item registers, every group is marked Available
 * or Unavailable, and its items are shown or hidden to match.
 */
using System;
using System.Collections.Generic;
using TowerDefence.Units;
using TowerDefence.Conditions;
using TowerDefence.Conditions.SecondPlatform;
using TowerDefence.Conditions.ThirdPlatform;
using TowerDefence.Conditions.DynamicBuildings;
using UnityEngine;

namespace TowerDefence
{
    /// <summary>
    /// Holds every ILevelItme registered under one level tag, and shows or hides them together as
    /// its State changes.
    /// </summary>
    [Serializable]
    public class Level
    {
        public GameTechnicalLevel LevelTag;
        private List<ILevelItme> items = new List<ILevelItme>();

        /// <summary>
        /// Nothing is shown or hidden until State is first assigned, because only the setter calls
        /// UpdateItems.
        /// </summary>
        private LevelState state = LevelState.Unavailable;
        public LevelState State
        {
            get
            {
                return state;
            }
            // Every assignment, even of the same value, re-applies visibility to all items. Show
            // or Hide is then called only on items whose IsHidden disagrees with the new state.
            set
            {
                state = value;
                UpdateItems();
            }
        }

        public Level(GameTechnicalLevel levelTag)
        {
            LevelTag = levelTag;
        }

        public void AddItem(ILevelItme item)
        {
            // An item already present, as judged by List.Contains, is ignored, so it is not shown
            // or hidden twice in one update.
            if (items.Contains(item)) return;

            items.Add(item);
        }

        public void UpdateItems()
        {
            // Available means show. Any other state, including Unavailable, hides.
            if (State == LevelState.Available)
            {
                ShowItems();
            }
            else
            {
                HideItems();
            }
        }

        public void ShowItems()
        {
            foreach (var item in items)
            {
                if (item.IsHidden())
                {
                    item.Show();
                }
            }
        }

        public void HideItems()
        {
            foreach (var item in items)
            {
                if (!item.IsHidden())
                {
                    item.Hide();
                }
            }
        }
    }

    /// <summary>
    /// The single manager of the technical level, reached through GetInstance. Static conditions,
    /// SetupCondition callers and level items all go through it.
    /// </summary>
    public class TechnicalLevelManger : MonoBehaviour
    {
        /// <summary>
        /// Signature of the per-level checks. TryUpdate passes its building to the check stored
        /// under the current level.
        /// </summary>
        private delegate bool LevelUpCheck(IBuilding building);

        /// <summary>
        /// Set in Awake. GetInstance returns null before that, and the Awake of a second manager
        /// would replace it.
        /// </summary>
        private static TechnicalLevelManger instance;

        /// <summary>
        /// The static conditions read buildings from these containers in their Start, and the
        /// SetupCondition methods read them when they build conditions.
        /// </summary>
        public FirstPlatformContainer FirstPlatformContainer = new FirstPlatformContainer();
        public SecondPlatformContainer SecondPlatformContainer = new SecondPlatformContainer();
        public ThirdPlatformContainer ThirdPlatformContainer = new ThirdPlatformContainer();

        /// <summary>
        /// Filled in Start, so CanBuildDynamicBuilding returns false for every type before then.
        /// </summary>
        private Dictionary<BuildingType, TowerDefence.Conditions.ICondition> dynamicConditions 
            = new Dictionary<BuildingType, TowerDefence.Conditions.ICondition>();

        /// <summary>
        /// RegisterLevelItem creates one entry here for each distinct tag, in the order the tags
        /// first appear.
        /// </summary>
        private List<Level> Levels = new List<Level> { };
        private GameTechnicalLevel oldTechnicalLevel = GameTechnicalLevel.First;
        /// <summary>
        /// Both fields start at First, so OldLevel equals TheLevel until the first change.
        /// </summary>
        private GameTechnicalLevel currentTechnicalLevel = GameTechnicalLevel.First;
        /// <summary>
        /// Keyed by the current level. Each value decides whether TryUpdate may move one step up.
        /// </summary>
        private Dictionary<GameTechnicalLevel, LevelUpCheck> levelUpChecks 
            = new Dictionary<GameTechnicalLevel, LevelUpCheck>();

        public TechnicalLevelManger()
        {

        }

        private void Awake()
        {
            instance = this;
            // Each key maps to the check for the level above it. For example, key First runs
            // canUpdateToSecond.
            levelUpChecks.Add(GameTechnicalLevel.Zero, canUpdateToFirst);
            levelUpChecks.Add(GameTechnicalLevel.First, canUpdateToSecond);
            levelUpChecks.Add(GameTechnicalLevel.Second, canUpdateToThird);
            levelUpChecks.Add(GameTechnicalLevel.Third, canUpdateToFourth);
            levelUpChecks.Add(GameTechnicalLevel.Fourth, canUpdateToFifth);
            levelUpChecks.Add(GameTechnicalLevel.Fifth, canUpdateToSixth);
            levelUpChecks.Add(GameTechnicalLevel.Sixth, canUpdateToSeventh);
            levelUpChecks.Add(GameTechnicalLevel.Seventh, canUpdateToEighth);
            // Eighth always refuses, so TryUpdate cannot step up from Eighth.
            levelUpChecks.Add(GameTechnicalLevel.Eighth, (building) => { return false; });
            // This runs after instance is set and the check table is filled. Each Init builds
            // condition objects that subscribe to buildings on several platforms, so the building
            // fields of all three containers must already be assigned.
            FirstPlatformContainer.Init(this);
            SecondPlatformContainer.Init(this);
            ThirdPlatformContainer.Init(this);
        }

        public void Start()
        {

            // The static conditions set their instances in their own Awake, which Unity finishes
            // for scene objects before any Start, so this lookup is done here rather than in
            // Awake.
            InitDynamicBuildings();

        }

        public static TechnicalLevelManger GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// Adds the item to the Level with the matching tag, creating that Level if none exists
        /// yet. It then re-evaluates every level, so the new item is shown or hidden at once for
        /// the current TheLevel. lock(this) serialises concurrent registrations.
        /// </summary>
        public void RegisterLevelItem(ILevelItme item)
        {
            lock (this)
            {
                foreach (var level in Levels)
                {
                    if (level.LevelTag == item.Level)
                    {
                        level.AddItem(item);
                        UpdateLevelItmes();
                        return;
                    }
                }

                Level theLevel = new Level(item.Level);
                theLevel.AddItem(item);
                Levels.Add(theLevel);
                UpdateLevelItmes();
            }
        }

        /// <summary>
        /// Relies on enum order. For example, with TheLevel at Third, levels tagged Zero to Third
        /// become Available and higher tags Unavailable. Each assignment runs that level's
        /// UpdateItems.
        /// </summary>
        public void UpdateLevelItmes()
        {
            foreach (var level in Levels)
            {
                if (level.LevelTag <= TheLevel)
                {
                    level.State = LevelState.Available;
                }
                else
                {
                    level.State = LevelState.Unavailable;
                }
            }
        }

        public GameTechnicalLevel TheLevel
        {
            get
            {
                return currentTechnicalLevel;
            }
        }

        /// <summary>
        /// The level held just before the most recent change made by TryUpdate or UpdateTo.
        /// </summary>
        public GameTechnicalLevel OldLevel
        {
            get { return oldTechnicalLevel; }
        }

        /// <summary>
        /// Dictionary.Add throws on a key already present, so this must run only once. Each value
        /// is whatever GetInstance returns, which is null if that condition's object has not run
        /// Awake.
        /// </summary>
        public void InitDynamicBuildings()
        {
            dynamicConditions.Add(BuildingType.Bastion, BastionStaticCondition.GetInstance());
            dynamicConditions.Add(BuildingType.Mouth, MouthStaticCondition.GetInstance());
            dynamicConditions.Add(BuildingType.HotRain, HotRainStaticCondition.GetInstance());
        }

        /// <summary>
        /// Each overload builds a fresh condition from buildings in the containers and hands it to
        /// the building. The Bastion condition depends on the first platform's HunterHut and the
        /// third platform's Fireplace.
        /// </summary>
        public void SetupCondition(Bastion bastion)
        {
            bastion.SetCondition(new BastionCondition(bastion, FirstPlatformContainer.HunterHut, ThirdPlatformContainer.Fireplace));
        }

        /// <summary>
        /// The Mouth condition depends on the second platform's Stonework.
        /// </summary>
        public void SetupCondition(Mouth mouth)
        {
            mouth.SetCondition(new MouthCondition(mouth, SecondPlatformContainer.Stonework));
        }

        /// <summary>
        /// The HotRain condition depends on the third platform's Fireplace.
        /// </summary>
        public void SetupCondition(HotRain hotRain)
        {
            hotRain.SetCondition(new HotRainCondition(hotRain, ThirdPlatformContainer.Fireplace));
        }

        public bool CanBuildDynamicBuilding(BuildingType aType)
        {
            // Types missing from dynamicConditions are never buildable here. Registered types
            // defer to their static condition, so Bastion, for example, is buildable once the
            // HunterHut is built.
            if (!dynamicConditions.ContainsKey(aType)) return false;

            return dynamicConditions[aType].CanBeConstructed();
        }

        /// <summary>
        /// Runs the check for the current level against the building. For example, at First with a
        /// HunterHut, canUpdateToSecond passes: OldLevel becomes First, TheLevel becomes Second,
        /// and level items are refreshed. If the check fails, the method returns false and changes
        /// nothing.
        /// </summary>
        public bool TryUpdate(IBuilding building)
        {

            if (!levelUpChecks[currentTechnicalLevel](building)) return false;

            oldTechnicalLevel = currentTechnicalLevel;
            // ++ moves to the enum value one higher, which the check table treats as the next
            // level.
            currentTechnicalLevel++;
            UpdateLevelItmes();
            return true;
        }

        /// <summary>
        /// Only raises the level, and may skip steps without running any check. For example, from
        /// Third, UpdateTo(Fifth) sets OldLevel to Third and TheLevel to Fifth, while
        /// UpdateTo(Second) or UpdateTo(Third) does nothing.
        /// </summary>
        public void UpdateTo(GameTechnicalLevel newLevel)
        {
            if (currentTechnicalLevel >= newLevel) return;

            oldTechnicalLevel = currentTechnicalLevel;
            currentTechnicalLevel = newLevel;
            UpdateLevelItmes();
        }

        private bool canUpdateToFirst(IBuilding building)
        {
            return TheLevel == GameTechnicalLevel.Zero;
        }

        /// <summary>
        /// This is the only check that depends on the building: it succeeds for a HunterHut while
        /// TheLevel is First. The other checks accept any building once TheLevel matches.
        /// </summary>
        private bool canUpdateToSecond(IBuilding building)
        {
            return TheLevel == GameTechnicalLevel.First && building.BuildingType == BuildingType.HunterHut;
        }

        private bool canUpdateToThird(IBuilding building)
        {
            return TheLevel == GameTechnicalLevel.Second;
        }

        private bool canUpdateToFourth(IBuilding building)
        {
            return TheLevel == GameTechnicalLevel.Third;
        }

        private bool canUpdateToFifth(IBuilding building)
        {
            return TheLevel == GameTechnicalLevel.Fourth;
        }

        private bool canUpdateToSixth(IBuilding building)
        {
            return TheLevel == GameTechnicalLevel.Fifth;
        }

        private bool canUpdateToSeventh(IBuilding building)
        {
            return TheLevel == GameTechnicalLevel.Sixth;
        }

        private bool canUpdateToEighth(IBuilding building)
        {
            return TheLevel == GameTechnicalLevel.Seventh;
        }

        private bool canUpdateToNinth(IBuilding building)
        {
            return TheLevel == GameTechnicalLevel.Eighth;
        }
    }

    /// <summary>
    /// Shared base of the three platform containers. The base Init does nothing, and each subclass
    /// Init gives every cell in towerCells a condition.
    /// </summary>
    [Serializable]
    public class PlatformContainerBase
    {
        public List<TowerGridCell> towerCells = new List<TowerGridCell>();

        public PlatformContainerBase()
        {

        }

        public virtual void Init(TechnicalLevelManger manager)
        {

        }
    }

    /// <summary>
    /// Holds the first platform's buildings. Init wires their conditions to buildings on this
    /// platform and on the other two.
    /// </summary>
    [Serializable]
    public class FirstPlatformContainer : PlatformContainerBase
    {
        public Hut Hut;
        public Garden Garden;
        public HunterHut HunterHut;
        public MasonBridge BridgeToSecondPlatform;
        public SimpleBridge BridgeInTheMiddle;

        public FirstPlatformContainer()
        {

        }

        override public void Init(TechnicalLevelManger manager)
        {
            base.Init(manager);
            var second = manager.SecondPlatformContainer;
            var third = manager.ThirdPlatformContainer;

            // Conditions here reach across platforms. The hut's condition gets the second
            // platform's Stonework, and the HunterHut's condition gets both this hut and the third
            // platform's hut.
            Hut.SetCondition(new TowerDefence.Conditions.FirstPlatform.HutCondition(this.Hut, second.Stonework));
            Garden.SetCondition(new TowerDefence.Conditions.FirstPlatform.GardenCondition(Garden, this.Hut, second.Stonework));
            HunterHut.SetCondition(new TowerDefence.Conditions.FirstPlatform.HunterHutCondition(this.HunterHut, this.Hut, third.Hut));
            BridgeToSecondPlatform.SetCondition(new TowerDefence.Conditions.FirstPlatform.BridgeToNextPlatformCondition(BridgeToSecondPlatform, this.Hut, this.Garden, HunterHut));
            BridgeInTheMiddle.SetCondition(new TowerDefence.Conditions.FirstPlatform.MiddleBridgeCondition(BridgeInTheMiddle, Garden, HunterHut));

            // Every tower cell on this platform is gated by a condition built with HunterHut.
            foreach(var cell in towerCells)
            {
                cell.SetCondition(new TowerDefence.Conditions.FirstPlatform.TowerGridCellCondition(cell,this.HunterHut));
            }
        }
    }

    /// <summary>
    /// Holds the second platform's buildings and gives each one its condition.
    /// </summary>
    [Serializable]
    public class SecondPlatformContainer : PlatformContainerBase
    {
        public HutTypeTwo HutTypeTwo;
        public Garden Garden;
        public Stonework Stonework;
        public MasonBridge BridgeToThirdPlatform;
        public SimpleBridge AdditionalBridgeToFirstPlatform;

        public SecondPlatformContainer()
        {

        }

        override public void Init(TechnicalLevelManger manager)
        {
            base.Init(manager);
            var first = manager.FirstPlatformContainer;

            // HutTypeTwo depends on the first platform's BridgeToSecondPlatform. That bridge is
            // also the main bridge watched by the auxiliary bridge's condition below.
            HutTypeTwo.SetCondition(new HutTypeTwoCondition(HutTypeTwo, first.BridgeToSecondPlatform, Stonework));
            Garden.SetCondition(new TowerDefence.Conditions.SecondPlatform.GardenCondition(Garden, HutTypeTwo, Stonework));
            Stonework.SetCondition(new StoneworkCondition(Stonework, HutTypeTwo));
            BridgeToThirdPlatform.SetCondition(new TowerDefence.Conditions.SecondPlatform.BridgeToNextPlatformCondition(BridgeToThirdPlatform, HutTypeTwo, Garden, Stonework));
            AdditionalBridgeToFirstPlatform.SetCondition(new TowerDefence.Conditions.SecondPlatform.BridgeToFirstPlatformCondition(AdditionalBridgeToFirstPlatform, first.BridgeToSecondPlatform));

            // Every tower cell on this platform is gated by a condition built with HutTypeTwo.
            foreach (var cell in towerCells)
            {
                cell.SetCondition(new TowerDefence.Conditions.SecondPlatform.TowerGridCellCondition(cell, HutTypeTwo));
            }
        }
    }

    /// <summary>
    /// Holds the third platform's buildings and gives each one its condition.
    /// </summary>
    [Serializable]
    public class ThirdPlatformContainer : PlatformContainerBase 
    {
        public Hut Hut;
        public Garden Garden;
        public Fireplace Fireplace;
        public SimpleBridge FirstAdditionalBridgeToFirstPlatform;
        public SimpleBridge SecondAdditionalBridgeToFirstPlatform;

        public ThirdPlatformContainer()
        {

        }

        override public void Init(TechnicalLevelManger manager)
        {
            base.Init(manager);
            var second = manager.SecondPlatformContainer;

            Hut.SetCondition(new TowerDefence.Conditions.ThirdPlatform.HutCondition(Hut, second.BridgeToThirdPlatform));
            Garden.SetCondition(new TowerDefence.Conditions.ThirdPlatform.GardenCondition(Garden, Hut, second.Stonework));
            Fireplace.SetCondition(new FireplaceCondition(Fireplace, Hut));
            // The two additional bridges get separate conditions, and both watch the second
            // platform's BridgeToThirdPlatform.
            FirstAdditionalBridgeToFirstPlatform.SetCondition(new TowerDefence.Conditions.ThirdPlatform.BridgeToFirstPlatformCondition(FirstAdditionalBridgeToFirstPlatform, second.BridgeToThirdPlatform));
            SecondAdditionalBridgeToFirstPlatform.SetCondition(new TowerDefence.Conditions.ThirdPlatform.BridgeToFirstPlatformCondition(SecondAdditionalBridgeToFirstPlatform, second.BridgeToThirdPlatform));

            // Every tower cell here is gated by this platform's hut through
            // TowerGridCellCondition.
            foreach (var cell in towerCells)
            {
                cell.SetCondition(new TowerDefence.Conditions.ThirdPlatform.TowerGridCellCondition(cell, Hut));
            }
        }
    }
}
