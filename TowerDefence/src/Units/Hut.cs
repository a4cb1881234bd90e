/*
 * Defines a hut that acts as a villager home. Start and WasBuilt hook its three standing points
 * and entrance into the node graph, WasBuilt and Upgrade report the home to VillagersManager, and
 * the remaining getters produce actions at, or walks to, each point.
 */
using TowerDefence.Core;
using UnityEngine;

namespace TowerDefence.Units {
	public class Hut : HouseBase {
		public Transform IdleStandNearFireplacePos_;
		public Transform IdleStandNearTheRopePos_;
		public Transform IdleStandNearTheStonePos_;

		public override void Start()
		{
			base.Start ();
			Node entranceNode = (Entrance.gameObject).GetComponent<Node>();
			Node transitionalNode = NodesManager.GetInstance().GetClosestNode(Entrance.transform.position);
			nodes.Add (IdleStandNearFireplacePos_.GetComponent<Node>());
			nodes.Add (IdleStandNearTheRopePos_.GetComponent<Node>());
			nodes.Add (IdleStandNearTheStonePos_.GetComponent<Node>());
			nodes.Add (entranceNode);
			transitionalNode.Connect (entranceNode);
		}

		/// <summary>
		/// Only the rope point is linked from the entrance here; the fireplace and stone points get
		/// no edge in this class.
		/// </summary>
		public override void WasBuilt(bool restore)
		{
			Node ropeNode = IdleStandNearTheRopePos_.GetComponent<Node>();
			Node entranceNode = (Entrance.gameObject).GetComponent<Node>();
			entranceNode.Connect (ropeNode);
			base.WasBuilt (restore);
			// Runs after base.WasBuilt; the flag is true for a fresh build and false when
			// restoring, so restore=true gives OnHomeCreated(this, false).
			VillagersManager.GetInstance()
				.OnHomeCreated(this, !restore);
		}

		/// <summary>
		/// Returns true for exactly one call in the application: the first call sees no first home,
		/// records one through SetFirstHouseCreated and returns true; every later call returns
		/// false. The check itself changes global state, so calling it just to ask has an effect.
		/// </summary>
		protected override bool canBeConstructedStaticly ()
		{
			if (!ApplicationManager.GetInstance ().IsTheFirstHomeCreated ()) {
				ApplicationManager.GetInstance ().SetFirstHouseCreated ();
				return true;
			}
			return false;
		}

		public override void Upgrade()
		{
			base.Upgrade ();
			// The manager is told only after the base upgrade has finished.
			VillagersManager.GetInstance ().OnHomeUpdated (this);
		}

		public EntityAction  GetIdleStandNearFireplaceAction (Villager villager)
		{
			return new EntityAction (villager, EntityActionType.IdleStand, IdleStandNearFireplacePos_);
		}

		public EntityAction  GetIdleStandNearTheRopeAction(Villager villager)
		{
			return new EntityAction (villager, EntityActionType.IdleSit, IdleStandNearTheRopePos_);
		}

		public  EntityAction  GetIdleStandNearTheStoneAction(Villager villager)
		{
			return new EntityAction (villager, EntityActionType.Action, IdleStandNearTheStonePos_);
		}

		public EntityAction  GetGoIdleStandNearFireplaceAction(Villager villager)
		{
			return new EntityMoveAction (villager, EntityActionType.Walking, IdleStandNearFireplacePos_, EntityMovingType.Nodes, StaticVariables.DefaultEntitySpeed);
		}

		public EntityAction  GetGoToIdleStandNearTheRopeAction(Villager villager)
		{
			return new EntityMoveAction (villager, EntityActionType.Walking, IdleStandNearTheRopePos_, EntityMovingType.Nodes, StaticVariables.DefaultEntitySpeed);
		}

		public EntityAction  GetGoToIdleStandNearTheStoneAction(Villager villager)
		{
			return new EntityMoveAction (villager, EntityActionType.Walking, IdleStandNearTheStonePos_, EntityMovingType.Nodes, StaticVariables.DefaultEntitySpeed);
		}

		public override BuildingType BuildingType
		{
			get 
			{
				return BuildingType.Hut;
			}
		}

		public override bool CanContainsBelongsUnits()
		{
			return false;
		}

		protected override void onVillagerAdded(Villager villager)
		{
			villager.WorkOn(this);
		}

		protected override void onVillagerRemoved(Villager villager)
		{
			villager.StopWorkOn(this);
		}
	}
}
