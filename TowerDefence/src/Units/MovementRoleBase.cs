using System.Collections.Generic;
using TowerDefence.Core;
using UnityEngine;

namespace TowerDefence.Units {
    /// <summary>
    /// Base for roles that move along the shared path and resume from the point nearest the enemy.
    /// </summary>
    public abstract class MovementRoleBase : EnemyRoleBase {

        protected MovementSharedContext movementSharedContext; 

        abstract protected EnemyMoveDirection direction();
        // обновляем ключевые точки
		abstract protected void updateMovmentContext();
		
        public MovementRoleBase(Enemy anActor) : base(anActor) {
			// A movement role can always be interrupted by a new role.
			canBeStopped = true;
        }

        public virtual void Take(IRoleHandler aHandler, MovementSharedContext aMovementSharedContext) {
            if (IsTaken) {
                return;
            }
            // The context has to be supplied before Play, because updateMovmentContext reads it.
            movementSharedContext = aMovementSharedContext;
            base.Take(aHandler);
        }

        #region благодаря этому методы synchronezed road и наследуемые самостоятельно управляют точкой начала дороги, направлением и актуализацией движений
        // переопределяем, чтобы продолжить движение с актуальной точки
		public override void Play ()
		{
			// обновляем актуальные точки равновесия для текущей роли
			updateMovmentContext();

            // локальные индексы
            // задаем бесконечность 
            float distance = float.PositiveInfinity;
            // получаем позицию врага
            Vector3 posEnemy = actor.GameUnit.GameObject.transform.position;
            // locals
            int index = 0;
            // These two are only written, never read, by the nearest-point search.
            float previousDistance = 0f;
            float currentDistance = 0f;
            // расстояние минимальное, при котором мы находим индекс ключевой точки
            for (int i = 0; i < actions.Count; i++) {
                // получаем позицию ключевой точки
                Vector3 posBasePoint = actions[i].TargetPoint;
                previousDistance = currentDistance;
                currentDistance = Mathf.Abs(Vector3.Distance(posBasePoint, posEnemy));
                // A strict less-than means that on a tie the earliest point is kept.
                if (currentDistance < distance) {
                    distance = currentDistance;
                    index = i;
                }
            }

			// следующий взгляд на ключевую точку
            index += (direction() == EnemyMoveDirection.Forward) ? 1 : -1;
            // Nearest the final point in its direction, the enemy goes on to that point alone.
            index = System.Math.Max(0, System.Math.Min(index, actions.Count - 1));

            // если мы не дошли до последней ключевой точки
            if (index < actions.Count && index >= 0) {
                // обновляем список актуальных дейст
                List<EntityAction> actualPoints = new List<EntityAction>();
                // в зависимости от направления отсчета, мы добавляем новые точки
                // на которые мы должны совершить новые действия
                if (direction() == EnemyMoveDirection.Forward) {
                    for (int i = index; i < actions.Count; i++) {
                        actualPoints.Add(actions[i]);
                    }
                } else {
                    // Moving backward keeps the points from index down to 0, in reverse order.
                    for (int i = index; i >= 0; i--) {
                        actualPoints.Add(actions[i]);
                    }
                }
                // закрепляем за ролью actual list points
                actions = actualPoints;
            }
            // устанавливаем заново индекс текущего действия
            currentIndex = 0;
            base.Play();
		}
		#endregion

	}
}
