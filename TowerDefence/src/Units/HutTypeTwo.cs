/*
 * Defines a second hut variant that also serves as a villager home, with two sitting points and
 * one standing point. Start registers the points and entrance and links the entrance to the
 * nearest graph node. WasBuilt links each sitting point to its own nearest graph node, then
 * notifies VillagersManager. Upgrade likewise reports the home after the base upgrade.
 */
using TowerDefence.Core;
using UnityEngine;

namespace TowerDefence.Units {
	public class HutTypeTwo : HouseBase {
		public Transform IdleSitFarFromTheEntrancePos_;
		public Transform IdleSitNearTheEntrancePos_;
		public Transform IdleStandPos_;

		public override void Start()
		{
			base.Start ();
			Node entranceNode = (Entrance.gameObject).GetComponent<Node>();
			Node transitionalNode = NodesManager.GetInstance().GetClosestNode(Entrance.transform.position);
			nodes.Add (IdleSitFarFromTheEntrancePos_.GetComponent<Node>());
			nodes.Add (IdleSitNearTheEntrancePos_.GetComponent<Node>());
			nodes.Add (IdleStandPos_.GetComponent<Node>());
			nodes.Add (entranceNode);
			transitionalNode.Connect (entranceNode);
		}

		public override BuildingType BuildingType
		{
			get 
			{
				return BuildingType.HutTypeTwo;
			}
		}

		public override void WasBuilt(bool resotre)
		{
			Node farSitNode = IdleSitFarFromTheEntrancePos_.GetComponent<Node>();
			Node nearSitNode = IdleSitNearTheEntrancePos_.GetComponent<Node>();
			// Unlike the other buildings, the entrance gets no inward edge here: each sitting
			// point is joined from the graph node nearest its own position, and IdleStandPos gets
			// no edge in this class.
			Node farSitTransitionalNode = NodesManager.GetInstance().GetClosestNode(IdleSitFarFromTheEntrancePos_.position);
			Node nearSitTransitionalNode = NodesManager.GetInstance().GetClosestNode(IdleSitNearTheEntrancePos_.position);
			farSitTransitionalNode.Connect (farSitNode);
			nearSitTransitionalNode.Connect (nearSitNode);
			base.WasBuilt (resotre);
			// Called after base.WasBuilt with !resotre, so a fresh build passes true and a restore
			// passes false.
			VillagersManager.GetInstance()
				.OnHomeCreated(this, !resotre);
		}

		public override void Upgrade()
		{
			base.Upgrade ();
			VillagersManager.GetInstance ().OnHomeUpdated (this);
		}

		public EntityAction  GetIdleSitFarFromTheEntranceAction(Villager villager)
		{
			return new EntityAction (villager, EntityActionType.IdleSit, IdleSitFarFromTheEntrancePos_);
		}

		public EntityAction  GetIdleSitNearTheEntranceAction(Villager villager)
		{
			return new EntityAction (villager, EntityActionType.IdleSit, IdleSitNearTheEntrancePos_);
		}

		public EntityAction  GetIdleStandAction(Villager villager)
		{
			return new EntityAction (villager, EntityActionType.IdleStand, IdleStandPos_);
		}

		public EntityAction  GetGoToIdleSitFarFromTheEntranceAction(Villager villager)
		{
			return new EntityMoveAction (villager, EntityActionType.Walking, IdleSitFarFromTheEntrancePos_,  EntityMovingType.Nodes, StaticVariables.DefaultEntitySpeed);
		}

		public EntityAction  GetGoToIdleSitNearTheEntranceAction(Villager villager)
		{
			return new EntityMoveAction (villager, EntityActionType.Walking, IdleSitNearTheEntrancePos_, EntityMovingType.Nodes, StaticVariables.DefaultEntitySpeed);
		}

		public EntityAction  GetGoToIdleStandAction(Villager villager)
		{
			return new EntityMoveAction (villager, EntityActionType.Walking, IdleStandPos_, EntityMovingType.Nodes, StaticVariables.DefaultEntitySpeed);
		}

		/// <summary>
		/// Returns false, the same as Hut.
		/// </summary>
		public override bool CanContainsBelongsUnits()
		{
			return false;
		}

		/// <summary>
		/// The base hook is not called; only WorkOn and StopWorkOn run when villagers join or
		/// leave.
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
