/*
 * Tracks one building's life: construction stage models, the villagers living in or reserved for
 * it, and its saved state. Start picks the first look: a static building already marked built
 * finishes at once if canBeConstructedStaticly allows it, and other buildings show creation stage
 * 0. WasBuilt marks the building finished, swaps the stage models for the final model and reports
 * the building to the shared handler from BuildingsGlobal. Adding, removing or reserving villagers
 * notifies the count listeners. Restore runs as a coroutine that waits for Start to finish and
 * then for the database to finish restoring before it resumes an interrupted build, upgrade or
 * destroy job.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TowerDefence.Units
{
	public class Building : GameUnit, IGameUnit, IBuilding
	{
		/// <summary>
		/// GetEntrance reads this point's transform directly, so it must be assigned before that
		/// call.
		/// </summary>
		public ActionPoint Entrance;
		public List<GameObject> CreationStageModel;
		public bool IsStaticObject=false;
		public bool IsBuilt;

		/// <summary>
		/// Order matters: the parameterless RemoveVillager always takes index 0, so the first
		/// villager added is the first to leave.
		/// </summary>
		protected List<Villager> villagers=new List<Villager>();
		private List<IVillagerCountListener> villagerCountListeners=new List<IVillagerCountListener>(); 
		/// <summary>
		/// Places promised to villagers who have not arrived yet; CanAddVillager counts them
		/// against capacity along with the villagers present.
		/// </summary>
		protected int revirsed;
		private float buildProgress;

 
		protected List<IEntityRole> defaultRoles;
		private IBuildingHandler buildingHandler;
		protected BuildingType buildingType;
		protected int currentCreationStageModelIndex=0;
		protected int currentUpgradeLevel=0;
		private BuildingInternalState internalState;
		private GridCell cell;
		/// <summary>
		/// Set at the end of Start; the restore coroutine waits on it so that Start's default
		/// visuals cannot overwrite restored state.
		/// </summary>
		private 	bool initilalized;

		public Building():base()
		{

		}

		public override void Awake ()
		{
			base.Awake();
		}

		public override void Start ()
		{
			base.Start();
			if (IsStaticObject)
			{
				if (IsBuilt)
				{
					// The base canBeConstructedStaticly returns false, so a static building marked
					// built gets no model update here unless a subclass overrides it.
					if (canBeConstructedStaticly())
					{
						updateCreateionStageModel(false);
						WasBuilt (false);
					}
				}
				else
				{
					// Assigning through the property shows stage 0 via
					// updateCreateionStageModel(true); the setter reads CreationStageModel.Count,
					// so the list must not be null.
					CreationStageIndex=0;
					updateVisualModel(false);
				}
			}
			else
			{
				CreationStageIndex=0;
				updateVisualModel(false);
			}
			initilalized=true;
		}

		/// <summary>
		/// A building spawned from a pool (a tower or a trap) is saved while it stands.
		/// </summary>
		public void OnSpawn()
		{
			TowerDefence.Save.DatabaseManagerFactory.GetDefaultDatabaseManager().Register(this);
		}

		/// <summary>
		/// Mirrors OnSpawn, so a pooled building is no longer saved once it is despawned.
		/// </summary>
		public void OnDespawn()
		{
			TowerDefence.Save.DatabaseManagerFactory.GetDefaultDatabaseManager().UnRegister(this);
		}




		#region IBuilding

		public virtual BuildingInternalState InternalState
		{
			get
			{
				return internalState;
			}
			set
			{
				internalState=value;
			}
		}

		protected virtual bool canBeConstructedStaticly()
		{
			return false;
		}

		/// <summary>
		/// A listener that is already registered is ignored, so each one gets exactly one
		/// VillagersCountChanged per change.
		/// </summary>
		public virtual void AddVillagerCountListener(IVillagerCountListener listener)
		{
			if (villagerCountListeners.Contains(listener))
			{
				return;
			}
			villagerCountListeners.Add(listener);
		}

		public virtual void RemoveVillagerCountListener(IVillagerCountListener listener)
		{
			if (!villagerCountListeners.Contains(listener))
			{
				return;
			}
			villagerCountListeners.Remove(listener);
		}

		public virtual int StageCount()
		{
			if (CreationStageModel==null)
			{
				return 0;
			}
			return CreationStageModel.Count;
		}

		public virtual int CreationStageIndex
		{
			get
			{
				return currentCreationStageModelIndex;
			}
			set
			{
				// Values at or past the end of the list are ignored, leaving the current stage as
				// it is.
				if (value>=CreationStageModel.Count)
				{
					return;
				}
				currentCreationStageModelIndex=value;
				updateCreateionStageModel(true);
			}
		}

		/// <summary>
		/// Clamps the index to the last stage, hides every non-null stage model, then sets the
		/// current stage active or inactive from showCurrent. Example: with 3 models and an index
		/// of 5, the index becomes 2, models 0 to 2 are hidden, and model 2 is shown only if
		/// showCurrent is true.
		/// </summary>
		protected virtual void updateCreateionStageModel(bool showCurrent)
		{
			if (CreationStageModel==null || CreationStageModel.Count==0)
			{
				return;
			}
			if (currentCreationStageModelIndex>=CreationStageModel.Count)
			{
				currentCreationStageModelIndex=CreationStageModel.Count-1;
			}
			for (int i=0; i<CreationStageModel.Count; i++)
			{
				if (CreationStageModel[i]!=null)
				{
					CreationStageModel[i].SetActive(false);
				}
			}
			CreationStageModel[currentCreationStageModelIndex].SetActive(showCurrent);
		}


		public virtual float Price
		{
			get;
			set;
		}

		/// <summary>
		/// Steps run in a set order: the stage models are hidden, the final model is shown, the job
		/// state is cleared, and then the handler is fetched (BuildingsGlobal creates it on first
		/// use) and told about the building. Restore calls this again for saved buildings that were
		/// already built.
		/// </summary>
		public virtual void WasBuilt(bool resotre)
		{
			IsBuilt=true;
			updateCreateionStageModel(false);
			updateVisualModel(true);
			internalState=BuildingInternalState.None;
			SetHandler(BuildingsGlobal.GetInstance().GetHandler());
			buildingHandler.OnBuildingCreated(this);

		}

		public virtual List<Villager> GetVillagers()
		{
			return villagers;
		}

		public virtual int VillagersCount
		{
			get
			{
				return villagers.Count;
			}
		}

		public virtual int VillagersCapacity
		{
			get
			{
				return 0;
			}
		}

		public virtual float BuildProgress
		{
			get
			{
				return buildProgress;
			}
			// Each value is passed on unchanged to Delegate when one is set; no range is enforced
			// here.
			set
			{
				buildProgress=value;
				if (Delegate!=null)
				{
					Delegate.OnBuildProgressChenged(this,value);
				}
			}
		}

		public virtual BuildingType BuildingType
		{
			get
			{
				return buildingType;
			}
		}

		public virtual IBuildingDelegate Delegate
		{
			get;
			set;
		}

		public virtual IGameUnit GameUnit
		{
			get
			{
				return this;
			}
		}

		public override GameUnitType Type 
		{
			get
			{
				return GameUnitType.Building;
			}
		}

		public virtual void SetHandler(IBuildingHandler handler)
		{
			buildingHandler=handler;
		}

		public GridCell GridCell
		{
			// The closest cell is found on first access and cached, so moving the building later
			// does not change the cell it reports.
			get
			{
				if (cell==null)
				{
					cell = GridManager.GetInstance().GetClosestCell(gameObject.transform.position);
				}
				return cell;
			}
		}
			
		public virtual void AddVillager(Villager villager)
		{
			villagers.Add(villager);
			onVillagerAdded(villager);
		}

		/// <summary>
		/// A villager who is not in the list is ignored, and no listener is notified.
		/// </summary>
		public virtual void RemoveVillager(Villager villager)
		{
			if (!villagers.Contains(villager))
			{
				return;
			}
			villagers.Remove(villager);

			onVillagerRemoved(villager);

		}

		/// <summary>
		/// Returns null and notifies no one when the building is empty; otherwise it takes the
		/// oldest villager.
		/// </summary>
		public virtual Villager RemoveVillager()
		{
			if (villagers.Count==0)
			{
				return null;
			}
			Villager retVillager=villagers[0];
			villagers.RemoveAt(0);
			onVillagerRemoved(retVillager);
			return retVillager;
		}

		public virtual int Reserved()
		{
			return revirsed;
		}

		/// <summary>
		/// Villagers present plus reservations must stay below capacity. Example: with a capacity
		/// of 4, 2 villagers and 1 reservation, 3 &lt; 4 is true; after one more reservation, 4
		/// &lt; 4 is false. The base capacity is 0, so a plain Building never accepts villagers.
		/// </summary>
		public virtual bool CanAddVillager()
		{
			return (villagers.Count+revirsed<VillagersCapacity);
		}

		public virtual bool CanRemoveVillager()
		{
			return villagers.Count>0;
		}

		/// <summary>
		/// Capacity is not checked here; the count rises on every call.
		/// </summary>
		public virtual void ReservePlaceForVillager()
		{
			revirsed++;
			dispatchVillagerCountListeners();
		}

		/// <summary>
		/// The count never drops below zero, but listeners are notified even when it was already
		/// zero.
		/// </summary>
		public virtual void UnReservePlaceForVillager()
		{
			if (revirsed>0)
			{
				revirsed--;
			}
			dispatchVillagerCountListeners();
		}

		public ActionPoint EntrancePoint
		{
			get
			{
				return Entrance;
			}
		}

		public virtual void Hit (int damage)
		{
			Health-=damage;
		}

		public virtual void Upgrade()
		{
			InternalState=BuildingInternalState.None;
		}

		public virtual Transform GetEntrance()
		{
			return Entrance.transform;
		}

		public virtual int CurrentUpgradeLevel
		{
			get
			{
				return currentUpgradeLevel;
			}
			set
			{
				currentUpgradeLevel=value;
				updateVisualModel(true);
			}
		}

		/// <summary>
		/// Casts the stored integer level straight to the enum, so the levels must match the enum's
		/// numeric values.
		/// </summary>
		public virtual BuildingUpgradeLevel CurrentBuildingUpgradeLevel
		{
			get
			{
				return (BuildingUpgradeLevel)CurrentUpgradeLevel;
			}
		}

		#endregion

		#region ISaveable overrides
		public override TowerDefence.Save.ISaveData Store (int index)
		{
			TowerDefence.Save.BuildingSaveData saveData=new TowerDefence.Save.BuildingSaveData(index);
			storeInHierarchy(saveData);
			return saveData;
		}

		public override void Restore (TowerDefence.Save.ISaveData saveData)
		{
			// Runs as a coroutine because restoring has to wait for Start and for the database
			// across frames.
			StartCoroutine(restore(saveData));
		}

		#endregion

		#region Private
		protected void takeCell()
		{
			this.GridCell.Take();

		}

		protected void freeCell()
		{
			this.GridCell.Free();
		}

		/// <summary>
		/// Code before the first yield, including base.restore, runs synchronously inside
		/// StartCoroutine. The upgrade level is assigned after WasBuilt, so the visual update in
		/// the built branch uses the restored level. A built building retakes its grid cell and
		/// shows its final model; an unbuilt one frees the cell and shows its saved creation stage.
		/// </summary>
		protected System.Collections.IEnumerator restore (TowerDefence.Save.ISaveData saveData)
		{
			TowerDefence.Save.BuildingSaveData actualData=(TowerDefence.Save.BuildingSaveData)saveData;
			base.restore(saveData);
			while (!initilalized)
			{
				yield return new WaitForEndOfFrame();
			}
			IsBuilt=actualData.IsBuilt;
			internalState=actualData.InternalState;
			currentCreationStageModelIndex=actualData.CurrentCreationStageModelIndex;
			if (actualData.IsBuilt)
			{
				WasBuilt(true);
			}

			currentUpgradeLevel=actualData.CurrentUpgradeLevel;
			if (actualData.IsBuilt)
			{
				takeCell ();
				updateCreateionStageModel(false);
				updateVisualModel(true);
			}
			else
			{
				freeCell();
				updateVisualModel(false);
				updateCreateionStageModel(true);
			}

			TowerDefence.Save.IDatabaseManager dbManager = TowerDefence.Save.DatabaseManagerFactory.GetDefaultDatabaseManager ();
			// Build, upgrade and destroy jobs are scheduled only once the database reports that
			// restoring is complete and the restored villagers have started, so one can take them.
			while(!dbManager.IsRestoringComplite() || (actualData.InternalState!=BuildingInternalState.None && VillagersManager.GetInstance().VillagersCount()==0))
			{
				yield return new WaitForEndOfFrame();
			}
			// At most one job is resumed, chosen by the saved state; None resumes nothing, and
			// restoreComplite runs in every case.
			if (actualData.InternalState==BuildingInternalState.Building)
			{
				VillagersManager.GetInstance().ScheduleResumeBuildingCreation(this);
			}
			else if (actualData.InternalState==BuildingInternalState.Upgrading)
			{
				VillagersManager.GetInstance().ScheduleResumeUpgradingBuilding(this);
			}
			else if (actualData.InternalState==BuildingInternalState.Destroing)
			{
				VillagersManager.GetInstance().ScheduleResumeDestroingBuilding(this);
			}
			restoreComplite();
		}

		/// <summary>
		/// Base unit fields are written first, then the building fields.
		/// </summary>
		protected void storeInHierarchy(TowerDefence.Save.BuildingSaveData saveData)
		{
			base.storeInHierarchy(saveData);
			store(saveData);
		}

		protected virtual List<IEntityRole> getRoles()
		{
			return new List<IEntityRole>();
		}

		protected virtual void onVillagerAdded(Villager villager)
		{
			dispatchVillagerCountListeners();
		}

		protected virtual void onVillagerRemoved(Villager villager)
		{
			dispatchVillagerCountListeners();
		}

		protected virtual void updateVisualModel(bool showCurrent)
		{
		}

		/// <summary>
		/// Mouse events reach a building only after it is built.
		/// </summary>
		protected override bool CanRaiseMouseEvent()
		{
			return (base.CanRaiseMouseEvent() && IsBuilt);
		}

		/// <summary>
		/// A listener must not add or remove listeners inside VillagersCountChanged, because
		/// changing a List during foreach throws.
		/// </summary>
		protected void dispatchVillagerCountListeners()
		{
			foreach (IVillagerCountListener  iEvc in villagerCountListeners)
			{
				iEvc.VillagersCountChanged(this);
			}
		}

		public virtual void DestroyByVillager()
		{
			
		}



		/// <summary>
		/// CreationStageIndex and InternalState are read through their virtual properties, so
		/// subclass overrides decide what gets saved.
		/// </summary>
		void store (TowerDefence.Save.BuildingSaveData saveData)
		{
			saveData.IsBuilt=this.IsBuilt;
			saveData.IsStatic=this.IsStaticObject;
			saveData.CurrentUpgradeLevel=CurrentUpgradeLevel;
			saveData.CurrentCreationStageModelIndex=CreationStageIndex;
			saveData.InternalState=InternalState;
		}

		#endregion
		/// <summary>
		/// The base class answers false to all three capability checks; subclasses enable them.
		/// </summary>
		public virtual bool CanBeConstructed()
		{
			return false;
		}

		public virtual bool CanBeUpgraded()
		{
			return false;
		}

		public virtual bool CanContainsBelongsUnits()
		{
			return false;
		}

	}

}
