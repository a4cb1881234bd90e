/*
 * A villager unit that hands its work orders to a role handler and switches between professions,
 * each of which can supply its own animation clips and is enabled or disabled as a whole. Awake
 * collects the equipment and profession components, hides every piece of equipment, initializes
 * and unsets every profession, and registers the villager's animation clips. Start then gets a
 * fresh handler from VillagersManager and registers with the database manager, so handler-based
 * calls depend on Start having run. The WorkOn overloads for homes and workplaces first record the
 * building in BelongsTo and switch the profession, then forward to the handler. Saving stores only
 * BelongsTo, and restoring re-adds the villager to that building over several frames before
 * raising the flag that VillagersManager waits on.
 */
using TowerDefence.Core;
using TowerDefence.Save;
using TowerDefence.Units.VillagerProfessions;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace TowerDefence.Units
{
    public class Villager : Entity, IEntity, IVillager
    {
        private const int DEFAULT_HEALTH = 4;

		#region animations

        public AnimationClip RunAnimation;
        public AnimationClip IdleStandAnimation;
        public AnimationClip IdleSitAnimation;
        public AnimationClip BuildingAnimation;
        public AnimationClip CarryStoneAnimation;
        public AnimationClip DraggingResourceAnimation;
        public AnimationClip TakeStoneAnimation;
        public AnimationClip ActionAnimation;
        public AnimationClip GotDamageAndMoveOutAnimation;
        public AnimationClip ThrowStoneAnimation;
		public AnimationClip PutStoneAnimation;
		public AnimationClip PourLiquidAnimation;
		public AnimationClip PrepareLiquidAnimation;
		public AnimationClip GetLiquidAnimation;
		public AnimationClip FallAnimation;

		#endregion
		public GameObject StoneProjectile_;
        public Transform ThrowStonePoint_;
        
        public SimpleVillager SimpleVillagerProfession;
        public GardenerVillager GardenerVillagerProfession;
        public HunterVillager HunterVillagerProfession;
        public MasonVillager MasonVillagerProfession;

        public StorytellerVillager StorytellerVillagerProfession;
        
        public Bandage Bandage;
        public Hoe Hoe;
        public Spear Spear;
        public StoneBed StoneBed;
        public StoneHammer StoneHammer;

        /// <summary>
        /// Filled in Awake in a fixed order. Each profession in this list receives Init(this) and
        /// Unset() there.
        /// </summary>
        private List<IVillagerProfession> professions = new List<IVillagerProfession>();
        /// <summary>
        /// Searched by EquipmentType in NeedEquipment and NotNeedEquipment. Every entry with a
        /// matching type is switched, not just the first one.
        /// </summary>
        private List<EquipmentBase> equipments = new List<EquipmentBase>();

        /// <summary>
        /// Per object private variables
        /// </summary>

        protected IVillagerProfession profession = null;
        /// <summary>
        /// Stays null until Start assigns the handler returned by VillagersManager.Register. Every
        /// IVillager call below forwards to it.
        /// </summary>
        protected VillagerRoleHandlerBase handler = null;

        private Building belongsTo = null;
        /// <summary>
        /// Holds the professions replaced by SetTmpProfession, so they can be brought back in
        /// last-in, first-out order.
        /// </summary>
        private Stack<IVillagerProfession> professionStack = new Stack<IVillagerProfession>();

        #region MonoBehaviour

        public override void Awake()
        {
            base.Awake();

            healthBar = null;

            equipments.Add(Hoe);
            equipments.Add(Spear);
			equipments.Add(StoneBed);
			equipments.Add(StoneHammer);
			equipments.Add(Bandage);
            
            professions.Add(SimpleVillagerProfession);
            professions.Add(GardenerVillagerProfession);
            professions.Add(HunterVillagerProfession);
            professions.Add(MasonVillagerProfession);
            professions.Add(StorytellerVillagerProfession);
                        
            // deactivate all equipments
            foreach (var equipment in equipments)
            {
                // Equipment starts hidden. A profession or task shows it later through
                // NeedEquipment.
                equipment.gameObject.SetActive(false);
            }
            // tell all professions to initialize with the villager and unset
            foreach (var profession in professions)
            {
                profession.Init(this);
                // Each profession is initialized and then unset, so none of them starts out
                // active.
                profession.Unset();
            }

            // set default health
            Health = MaxHealth;

            // set default profession
            profession = SimpleVillagerProfession;

            // we are filling clips animations collection
            clips.Add(EntityActionType.Running, RunAnimation);
            clips.Add(EntityActionType.IdleStand, IdleStandAnimation);
            clips.Add(EntityActionType.IdleSit, IdleSitAnimation);
            clips.Add(EntityActionType.Building, BuildingAnimation);
            clips.Add(EntityActionType.CarryStone, CarryStoneAnimation);
            clips.Add(EntityActionType.DraggingResource, DraggingResourceAnimation);
            clips.Add(EntityActionType.TakeStone, TakeStoneAnimation);
            clips.Add(EntityActionType.PutStone, PutStoneAnimation);
            clips.Add(EntityActionType.ThrowStone, ThrowStoneAnimation);
            clips.Add(EntityActionType.Action, ActionAnimation);
            clips.Add(EntityActionType.GotDamageAndMoveOut, GotDamageAndMoveOutAnimation);
			clips.Add (EntityActionType.PourLiquid, PourLiquidAnimation);
			clips.Add (EntityActionType.PrepareLiquid, PrepareLiquidAnimation);
			clips.Add (EntityActionType.GetLiquid, GetLiquidAnimation);
			clips.Add (EntityActionType.Fall, FallAnimation);
		}

        // Use this for initialization
        public override void Start()
        {
            base.Start();

            // Register replaces any handler the manager already holds for this villager and adds
            // the villager to the manager's list.
            handler = VillagersManager.GetInstance().Register(this);
            // Hands the villager to its own new handler as an actor.
            handler.OnActorAdded(this);

            DatabaseManagerFactory.GetDefaultDatabaseManager().Register(this);
        }
		#endregion

		#region IEntityGameUnit implementation

		public virtual void HandleGoIntoTowerAction (IBuilding building)
		{
			// Handler is the read-only property over the same field that the other methods use
			// directly.
			Handler.OnGoIntoTower(building);
		}

		public virtual void HandleTowerBreak(TowerBase tower)
		{
			Handler.OnTowerBreak(tower);
		}

		public virtual void HandleGoOutTowerAction (IBuilding building)
		{
			// The villager leaves only when the building allows it. Otherwise the call does
			// nothing.
			if (building.CanRemoveVillager())
			{
				building.RemoveVillager(this);
			}
		}

        /// <summary>
        /// Set by the WorkOn overloads for homes and workplaces, by external callers, and read by
        /// store() when saving. The Bastion, HotRain, Mouth and Cave overloads leave it unchanged.
        /// </summary>
        public virtual Building BelongsTo
		{
			get
			{
				return belongsTo;
			}
			set
			{
                belongsTo = value;
			}
		}

        #endregion

        #region Entity
        
        /// <summary>
        /// The current profession is asked first. The Entity implementation is used only when there
        /// is no profession or the profession returns null for this action.
        /// </summary>
        public override AnimationClip GetAnimation(EntityAction action)
        {
            AnimationClip clip = null;

            // validating the profession object
            if (Profession != null)
            {
                clip = Profession.GetAnimationClip(action);
            }
            

            // if we do not have right animation in our profession then we use animations from the main object
            if (clip == null)
            {
                clip = base.GetAnimation(action);
            }

            return clip;
        }

        #endregion

        #region IVillager implementation

        public virtual void UpgradeBuilding(IBuilding building)
        {
            handler.OnUpgradeBuilding(building);
        }

        public virtual void DestroyBuilding(IBuilding building)
        {
            handler.OnDestroyBuildingByVillager(building);
        }

        // creates a completely new building
        public virtual void CreateBuilding(SelectionContext context)
        {
            handler.OnCreateBuilding(context);
        }

        public virtual void ResumeCreateBuilding(Building building)
        {
            handler.OnResumeCreateBuilding(building);
        }

        public virtual void ResumeDestroingBuilding(Building building)
        {
            handler.OnResumeDestroingBuilding(building);
        }

        public virtual void ResumeUpgradingBuilding(Building building)
        {
            handler.OnResumeUpgradingBuilding(building);
        }

        public virtual void WorkOn(Cave cave)
        {
            handler.OnWorkOn(cave);
        }

        /// <summary>
        /// A non-null argument pushes the current profession and switches to the new one. A null
        /// argument pops the previous profession back, or does nothing when the stack is empty. For
        /// example, with Simple active, SetTmpProfession(hunter) leaves Hunter active and [Simple]
        /// on the stack, and SetTmpProfession(null) restores Simple. Each switch goes through the
        /// Profession setter.
        /// </summary>
        public void SetTmpProfession(IVillagerProfession profession)
        {
            if (profession == null)
            {
                if (professionStack.Count > 0)
                {
                    Profession = professionStack.Pop();
                }

                return;
            }

            professionStack.Push(Profession);

            Profession = profession;
        }


        /// <summary>
        /// Called by the Profession setter on every switch, so equipment never carries over from
        /// one profession to the next.
        /// </summary>
        public void RemoveAllEquipment()
        {
            // we should tell every equipment to hide
            foreach (var equipment in equipments)
            {
                equipment.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Shows every equipment piece whose type matches. If nothing matches, the call has no
        /// effect.
        /// </summary>
        public void NeedEquipment(EquipmentType equipmentType)
        {
			foreach (var equipment in equipments)
			{
				if (equipmentType == equipment.Type())
					equipment.gameObject.SetActive(true);
			}
        }

        public void NotNeedEquipment(EquipmentType equipmentType)
        {
			foreach (var equipment in equipments)
			{
				if (equipmentType == equipment.Type())
					equipment.gameObject.SetActive(false);
			}
        }

		/// <summary>
		/// The order is: record the building, switch the profession (which unsets the old one,
		/// hides all equipment and sets the new one), then let the handler start the job.
		/// </summary>
		public virtual void WorkOn(Fireplace fireplace)
		{
		    BelongsTo = fireplace;

		    Profession = StorytellerVillagerProfession;

		    handler.OnWorkOn(fireplace);
		}

		public virtual void WorkOn(Garden garden)
        {
            BelongsTo = garden;

            Profession = GardenerVillagerProfession;

            handler.OnWorkOn(garden);
        }

        public virtual void WorkOn (HunterHut hunterHut)
        {
            BelongsTo = hunterHut;

            Profession = HunterVillagerProfession;

            handler.OnWorkOn(hunterHut);
        }

        public virtual void WorkOn(Hut hut)
        {
            BelongsTo = hut;

            Profession = SimpleVillagerProfession;

            handler.OnWorkOn(hut);
        }

        /// <summary>
        /// Handled like Hut: the villager gets the simple profession.
        /// </summary>
        public virtual void WorkOn(HutTypeTwo hut)
        {
            BelongsTo = hut;

            Profession = SimpleVillagerProfession;

            handler.OnWorkOn(hut);
        }

        public virtual void WorkOn(Stonework stonework)
        {
            BelongsTo = stonework;

            Profession = MasonVillagerProfession;

            handler.OnWorkOn(stonework);
        }

		/// <summary>
		/// Unlike the home and workplace overloads, this one leaves BelongsTo and the profession
		/// untouched and only forwards to the handler.
		/// </summary>
		public virtual void WorkOn(Bastion bastion)
		{
            handler.OnWorkOn(bastion);
		}

		public virtual void WorkOn(HotRain hotRain)
		{
			handler.OnWorkOn(hotRain);
		}

		public virtual void WorkOn(Mouth mouth)
		{
			handler.OnWorkOn(mouth);
		}

        /// <summary>
        /// The StopWorkOn overloads only forward to the handler. None of them clears BelongsTo or
        /// changes the profession here.
        /// </summary>
        public virtual void StopWorkOn(Cave cave)
        {
            handler.StopWorkOn(cave);
        }

		public virtual void StopWorkOn(Fireplace fireplace)
		{
		    handler.StopWorkOn(fireplace);
		}

		public virtual void StopWorkOn(Garden garden)
        {
            handler.StopWorkOn(garden);
        }

        public virtual void StopWorkOn(HunterHut hunterHut)
        {
            handler.StopWorkOn(hunterHut);
        }

        public virtual void StopWorkOn(Hut hut)
        {
            handler.StopWorkOn(hut);
        }

        public virtual void StopWorkOn(HutTypeTwo hut)
        {
            handler.StopWorkOn(hut);
        }

        public virtual void StopWorkOn(Stonework stonework)
        {
            handler.StopWorkOn(stonework);
        }

        public virtual void StopWorkOn(Bastion bastion)
		{
			handler.StopWorkOn(bastion);
		}

		public virtual void StopWorkOn(HotRain hotRain)
		{
			handler.StopWorkOn(hotRain);
		}

		public virtual void StopWorkOn(Mouth mouth)
		{
			handler.StopWorkOn(mouth);
		}


		/// <summary>
		/// Pausing is offered only for the cave.
		/// </summary>
		public virtual void PauseWorkOn(Cave cave)
        {
            handler.PauseWorkOn(cave);
        }


        /// <summary>
        /// The setter unsets the old profession, stores the new one, hides all equipment, then sets
        /// the new one. Assigning the same profession again still runs Unset then Set. Assigning
        /// null just leaves the villager with no profession and no equipment.
        /// </summary>
        public IVillagerProfession Profession {
			get {
				return profession;
			}
			set {
                if (profession != null)
                    profession.Unset();

				profession = value;

			    RemoveAllEquipment();

			    if (profession != null)
			        profession.Set();
			}
		}

        public VillagerRoleHandlerBase Handler
        {
            get
            {
                return handler;
            }
        }
        #endregion

		#region Save restore

        /// <summary>
        /// Builds the save record for the given index and lets storeInHierarchy fill in the base
        /// fields and this class's fields.
        /// </summary>
        public override ISaveData Store(int index)
        {
            VillagerSaveData data = new VillagerSaveData(index);
            
            storeInHierarchy(data);

            return data;
        }

        /// <summary>
        /// Returns at once. The restore finishes frames later, which callers detect through
        /// IsRestoreComplite.
        /// </summary>
        public override void Restore(ISaveData saveData)
        {
            StartCoroutine(restore(saveData));
        }
#endregion


#region Save/Restore
        protected IEnumerator restore(ISaveData saveData)
        {
            // The cast throws if the data is not a VillagerSaveData.
            VillagerSaveData actualData = (VillagerSaveData)saveData;

            // The base state is restored synchronously, before any frame wait.
            base.restore(saveData);
            
            // wait for the end of frame
            yield return new WaitForEndOfFrame();
            
            // if this villager was free before saving there is nothing more to restore
            if (actualData.BelongsTo == null)
            {
                restoreComplite = true;
                yield break;
            }

            // we should work in the reverse order like masons should be free before the buildings will restart their construction
            if (BelongsTo != null)
                BelongsTo.RemoveVillager(this);

            // Each end-of-frame wait gives the buildings a frame to react to the removal before
            // the villager is added again.
            yield return new WaitForEndOfFrame();
                        
            // restore building flag
            actualData.BelongsTo.AddVillager(this);

            yield return new WaitForEndOfFrame();

            // The flag is set only after the villager has been added to the saved building and one
            // more frame has ended.
            restoreComplite = true;
        }

        /// <summary>
        /// The base class stores its fields first, then this class adds its own.
        /// </summary>
        protected void storeInHierarchy(VillagerSaveData saveData)
        {
            base.storeInHierarchy(saveData);

            store(saveData);
        }

        private void store(VillagerSaveData saveData)
        {
            // Only the building reference is saved. The profession is not stored here.
            saveData.BelongsTo = BelongsTo;
        }

        public bool IsRestoreComplite()
        {
            return restoreComplite;
        }
#endregion

        /// <summary>
        /// Stays false until a restore coroutine reaches its end. VillagersManager.resumeTask keeps
        /// waiting on this flag before running resumed work.
        /// </summary>
        private bool restoreComplite = false;
    }
}
