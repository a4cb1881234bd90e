/*
 * Sends a villager to a building's entrance with a single node-based move action. The villager
 * walks normally but runs while the game is in the Fighting state, and during fighting the role
 * also cannot be stopped.
 */
using System.Collections.Generic;
using TowerDefence.Core;
using UnityEngine;

namespace TowerDefence.Units {
    public class GoToBuildingRole : EntityRoleBase {
        protected Villager villager;
        protected IBuilding building;

        public GoToBuildingRole(Villager aVillager, IBuilding aBuilding) : base(aVillager) {
            villager = aVillager;
            building = aBuilding;

            // The game state is read here at construction and again in getActions on Take, so the
            // two readings can differ if the state changes in between.
            canBeStopped = !(GameHandler.GetInstance().GetGameState() == GameState.Fighting);
        }

        public override void Take(IRoleHandler aHandler) {
            actions = getActions();
            base.Take(aHandler);
        }

        public override void Free() {
            base.Free();
            actions.Clear();
        }

        public Villager Villager {
            get { return villager; }
        }

        protected virtual List<EntityAction> getActions() {
            List<EntityAction> empActions = new List<EntityAction>();

            // если первоначально выбран тип движения - ходить, то даем указания ходить
            EntityActionType actionType = EntityActionType.Walking;
            // For example, outside fighting the move uses Walking at WalkingSpeed; in Fighting it
            // becomes Running at RunningSpeed.
            float speed = villager.WalkingSpeed;

            // если сейчас идет фаза обороны, то деревенщина бежит
            if (GameHandler.GetInstance().GetGameState() == GameState.Fighting) {
                actionType = EntityActionType.Running;
                speed = villager.RunningSpeed;
            }

            empActions.Add(new EntityMoveAction(villager, actionType, building.GetEntrance(), EntityMovingType.Nodes, speed));

            return empActions;
        }
    }
}
