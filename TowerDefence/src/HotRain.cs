/*
 * A shooting tower whose attack cycle is handed to a HotRainRoleHandler. The base tower's target
 * callbacks (targets detected, targets lost, before attack, after attack) are each forwarded to
 * that handler. The handler is created in Awake, so it exists before any of those callbacks run.
 * Villagers placed in the tower are set to work on it and get actions for three liquid stations
 * (get, prepare, pour), plus walking actions to each one. Station positions come from the current
 * upgrade level's points container, so they change with upgrades. After building, the shot point
 * is turned -45 degrees about the vertical axis.
 */
using TowerDefence.Core;
using TowerDefence.Units;
using UnityEngine;

namespace TowerDefence
{
    public class HotRain : ShootingTower
    {
        private HotRainRoleHandler handler;

        public HotRain() : base()
        {
        }

        public override void Awake()
        {
            base.Awake();
            handler = new HotRainRoleHandler(this);
        }

        public override void Start()
        {
            base.Start();
            TechnicalLevelManger.GetInstance().SetupCondition(this);
        }

        public override void WasBuilt(bool resotre)
        {
            base.WasBuilt(resotre);
            // This has to come after base.WasBuilt, because ShootingTower.WasBuilt resets the shot
            // point's local rotation to identity; done earlier, the -45 degree turn would be wiped
            // out.
            shotPos.rotation *= Quaternion.Euler(0f, -45f, 0f);
        }

        public EntityAction GetGetLiquidAction(Villager villager)
        {
            // The station Transform is read when the action is built, so an action made before an
            // upgrade keeps pointing at the previous level's station.
            return new EntityAction(villager, EntityActionType.GetLiquid, GetLiquidPosition);
        }

        public EntityAction GetPrepareLiquidAction(Villager villager)
        {
            return new EntityAction(villager, EntityActionType.PrepareLiquid, PrepareLiquidPosition);
        }

        public EntityAction GetPourLiquidAction(Villager villager)
        {
            return new EntityAction(villager, EntityActionType.PourLiquid, PourLiquidPosition);
        }

        public EntityAction GetGoToGetLiquidAction(Villager villager)
        {
            // The walking actions head to the same station Transforms as the work actions, moving
            // by HOTween at the shared default entity speed.
            return new EntityMoveAction(villager, EntityActionType.Walking, GetLiquidPosition, EntityMovingType.HOTween, StaticVariables.DefaultEntitySpeed);
        }

        public EntityAction GetGoToPrepareLiquidAction(Villager villager)
        {
            return new EntityMoveAction(villager, EntityActionType.Walking, PrepareLiquidPosition, EntityMovingType.HOTween, StaticVariables.DefaultEntitySpeed);
        }

        public EntityAction GetGoToPourLiquidAction(Villager villager)
        {
            return new EntityMoveAction(villager, EntityActionType.Walking, PourLiquidPosition, EntityMovingType.HOTween, StaticVariables.DefaultEntitySpeed);
        }

        public Transform GetLiquidPosition
        {
            get
            {
                // The cast throws InvalidCastException if the current level's container is not a
                // HotRainPointContainer, so every Options entry of this tower needs that container
                // type.
                HotRainPointContainer pointsContainer = (HotRainPointContainer)Options[CurrentUpgradeLevel].PointsContainer;

                return pointsContainer.GetLiquidPosition;
            }
        }

        public Transform PrepareLiquidPosition
        {
            get
            {
                HotRainPointContainer pointsContainer = (HotRainPointContainer)Options[CurrentUpgradeLevel].PointsContainer;

                return pointsContainer.PrepareLiquidPosition;
            }
        }

        public Transform PourLiquidPosition
        {
            get
            {
                HotRainPointContainer pointsContainer = (HotRainPointContainer)Options[CurrentUpgradeLevel].PointsContainer;

                return pointsContainer.PourLiquidPosition;
            }
        }

        public HotRainRoleHandler Handler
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
                return BuildingType.HotRain;
            }
        }

        protected override void onVillagerAdded(Villager villager)
        {
            base.onVillagerAdded(villager);
            // Adding a villager also starts its work here, after the base bookkeeping; removal
            // mirrors this by calling StopWorkOn after the base removal.
            villager.WorkOn(this);
        }

        protected override void onVillagerRemoved(Villager villager)
        {
            base.onVillagerRemoved(villager);
            villager.StopWorkOn(this);
        }

        protected override void OnTargetsLost()
        {
            Handler.OnTargetsLost();
        }

        protected override void BeforeAttack(Transform trans)
        {
            Handler.BeforeAttack(trans);
        }

        protected override void AfterAttack()
        {
            Handler.AfterAttack();
        }

        protected override void OnTargetsDetected()
        {
            Debug.Log("[HotRain::OnTargetsDetected]");
            Handler.OnTargetsDetected();
        }
    }
}
