/*
 * A thick pygmy enemy with shield-block and stun clips. On spawn it registers with EnemiesManager
 * for a ThickPygmyRoleHandler. Like Pygmy, it forwards each tower detection and loss to that
 * handler after updating the base list of detected towers.
 */
using UnityEngine;
using System.Collections;
using TowerDefence.Core;
using TowerDefence.Units;

namespace TowerDefence.Units
{
	public class ThickPygmy : Enemy
	{
		public AnimationClip SlowStepsAnimation;
		public AnimationClip MeleeAttackAnimation;
		public AnimationClip RangedAttackAnimation;
		public AnimationClip ShieldBlockAnimation;
		public AnimationClip GettingStunAnimation;
		public AnimationClip GettingSmallDamageAnimation;
		public AnimationClip DraggingResourceAnimation;
		public AnimationClip RaisingResourceAnimation;
		public AnimationClip GotDamageAndMoveOutAnimation;
		
		public override void Awake () {
			// Added before base.Awake, since Dictionary.Add throws on a key already present.
			clips.Add(EntityActionType.MeleeAttack, MeleeAttackAnimation);	
			clips.Add(EntityActionType.RangedAttack, RangedAttackAnimation);
			clips.Add(EntityActionType.ShieldBlock, ShieldBlockAnimation);
			clips.Add(EntityActionType.GettingStun, GettingStunAnimation);
			clips.Add(EntityActionType.GettingDamage, GettingSmallDamageAnimation);
			clips.Add(EntityActionType.DraggingResource, DraggingResourceAnimation);
			clips.Add(EntityActionType.RaisingResource, RaisingResourceAnimation);
			clips.Add(EntityActionType.GotDamageAndMoveOut, GotDamageAndMoveOutAnimation);
				
			base.Awake();
			// The base maps Walking to the shared clip; this enemy walks with its own steps.
			clips[EntityActionType.Walking] = SlowStepsAnimation;
		}
		
		public override IEnumerator OnSpawn (GameObject instance)
		{
			// Register(this) picks the ThickPygmy overload by static type, and OnActorAdded
			// follows at the end of the frame.
			handler = EnemiesManager.GetInstance().Register (this);
			instance.GetComponent<ThickPygmy> ().Spawn ();
			
			yield return new WaitForEndOfFrame ();
			
			handler.OnActorAdded (this);
		}
		
		/// <summary>
		/// The handler is told on every call, including repeats for a tower already listed.
		/// </summary>
		public override void Detected (TowerBase tower)
		{
			base.Detected (tower);
			Handler.OnDetected (tower);
		}
		
		/// <summary>
		/// The handler is told even when the tower was not in the list.
		/// </summary>
		public override void Lost (TowerBase tower)
		{
			base.Lost (tower);
			Handler.OnLost (tower);
		}
		
		/// <summary>
		/// Returns null until OnSpawn has set the shared field.
		/// </summary>
		public virtual ThickPygmyRoleHandler Handler {
			get {
				return (ThickPygmyRoleHandler)handler;
			}
		}
	}
}
