/*
 * Turns commands for one villager into role objects. Each command builds a role, registers it with
 * a handler in the inherited handlers map, then calls Take(this) so the role runs. Work at a tower
 * chains two roles: a GoToBuildingRole walks the villager there, and its completion delegate takes
 * the real role. The role fields remember the current role of each kind, so a new command can stop
 * the old one and StopWorkOn can end it. StopHandling drops a role from the map and clears the
 * walk and repair fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using TowerDefence.Core;
using TowerDefence.Units;
using UnityEngine;

namespace TowerDefence.Units {
	public class VillagerRoleHandlerBase : DynamicRoleHandlerBase {
		protected Villager villager;
		protected SimpleVillagerRole simpleVillagerRole;
		protected HunterHutVillagerRole hunterHutVillagerRole;
		protected HotRainRole hotRainRole;
		protected BastionShooterRole bastionShooterRole;
		protected BastionShooterRoleTwo bastionShooterRoleTwo;
		protected GoToBuildingRole goToBuildingRole;
		protected DruggingResourcesVillagerRole druggingResurcesVillagerRole;
		protected GardenVillagerRole gardenVillagerRole;
		protected FireplaceVillagerRole fireplaceVillagerRole;
		protected HutTypeTwoVillagerRole hutTypeTwoVillagerRole;
		protected StoneworkVillagerRole stoneworkVillagerRole;
		protected MouthVillagerRole mouthVillagerRole;
		protected RepairBuildingRole repairBuildingRole;
		protected VillagerFallRole villagerFallRole;

		public VillagerRoleHandlerBase(Villager aVillager) {
			villager = aVillager;
		}

		public override void OnActorAdded(IEntity entity) {
			base.OnActorAdded(entity);
		}
		public override void OnActorRemoved(IEntity entity) {
			base.OnActorRemoved(entity);
		}

		/// <summary>
		/// Upgrade, destroy and their resume variants are not kept in fields, so no method here can
		/// stop them later. StopHandling still removes them from the map.
		/// </summary>
		public virtual void OnUpgradeBuilding(IBuilding building) {
			UpgradeBuildingRole role = new UpgradeBuildingRole(villager, building);
			handlers.Add(role, new UpgradeBuildingRoleHandler(role));
			role.Take(this);
		}

		public virtual void OnDestroyBuildingByVillager(IBuilding building) {
			DestroyBuildingRole role = new DestroyBuildingRole(villager, building);
			handlers.Add(role, new DestroyBuildingRoleHandler(role));
			role.Take(this);
		}

		/// <summary>
		/// Returns before spawning when the role cannot be played. If the context has no building,
		/// it spawns the prefab from the Towers pool on the cell and turns it so its entrance faces
		/// the cell's entrance. A building already in the context is used as it is.
		/// </summary>
		public virtual void OnCreateBuilding(SelectionContext context) {
			CreateBuildingRole role = new CreateBuildingRole(villager, context);
			if (!role.CanBePlayed()) {
				return;
			}
			if (context.Building == null) {
				// The height is the cell's position raised by its collider height.
				GameObject buildingObject = PoolManager.GetInstance().Pools["Towers"].Spawn(context.BuildingInfo.GamePrefab, new Vector3(context.Cell.transform.position.x, context.Cell.transform.position.y + context.Cell.collider.bounds.size.y, context.Cell.transform.position.z), Quaternion.identity);
				context.Building = buildingObject.GetComponent<Building>();

				Transform cellEntrance = context.Cell.GetEntrence();
				Transform buildingEntrance = context.Building.GetEntrance();
				Transform buildingRoot = buildingObject.transform;
				float entranceGapBeforeTurn = Vector3.Distance(cellEntrance.position, buildingEntrance.position);
				// This value equals entranceGapBeforeTurn because both are measured before the turn.
				// That makes it the third side of the triangle cell entrance, building entrance,
				// building centre.
				float entranceGap = Vector3.Distance(cellEntrance.position, buildingEntrance.position);
				float cellEntranceToCentre = Vector3.Distance(cellEntrance.position, buildingRoot.position);
				float buildingEntranceToCentre = Vector3.Distance(buildingEntrance.position, buildingRoot.position);
				// Law of cosines for the angle at the building centre: cos = (a² + b² - c²) / 2ab,
				// where a and b are the distances from the centre to the two entrances and c is
				// the gap between them. Example: a = b = 1 and c = √2 give 0, so the turn is 90
				// degrees.
				double angle = (System.Math.Pow(cellEntranceToCentre, 2) + System.Math.Pow(buildingEntranceToCentre, 2) - System.Math.Pow(entranceGap, 2)) / (2 * cellEntranceToCentre * buildingEntranceToCentre);
				// Acos returns radians from 0 to π, and dividing by π/180 converts them to
				// degrees, which Rotate takes.
				angle = System.Math.Acos(angle) / (Mathf.PI / 180);
				buildingObject.transform.Rotate(0, (float)angle, 0);
				// Acos gives no sign. If the first turn moved the entrances further apart, the
				// building turns back by twice the angle so it ends at -angle instead.
				if (Vector3.Distance(cellEntrance.position, buildingEntrance.position) > entranceGapBeforeTurn) {
					buildingObject.transform.Rotate(0, 2 * (float)(-angle), 0);
				}
				// Keeps only the yaw and drops any tilt left on the object.
				buildingObject.transform.eulerAngles = new Vector3(0, buildingObject.transform.eulerAngles.y, 0);
			}
			// assignActorToNewBuilding is true only for resource-producing building types. It is
			// passed to the handler to change how construction finishes.
			bool assignActorToNewBuilding = false;
			if (context.BuildingInfo != null) {
				switch (context.BuildingInfo.BuildingType) {
				case BuildingType.Garden:
				case BuildingType.HunterHut:
				case BuildingType.Stonework:
				case BuildingType.StorytellerFireplace:
					assignActorToNewBuilding = true;
					break;
				}
			}
			// Set for a spawned building and a passed-in building alike, before the role is taken.
			context.Building.InternalState = BuildingInternalState.Building;
			handlers.Add(role, new CreateBuildingRoleHandler(role, context, assignActorToNewBuilding));
			role.Take(this);
		}

		/// <summary>
		/// Uses the same building-type switch as OnCreateBuilding, but without spawning or turning,
		/// for a building already in the world.
		/// </summary>
		public virtual void OnResumeCreateBuilding(Building building) {
			ResumeCreateBuildingRole role = new ResumeCreateBuildingRole(villager, building);
			if (!role.CanBePlayed()) {
				return;
			}
			bool assignActorToNewBuilding = false;
			switch (building.BuildingType) {
			case BuildingType.Garden:
			case BuildingType.HunterHut:
			case BuildingType.Stonework:
			case BuildingType.StorytellerFireplace:
				assignActorToNewBuilding = true;
				break;
			}
			building.InternalState = BuildingInternalState.Building;
			handlers.Add(role, new ResumeCreateBuildingRoleHandler(role, building, assignActorToNewBuilding));
			role.Take(this);
		}

		public virtual void OnResumeDestroingBuilding(Building building) {
			ResumeDestroyBuildingRole role = new ResumeDestroyBuildingRole(villager, building);
			handlers.Add(role, new ResumeDestroyBuildingRoleHandler(role));
			role.Take(this);
		}

		public virtual void OnResumeUpgradingBuilding(Building building) {
			ResumeUpgradeBuildingRole role = new ResumeUpgradeBuildingRole(villager, building);
			handlers.Add(role, new ResumeUpgradeBuildingRoleHandler(role));
			role.Take(this);
		}

		public virtual void OnWorkOn(Cave cave) {
			// The previous digging role is freed first, so the villager digs at one cave at a
			// time. The HunterHut singleton is passed as the role's third argument.
			if (druggingResurcesVillagerRole != null) {
				druggingResurcesVillagerRole.Free();
			}
			druggingResurcesVillagerRole = new DruggingResourcesVillagerRole(villager, cave, HunterHut.GetInstance());
			handlers.Add(druggingResurcesVillagerRole, new DruggingResourcesVillagerRoleHandler(druggingResurcesVillagerRole));
			druggingResurcesVillagerRole.Take(this);
		}

		public virtual void OnWorkOn(Fireplace fireplace) {
			// Each of these OnWorkOn overloads keeps the new role in its field, and that role is
			// the one the matching StopWorkOn stops.
			fireplaceVillagerRole = new FireplaceVillagerRole(villager, fireplace);
			handlers.Add(fireplaceVillagerRole, new FireplaceRoleHandler(fireplaceVillagerRole));
			fireplaceVillagerRole.Take(this);
		}

		public virtual void OnWorkOn(Garden garden) {
			gardenVillagerRole = new GardenVillagerRole(villager, garden);
			handlers.Add(gardenVillagerRole, new GardenRoleHandler(gardenVillagerRole));
			gardenVillagerRole.Take(this);
		}

		public virtual void OnWorkOn(HunterHut hunterHut) {
			hunterHutVillagerRole = new HunterHutVillagerRole(villager, hunterHut);
			handlers.Add(hunterHutVillagerRole, new HunterHutRoleHandler(hunterHutVillagerRole));
			hunterHutVillagerRole.Take(this);
		}

		public virtual void OnWorkOn(Hut hut) {
			simpleVillagerRole = new SimpleVillagerRole(villager, hut);
			handlers.Add(simpleVillagerRole, new HutRoleHandler(simpleVillagerRole));
			simpleVillagerRole.Take(this);
		}

		public virtual void OnWorkOn(HutTypeTwo hut) {
			hutTypeTwoVillagerRole = new HutTypeTwoVillagerRole(villager, hut);
			handlers.Add(hutTypeTwoVillagerRole, new HutTypeTwoRoleHandler(hutTypeTwoVillagerRole));
			hutTypeTwoVillagerRole.Take(this);
		}

		public virtual void OnWorkOn(Stonework stonework) {
			stoneworkVillagerRole = new StoneworkVillagerRole(villager, stonework);
			handlers.Add(stoneworkVillagerRole, new StoneworkRoleHandler(stoneworkVillagerRole));
			stoneworkVillagerRole.Take(this);
		}

		public virtual void OnWorkOn(Bastion bastion) {
			// A bastion has two shooter slots, and the first empty one is claimed. If this
			// villager already holds a taken role of that slot's kind, that role is stopped and
			// its bastion's slot is cleared. With both slots full, nothing happens.
			IEntityRole role = null;
			if (bastion.Handler.Shooter == null) {
				if ((bastionShooterRole != null) && bastionShooterRole.IsTaken) {
					bastionShooterRole.Stop();
					bastionShooterRole.Bastion.Handler.Shooter = null;
				}
				bastionShooterRole = new BastionShooterRole(villager, bastion);
				// The shooter role is handled by the bastion's own handler. The slot is set now,
				// before the walk, so other villagers see it as taken.
				handlers.Add(bastionShooterRole, bastion.Handler);
				role = bastionShooterRole;
				bastion.Handler.Shooter = bastionShooterRole;
			}
			else if (bastion.Handler.ShooterTwo == null) {
				if ((bastionShooterRoleTwo != null) && bastionShooterRoleTwo.IsTaken) {
					bastionShooterRoleTwo.Stop();
					bastionShooterRoleTwo.Bastion.Handler.ShooterTwo = null;
				}
				bastionShooterRoleTwo = new BastionShooterRoleTwo(villager, bastion);
				handlers.Add(bastionShooterRoleTwo, bastion.Handler);
				role = bastionShooterRoleTwo;
				bastion.Handler.ShooterTwo = bastionShooterRoleTwo;
			}
			if (role == null) {
				return;
			}
			if ((goToBuildingRole != null) && goToBuildingRole.IsTaken) {
				goToBuildingRole.Stop();
			}
			// The shooter role is taken only when the walk handler calls back.
			goToBuildingRole = new GoToBuildingRole(villager, bastion);
			handlers.Add(goToBuildingRole, new GoToBuildingRoleHandler(goToBuildingRole, delegate(bool successed) {
				role.Take(this);
			}));
			goToBuildingRole.Take(this);
		}

		public virtual void OnGoIntoTower(IBuilding building) {
			if ((goToBuildingRole != null) && goToBuildingRole.IsTaken) {
				goToBuildingRole.Stop();
			}
			// A place is reserved before the walk and released on arrival. The villager is added
			// only if the building still has room at that point.
			building.ReservePlaceForVillager();
			goToBuildingRole = new GoToBuildingRole(villager, building);
			handlers.Add(goToBuildingRole, new GoToBuildingRoleHandler(goToBuildingRole, delegate(bool succesed) {
				building.UnReservePlaceForVillager();
				if (building.CanAddVillager()) {
					building.AddVillager(villager);
				}
			}));
			goToBuildingRole.Take(this);
		}

		public virtual void OnTowerBreak(TowerBase tower) {
			// Stops any repair, pauses the current role and plays a fall. When the fall handler
			// calls back, a new repair role for the tower starts.
			if ((repairBuildingRole != null) && repairBuildingRole.IsTaken) {
				repairBuildingRole.Stop();
			}
			villagerFallRole = new VillagerFallRole(villager, tower);
			handlers.Add(villagerFallRole, new VillagerFallRoleHandler(villagerFallRole, delegate(bool succesed) {
				repairBuildingRole = new RepairBuildingRole(villager, tower);
				handlers.Add(repairBuildingRole, new RepairBuildingRoleHandler(repairBuildingRole));
				repairBuildingRole.Take(this);
			}));
			villager.PauseCurrentRole();
			villagerFallRole.Take(this);
		}

		public virtual void OnWorkOn(HotRain hotRain) {
			// A hot rain has one shooter slot, and an occupied slot ends the call. Claiming the
			// slot before the walk makes this check turn other villagers away in the meantime.
			if (hotRain.Handler.Shooter != null) {
				return;
			}
			if ((hotRainRole != null) && hotRainRole.IsTaken) {
				hotRainRole.Stop();
				hotRainRole.HotRain.Handler.Shooter = null;
			}
			hotRainRole = new HotRainRole(villager, hotRain);
			hotRain.Handler.Shooter = hotRainRole;
			handlers.Add(hotRainRole, hotRain.Handler);
			if ((goToBuildingRole != null) && goToBuildingRole.IsTaken) {
				goToBuildingRole.Stop();
			}
			goToBuildingRole = new GoToBuildingRole(villager, hotRain);
			handlers.Add(goToBuildingRole, new GoToBuildingRoleHandler(goToBuildingRole, delegate(bool succesed) {
				// Reads the field when the walk finishes, so it takes whichever hot rain role is
				// current at that moment.
				hotRainRole.Take(this);
			}));
			goToBuildingRole.Take(this);
		}

		public virtual void OnWorkOn(Mouth mouth) {
			// Same pattern as the hot rain overload, for a mouth's single shooter slot.
			if (mouth.Handler.Shooter != null) {
				return;
			}
			if ((mouthVillagerRole != null) && mouthVillagerRole.IsTaken) {
				mouthVillagerRole.Stop();
				mouthVillagerRole.Mouth.Handler.Shooter = null;
			}
			mouthVillagerRole = new MouthVillagerRole(villager, mouth);
			mouth.Handler.Shooter = mouthVillagerRole;
			handlers.Add(mouthVillagerRole, mouth.Handler);
			if ((goToBuildingRole != null) && goToBuildingRole.IsTaken) {
				goToBuildingRole.Stop();
			}
			goToBuildingRole = new GoToBuildingRole(villager, mouth);
			handlers.Add(goToBuildingRole, new GoToBuildingRoleHandler(goToBuildingRole, delegate(bool succesed) {
				mouthVillagerRole.Take(this);
			}));
			goToBuildingRole.Take(this);
		}

		/// <summary>
		/// Does nothing. A digging role is only paused through PauseWorkOn or freed by the next
		/// OnWorkOn(Cave).
		/// </summary>
		public virtual void StopWorkOn(Cave cave) {
		}

		public virtual void StopWorkOn(Fireplace fireplace) {
			if (fireplaceVillagerRole == null) {
				return;
			}
			fireplaceVillagerRole.Stop();
			fireplaceVillagerRole = null;
		}

		public virtual void StopWorkOn(Garden garden) {
			if (gardenVillagerRole == null) {
				return;
			}
			gardenVillagerRole.Stop();
			gardenVillagerRole = null;
		}

		public virtual void StopWorkOn(HunterHut hunterHut) {
			if (hunterHutVillagerRole == null) {
				return;
			}
			hunterHutVillagerRole.Stop();
			hunterHutVillagerRole = null;
		}

		public virtual void StopWorkOn(Hut hut) {
			if (simpleVillagerRole == null) {
				return;
			}
			simpleVillagerRole.Stop();
			simpleVillagerRole = null;
		}

		public virtual void StopWorkOn(HutTypeTwo hut) {
			if (hutTypeTwoVillagerRole == null) {
				return;
			}
			hutTypeTwoVillagerRole.Stop();
			hutTypeTwoVillagerRole = null;
		}

		public virtual void StopWorkOn(Stonework stonework) {
			if (stoneworkVillagerRole == null) {
				return;
			}
			stoneworkVillagerRole.Stop();
			stoneworkVillagerRole = null;
		}

		public virtual void StopWorkOn(Bastion bastion) {
			// Stops whichever shooter roles this villager holds and clears the matching slots on
			// the given bastion, then stops any repair role.
			if (bastionShooterRole != null) {
				bastionShooterRole.Stop();
				bastion.Handler.Shooter = null;
				bastionShooterRole = null;
			}
			if (bastionShooterRoleTwo != null) {
				bastionShooterRoleTwo.Stop();
				bastion.Handler.ShooterTwo = null;
				bastionShooterRoleTwo = null;
			}
			breakDefaultTowersRoles();
		}

		public virtual void StopWorkOn(HotRain hotRain) {
			if (hotRainRole == null) {
				return;
			}
			hotRainRole.Stop();
			hotRain.Handler.Shooter = null;
			hotRainRole = null;
			breakDefaultTowersRoles();
		}

		public virtual void StopWorkOn(Mouth mouth) {
			if (mouthVillagerRole == null) {
				return;
			}
			mouthVillagerRole.Stop();
			mouth.Handler.Shooter = null;
			mouthVillagerRole = null;
			breakDefaultTowersRoles();
		}

		public virtual void PauseWorkOn(Cave cave) {
			// Pauses only a role that is playing, so a role that is already paused or not yet
			// started is skipped.
			if ((druggingResurcesVillagerRole != null) && druggingResurcesVillagerRole.IsPlayed) {
				druggingResurcesVillagerRole.Pause();
			}
		}

		public virtual void StopHandling(IEntityRole role) {
			// Roles not in the map are ignored. Clearing the walk and repair fields keeps later
			// commands from calling Stop on a finished role.
			if (!handlers.ContainsKey(role)) {
				return;
			}
			handlers.Remove(role);
			if (role == goToBuildingRole) {
				goToBuildingRole = null;
			}
			if (role == repairBuildingRole) {
				repairBuildingRole = null;
			}
		}

		protected void breakDefaultTowersRoles() {
			// Giving up a tower in the StopWorkOn overloads also ends any repair started after
			// that tower broke.
			if (repairBuildingRole != null) {
				repairBuildingRole.Stop();
				repairBuildingRole = null;
			}
		}

		/// <summary>
		/// For subclasses: walks to a building, stopping any walk in progress, and passes the
		/// handler's success flag on to onComplite.
		/// </summary>
		protected void goTo(IBuilding building, OnCommandComplite onComplite) {
			if ((goToBuildingRole != null) && goToBuildingRole.IsTaken) {
				goToBuildingRole.Stop();
			}
			goToBuildingRole = new GoToBuildingRole(villager, building);
			handlers.Add(goToBuildingRole, new GoToBuildingRoleHandler(goToBuildingRole, delegate(bool successed) {
				onComplite(successed);
			}));
			goToBuildingRole.Take(this);
		}
	}
}
