/*
 * A single scene-wide cave building that stores food and hands it out in capped packs: up to 5 per
 * request for villagers and up to 30 for enemies. Each add, removal or running-out of food is
 * reported to the registered ICaveDelegates. Separately, it tracks stolen packages and resource
 * packs that are held at the cave, and reports the food total of those packs to
 * IResourceHolderDelegates whenever a pack is actually added or removed. Game-state callbacks take
 * a food snapshot when fighting starts. When fighting ends and building resumes, it calls Store on
 * every held pack and empties the package, pack and worker lists.
 */
using System.Collections.Generic;
using UnityEngine;
using TowerDefence.Core;
using TowerDefence.Units;

namespace TowerDefence
{
	public class Cave : Building, IGameStateDelegate, IGameResourceChangeDelegate, IPackageHolder, IResourceHolder
	{
		public CaveVillagerEntrance caveVillagerEntrance;

		public const float ValueForPackForVillager = 5;
		public const float ValueForPackForEnemy    = 30;

		/// <summary>
		/// Set in Awake and cleared in OnReset, so GetInstance returns null before Awake and after
		/// a reset.
		/// </summary>
		static Cave instance;
		GameResourceStorage storage = new GameResourceStorage();
		/// <summary>
		/// Set only when the game enters Fighting; InitialFoodAmount returns it unchanged.
		/// </summary>
		GameResource currentInitialResourceValue;

		List<StolenPackage>               stolenPackages    = new List<StolenPackage>();
		/// <summary>
		/// Only these packs count toward Amount() and the resource-holder notifications; stolen
		/// packages are tracked but never summed.
		/// </summary>
		List<ResourcePack>                resourcesPackages = new List<ResourcePack>();
		
		List<ICaveDelegate>              delegates              = new List<ICaveDelegate>();
		List<IResourceHolderDelegate>    resourceHolderDelegates   = new List<IResourceHolderDelegate> ();

		/// <summary>
		/// Filled and emptied through the villager hooks, and paused as a group in
		/// CaveReachedByEnemy. It is cleared when returning to Building without calling StopWorkOn.
		/// </summary>
		List<Villager> workers = new List<Villager> ();

		/// <summary>
		/// The explicit IPackageHolder version checks stolen packages, while the public IsEmpty
		/// checks stored food.
		/// </summary>
		bool IPackageHolder.IsEmpty() { return stolenPackages.Count == 0; }
		public static Cave GetInstance() { return instance; }

		public override void Awake()
		{
			instance = this;
			buildingType = Units.BuildingType.Cave;
			base.Awake();
		}

		public override void Start ()
		{
			base.Start ();

			// Registration is required for the Fighting snapshot and the end-of-fight cleanup in
			// OnGameStateChanged.
			GameHandler.GetInstance().AddGameStateDelegates (this);
		}

		public void OnReset ()
		{
			instance = null;
		}

		public GameResource Amount (GameResourceType aType)
		{
			return storage.GetGameResource(aType);
		}

		public GameResource InitialFoodAmount ()
		{
			return currentInitialResourceValue;
		}

		public void AddResourceHolderDelegate(IResourceHolderDelegate aDelegate)
		{
			resourceHolderDelegates.Add (aDelegate);
			// A new delegate is sent a zero food value at once, not the current pack total.
			aDelegate.OnResourceChanged (new GameResource (GameResourceType.Food, 0));
		}


		public void AddDelegate(ICaveDelegate del)
		{
			// Duplicates are ignored, so each delegate gets at most one callback per event.
			if (delegates.Contains(del)) {
				return;
			}

			delegates.Add(del);
		}

		public void RemoveDelegate(ICaveDelegate del)
		{
			if (!delegates.Contains(del)) {
				return;
			}
			
			delegates.Remove(del);
		}

		public bool IsEmpty ()
		{
			return storage.IsEmpty (GameResourceType.Food);
		}

		public void AddResource (GameResource aResource)
		{
			storage.AddResourceValue (aResource);
			foreach (ICaveDelegate aDelegate in delegates)
			{
				aDelegate.OnResourceAdded();
			}
		}

		public void AddResources (List<GameResource> aResources)
		{
			// The delegates are notified once for the whole list, not once per resource.
			storage.AddResources(aResources);
			foreach (ICaveDelegate aDelegate in delegates)
			{
				aDelegate.OnResourceAdded();
			}
		}

		public ResourcePack GetResources(Villager villager)
		{
			return getResources(villager, ValueForPackForVillager);
		}	
		
		public ResourcePack GetResources(Enemy enemy)
		{
			return getResources(enemy, ValueForPackForEnemy);
		}

		/// <summary>
		/// If the storage holds 12 food and an enemy asks for 30, it gets a pack of 12 and
		/// delegates get OnResourceRemoved. With 0 food it returns null and delegates get
		/// OnResourceEnded. A failed removal with food left only logs and returns null.
		/// </summary>
		protected ResourcePack getResources(IEntity entity, float amount)
		{
			GameResourceType resType = GameResourceType.Food;
			
			List<GameResource> res = getReourcesInternal(resType, amount);
			
			if (res != null)
			{
				foreach (ICaveDelegate del in delegates)
				{
					del.OnResourceRemoved();
				}

				return new ResourcePack(res);
			}
			else 
			{
				if (storage.IsEmpty(resType))
				{
					foreach (ICaveDelegate del in delegates)
					{
						del.OnResourceEnded();
					}
				} else {
					Debug.Log ("[Cave::GetResources] res pack is null but storage not empty." + storage.ResourceValue(resType));
				}
			}
			return null;
		}

		protected override void onVillagerAdded (Villager villager)
		{
			// The villager is told to work before it is recorded, and on removal it is dropped
			// from the list before StopWorkOn.
			villager.WorkOn (this);
			workers.Add (villager);
		}

		protected override void onVillagerRemoved (Villager villager)
		{
			workers.Remove (villager);
			villager.StopWorkOn (this);
		}
		
		protected override bool canBeConstructedStaticly ()
		{
			return true;
		}

		private List<GameResource> getReourcesInternal(GameResourceType resType, float valueForPack)
		{
			List<GameResource> resPack = new List<GameResource>();
			
			float currResValue = storage.ResourceValue(resType);
			
			// This caps the request at what is stored: a villager asking for 5 with 3 left gets a
			// pack of 3.
			if (currResValue < valueForPack)
			{
				valueForPack = currResValue;
			}
			
			if (valueForPack == 0){
				return null;  
			} 
			
			GameResource currFoodPack = new GameResource(resType, valueForPack);
			
			resPack.Add(currFoodPack);
			
			if (removeResources(currFoodPack))
			{
				return resPack;
			}
			
			return null;
		}
		
		private bool removeResources(GameResource res)
		{
			// Under a lock on this object, the call with false must succeed before the call with
			// true is made; otherwise nothing more is attempted and false is returned.
			lock (this){
				bool success = storage.RemoveResourceValue(res, false);
				
				if (success == false) 
				{
					return false;
				}

				return storage.RemoveResourceValue(res, true);
			}
		}

		#region IGameResourceChangeDelegate implementation
		public void OnResourceChanged (GameResource resource)
		{
		}
		#endregion

		public void CaveReachedByEnemy()
		{
			// Workers stay in the list, so they can still be removed or cleared later.
			foreach (Villager villager in workers) {
				villager.PauseWorkOn(this);
			}
		} 

		public override Transform GetEntrance()
		{
			// caveVillagerEntrance must be assigned, or this dereferences null.
			return caveVillagerEntrance.GetEntrance();
		}
		
		public override BuildingType BuildingType
		{
			get { return BuildingType.Cave; }
		}

		#region	IPackageHolder implementation
		public void Push (StolenPackage pack)
		{
			// Pushing a pack already held, or popping one that is absent, does nothing, and
			// neither triggers notifications.
			if (stolenPackages.Contains (pack)) {
				return;
			}
			
			stolenPackages.Add (pack);
		}
		
		public void Pop (StolenPackage pack)
		{
			if (!stolenPackages.Contains (pack)) {
				return;
			}
			
			stolenPackages.Remove (pack);
		}
		#endregion
		
		#region	IResourceHolder implementation
		public void Push (ResourcePack res)
		{
			if (resourcesPackages.Contains(res)) {
				return;
			} 

			resourcesPackages.Add (res);

			// Holders are notified only after the list actually changed.
			dispatchResourceHolderDelegates();
		}
		
		public void Pop (ResourcePack res)
		{
			if (!resourcesPackages.Contains(res)) {
				return;
			} 
			
			resourcesPackages.Remove (res);

			dispatchResourceHolderDelegates();
		}
		
		public int Amount()
		{
			// The float total is truncated: packs of 4.5 and 5 food give 9.
			return (int) amount (resourcesPackages, GameResourceType.Food);
		}
		#endregion

		#region IGameStateDelegate implementation
		public void OnGameStateChanged (GameState oldGameState, GameState newGameState)
		{
			// The two checks are independent: the snapshot happens on any switch into Fighting.
			if (newGameState == GameState.Fighting) {
				GameResourceType aType = GameResourceType.Food;
				currentInitialResourceValue = new GameResource (aType, storage.ResourceValue (aType));
			}

			if (oldGameState == GameState.Fighting && newGameState == GameState.Building) {
				
				// Store runs on every held pack before the lists are cleared.
				foreach (StolenPackage pack in stolenPackages) {
					pack.Store ();
				}
				
				foreach (ResourcePack pack in resourcesPackages) {
					pack.Store ();
				}
				
				stolenPackages.Clear ();
				resourcesPackages.Clear ();

				workers.Clear ();
			}
		}
		
		public void OnGameTechnicalLevelChanged (GameTechnicalLevel techLevel)
		{
		}
		#endregion

		private float amount (List<ResourcePack> resurces, GameResourceType aType)
		{
			float total = 0;
			
			// Resources of other types in a pack are skipped.
			foreach (ResourcePack resPack in resurces) {
				foreach (GameResource aGameResource in resPack.Resources()) {
					if (aGameResource.Type == aType) {
						total = total + aGameResource.Amount;
					}
				}
			}
			
			return total;
		}

		private void dispatchResourceHolderDelegates ()
		{
			GameResourceType aType = GameResourceType.Food;

			// One GameResource with the current food total is built and sent to every delegate.
			GameResource res = new GameResource (aType, amount (resourcesPackages, aType));

			foreach (IResourceHolderDelegate aDelegate in resourceHolderDelegates) {
				aDelegate.OnResourceChanged (res);
			}
		}
	}
}
