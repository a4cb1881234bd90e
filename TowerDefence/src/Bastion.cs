using TowerDefence.Core;
using TowerDefence.Units;

namespace TowerDefence {
	/// <summary>
	/// Tower whose attack events are forwarded to a role handler; villagers carry and throw stones
	/// at positions that depend on the upgrade level.
	/// </summary>
	public class Bastion : TowerBase {
		private BastionRoleHandler handler;

		/// <summary>
		/// The handler is created in Awake so it exists before Start and before any attack callback
		/// forwards to it.
		/// </summary>
		public override void Awake() {
			base.Awake();
			handler = new BastionRoleHandler (this);
		}

		public override void Start()
		{
			base.Start ();
			// Called after base.Start, so the base tower is set up before the condition is
			// registered.
			TechnicalLevelManger.GetInstance ().SetupCondition (this);
		}

		#region BreakTheStone
		/// <summary>
		/// Get an action which sets the villager to the throw stone position.
		/// </summary>
		/// <returns>The throw stone action.</returns>
		/// <param name="villager">Villager.</param>
		public EntityAction GetThrowStoneAction(Villager villager)
		{
			return new EntityAction (villager, EntityActionType.ThrowStone, ThrowStonePosition);
		}

		/// <summary>
		/// Get an action which sets the villager to the point where we should take a stone from the stone.
		/// </summary>
		/// <returns>The take stone action.</returns>
		/// <param name="villager">Villager.</param>
		public EntityAction GetTakeStoneAction(Villager villager)
		{
			return new EntityAction (villager, EntityActionType.TakeStone, TakeStonePosition);
		}

		/// <summary>
		/// Get an action which sets the villager to carry a stone action.
		/// </summary>
		/// <returns>The carry stone action.</returns>
		/// <param name="villager">Villager.</param>
		public EntityAction GetCarryStoneAction(Villager villager)
		{
			// Unlike the homes, stone moves use HOTween tweening, not the node graph, so the
			// bastion positions need no nodes.
			return new EntityMoveAction (villager, EntityActionType.CarryStone, ThrowStonePosition, EntityMovingType.HOTween, StaticVariables.DefaultEntitySpeed);
		}

		/// <summary>
		/// Gets an action which goes to the place we can take a stone from it.
		/// </summary>
		/// <returns>The go for stone action.</returns>
		/// <param name="villager">Villager.</param>
		public EntityAction GetGoForStoneAction(Villager villager)
		{
			return new EntityMoveAction (villager, EntityActionType.Walking, TakeStonePosition, EntityMovingType.HOTween, StaticVariables.DefaultEntitySpeed);
		}

		/// <summary>
		/// Gets the action of putting a stone.
		/// </summary>
		/// <returns>The put stone action.</returns>
		/// <param name="villager">Villager.</param>
		public EntityAction GetPutStoneAction(Villager villager)
		{
			// The stone is put down at the take position, so one point serves both picking up and
			// putting down.
			return new EntityAction (villager, EntityActionType.PutStone, TakeStonePosition);
		}

		/// <summary>
		/// Read anew on each access from the options of the current upgrade level, so after an
		/// upgrade new actions target the new level's points.
		/// </summary>
		public UnityEngine.Transform ThrowStonePosition 
		{
			get 
			{
				// The cast assumes each level's points container is a BastionPointContainer; any
				// other type throws InvalidCastException.
				BastionPointContainer container = (BastionPointContainer)Options [CurrentUpgradeLevel].PointsContainer;
				return container.ThrowStonePosition;
			}
		}

		public UnityEngine.Transform TakeStonePosition 
		{
			get 
			{
				BastionPointContainer container = (BastionPointContainer)Options[CurrentUpgradeLevel].PointsContainer;
				return container.TakeStonePosition;
			}
		}

		/// <summary>
		/// The "Two" set mirrors the first with a second pair of points, letting two villagers work
		/// the stones.
		/// </summary>
		public EntityAction GetThrowStoneTwoAction(Villager villager)
		{
			return new EntityAction (villager, EntityActionType.ThrowStone, ThrowStonePositionTwo);
		}

		public EntityAction GetTakeStoneTwoAction(Villager villager)
		{
			return new EntityAction (villager, EntityActionType.TakeStone, TakeStonePositionTwo);
		}

		/// <summary>
		/// Get an action which sets the villager to carry a stone action.
		/// </summary>
		/// <returns>The carry stone action.</returns>
		/// <param name="villager">Villager.</param>
		public EntityAction GetCarryStoneTwoAction(Villager villager)
		{
			return new EntityMoveAction (villager, EntityActionType.CarryStone, ThrowStonePositionTwo, EntityMovingType.HOTween, StaticVariables.DefaultEntitySpeed);
		}

		/// <summary>
		/// Gets an action which goes to the place we can take a stone from it.
		/// </summary>
		/// <returns>The go for stone action.</returns>
		/// <param name="villager">Villager.</param>
		public EntityAction GetGoForStoneTwoAction(Villager villager)
		{
			return new EntityMoveAction (villager, EntityActionType.Walking, TakeStonePositionTwo, EntityMovingType.HOTween, StaticVariables.DefaultEntitySpeed);
		}

		/// <summary>
		/// Gets the action of putting a stone.
		/// </summary>
		/// <returns>The put stone action.</returns>
		/// <param name="villager">Villager.</param>
		public EntityAction GetPutStoneTwoAction(Villager villager)
		{
			return new EntityAction (villager, EntityActionType.PutStone, TakeStonePositionTwo);
		}

		public UnityEngine.Transform ThrowStonePositionTwo 
		{
			get 
			{
				BastionPointContainer container = (BastionPointContainer)Options [CurrentUpgradeLevel].PointsContainer;
				return container.ThrowStonePositionTwo;
			}
		}

		public UnityEngine.Transform TakeStonePositionTwo 
		{
			get 
			{
				BastionPointContainer container = (BastionPointContainer)Options[CurrentUpgradeLevel].PointsContainer;
				return container.TakeStonePositionTwo;
			}
		}
		#endregion

		public BastionRoleHandler Handler
		{
			get 
			{
				return handler;
			}
		}

		public override BuildingType BuildingType
		{
			get 
			{
				return BuildingType.Bastion;
			}
		}

		protected override void onVillagerAdded(Villager villager)
		{
			// The base is called first here, unlike the homes, so the tower's own villager
			// bookkeeping runs before the work assignment.
			base.onVillagerAdded (villager);
			villager.WorkOn (this);
		}

		protected override void onVillagerRemoved(Villager villager)
		{
			base.onVillagerRemoved (villager);
			villager.StopWorkOn (this);
		}

		/// <summary>
		/// The four tower hooks below all delegate to the handler, which owns the villagers'
		/// reaction to combat.
		/// </summary>
		protected override void OnTargetsLost()
		{
			Handler.OnTargetsLost ();
		}

		protected override void BeforeAttack(UnityEngine.Transform trans)
		{
			Handler.BeforeAttack (trans);
		}

		protected override void AfterAttack ()
		{
			Handler.AfterAttack ();
		}

		protected override void OnTargetsDetected()
		{
			Handler.OnTargetsDetected ();
		}
	}
}
