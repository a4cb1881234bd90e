/*
 * Controls one enemy's behaviour as a set of roles hosted in the inherited handler map. Adding the
 * actor creates a movement context shared by the walking, resource-dragging and move-out roles,
 * starts walking and registers with the cave; outside the fighting state the enemy heads out at
 * once. Hits, cave arrival, detected lost packages and an empty cave each start or resume a role,
 * and role handlers report back through OnCaveReached and OnPathEnded. Subclasses supply the enemy
 * through enemy() and guard OnActorAdded so that a handler serves a single enemy once.
 */
using System;
using System.Collections.Generic;
using TowerDefence.Core;
using UnityEngine;

namespace TowerDefence.Units
{
	public class EnemyRoleHandlerBase : DynamicRoleHandlerBase, ICaveDelegate
	{
		protected WalkingRole walkingRole;

		protected DraggingResourceRole draggingResourceRole;

		protected GotDamageAndMoveOutRole gotDamageAndMoveOutRole;

		protected GettingDamageRole gettingDamageRole;

		protected MovementSharedContext movementSharedContext;

		/// <summary>
		/// Number of damage-barrier steps already animated; a new damage role starts only when the
		/// crossed count rises above it.
		/// </summary>
		protected int demageAnimationCounter;

		/// <summary>
		/// Set by the first OnPathEnded; a later call despawns the enemy instead.
		/// </summary>
		protected bool enemyCompletelyDied;

		protected bool caveWasReached;

		public EnemyRoleHandlerBase()
		{
		}

		public override void OnActorAdded(IEntity entity)
		{
			base.OnActorAdded(entity);
			this.movementSharedContext = new MovementSharedContext(this.enemy());
			if (this.walkingRole != null)
			{
				Debug.LogError("[EnemyRoleHandlerBase::OnActorAdded] it's not possible to use a handler twice or for more then one enemy");
			}
			this.walkingRole = new WalkingRole(this.enemy());
			this.handlers.Add(this.walkingRole, new WalkingRoleHandler(this.walkingRole));
			this.walkingRole.Take(this, this.movementSharedContext);
			Cave.GetInstance().AddDelegate(this);
			if (GameHandler.GetInstance().GetGameState() != GameState.Fighting)
			{
				this.MoveOut();
			}
		}

		public override void OnActorRemoved(IEntity entity)
		{
			base.OnActorRemoved(entity);
			Cave.GetInstance().RemoveDelegate(this);
			this.OnBreakAllRoles();
		}

		public virtual void OnHit(float demage)
		{
			if (this.enemy().IsKilled)
			{
				this.enemy().LoseResourcePack();
				this.MoveOut();
			}
			else if (this.enemy().GetDamageAnimationBarrier > 0f)
			{
				float lostHealth = this.enemy().MaxHealth - this.enemy().Health;
				// Lost health is truncated to an int before dividing. With MaxHealth 100, Health
				// 55 and a barrier of 20, 45 / 20 gives 2, so a counter of 1 starts one animation
				// and becomes 2.
				int barriersCrossed = (int)lostHealth / (int)this.enemy().GetDamageAnimationBarrier;
				if (barriersCrossed > this.demageAnimationCounter)
				{
					this.demageAnimationCounter = barriersCrossed;
					this.gettingDamageRole = new GettingDamageRole(this.enemy());
					this.handlers.Add(this.gettingDamageRole, new GettingDamageRoleHandler(this.gettingDamageRole));
					this.gettingDamageRole.Take(this);
				}
			}
		}

		public virtual void OnCaveReached(Enemy enemy_)
		{
			// The cave is notified on every call; only the first call starts dragging resources.
			Cave.GetInstance().CaveReachedByEnemy();
			if (!this.caveWasReached)
			{
				this.tryDragResources(enemy_, null);
				this.caveWasReached = true;
			}
			else
			{
				Debug.LogError("[EnemyRoleHandlerBase::OnCaveReached] called twice");
			}
		}

		public virtual void OnPathEnded(Enemy enemy_)
		{
			if (!this.enemyCompletelyDied)
			{
				// The first path end finishes the attack; if the enemy is still active at a second
				// end, it is despawned.
				this.enemy().EndAttack();
				this.enemyCompletelyDied = true;
			}
			else if (this.enemy().gameObject.activeInHierarchy)
			{
				this.enemy().ForeceDespawn();
			}
		}

		protected void tryDragResources(Enemy enemy_, StolenPackage package)
		{
			// Reuses the current dragging role: an unpaused playing one is left alone and a paused
			// one resumes. Otherwise, for example after it ended, a fresh role with its own
			// handler replaces it.
			if (this.draggingResourceRole != null && this.draggingResourceRole.IsPlayed && !this.draggingResourceRole.IsPaused)
			{
				return;
			}
			if (this.draggingResourceRole != null && this.draggingResourceRole.IsPaused)
			{
				this.draggingResourceRole.Play();
				return;
			}
			this.draggingResourceRole = new DraggingResourceRole(this.enemy());
			this.handlers.Add(this.draggingResourceRole, new DraggingResourceRoleHandler(this.draggingResourceRole, package));
			this.draggingResourceRole.Take(this, this.movementSharedContext);
		}

		public virtual void OnDetected(TowerBase tower)
		{
		}

		public virtual void OnDetected(TrapBase trap)
		{
		}

		public virtual void OnDetected(StolenPackage package)
		{
			// Only lost packages are picked up, and the package is raised before the raising role
			// starts.
			if (!package.IsLost)
			{
				return;
			}
			package.Raise();
			RaisingResourceRole raisingResourceRole = new RaisingResourceRole(this.enemy());
			this.handlers.Add(raisingResourceRole, new RaisingResourceRoleHandler(raisingResourceRole, delegate(bool successed)
			{
				// Runs when raising completes: a dead enemy drops the package, while a living one
				// starts or resumes dragging it.
				if (!this.enemy().IsAlive())
				{
					package.Drop();
				}
				else
				{
					this.tryDragResources(this.enemy(), package);
				}
			}));
			raisingResourceRole.Take(this);
		}

		public virtual void OnLost(TowerBase tower)
		{
		}

		public virtual void OnLost(TrapBase trap)
		{
		}

		public virtual void StopHandling(IEntityRole role)
		{
			if (!this.handlers.ContainsKey(role))
			{
				Debug.LogError("[EnemyRoleHandlerBase::StopHandling] role does not exist count: " + this.handlers.Count);
				return;
			}
			this.handlers.Remove(role);
		}

		public void OnResourceAdded()
		{
		}

		public void OnResourceRemoved()
		{
		}

		public void OnResourceEnded()
		{
			if (!this.enemy().IsAlive())
			{
				return;
			}
			// An enemy actively dragging resources keeps going; any other living enemy leaves once
			// the cave runs out.
			if (this.enemy().IsDragging() && this.draggingResourceRole != null && this.draggingResourceRole.IsPlayed && !this.draggingResourceRole.IsPaused)
			{
				return;
			}
			this.MoveOut();
		}

		public void MoveOut()
		{
			if (this.gotDamageAndMoveOutRole != null && this.gotDamageAndMoveOutRole.IsPlayed && !this.gotDamageAndMoveOutRole.IsPaused)
			{
				return;
			}
			if (this.gotDamageAndMoveOutRole != null && this.gotDamageAndMoveOutRole.IsPaused)
			{
				this.gotDamageAndMoveOutRole.Play();
				return;
			}
			this.gotDamageAndMoveOutRole = new GotDamageAndMoveOutRole(this.enemy());
			this.handlers.Add(this.gotDamageAndMoveOutRole, new GotDamageAndMoveOutRoleHandler(this.gotDamageAndMoveOutRole));
			this.gotDamageAndMoveOutRole.Take(this, this.movementSharedContext);
		}

		protected virtual Enemy enemy()
		{
			return null;
		}
	}
}
