using System.Collections.Generic;
using UnityEngine;

namespace TowerDefence.Units
{
    /// <summary>
    /// A point of the walking graph. Links go both ways: a walker can go from a node to every node
    /// in its Links.
    /// </summary>
    public class Node : MonoBehaviour
    {
        public List<Node> Links = new List<Node>();

        public void Connect(Node node)
        {
            if (!Links.Contains(node))
                Links.Add(node);

            if (!node.Links.Contains(this))
                node.Links.Add(this);
        }
    }
}
