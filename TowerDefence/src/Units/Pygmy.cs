/*
 * A pygmy enemy that on spawn registers with EnemiesManager for a PygmyRoleHandler. Unlike
 * CaveBear, Panther, Strutiozavr and Tyrannosaur, it also forwards each tower detection and loss
 * to that handler after the base list is updated.
 */
using UnityEngine;
using System.Collections;
using TowerDefence.Core;
using TowerDefence.Units;

namespace TowerDefence.Units
{
	public class Pygmy : Enemy
	{
		public AnimationClip IdleStandAnimation;
		public AnimationClip QuickStepsAnimation;
		public AnimationClip MeleeAttackAnimation;
		public AnimationClip RangedAttackAnimation;
		public AnimationClip FallAnimation;
		public AnimationClip GettingSmallDamageAnimation;
		public AnimationClip DraggingResourceAnimation;
		public AnimationClip RaisingResourceAnimation;
		public AnimationClip GotDamageAndMoveOutAnimation;
		
		public override void Awake () {	
			
			
			// Dictionary.Add throws on a key already present, so these entries go in before
			// base.Awake adds its own.
			clips.Add(EntityActionType.IdleStand, IdleStandAnimation);
			clips.Add(EntityActionType.MeleeAttack, MeleeAttackAnimation);	
			clips.Add(EntityActionType.RangedAttack, RangedAttackAnimation);
			clips.Add(EntityActionType.Fall, FallAnimation);
			clips.Add(EntityActionType.GettingDamage, GettingSmallDamageAnimation);
			clips.Add(EntityActionType.DraggingResource, DraggingResourceAnimation);
			clips.Add(EntityActionType.RaisingResource, RaisingResourceAnimation);
			clips.Add(EntityActionType.GotDamageAndMoveOut, GotDamageAndMoveOutAnimation);
				
			base.Awake();
			// The base maps Walking to the shared clip; this enemy walks with its own steps.
			clips[EntityActionType.Walking] = QuickStepsAnimation;
		}
		
		public override IEnumerator OnSpawn (GameObject instance)
		{
			// Register here returns a PygmyRoleHandler directly. OnActorAdded comes at the end of
			// the frame, so in between the enemy is registered but the handler is not yet told of
			// the actor.
			handler = EnemiesManager.GetInstance().Register (this);
			instance.GetComponent<Pygmy> ().Spawn ();
			
			yield return new WaitForEndOfFrame ();
			
			handler.OnActorAdded (this);
		}
		
		/// <summary>
		/// The handler is told on every call, even when the tower was already in detectedTowers.
		/// </summary>
		public override void Detected (TowerBase tower)
		{
			base.Detected (tower);
			Handler.OnDetected (tower);
		}
		
		/// <summary>
		/// Likewise, the handler hears of a loss even for a tower that was not listed.
		/// </summary>
		public override void Lost (TowerBase tower)
		{
			base.Lost (tower);
			Handler.OnLost (tower);
		}
		
		public virtual PygmyRoleHandler Handler {
			get {
				return (PygmyRoleHandler)handler;
			}
		}
		
		/// <summary>
		/// Adds nothing to the base health reset.
		/// </summary>
		protected override void Spawn ()
		{
			base.Spawn ();
		}
		
	}
}
