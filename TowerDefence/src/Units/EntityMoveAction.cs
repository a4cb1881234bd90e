/*
 * Movement step. Execute either finishes at once when the actor already stands on the target, or
 * starts a unit command chosen by MovingType and loops the walk clip until that command calls
 * back. moveCommand is kept so Stop can cancel it on the actor's GameUnit, and isMoving gates the
 * clip loop.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using TowerDefence.Core;
using UnityEngine;

namespace TowerDefence.Units
{
	[Serializable]
	public class EntityMoveAction : EntityAction
	{	
		/// <summary>
		/// Picks the command built in move: Nodes gives MoveByNodesGameUnitCommand and HOTween
		/// gives MoveHOTweenGameUnitCommand.
		/// </summary>
		public EntityMovingType MovingType = EntityMovingType.Nodes;

		protected IGameUnitCommand moveCommand;
		/// <summary>
		/// True from Play until the move finishes or stops; OnClipComplite replays the clip only
		/// while it holds.
		/// </summary>
		private bool isMoving;
		/// <summary>
		/// Passed unchanged to the movement command.
		/// </summary>
		private float speed;
		
		public EntityMoveAction(IEntity anActor, EntityActionType anActionType, Transform aTargetTransform, EntityMovingType movingType = EntityMovingType.Nodes, float aSpeed = StaticVariables.DefaultEntitySpeed) : base(anActor, anActionType, aTargetTransform)
		{
			MovingType= movingType;
			Speed = aSpeed;
		}
		
		public EntityMoveAction(IEntity anActor, EntityActionType anActionType, Vector3 aTargetPoint, EntityMovingType movingType = EntityMovingType.Nodes, float aSpeed = StaticVariables.DefaultEntitySpeed) : base(anActor, anActionType, aTargetPoint)
		{
			MovingType= movingType;
			Speed = aSpeed;
		}
		
		public float Speed
		{
			get{ return speed; }
			set{ speed = value; }
		}
		
		public override void Play(OnCommandComplite OnComplite)
		{
			isMoving = true;
			base.Play(OnComplite);
		}
		
		public override void Stop ()
		{
			isMoving = false;
			// Only a command already started by move can be cancelled.
			if(moveCommand != null)
			{
				moveCommand.Cancel(actor.GameUnit);
			}
			base.Stop ();
		}
		
		protected override void Execute(OnCommandComplite OnComplite)
		{
			Vector3 start = actor.GameUnit.GameObject.transform.position;
			// Unity's Vector3 equality is approximate, so a position within that tolerance of the
			// target counts as arrived.
			if(start == TargetPoint)
			{
				isMoving = false;
				// Success is reported from a GameHandler coroutine at the end of the frame, so
				// OnComplite runs after Play has returned, as it does for a real move.
				GameHandler.GetInstance().StartCoroutine(forceCompliete(OnComplite));
			}
			else
			{
				actor.PlayAnimation(clip, OnClipComplite);
				move(start, TargetPoint, moveComplite => 
				{
					isMoving = false;
					// The loop flag is cleared before the animation stops, so the clip's own
					// callback won't replay it.
					actor.StopPlayingAnimation();
					OnComplite(moveComplite);
				});
			}
		}
		
		private IEnumerator forceCompliete(OnCommandComplite OnComplite)
		{
			yield return new WaitForEndOfFrame();
			
			OnComplite(true);
		}
		
		private void move(Vector3 start, Vector3 end, OnCommandComplite onComplite)
		{
			switch (MovingType) 
			{
				case EntityMovingType.Nodes:
					moveCommand = new MoveByNodesGameUnitCommand(actor, end, Speed, onComplite);
					break;
				case EntityMovingType.HOTween:
					moveCommand = new MoveHOTweenGameUnitCommand(actor, end, Speed, onComplite);
					break;
			}
			
			// The command runs through the actor's GameUnit and calls onComplite when it finishes.
			actor.GameUnit.DoCommand(moveCommand);
		}
		
		private void OnClipComplite(bool successed)
		{
			if(isMoving)
			{
				actor.PlayAnimation(clip, OnClipComplite);
			}
		}
	}
}
