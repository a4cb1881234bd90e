/*
 * A scene-wide manager that tracks every villager and its role handler, spawns villagers for new
 * homes from the "Villagers" pool, and assigns build, sell, upgrade and tower orders to the
 * nearest suitable villager. Worker selection goes through GetClosestEntityInternal, which can
 * filter to free villagers and to villagers that may be reassigned. Most orders first try a free
 * villager and then fall back to a wider set. Resumed orders run as coroutines that wait until the
 * chosen worker has finished restoring. The manager also holds a shared action-to-clip table, and
 * when the game moves from building to fighting it sends every villager to the cave.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using TowerDefence.Units;
using TowerDefence.Core;

namespace TowerDefence
{

    /// <summary>
    /// Serializable so the editor can fill EntitiesAnimations with action and clip pairs.
    /// </summary>
    [Serializable]
    public class ActionAnimationPair
    {
        public EntityActionType ActionType;
        public AnimationClip Clip;
    }

    public class VillagersManager : MonoBehaviour, IGameStateDelegate
    {
        public GameObject WomanVilager;
        public GameObject ManVilager;

        /// <summary>
        /// Searched linearly by GetClip. The first entry with a matching action wins.
        /// </summary>
        public List<ActionAnimationPair> EntitiesAnimations;

        public delegate void VillagerTask();


        /// <summary>
        /// One handler per villager. Registering the same villager again replaces its handler.
        /// </summary>
        private Dictionary<Villager, VillagerRoleHandlerBase> register = new Dictionary<Villager, VillagerRoleHandlerBase>();
        private List<Villager> villagers = new List<Villager>();

        /// <summary>
        /// Set by the most recent Awake. GetInstance returns null until some manager has woken.
        /// </summary>
        private static VillagersManager instance = null;

        public void Awake()
        {
            instance = this;
        }

        public static VillagersManager GetInstance()
        {
            return instance;
        }

        // Use this for initialization
        public void Start()
        {
            GameHandler.GetInstance().AddGameStateDelegates(this);
            // Picks up villagers already tagged in the scene. Villagers also add themselves
            // through Register in their own Start, and addVlliager keeps only one entry whichever
            // path runs first.
            foreach (GameObject villagerGO in GameObject.FindGameObjectsWithTag(StaticVariables.EntityTagName))
            {
                addVlliager(villagerGO.GetComponent<Villager>());
            }
        }

        public int VillagersCount()
        {
            return villagers.Count;
        }

        public VillagerRoleHandlerBase Register(Villager villager)
        {
            // remove reference to this object if it is already in the dictionary
            if (register.ContainsKey(villager))
            {
                register.Remove(villager);
            }

            // A new handler is created on every registration, and that handler is returned to the
            // villager.
            VillagerRoleHandlerBase handler = new VillagerRoleHandlerBase(villager);

            register.Add(villager, handler);

            addVlliager(villager);

            return handler;
        }

        public void OnHomeCreated(Building house, bool forceVillagerCreation)
        {
            // Runs as a coroutine so it can wait for the pool and application initialization.
            StartCoroutine(onHomeCreated(new KeyValuePair<Building, bool>(house, forceVillagerCreation)));
        }

        private IEnumerator onHomeCreated(KeyValuePair<Building, bool> args)
        {
            Building house = args.Key;
            bool forceVillagerCreation = args.Value;
            GameObject houseGO = house.gameObject;


            // wait until the villagers pool is available
            while (!PoolManager.GetInstance().Pools.ContainsKey("Villagers" ))
            {
                yield return new WaitForEndOfFrame();
            }

            // wait until the application manager initializes all components
            while (!ApplicationManager.GetInstance().Initialized)
            {
                yield return new WaitForEndOfFrame();
            }

            // The waits above run even when creation is not forced. In that case the coroutine
            // ends after initialization without spawning anyone.
            if (!forceVillagerCreation)
                yield break;

            // The woman is placed one collider width along x from the house and the man one
            // collider depth along z. For a house at (10,0,5) with bounds size (4,_,6), they spawn
            // at (14,0,5) and (10,0,11).
            GameObject woman = PoolManager.GetInstance().Pools["Villagers"].Spawn(WomanVilager, new Vector3(houseGO.transform.position.x + houseGO.transform.collider.bounds.size.x, houseGO.transform.position.y, houseGO.transform.position.z), Quaternion.identity);

            yield return new WaitForEndOfFrame();

            GameObject man = PoolManager.GetInstance().Pools["Villagers"].Spawn(ManVilager, new Vector3(houseGO.transform.position.x, houseGO.transform.position.y, houseGO.transform.position.z + houseGO.transform.collider.bounds.size.z), Quaternion.identity);

            yield return new WaitForEndOfFrame();

            initVillager(woman, house);
            initVillager(man, house);
        }

        public void OnHomeUpdated(Building house)
        {
            StartCoroutine(onHomeUpdated(house));
        }

        private IEnumerator onHomeUpdated(Building house)
        {
            GameObject houseGO = house.GameObject;

            // Only a man is spawned here, at the x-offset spot used for the woman in
            // onHomeCreated. Unlike onHomeCreated, this coroutine does not wait for the pool.
            GameObject man = PoolManager.GetInstance().Pools["Villagers"].Spawn(ManVilager, new Vector3(houseGO.transform.position.x + houseGO.transform.collider.bounds.size.x, houseGO.transform.position.y, houseGO.transform.position.z), Quaternion.identity);

            // Two frame ends, as in onHomeCreated, so the villager's Start has registered it first.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            initVillager(man, house);
        }
        

        public void ScheduleGoIntoTower(SelectionContext context)
        {
            // Only free villagers are considered. If none is free, nothing happens.
            Villager villager = GetClosestFreeEntity(context.Building.GameObject.transform.position);
            
            if (villager != null) {
                villager.HandleGoIntoTowerAction(context.Building);
            }
        }

        public void ScheduleGoOutTower(SelectionContext context)
        {
            if (context.Building.VillagersCount > 0)
                ScheduleGoOutTower(context.Building);
        }

        /// <summary>
        /// Hands every tracked villager to the given handler, the same way each villager hands
        /// itself to its own handler in Start.
        /// </summary>
        public void ScheduleDragFood(IRoleHandler handler)
        {
            foreach (Entity villager in villagers)
            {
                handler.OnActorAdded(villager);
            }
        }


        public void ScheduleGoOutTower(IBuilding building) {
            // The building chooses which villager leaves. HandleGoOutTowerAction then asks the
            // building again, and removes that villager only if CanRemoveVillager allows it.
            Villager villager = building.RemoveVillager();

            if (villager == null)
                return;

            villager.HandleGoOutTowerAction(building);
        }

        public void ScheduleBuildingSelling(SelectionContext context)
        {
            Villager worker = GetClosestFreeEntity(context.Building.GameObject.transform.position);

            // Falls back to the nearest villager whether busy or not. The worker is null only when
            // no villager gives a distance below infinity, for example when the list is empty.
            if (worker == null)
                worker = GetClosestEntity(context.Building.GameObject.transform.position, false);
            
			if (worker != null)
				worker.DestroyBuilding(context.Building);
			else
				Debug.LogError ("[VillagersManager::ScheduleBuildingSelling] worker is null");
        }

		public void ScheduleHouseBuildingCreation(SelectionContext context)
		{
            // Both lookups exclude villagers whose BelongsTo can contain belonging units. The
            // fallback only drops the free requirement, so the error can be logged even when other
            // villagers exist.
            Villager worker = GetClosestFreeEntityThatCanBeReassinged(context.Cell.transform.position);

            if (worker == null)
                worker = GetClosesEntityThatCanBeReassinged(context.Cell.transform.position);
            
            if (worker != null)
                worker.CreateBuilding(context);
			else
				Debug.LogError ("[VillagersManager::ScheduleHouseBuildingCreation] worker is null");
		}
        

		public void ScheduleBuildingCreation(SelectionContext context)
		{
            Villager worker = GetClosestFreeEntity(context.Cell.transform.position);

            if (worker == null)
                worker = GetClosestEntity(context.Cell.transform.position, false);

			if (worker != null)
				worker.CreateBuilding(context);
			else
				Debug.LogError ("[VillagersManager::ScheduleBuildingCreation] worker is null");
		}

        public void ScheduleResumeBuildingCreation(Building building)
        {
            Villager worker = null;

            // Buildings that keep belonging units take their worker from the reassignable
            // villagers. Other buildings use the plain free-then-any search.
            if (building.CanContainsBelongsUnits())
            {
                worker = GetClosestFreeEntityThatCanBeReassinged(building.transform.position);

                if (worker == null)
                    worker = GetClosesEntityThatCanBeReassinged(building.transform.position);
            }
            else
            {
                worker = GetClosestFreeEntity(building.transform.position);

                if (worker == null)
                    worker = GetClosestEntity(building.transform.position, false);
            }


            
			if (worker != null)
				StartCoroutine(resumeTask(worker, () => worker.ResumeCreateBuilding(building)));
			else
				Debug.LogError ("[VillagersManager::ScheduleResumeBuildingCreation] worker is null");
        }

        public void ScheduleResumeDestroingBuilding(Building building)
        {
            Villager worker = GetClosestFreeEntity(building.transform.position);

            if (worker == null)
                worker = GetClosestEntity(building.transform.position, false);

			if (worker != null)
				StartCoroutine(resumeTask(worker, () => worker.ResumeDestroingBuilding(building)));
			else
				Debug.LogError ("[VillagersManager::ScheduleResumeDestroingBuilding] worker is null");

        }

        public void ScheduleResumeUpgradingBuilding(Building building)
        {
            Villager worker = GetClosestFreeEntity(building.transform.position);

            if (worker == null)
                worker = GetClosestEntity(building.transform.position, false);

			if (worker != null)
				StartCoroutine(resumeTask(worker, () => worker.ResumeUpgradingBuilding(building)));
			else
				Debug.LogError ("[VillagersManager::ScheduleResumeUpgradingBuilding] worker is null");

        }

        public void ScheduleUpgradeBuilding(SelectionContext context)
        {
            // Passing true is the same search as GetClosestFreeEntity.
            Villager worker = GetClosestEntity(context.Building.GameObject.transform.position, true);

            if (worker == null)
                worker = GetClosestEntity(context.Building.GameObject.transform.position, false);

			if (worker != null)
				worker.UpgradeBuilding(context.Building);
			else
				Debug.LogError ("[VillagersManager::ScheduleUpgradeBuilding] worker is null");
        }

        public Villager GetClosestEntity(Vector3 position, bool freeOnly)
        {
            return GetClosestEntityInternal(position, freeOnly, false);
        }

        /// <summary>
        /// Applies the filters, then does a linear scan keeping the strictly smaller distance, so
        /// on ties the earlier villager in the list wins. freeOnly keeps villagers that are not
        /// busy, and checkBelongsFlag keeps villagers with no building or with a building that
        /// cannot contain belonging units. For example, if A is busy at distance 5 and B is free at
        /// distance 8, freeOnly true returns B and false returns A.
        /// </summary>
        public Villager GetClosestEntityInternal(Vector3 position, bool freeOnly, bool checkBelongsFlag)
        {
            List<Villager> filteredVillagers = freeOnly ? villagers.FindAll(s => !s.IsBusy) : villagers;

            filteredVillagers = (checkBelongsFlag) ? filteredVillagers.FindAll(s => s.BelongsTo == null || !s.BelongsTo.CanContainsBelongsUnits()) : filteredVillagers;

            Villager closestEntity = null;

            float minDistance = Mathf.Infinity;

            foreach (Villager entity in filteredVillagers)
            {
                // Distance comes from the default movement manager rather than from a direct
                // Vector3 distance.
                float distance = MovementManagerFactory.GetInstance().GetDefaultManager().Distance(entity.transform.position, position);

                if (distance < minDistance)
                {
                    minDistance = distance;
                    closestEntity = entity;
                }
            }

            return closestEntity;
        }

        public Villager GetClosestFreeEntity(Vector3 position)
        {
            return GetClosestEntity(position, true);
        }

        public Villager GetClosesEntityThatCanBeReassinged(Vector3 position)
        {
            return GetClosestEntityInternal(position, false, true);
        }

        public Villager GetClosestFreeEntityThatCanBeReassinged(Vector3 position)
        {
            return GetClosestEntityInternal(position, true, true);
        }
                

        public void SendClosestVillagerToTheBuilding(IBuilding building)
        {
        }

        #region IGameStateDelegate implementation

        public void OnGameStateChanged(GameState oldGameState, GameState newGameState)
        {
            // run all villagers to the cave
            if (oldGameState == GameState.Building && newGameState == GameState.Fighting)
            {
                // Only the Building to Fighting transition triggers this. Every villager goes
                // through WorkOn(Cave), which forwards to its handler without changing BelongsTo
                // or the profession.
                foreach (Villager villager in villagers)
                {
                    villager.WorkOn(Cave.GetInstance());
                }
            }
        }

        public void OnGameTechnicalLevelChanged(GameTechnicalLevel techLevel) { }

        #endregion

        // retrieves everything we need for animation
        public AnimationClip GetClip(EntityActionType action)
        {
            // Returns the first clip whose action matches, or null when the table has no entry for
            // it.
            foreach (ActionAnimationPair clipData in EntitiesAnimations)
            {
                if (clipData.ActionType == action)
                    return clipData.Clip;
            }

            return null;
        }

        private void initVillager(GameObject villagerGO, Building belongs)
        {
            // Joining the building is left to the building's AddVillager.
            belongs.AddVillager(villagerGO.GetComponent<Villager>());
        }

        private void addVlliager(Villager villager)
        {
			// Makes this method safe to call from both Start and Register. The GameHandler
			// delegate is attached only on the first addition of each villager.
			if (villagers.Contains(villager))
				return;

            villager.GameUnit.AddGameUnitDelegate(GameHandler.GetInstance());
            
			villagers.Add(villager);
        }

        private IEnumerator resumeTask(Villager worker, VillagerTask task)
        {
            // Polls once per frame end, then runs the task exactly once after the worker's restore
            // flag turns true.
            while (!worker.IsRestoreComplite())
            {
                yield return new WaitForEndOfFrame();
            }

            task();
        }
    }
}
