/*
 * Places a stonework's two standing points and its entrance in the node graph and supplies the
 * actions villagers perform there. Start registers them and links the entrance to the nearest
 * graph node; WasBuilt then links the entrance to the near-entrance point before the base build
 * logic runs.
 */
using TowerDefence.Core;
using UnityEngine;

namespace TowerDefence.Units {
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
			transitionalNode.Connect (entranceNode);
		}

		public override void WasBuilt(bool resotre)
		{
			// IdleStandNearTheBuilding gets no edge in this class; only the near-entrance point is
			// reached from the entrance.
			Node entranceNode = (Entrance.gameObject).GetComponent<Node>();
			Node nearEntranceNode = IdleStandNearTheEntrance_.GetComponent<Node>();
			entranceNode.Connect (nearEntranceNode);
			base.WasBuilt (resotre);
		}

		public override BuildingType BuildingType
		{
			get 
			{
				return BuildingType.Stonework;
			}
		}

		/// <summary>
		/// Both idle getters use IdleStand and differ only by point.
		/// </summary>
		public EntityAction GetIdleStandNearTheBuildingAction(Villager villager)
		{
			return new EntityAction (villager, EntityActionType.IdleStand, IdleStandNearTheBuilding_);
		}

		public EntityAction GetIdleStandNearTheEntranceAction(Villager villager)
		{
			return new EntityAction (villager, EntityActionType.IdleStand, IdleStandNearTheEntrance_);
		}

		public EntityAction GetGoToIdleStandNearTheBuildingAction (Villager villager)
		{
			return new EntityMoveAction (villager, EntityActionType.Walking, IdleStandNearTheBuilding_, EntityMovingType.Nodes, StaticVariables.DefaultEntitySpeed);
		}

		public EntityAction GetGoToIdleStandNearTheEntranceAction (Villager villager)
		{
			return new EntityMoveAction (villager, EntityActionType.Walking, IdleStandNearTheEntrance_, EntityMovingType.Nodes, StaticVariables.DefaultEntitySpeed);
		}

		/// <summary>
		/// Does not call the base hook, so joining only runs WorkOn and leaving only StopWorkOn.
		/// </summary>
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
