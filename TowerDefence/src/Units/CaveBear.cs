/*
 * A cave bear enemy that supplies its own animation clips and, on spawn, registers with
 * EnemiesManager to get a CaveBearRoleHandler.
 */
using UnityEngine;
using System.Collections;
using TowerDefence.Core;
using TowerDefence.Units;

namespace TowerDefence.Units
{
	public class CaveBear : Enemy
	{
		public AnimationClip NormalStepsAnimation;
		public AnimationClip DraggingResourceAnimation;
		public AnimationClip PickResourceAnimation;
		public AnimationClip GettingHeavyDamageAnimation;
		public AnimationClip GotDamageAndMoveOutAnimation;
		// Use this for initialization
		public override void Awake () {
			
			// Dictionary.Add throws on an existing key, so these actions must not be in clips yet;
			// they are added before base.Awake runs.
			clips.Add(EntityActionType.DraggingResource, DraggingResourceAnimation);
			clips.Add(EntityActionType.PickResource, PickResourceAnimation);
			clips.Add(EntityActionType.GettingDamage, GettingHeavyDamageAnimation);
			clips.Add(EntityActionType.GotDamageAndMoveOut, GotDamageAndMoveOutAnimation);
			
			
			base.Awake();
			// The base maps Walking to the shared clip; this enemy walks with its own steps.
			clips[EntityActionType.Walking] = NormalStepsAnimation;
		}
		
		/// <summary>
		/// Registration happens at once, but the handler hears OnActorAdded only after the end of
		/// the frame, so IsActive is already true in between. Spawn is called on the CaveBear
		/// component of the passed object.
		/// </summary>
		public override IEnumerator OnSpawn (GameObject instance)
		{
			handler = EnemiesManager.GetInstance().Register (this);
			instance.GetComponent<CaveBear> ().Spawn ();
			
			yield return new WaitForEndOfFrame ();
			
			handler.OnActorAdded(this);
		}
		
		/// <summary>
		/// Casts the shared field, which Register set to a CaveBearRoleHandler; before OnSpawn it
		/// returns null.
		/// </summary>
		public virtual CaveBearRoleHandler Handler {
			get {
				return (CaveBearRoleHandler)handler;
			}
		}
		
	}
}
