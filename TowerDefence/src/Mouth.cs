/*
 * A shooting tower that throws stones, with its targeting callbacks forwarded to a
 * MouthRoleHandler created in Awake. Villagers added to it start working on it and get actions to
 * take a stone and to throw it, plus walking actions to those two stations. The station positions
 * come from the current upgrade level's points container. On building, the shot point moves from
 * the tower's own transform to the grid cell's lower shoot point, and the BottomPart object is
 * placed and aimed there.
 */
using TowerDefence.Core;
using TowerDefence.Units;
using UnityEngine;

namespace TowerDefence
{
    public class Mouth : ShootingTower
    {
        public GameObject BottomPart;

        private MouthRoleHandler handler;

        public Mouth() : base()
        {
        }

        public override void Awake()
        {
            base.Awake();
            handler = new MouthRoleHandler(this);
        }

        public override void Start()
        {
            base.Start();
            TechnicalLevelManger.GetInstance().SetupCondition(this);
        }

        public override void WasBuilt(bool resotre)
        {
            // BottomPart's rotation is cleared and shotPos is set to null before base.WasBuilt.
            // Because shotPos is null, ShootingTower.WasBuilt skips its local rotation reset
            // instead of changing whatever transform shotPos held before.
            BottomPart.transform.rotation = Quaternion.identity;
            shotPos = null;
            
            base.WasBuilt(resotre);

            // GridCell must be a TowerGridCell or this cast throws; from here on the shot point
            // belongs to the grid cell rather than to the tower.
            Transform graphicShotPos = ((TowerGridCell)GridCell).LowerShootPoint.gameObject.transform;
            shotPos = graphicShotPos;

            BottomPart.transform.position = graphicShotPos.position;            
            // BottomPart is made to face along the shoot point's forward direction and then tipped
            // 90 degrees about its own X axis, because the multiplication applies in local space.
            BottomPart.transform.rotation = Quaternion.LookRotation(graphicShotPos.TransformDirection(Vector3.forward));
            BottomPart.transform.rotation *= Quaternion.Euler(90f, 0f, 0f);

            BottomPart.SetActive(true);
              
        }

        public MouthRoleHandler Handler
        {
            get
            {
                return handler;
            }
        }

        public EntityAction GetThrowStoneAction(Villager villager)
        {
            // The station Transform is captured when the action is created, so a later upgrade
            // does not move an action that already exists.
            return new EntityAction(villager, EntityActionType.ThrowStone, ThrowStonePosition);
        }

        public EntityAction GetTakeStoneAction(Villager villager)
        {
            return new EntityAction(villager, EntityActionType.TakeStone, TakeStonePosition);
        }

        public EntityAction GetGoToThrowStoneAction(Villager villager)
        {
            return new EntityMoveAction(villager, EntityActionType.Walking, ThrowStonePosition, EntityMovingType.HOTween, StaticVariables.DefaultEntitySpeed);
        }

        public EntityAction GetGoToTakeStoneAction(Villager villager)
        {
            return new EntityMoveAction(villager, EntityActionType.Walking, TakeStonePosition, EntityMovingType.HOTween, StaticVariables.DefaultEntitySpeed);
        }

        public Transform ThrowStonePosition
        {
            get
            {
                // The cast throws InvalidCastException unless the current level's container is a
                // MouthPointContainer, so each Options entry of this tower needs that type.
                MouthPointContainer pointsContainer = (MouthPointContainer)Options[CurrentUpgradeLevel].PointsContainer;

                return pointsContainer.ThrowStonePosition;
            }
        }

        public Transform TakeStonePosition
        {
            get
            {
                MouthPointContainer pointsContainer = (MouthPointContainer)Options[CurrentUpgradeLevel].PointsContainer;

                return pointsContainer.TakeStonePosition;
            }
        }


        public override BuildingType BuildingType
        {
            get
            {
                return BuildingType.Mouth;
            }
        }


        protected override void onVillagerAdded(Villager villager)
        {
            base.onVillagerAdded(villager);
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
            Handler.OnTargetsDetected();
        }
    }
}
