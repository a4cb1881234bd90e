/*
 * A panther enemy that adds its own jump, carrying and damage clips. On spawn it registers with
 * EnemiesManager to get a PantherRoleHandler, which it then tells it was added.
 */
using UnityEngine;
using System.Collections;
using TowerDefence.Core;
using TowerDefence.Units;

namespace TowerDefence.Units
{
	public class Panther : Enemy
	{
		public AnimationClip CrouchingStepsAnimation;
		public AnimationClip JumpAnimation;
		public AnimationClip DraggingResourceAnimation;
		public AnimationClip RaisingResourceAnimation;
		public AnimationClip GettingHeavyDamageAnimation;
		public AnimationClip GotDamageAndMoveOutAnimation;
		
		public override void Awake () {	
			// Added before base.Awake because Dictionary.Add throws on a key that is already
			// present.
			clips.Add(EntityActionType.Jump, JumpAnimation);
			clips.Add(EntityActionType.DraggingResource, DraggingResourceAnimation);
			clips.Add(EntityActionType.RaisingResource, RaisingResourceAnimation);
			clips.Add(EntityActionType.GettingDamage, GettingHeavyDamageAnimation);
			clips.Add(EntityActionType.GotDamageAndMoveOut, GotDamageAndMoveOutAnimation);
			base.Awake();
			// The base maps Walking to the shared clip; this enemy walks with its own steps.
			clips[EntityActionType.Walking] = CrouchingStepsAnimation;
		}
		
		/// <summary>
		/// Register(this) resolves to the Panther overload by static type. OnActorAdded waits for
		/// the end of the frame, after Spawn has reset health.
		/// </summary>
		public override IEnumerator OnSpawn (GameObject instance)
		{
			handler = EnemiesManager.GetInstance().Register (this);
			instance.GetComponent<Panther> ().Spawn ();
			
			yield return new WaitForEndOfFrame ();
			
			handler.OnActorAdded (this);
		}
		
		/// <summary>
		/// Returns null until OnSpawn has set the shared field.
		/// </summary>
		public virtual PantherRoleHandler Handler {
			get {
				return (PantherRoleHandler)handler;
			}
		}
		
	}
}
