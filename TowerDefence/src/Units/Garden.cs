/*
 * Sets up a garden's six work and rest points in the node graph and hands out the villager actions
 * performed at them. Start registers each point's Node and the entrance in the inherited nodes
 * list and connects the nearest graph node to the entrance. WasBuilt adds the inner edges: two
 * points are reached from the entrance, two others straight from their own nearest graph nodes.
 * Every point has a plain action getter and a Walking node-move getter, and villagers are bound
 * and released through WorkOn and StopWorkOn.
 */
using TowerDefence.Core;
using UnityEngine;

namespace TowerDefence.Units {
	public class Garden : HouseBase {
		public Transform GatheringNearTheEntrance_;
		public Transform GatheringNearTheFire_;
		public Transform IdleSitPos_;
		public Transform TillageTopPos_;
		public Transform TillageBottomPos_;
		public Transform TillageFarFromEntrancePos_;

		public override void Start()
		{
			base.Start ();
			Node entranceNode = (Entrance.gameObject).GetComponent<Node>();
			// The node closest to the entrance position is the bridge between the shared graph and
			// this building.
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

		public override void WasBuilt(bool resotre)
		{
			Node entranceNode = (Entrance.gameObject).GetComponent<Node>();
			Node gatheringNearTheEntranceNode = GatheringNearTheEntrance_.GetComponent<Node>();
			Node idleSitPosNode = IdleSitPos_.GetComponent<Node>();
			Node gatheringNearTheFireNode = GatheringNearTheFire_.GetComponent<Node>();
			Node tillageFarFromEntranceNode = TillageFarFromEntrancePos_.GetComponent<Node>();
			// GatheringNearTheFire and TillageFarFromEntrance are each linked from the graph node
			// nearest their own position rather than through the entrance, giving villagers a way
			// in from outside. TillageTop and TillageBottom get no edge in this class.
			Node closestToGatheringNearTheFire = NodesManager.GetInstance().GetClosestNode (GatheringNearTheFire_.position);
			Node closestToTillageFarFromEntrance  = NodesManager.GetInstance().GetClosestNode (TillageFarFromEntrancePos_.position);
			closestToGatheringNearTheFire.Connect (gatheringNearTheFireNode);
			closestToTillageFarFromEntrance.Connect (tillageFarFromEntranceNode);
			entranceNode.Connect (gatheringNearTheEntranceNode);
			entranceNode.Connect (idleSitPosNode);
			// All four edges are in place before base.WasBuilt is called.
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
			// Both gathering getters use EntityActionType.Gathering at different points, and a new
			// action is built on every call.
			return new EntityAction (villager, EntityActionType.Gathering, GatheringNearTheEntrance_);
		}

		public EntityAction  GetGatheringNearTheFireAction(Villager villager)
		{
			return new EntityAction (villager, EntityActionType.Gathering, GatheringNearTheFire_);
		}

		public EntityAction  GetIdleSitPosAction(Villager villager)
		{
			return new EntityAction (villager, EntityActionType.IdleSit, IdleSitPos_);
		}

		/// <summary>
		/// The three tillage points share EntityActionType.Tillage and differ only in position, so
		/// a caller picks among them by choosing the getter.
		/// </summary>
		public EntityAction  GetTillageTopAction(Villager villager)
		{
			return new EntityAction (villager, EntityActionType.Tillage, TillageTopPos_);
		}

		public EntityAction  GetTillageBottomAction(Villager villager)
		{
			return new EntityAction (villager, EntityActionType.Tillage, TillageBottomPos_);
		}

		public EntityAction  GetTillageFarFromEntrancePosAction(Villager villager)
		{
			return new EntityAction (villager, EntityActionType.Tillage, TillageFarFromEntrancePos_);
		}

		public EntityAction  GetGoToGatheringNearTheEntranceAction(Villager villager)
		{
			return new EntityMoveAction (villager, EntityActionType.Walking, GatheringNearTheEntrance_, EntityMovingType.Nodes, StaticVariables.DefaultEntitySpeed);
		}

		public EntityAction  GetGoToGatheringNearTheFireAction(Villager villager)
		{
			return new EntityMoveAction (villager, EntityActionType.Walking, GatheringNearTheFire_, EntityMovingType.Nodes, StaticVariables.DefaultEntitySpeed);
		}

		public EntityAction  GetGoToIdleSitPosAction(Villager villager)
		{
			return new EntityMoveAction (villager, EntityActionType.Walking, IdleSitPos_, EntityMovingType.Nodes, StaticVariables.DefaultEntitySpeed);
		}

		public EntityAction  GetGoToTillageTopAction(Villager villager)
		{
			return new EntityMoveAction (villager, EntityActionType.Walking, TillageTopPos_, EntityMovingType.Nodes, StaticVariables.DefaultEntitySpeed);
		}

		public EntityAction  GetGoToTillageBottomAction(Villager villager)
		{
			return new EntityMoveAction (villager, EntityActionType.Walking, TillageBottomPos_, EntityMovingType.Nodes, StaticVariables.DefaultEntitySpeed);
		}

		public EntityAction  GetGoToTillageFarFromEntrancePosAction(Villager villager)
		{
			return new EntityMoveAction (villager, EntityActionType.Walking, TillageFarFromEntrancePos_, EntityMovingType.Nodes, StaticVariables.DefaultEntitySpeed);
		}

		/// <summary>
		/// Replaces the base hook without calling it: adding a villager only runs WorkOn, and
		/// removal only StopWorkOn.
		/// </summary>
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
