using System.Collections.Generic;
using UnityEngine;

namespace TowerDefence.Units
{
    /// <summary>
    /// The walking graph. Nodes are its own walkway nodes; buildings link their entrances and spots
    /// to the walkway node closest to them.
    /// </summary>
    public class NodesManager : MonoBehaviour
    {
        public List<Node> Nodes = new List<Node>();

        private static NodesManager instance = null;

        public void Awake()
        {
            instance = this;
        }

        public static NodesManager GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// The walkway node nearest to the position; null when there is none.
        /// </summary>
        public Node GetClosestNode(Vector3 position)
        {
            return GetClosest(Nodes, position);
        }

        /// <summary>
        /// The node of the list nearest to the position; null for an empty list.
        /// </summary>
        public static Node GetClosest(List<Node> nodes, Vector3 position)
        {
            Node closest = null;
            float minDistance = Mathf.Infinity;

            foreach (Node node in nodes)
            {
                float distance = Vector3.Distance(node.transform.position, position);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    closest = node;
                }
            }

            return closest;
        }
    }
}
