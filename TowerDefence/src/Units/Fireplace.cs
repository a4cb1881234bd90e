/*
 * Gives a storyteller fireplace its walkable points and the villager actions tied to them. Start
 * registers the Node on each of the seven point transforms and on the entrance in the inherited
 * nodes list, and links the nearest graph node to the entrance. WasBuilt later adds edges from the
 * entrance inward. Each point has a pair of getters: one returns a Walking move along nodes to the
 * point, the other the activity performed at it. Added villagers start working here through WorkOn
 * and stop through StopWorkOn.
 */
using TowerDefence.Core;
using UnityEngine;

namespace TowerDefence.Units {
	public class Fireplace : HouseBase {
		/// <summary>
		/// Point transforms are set outside the code; each must carry a Node component, because
		/// Start and WasBuilt fetch one from it with GetComponent.
		/// </summary>
		public Transform IdleSitNearTheEntrance_;
		public Transform IdleSitNearTheFire_;
		public Transform IdleStandNearTheEntrance_;
		public Transform IdleStandFarFromEntrance_;

		public Transform DraggingLogsToFirePos_;
		public Transform InflatingFirePos_;
		public Transform TellingLegendsPos_;

		public override void Start()
		{
			base.Start ();
			// The entrance node is joined to the node NodesManager finds closest to the entrance
			// position, which is how this building's points hang off the shared graph.
			Node entranceNode = (Entrance.gameObject).GetComponent<Node>();
			Node transitionalNode = NodesManager.GetInstance().GetClosestNode(Entrance.transform.position);
			nodes.Add (IdleSitNearTheEntrance_.GetComponent<Node>());
			nodes.Add (IdleSitNearTheFire_.GetComponent<Node>());
			nodes.Add (IdleStandNearTheEntrance_.GetComponent<Node>());
			nodes.Add (IdleStandFarFromEntrance_.GetComponent<Node>());
			nodes.Add (DraggingLogsToFirePos_.GetComponent<Node>());
			nodes.Add (InflatingFirePos_.GetComponent<Node>());
			nodes.Add (TellingLegendsPos_.GetComponent<Node>());
			nodes.Add (entranceNode);
			transitionalNode.Connect (entranceNode);
		}

		public override void WasBuilt(bool resotre)
		{
			// Only the entrance-to-IdleStandNearTheEntrance and entrance-to-InflatingFire edges
			// are made here; the other five points are in nodes but get no edge in this class.
			// Both edges exist before base.WasBuilt runs.
			Node entranceNode = (Entrance.gameObject).GetComponent<Node>();
			Node idleStandNearTheEntranceNode = IdleStandNearTheEntrance_.GetComponent<Node>();
			Node inflatingFireNode = InflatingFirePos_.GetComponent<Node>();
			entranceNode.Connect (idleStandNearTheEntranceNode);
			entranceNode.Connect (inflatingFireNode);
			base.WasBuilt (resotre);
		}

		public override BuildingType BuildingType
		{
			get 
			{
				return BuildingType.StorytellerFireplace;
			}
		}

		/// <summary>
		/// Activity getters: each wraps the villager, an action type and one point transform in a
		/// new EntityAction on every call, so nothing is cached or shared between villagers.
		/// </summary>
		public EntityAction GetIdleSitNearTheEntranceAction(Villager villager)
		{
			return new EntityAction (villager, EntityActionType.IdleSit, IdleSitNearTheEntrance_);
		}

		public EntityAction GetIdleSitNearTheFireAction(Villager villager)
		{
			return new EntityAction (villager, EntityActionType.IdleSit, IdleSitNearTheFire_);
		}

		public EntityAction  GetIdleStandNearTheEntranceAction(Villager villager)
		{
			return new EntityAction (villager, EntityActionType.IdleStand, IdleStandNearTheEntrance_);
		}

		public EntityAction  GetIdleStandFarFromEntranceAction(Villager villager)
		{
			return new EntityAction (villager, EntityActionType.IdleStand, IdleStandFarFromEntrance_);
		}

		public EntityAction GetDraggingLogsToFireAction(Villager villager)
		{
			return new EntityAction (villager, EntityActionType.DraggingLogsToFire, DraggingLogsToFirePos_);
		}

		public EntityAction GetInflatingFireAction(Villager villager)
		{
			return new EntityAction (villager, EntityActionType.InflatingFire, InflatingFirePos_);
		}

		public EntityAction GetTellingLegendsAction(Villager villager)
		{
			return new EntityAction (villager, EntityActionType.TellingFirstLegends, TellingLegendsPos_);
		}

		/// <summary>
		/// Every walk uses node movement with the same DefaultEntitySpeed argument, so the target must be a node
		/// reachable from the graph.
		/// </summary>
		public EntityAction GetGoToIdleSitNearTheEntranceAction(Villager villager)
		{
			return new EntityMoveAction (villager, EntityActionType.Walking, IdleSitNearTheEntrance_, EntityMovingType.Nodes, StaticVariables.DefaultEntitySpeed);
		}

		public EntityAction GetGoToIdleSitNearTheFireAction(Villager villager)
		{
			return new EntityMoveAction (villager, EntityActionType.Walking, IdleSitNearTheFire_, EntityMovingType.Nodes, StaticVariables.DefaultEntitySpeed);
		}

		public EntityAction  GetGoToIdleStandNearTheEntranceAction(Villager villager)
		{
			return new EntityMoveAction (villager, EntityActionType.Walking, IdleStandNearTheEntrance_, EntityMovingType.Nodes, StaticVariables.DefaultEntitySpeed);
		}

		public EntityAction  GetGoToIdleStandFarFromEntranceAction(Villager villager)
		{
			return new EntityMoveAction (villager, EntityActionType.Walking, IdleStandFarFromEntrance_, EntityMovingType.Nodes, StaticVariables.DefaultEntitySpeed);
		}

		public EntityAction GetGoToDraggingLogsToFireAction(Villager villager)
		{
			return new EntityMoveAction (villager, EntityActionType.Walking, DraggingLogsToFirePos_, EntityMovingType.Nodes, StaticVariables.DefaultEntitySpeed);
		}

		public EntityAction GetGoToInflatingFireAction(Villager villager)
		{
			return new EntityMoveAction (villager, EntityActionType.Walking, InflatingFirePos_, EntityMovingType.Nodes, StaticVariables.DefaultEntitySpeed);
		}

		public EntityAction GetGoToTellingLegendsAction(Villager villager)
		{
			return new EntityMoveAction (villager, EntityActionType.Walking, TellingLegendsPos_, EntityMovingType.Nodes, StaticVariables.DefaultEntitySpeed);
		}

		/// <summary>
		/// Overrides the hook without calling the base, so adding a villager only runs WorkOn;
		/// removing one mirrors this with StopWorkOn alone.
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
