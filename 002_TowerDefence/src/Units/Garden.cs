using UnityEngine;

namespace TowerDefence.Units {
	/// <summary>
	/// Same pattern as the fireplace: spot nodes are registered in Start and joined to the walking
	/// graph in WasBuilt.
	/// </summary>
	public class Garden : HouseBase {
		public Transform GatheringNearTheEntrance_;
		public Transform GatheringNearTheFire_;
		public Transform IdleSitPos_;
		public Transform TillageTopPos_;
		public Transform TillageBottomPos_;
		public Transform TillageFarFromEntrancePos_;

		/// <summary>
		/// Start registers all six spot nodes plus the entrance, and joins the entrance to the
		/// nearest existing network node.
		/// </summary>
		public override void Start()
		{
			base.Start ();
			Node entranceNode = (Entrance.gameObject).GetComponent<Node>();
			Node transitionalNode = NodesManager.GetInstance().GetClosestNode(Entrance.transform.position);
			nodes.Add (GatheringNearTheEntrance_.GetComponent<Node>());
			nodes.Add (GatheringNearTheFire_.GetComponent<Node>());
			nodes.Add (IdleSitPos_.GetComponent<Node>());
			nodes.Add (TillageTopPos_.GetComponent<Node>());
			nodes.Add (TillageBottomPos_.GetComponent<Node>());
			nodes.Add (TillageFarFromEntrancePos_.GetComponent<Node>());
			nodes.Add (entranceNode);
			transitionalNode.Connect (entranceNode);
		}

		/// <summary>
		/// Two spots are linked directly to their nearest outside network nodes, not through the
		/// entrance, so they can be reached from two sides of the building.
		/// </summary>
		public override void WasBuilt(bool resotre)
		{
			Node entranceNode = (Entrance.gameObject).GetComponent<Node>();
			Node gatheringNearTheEntranceNode = GatheringNearTheEntrance_.GetComponent<Node>();
			Node idleSitPosNode = IdleSitPos_.GetComponent<Node>();
			Node gatheringNearTheFireNode = GatheringNearTheFire_.GetComponent<Node>();
			Node tillageFarFromEntranceNodePos = TillageFarFromEntrancePos_.GetComponent<Node>();
			// The nearest node is searched among all nodes, so if a spot node of this garden is
			// already closest, the spot gets linked to itself.
			Node nodeInEntrance = NodesManager.GetInstance().GetClosestNode (GatheringNearTheFire_.position);
			Node nodeInGulch  = NodesManager.GetInstance().GetClosestNode (TillageFarFromEntrancePos_.position);
			nodeInEntrance.Connect (gatheringNearTheFireNode);
			// The far tillage spot is only reachable through this outside link.
			nodeInGulch.Connect (tillageFarFromEntranceNodePos);
			entranceNode.Connect (gatheringNearTheEntranceNode);
			entranceNode.Connect (idleSitPosNode);
			// The base runs after all four links are made.
			base.WasBuilt (resotre);
		}

		public override BuildingType BuildingType
		{
			get 
			{
				return BuildingType.Garden;
			}
		}

		public EntityAction  GetGatheringNearTheEntranceAction(Villager villager)
		{
			EntityAction action = new EntityAction (villager, EntityActionType.Gathering, GatheringNearTheEntrance_);
			return action;
		}

		public EntityAction  GetGatheringNearTheFireAction(Villager villager)
		{
			EntityAction action = new EntityAction (villager, EntityActionType.Gathering, GatheringNearTheFire_);
			return action;
		}

		public EntityAction  GetIdleSitPosAction(Villager villager)
		{
			EntityAction action = new EntityAction (villager, EntityActionType.IdleSit, IdleSitPos_);
			return action;
		}

		/// <summary>
		/// The three tillage spots share one action type and differ only in target position.
		/// </summary>
		public EntityAction  GetTillageTopAction(Villager villager)
		{
			EntityAction action = new EntityAction (villager, EntityActionType.Tillage, TillageTopPos_);
			return action;
		}

		public EntityAction  GetTillageBottomAction(Villager villager)
		{
			EntityAction action = new EntityAction (villager, EntityActionType.Tillage, TillageBottomPos_);
			return action;
		}

		public EntityAction  GetTillageFarFromEntrancePosAction(Villager villager)
		{
			EntityAction action = new EntityAction (villager, EntityActionType.Tillage, TillageFarFromEntrancePos_);
			return action;
		}

		public EntityAction  GetGoToGatheringNearTheEntranceAction(Villager villager)
		{
			EntityMoveAction action = new EntityMoveAction (villager, EntityActionType.Walking, GatheringNearTheEntrance_, EntityMovingType.Nodes, 2.0f);
			return action;
		}

		public EntityAction  GetGoToGatheringNearTheFireAction(Villager villager)
		{
			EntityMoveAction action = new EntityMoveAction (villager, EntityActionType.Walking, GatheringNearTheFire_, EntityMovingType.Nodes, 2.0f);
			return action;
		}

		public EntityAction  GetGoToIdleSitPosAction(Villager villager)
		{
			EntityMoveAction action = new EntityMoveAction (villager, EntityActionType.Walking, IdleSitPos_, EntityMovingType.Nodes, 2.0f);
			return action;
		}

		public EntityAction  GetGoToTillageTopAction(Villager villager)
		{
			EntityMoveAction action = new EntityMoveAction (villager, EntityActionType.Walking, TillageTopPos_, EntityMovingType.Nodes, 2.0f);
			return action;
		}

		public EntityAction  GetGoToTillageBottomAction(Villager villager)
		{
			EntityMoveAction action = new EntityMoveAction (villager, EntityActionType.Walking, TillageBottomPos_, EntityMovingType.Nodes, 2.0f);
			return action;
		}

		public EntityAction  GetGoToTillageFarFromEntrancePosAction(Villager villager)
		{
			EntityMoveAction action = new EntityMoveAction (villager, EntityActionType.Walking, TillageFarFromEntrancePos_, EntityMovingType.Nodes, 2.0f);
			return action;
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
