using System.Collections.Generic;
using TowerDefence.Core;
using UnityEngine;

namespace TowerDefence.Units {
    /// <summary>
    /// The path points for one enemy. The action objects are shared by its movement roles and are
    /// retyped in place.
    /// </summary>
    public class MovementSharedContext {

        #region данные
        private PathManager pathManager;
        Enemy actor;
        List<EntityAction> points = new List<EntityAction>(); // указатели на текущие действия. изменяются самостоятельно при передвижении.
        #endregion

        #region API
        public MovementSharedContext(Enemy anActor) {
            actor = anActor;
            pathManager = actor.SpawnSettings.PathManager;
            makeEntityActions();
        }

        public List<EntityAction> Points {
            get { return points; }
        }

        public List<EntityAction> CopyPoints {
            // Each role gets its own list, but the action objects in it are the same shared ones.
            get { return new List<EntityAction>(points); }
        }
        #endregion 

        // изменяем тип действий у актуальных точек
        public List<EntityAction> UpdatePoints(EntityActionType entityActionType) {
            foreach (EntityAction p in points) {
                // Changing the type here also changes it in lists that other roles already hold.
                p.ActionType = entityActionType;
            }
            return CopyPoints;
        }

        // обновляем тип действий у актуальных точек
        public List<EntityAction> UpdatePoints(EntityActionType entityActionType, float speed) {
            foreach (EntityAction p in points) {
                p.ActionType = entityActionType;
                ((EntityMoveAction)p ).Speed = speed;  
            }
            return CopyPoints;
        }
        #region Службные методы
        // формируем актуальный массив
        private List<EntityAction> makeEntityActions() {
            //Создаем индексы ширины пути, по которому может идти враг
            System.Random random = new System.Random();

            //Указатели на ширину колеи, по которой будет идти враг
            float laneOffset;
            // The lane offset lies in the range 0 to twice the path width. For example, a width of
            // 1.5 gives 0 to 3.
            laneOffset = (float) (random.NextDouble()*pathManager.GetPathWidth()*2);

            // актуальные точки
            Vector3[] keyPoints = pathManager.GetPath(laneOffset);
            // список действий
            foreach (Vector3 keyPoint in keyPoints) {
                points.Add(new EntityMoveAction(actor, EntityActionType.Unknown, keyPoint, EntityMovingType.HOTween, actor.WalkingSpeed));
            }

            return points;
        }
        #endregion
    }
    
}
