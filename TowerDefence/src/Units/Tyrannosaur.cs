/*
 * A tyrannosaur enemy with fast-running, jump and carrying clips. On spawn it registers with
 * EnemiesManager for a TyrannosaurRoleHandler. It does not replace the Walking clip.
 */
using UnityEngine;
using System.Collections;
using TowerDefence.Core;
using TowerDefence.Units;

namespace TowerDefence.Units
{
	public class Tyrannosaur : Enemy
	{
		public AnimationClip FastRunningAnimation;
		public AnimationClip JumpAnimation;
		public AnimationClip DraggingResourceAnimation;
		public AnimationClip PickResourceAnimation;
		public AnimationClip GotDamageAndMoveOutAnimation;
		
		public override void Awake () {
			// These keys must be absent from clips, because Dictionary.Add throws on duplicates.
			clips.Add(EntityActionType.Running, FastRunningAnimation);
			clips.Add(EntityActionType.Jump, JumpAnimation);	
			clips.Add(EntityActionType.DraggingResource, DraggingResourceAnimation);
			clips.Add(EntityActionType.PickResource, PickResourceAnimation);
			clips.Add(EntityActionType.GotDamageAndMoveOut, GotDamageAndMoveOutAnimation);
			
			
			base.Awake();
		}
		
		/// <summary>
		/// Spawn resets health right after registration, and the handler's OnActorAdded waits for
		/// the end of the frame.
		/// </summary>
		public override IEnumerator OnSpawn (GameObject instance)
		{
			handler = EnemiesManager.GetInstance().Register (this);
			instance.GetComponent<Tyrannosaur> ().Spawn ();
			
			yield return new WaitForEndOfFrame ();
			
			handler.OnActorAdded (this);
		}
		
		/// <summary>
		/// Null until OnSpawn sets the shared field.
		/// </summary>
		public virtual TyrannosaurRoleHandler Handler {
			get {
				return (TyrannosaurRoleHandler)handler;
			}
		}
		
	}
}
