using UnityEngine;

namespace TowerDefence.Units {
	/// <summary>
	/// Building whose work spots each carry a Node; villagers get paired actions per spot: a "GoTo"
	/// walk over the node graph, then the action performed at that spot.
	/// </summary>
	public class Fireplace : HouseBase {
		public Transform IdleSitNearTheEntrance_;
		public Transform IdleSitNearTheFire_;
		public Transform IdleStandNearTheEntrance_;
		public Transform IdleStandFarFromEntrance_;

		public Transform DraggingLogsToFirePos_;
		public Transform InflatingFirePos_;
		public Transform TellingLegendsPos_;

		/// <summary>
		/// Start only registers the spot nodes and links the entrance to the nearest existing
		/// network node; the inner spots are wired later, in WasBuilt.
		/// </summary>
		public override void Start()
		{
			base.Start ();
			Node entranceNode = (Entrance.gameObject).GetComponent<Node>();
			// Computed before the entrance node is connected, so the nearest node is looked up in
			// the graph as it stands before this building joins it.
			Node transitionalNode = NodesManager.GetInstance().GetClosestNode(Entrance.transform.position);
			nodes.Add (IdleSitNearTheEntrance_.GetComponent<Node>());
			nodes.Add (IdleSitNearTheFire_.GetComponent<Node>());
			nodes.Add (IdleStandNearTheEntrance_.GetComponent<Node>());
			nodes.Add (IdleStandFarFromEntrance_.GetComponent<Node>());
			nodes.Add (DraggingLogsToFirePos_.GetComponent<Node>());
			nodes.Add (InflatingFirePos_.GetComponent<Node>());
			nodes.Add (TellingLegendsPos_.GetComponent<Node>());
			// The entrance node goes into the list last, after all spot nodes.
			nodes.Add (entranceNode);
			// Without this link, node-based walks from outside cannot reach any spot of this
			// building.
			transitionalNode.Connect (entranceNode);
		}

		/// <summary>
		/// Only the entrance-to-spot links are made here, so spots stay unreachable until the
		/// building is built or restored.
		/// </summary>
		public override void WasBuilt(bool resotre)
		{
			Node node1 = (Entrance.gameObject).GetComponent<Node>();
			Node node2 = IdleStandNearTheEntrance_.GetComponent<Node>();
			Node node3 = InflatingFirePos_.GetComponent<Node>();
			// Only these two spots are linked to the entrance here; reaching the other spots
			// depends on links set up elsewhere in the node graph.
			node1.Connect (node2);
			node1.Connect (node3);
			// Called after the links exist, so anything the base class starts on build can already
			// path to the spots.
			base.WasBuilt (resotre);
		}

		public override BuildingType BuildingType
		{
			get 
			{
				return BuildingType.StorytellerFireplace;
			}
		}

		public EntityAction GetIdleSitNearTheEntranceAction(Villager villager)
		{
			EntityAction action = new EntityAction (villager, EntityActionType.IdleSit, IdleSitNearTheEntrance_);
			return action;
		}

		public EntityAction GetIdleSitNearTheFireAction(Villager villager)
		{
			EntityAction action = new EntityAction (villager, EntityActionType.IdleSit, IdleSitNearTheFire_);
			return action;
		}

		public EntityAction  GetIdleStandNearTheEntranceAction(Villager villager)
		{
			EntityAction action = new EntityAction (villager, EntityActionType.IdleStand, IdleStandNearTheEntrance_);
			return action;
		}

		public EntityAction  GetIdleStandFarFromEntranceAction(Villager villager)
		{
			EntityAction action = new EntityAction (villager, EntityActionType.IdleStand, IdleStandFarFromEntrance_);
			return action;
		}

		public EntityAction GetDraggingLogsToFireAction(Villager villager)
		{
			EntityAction action = new EntityAction (villager, EntityActionType.DraggingLogsToFire, DraggingLogsToFirePos_);
			return action;
		}

		public EntityAction GetInflatingFireAction(Villager villager)
		{
			EntityAction action = new EntityAction (villager, EntityActionType.InflatingFire, InflatingFirePos_);
			return action;
		}

		public EntityAction GetTellingLegendsAction(Villager villager)
		{
			EntityAction action = new EntityAction (villager, EntityActionType.TellingFirstLegends, TellingLegendsPos_);
			return action;
		}

		/// <summary>
		/// Every walk uses node movement with the same 2.0f argument, so the target must be a node
		/// reachable from the graph.
		/// </summary>
		public EntityAction GetGoToIdleSitNearTheEntranceAction(Villager villager)
		{
			EntityMoveAction action = new EntityMoveAction (villager, EntityActionType.Walking, IdleSitNearTheEntrance_, EntityMovingType.Nodes, 2.0f);
			return action;
		}

		public EntityAction GetGoToIdleSitNearTheFireAction(Villager villager)
		{
			EntityMoveAction action = new EntityMoveAction (villager, EntityActionType.Walking, IdleSitNearTheFire_, EntityMovingType.Nodes, 2.0f);
			return action;
		}

		public EntityAction  GetGoToIdleStandNearTheEntranceAction(Villager villager)
		{
			EntityMoveAction action = new EntityMoveAction (villager, EntityActionType.Walking, IdleStandNearTheEntrance_, EntityMovingType.Nodes, 2.0f);
			return action;
		}

		public EntityAction  GetGoToIdleStandFarFromEntranceAction(Villager villager)
		{
			EntityMoveAction action = new EntityMoveAction (villager, EntityActionType.Walking, IdleStandFarFromEntrance_, EntityMovingType.Nodes, 2.0f);
			return action;
		}

		public EntityAction GetGoToDraggingLogsToFireAction(Villager villager)
		{
			EntityMoveAction action = new EntityMoveAction (villager, EntityActionType.Walking, DraggingLogsToFirePos_, EntityMovingType.Nodes, 2.0f);
			return action;
		}

		public EntityAction GetGoToInflatingFireAction(Villager villager)
		{
			EntityMoveAction action = new EntityMoveAction (villager, EntityActionType.Walking, InflatingFirePos_, EntityMovingType.Nodes, 2.0f);
			return action;
		}

		public EntityAction GetGoToTellingLegendsAction(Villager villager)
		{
			EntityMoveAction action = new EntityMoveAction (villager, EntityActionType.Walking, TellingLegendsPos_, EntityMovingType.Nodes, 2.0f);
			return action;
		}

		protected override void onVillagerAdded(Villager villager)
		{
			// Adding a villager immediately assigns it to work here; removal below undoes that.
			villager.WorkOn(this);
		}

		protected override void onVillagerRemoved(Villager villager)
		{
			villager.StopWorkOn(this);
		}
	}
}
