/*
 * Keeps per-villager registrations made by subclasses through init and applies them on role
 * callbacks. Playing sets the temporary profession and requests each registered equipment type;
 * pausing, breaking, ending or removing the actor releases them. A list of villagers currently
 * holding their grant makes both directions idempotent, so repeated play or break callbacks do
 * nothing extra. Action ends also drive the role forward by asking it for its next action.
 */
using System.Collections.Generic;
using TowerDefence.Core;
using UnityEngine;

namespace TowerDefence.Units
{
	/// <summary>
	/// Gives a villager a temporary profession and equipment while a role plays, and takes them
	/// back when it pauses, breaks, ends, the villager is removed or the handler lets it go; each
	/// is given back once, so the villager's profession stack stays balanced.
	/// </summary>
	public class ProfessinVillagerRoleHandler : IRoleHandler
	{
		/// <summary>
		/// Registered profession per villager; an entity registered without one only gets
		/// equipment.
		/// </summary>
		protected Dictionary<IEntity, IVillagerProfession> professions = new Dictionary<IEntity, IVillagerProfession>();

		protected Dictionary<IEntity, List<EquipmentType>> equipments = new Dictionary<IEntity, List<EquipmentType>>();

		/// <summary>
		/// Villagers currently holding their grant; setup and release both check membership here
		/// first.
		/// </summary>
		protected List<IEntity> givenTo = new List<IEntity>();

		public ProfessinVillagerRoleHandler()
		{
		}

		public virtual void OnActorAdded(IEntity entity)
		{
		}

		public virtual void OnActorRemoved(IEntity entity)
		{
			this.breakProfession(entity);
		}

		public virtual void OnBreakAllRoles()
		{
		}

		public virtual void OnRolePlayed(IEntityRole entityRole)
		{
			this.setupProfession(entityRole.Actor);
		}

		public virtual void OnRolePaused(IEntityRole entityRole)
		{
			this.breakProfession(entityRole.Actor);
		}

		public virtual void OnRoleBreaked(IEntityRole entityRole)
		{
			this.breakProfession(entityRole.Actor);
		}

		public virtual void OnRoleStarted(IEntityRole entityRole)
		{
		}

		public virtual void OnRoleActionStarted(IEntityRole entityRole)
		{
		}

		public virtual void OnRoleActionEnded(IEntityRole entityRole, EntityAction endedAction)
		{
			if (!entityRole.IsEnded)
			{
				entityRole.HandleAction();
			}
		}

		public virtual void OnRoleEnded(IEntityRole entityRole)
		{
			// Only a role that has really ended releases the grant.
			if (entityRole.IsEnded)
			{
				this.breakProfession(entityRole.Actor);
			}
		}

		protected void init(IEntity entity, IVillagerProfession profession, EquipmentType atype)
		{
			List<EquipmentType> types = new List<EquipmentType>();
			types.Add(atype);
			this.init(entity, profession, types);
		}

		/// <summary>
		/// Releases the grant first, so the villager is not left holding a profession whose
		/// registration is gone.
		/// </summary>
		protected void remove(IEntity entity)
		{
			this.breakProfession(entity);
			if (this.professions.ContainsKey(entity))
			{
				this.professions.Remove(entity);
			}
			if (this.equipments.ContainsKey(entity))
			{
				this.equipments.Remove(entity);
			}
		}

		protected void init(IEntity entity, IVillagerProfession profession)
		{
			this.init(entity, profession, new List<EquipmentType>());
		}

		protected void init(IEntity entity, IVillagerProfession profession, EquipmentType[] types)
		{
			this.init(entity, profession, new List<EquipmentType>(types));
		}

		/// <summary>
		/// All init overloads end here. Dictionary.Add throws if the entity is already registered,
		/// so each villager can be initialised once per handler unless remove is called first.
		/// </summary>
		protected void init(IEntity entity, IVillagerProfession profession, List<EquipmentType> types)
		{
			this.professions.Add(entity, profession);
			this.equipments.Add(entity, types);
		}

		private void setupProfession(IEntity entity)
		{
			// The cast requires the actor to be a Villager.
			Villager villager = (Villager)entity;
			if (this.givenTo.Contains(entity))
				return;
			this.givenTo.Add(entity);
			IVillagerProfession profession = this.getProfession(entity);
			if (profession != null)
			{
				villager.SetTmpProfession(profession);
			}
			List<EquipmentType> equipments = this.getEquipments(entity);
			if (equipments != null)
			{
				foreach (EquipmentType equipmentType in equipments)
				{
					villager.NeedEquipment(equipmentType);
				}
			}
		}

		private void breakProfession(IEntity entity)
		{
			Villager villager = (Villager)entity;
			// List.Remove returns false when the villager holds nothing, which makes a second
			// release a no-op.
			if (!this.givenTo.Remove(entity))
				return;
			List<EquipmentType> equipments = this.getEquipments(entity);
			if (equipments != null)
			{
				// Equipment is released before the profession is cleared, the reverse of the setup
				// order.
				foreach (EquipmentType equipmentType in equipments)
				{
					villager.NotNeedEquipment(equipmentType);
				}
			}
			IVillagerProfession profession = this.getProfession(entity);
			if (profession != null)
			{
				villager.SetTmpProfession(null);
			}
		}

		private IVillagerProfession getProfession(IEntity entity)
		{
			if (!this.professions.ContainsKey(entity))
			{
				return null;
			}
			return this.professions[entity];
		}

		private List<EquipmentType> getEquipments(IEntity entity)
		{
			if (!this.equipments.ContainsKey(entity))
			{
				return null;
			}
			return this.equipments[entity];
		}
	}
}
