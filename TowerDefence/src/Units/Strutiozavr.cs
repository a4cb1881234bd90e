/*
 * A Strutiozavr enemy that adds running, melee, damage and carrying clips. On spawn it registers
 * with EnemiesManager for a StrutiozavrRoleHandler. It does not replace the Walking clip.
 */
using UnityEngine;
using System.Collections;
using TowerDefence.Core;
using TowerDefence.Units;

namespace TowerDefence.Units
{
	public class Strutiozavr : Enemy
	{
		public AnimationClip SlowRunningAnimation;
		public AnimationClip MeleeAttackAnimation;
		public AnimationClip GettingSmallDamageAnimation;
		public AnimationClip DraggingResourceAnimation;
		public AnimationClip PickResourceAnimation;
		public AnimationClip GotDamageAndMoveOutAnimation;
		
		public override void Awake ()
		{	
			// Dictionary.Add throws on an existing key, so none of these may already be in clips
			// before base.Awake runs.
			clips.Add(EntityActionType.Running, SlowRunningAnimation);
			clips.Add(EntityActionType.MeleeAttack, MeleeAttackAnimation);	
			clips.Add(EntityActionType.GettingDamage, GettingSmallDamageAnimation);
			clips.Add(EntityActionType.DraggingResource, DraggingResourceAnimation);
			clips.Add(EntityActionType.PickResource, PickResourceAnimation);
			clips.Add(EntityActionType.GotDamageAndMoveOut, GotDamageAndMoveOutAnimation);
			
			
			base.Awake();
		}
		
		/// <summary>
		/// Registration comes before Spawn, and OnActorAdded waits until the end of the frame.
		/// </summary>
		public override IEnumerator OnSpawn (GameObject instance)
		{
			handler = EnemiesManager.GetInstance().Register (this);
			instance.GetComponent<Strutiozavr> ().Spawn ();
			
			yield return new WaitForEndOfFrame ();
			
			handler.OnActorAdded (this);
		}
		
		/// <summary>
		/// Returns null until OnSpawn sets the shared field.
		/// </summary>
		public virtual StrutiozavrRoleHandler Handler {
			get {
				return (StrutiozavrRoleHandler)handler;
			}
		}
		
	}
}
