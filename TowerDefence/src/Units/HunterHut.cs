using TowerDefence.Core;
using UnityEngine;

namespace TowerDefence.Units {
	/// <summary>
	/// The scene's single hunter hut. Its villagers are the hunters; their count is told to the
	/// listeners, which show the hunt buttons.
	/// </summary>
	public class HunterHut : HouseBase {
		public Transform IdleSitPos_;
		public Transform IdleStandNearTheBuildingPos_;
		public Transform IdleStandNearTheFireplacePos_;

		private static HunterHut instance;

		public override void Awake()
		{
			base.Awake ();
			instance = this;
		}

		public static HunterHut GetInstance()
		{
			return instance;
		}

		public override void Start()
		{
			base.Start ();
			Node entranceNode = (Entrance.gameObject).GetComponent<Node>();
			Node transitionalNode = NodesManager.GetInstance().GetClosestNode(Entrance.transform.position);
			nodes.Add (IdleSitPos_.GetComponent<Node>());
			nodes.Add (IdleStandNearTheBuildingPos_.GetComponent<Node>());
			nodes.Add (IdleStandNearTheFireplacePos_.GetComponent<Node>());
			nodes.Add (entranceNode);
			transitionalNode.Connect (entranceNode);
		}

		/// <summary>
		/// The three spots are linked to the entrance before the base build handling runs.
		/// </summary>
		public override void WasBuilt(bool resotre)
		{
			Node entranceNode = (Entrance.gameObject).GetComponent<Node>();
			entranceNode.Connect (IdleSitPos_.GetComponent<Node>());
			entranceNode.Connect (IdleStandNearTheBuildingPos_.GetComponent<Node>());
			entranceNode.Connect (IdleStandNearTheFireplacePos_.GetComponent<Node>());
			base.WasBuilt (resotre);
		}

		public override BuildingType BuildingType
		{
			get 
			{
				return BuildingType.HunterHut;
			}
		}

		public EntityAction GetIdleSitAction(Villager villager)
		{
			return new EntityAction (villager, EntityActionType.IdleSit, IdleSitPos_);
		}

		public EntityAction GetIdleStandNearTheBuildingAction(Villager villager)
		{
			return new EntityAction (villager, EntityActionType.IdleStand, IdleStandNearTheBuildingPos_);
		}

		public EntityAction GetIdleStandNearTheFireplaceAction(Villager villager)
		{
			return new EntityAction (villager, EntityActionType.IdleStand, IdleStandNearTheFireplacePos_);
		}

		public EntityAction GetGoToIdleSitAction(Villager villager)
		{
			return new EntityMoveAction (villager, EntityActionType.Walking, IdleSitPos_, EntityMovingType.Nodes, StaticVariables.DefaultEntitySpeed);
		}

		public EntityAction GetGoToIdleStandNearTheBuildingAction(Villager villager)
		{
			return new EntityMoveAction (villager, EntityActionType.Walking, IdleStandNearTheBuildingPos_, EntityMovingType.Nodes, StaticVariables.DefaultEntitySpeed);
		}

		public EntityAction GetGoToIdleStandNearTheFireplaceAction(Villager villager)
		{
			return new EntityMoveAction (villager, EntityActionType.Walking, IdleStandNearTheFireplacePos_, EntityMovingType.Nodes, StaticVariables.DefaultEntitySpeed);
		}

		/// <summary>
		/// The count listeners are told after the villager starts work, so the hunt buttons follow
		/// the number of hunters.
		/// </summary>
		protected override void onVillagerAdded(Villager villager)
		{
			villager.WorkOn(this);
			base.onVillagerAdded(villager);
		}

		protected override void onVillagerRemoved(Villager villager)
		{
			villager.StopWorkOn(this);
			base.onVillagerRemoved(villager);
		}
	}
}
