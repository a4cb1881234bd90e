/*
 * An animated actor: move commands turn and shift its unit's GameObject transform, it plays a clip
 * for each action, and it runs roles.
 */
using UnityEngine;

namespace TowerDefence.Units
{
	public interface IEntity
	{
		IGameUnit GameUnit { get; }

		AnimationClip GetAnimation(EntityAction action);
		void PlayAnimation(AnimationClip clip, OnCommandComplite onComplite);
		void StopPlayingAnimation();
		void StartNewRole(IEntityRole newRole);
		void StopRole(IEntityRole role);
		void StopRoleWhitoutResumingPrevious(IEntityRole role);
	}
}
