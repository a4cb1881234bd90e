using System.Collections.Generic;
using TowerDefence.Core;
using UnityEngine;

namespace TowerDefence.Units
{
    /// <summary>
    /// Walks over the node graph: to the graph node nearest to the actor, along the linked nodes to
    /// the one nearest to the end point, then to the end point. Where the graph does not link them
    /// the actor goes straight.
    /// </summary>
    public class MoveByNodesGameUnitCommand : MoveHOTweenGameUnitCommand
    {
        public MoveByNodesGameUnitCommand(IEntity anActor, Vector3 anEnd, float aSpeed, OnCommandComplite anOnComplite)
            : base(anActor, anEnd, aSpeed, anOnComplite)
        {
        }

        protected override List<Vector3> getPoints(Vector3 start)
        {
            List<Vector3> way = new List<Vector3>();
            List<Node> route = MovementManagerFactory.GetInstance().GetDefaultManager().GetRoute(start, end);
            if (route != null)
            {
                foreach (Node node in route)
                {
                    way.Add(node.transform.position);
                }
            }
            way.Add(end);
            return way;
        }
    }
}
