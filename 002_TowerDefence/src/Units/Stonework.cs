using UnityEngine;

namespace TowerDefence.Units {
	/// <summary>
	/// Two idle spots; only the entrance one is wired in WasBuilt.
	/// </summary>
	public class Stonework : HouseBase {
		public Transform IdleStandNearTheBuilding_;
		public Transform IdleStandNearTheEntrance_;

		public override void Start()
		{
			base.Start ();
			Node entranceNode = (Entrance.gameObject).GetComponent<Node>();
			Node transitionalNode = NodesManager.GetInstance().GetClosestNode(Entrance.transform.position);
			nodes.Add (IdleStandNearTheBuilding_.GetComponent<Node>());
			nodes.Add (IdleStandNearTheEntrance_.GetComponent<Node>());
			nodes.Add (entranceNode);
			// Without this link the building is cut off from the outside walking network.
			transitionalNode.Connect (entranceNode);
		}

		/// <summary>
		/// The spot near the building gets no link here, so it is reachable only through links set
		/// elsewhere.
		/// </summary>
		public override void WasBuilt(bool resotre)
		{
			Node node1 = (Entrance.gameObject).GetComponent<Node>();
			Node node2 = IdleStandNearTheEntrance_.GetComponent<Node>();
			node1.Connect (node2);
			base.WasBuilt (resotre);
		}

		public override BuildingType BuildingType
		{
			get 
			{
				return BuildingType.Stonework;
			}
		}

		public EntityAction GetIdleStandNearTheBuildingAction(Villager villager)
		{
			EntityAction action = new EntityAction (villager, EntityActionType.IdleStand, IdleStandNearTheBuilding_);
			return action;
		}

		public EntityAction GetIdleStandNearTheEntranceAction(Villager villager)
		{
			EntityAction action = new EntityAction (villager, EntityActionType.IdleStand, IdleStandNearTheEntrance_);
			return action;
		}

		/// <summary>
		/// Node-based walk; it arrives only if the target spot is connected to the graph.
		/// </summary>
		public EntityAction GetGoToIdleStandNearTheBuildingAction (Villager villager)
		{
			EntityMoveAction action = new EntityMoveAction (villager, EntityActionType.Walking, IdleStandNearTheBuilding_, EntityMovingType.Nodes, 2.0f);
			return action;
		}

		public EntityAction GetGoToIdleStandNearTheEntranceAction (Villager villager)
		{
			EntityMoveAction action = new EntityMoveAction (villager, EntityActionType.Walking, IdleStandNearTheEntrance_, EntityMovingType.Nodes, 2.0f);
			return action;
		}

		protected override void onVillagerAdded (Villager villager)
		{
			villager.WorkOn(this);
		}

		protected override void onVillagerRemoved(Villager villager)
		{
			villager.StopWorkOn(this);
		}
	}
}
