using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TowerDefence.Units
{
    /// <summary>
    /// Moves the actor in a straight line to the end point, speed units a second, one step each
    /// update, facing its way. It calls back true once, at the end of the frame it arrives in, so
    /// the next move a callback may start is not added while the unit runs its commands. Cancel
    /// stops it and calls back false, unless it has already called back.
    /// </summary>
    public class MoveHOTweenGameUnitCommand : IGameUnitCommand
    {
        protected IEntity actor;
        protected Vector3 end;
        protected float speed;
        protected List<Vector3> points;

        private OnCommandComplite onComplite;
        private bool arrived;
        private bool complited;

        public MoveHOTweenGameUnitCommand(IEntity anActor, Vector3 anEnd, float aSpeed, OnCommandComplite anOnComplite)
        {
            actor = anActor;
            end = anEnd;
            speed = aSpeed;
            onComplite = anOnComplite;
        }

        public bool CanExecute(IGameUnit unit)
        {
            return !arrived && !complited;
        }

        public void Execute(IGameUnit unit)
        {
            Transform transform = actor.GameUnit.GameObject.transform;
            if (points == null)
                points = getPoints(transform.position);

            Vector3 target = points[0];
            Vector3 look = new Vector3(target.x, transform.position.y, target.z);
            if (look != transform.position)
                transform.LookAt(look);

            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
            if (transform.position == target)
                points.RemoveAt(0);

            if (points.Count == 0)
            {
                arrived = true;
                ((MonoBehaviour)unit).StartCoroutine(complite());
            }
        }

        public bool RepeatAgain(IGameUnit unit)
        {
            return !arrived && !complited;
        }

        public void Cancel(IGameUnit unit)
        {
            if (complited)
                return;

            complited = true;
            if (onComplite != null)
                onComplite(false);
        }

        /// <summary>
        /// The points the actor passes on its way, the end point last.
        /// </summary>
        protected virtual List<Vector3> getPoints(Vector3 start)
        {
            return new List<Vector3> { end };
        }

        private IEnumerator complite()
        {
            yield return new WaitForEndOfFrame();

            if (complited)
                yield break;

            complited = true;
            if (onComplite != null)
                onComplite(true);
        }
    }
}
