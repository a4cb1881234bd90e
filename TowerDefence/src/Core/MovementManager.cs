using System.Collections.Generic;
using TowerDefence.Units;
using UnityEngine;

namespace TowerDefence.Core
{
    /// <summary>
    /// Walking over the node graph: the graph is every node linked, directly or through others, to
    /// a walkway node of the NodesManager. A walk enters it at the graph node nearest to its start
    /// and leaves it at the one nearest to its end.
    /// </summary>
    public class MovementManager
    {
        /// <summary>
        /// The straight distance between the two points.
        /// </summary>
        public float Distance(Vector3 from, Vector3 to)
        {
            return Vector3.Distance(from, to);
        }

        /// <summary>
        /// True when the graph links the node nearest to from with the node nearest to to, e.g. not
        /// across a bridge that is not built yet.
        /// </summary>
        public bool CanMove(Vector3 from, Vector3 to)
        {
            return GetRoute(from, to) != null;
        }

        /// <summary>
        /// The shortest chain of linked nodes from the graph node nearest to from to the one nearest
        /// to to; null when they are not linked or there is no graph.
        /// </summary>
        public List<Node> GetRoute(Vector3 from, Vector3 to)
        {
            List<Node> graph = getGraph();
            Node start = NodesManager.GetClosest(graph, from);
            Node finish = NodesManager.GetClosest(graph, to);
            if (start == null)
                return null;

            Dictionary<Node, float> distances = new Dictionary<Node, float>();
            Dictionary<Node, Node> previous = new Dictionary<Node, Node>();
            List<Node> open = new List<Node>();
            distances[start] = 0f;
            open.Add(start);

            while (open.Count > 0)
            {
                Node node = open[0];
                foreach (Node candidate in open)
                {
                    if (distances[candidate] < distances[node])
                        node = candidate;
                }
                open.Remove(node);
                if (node == finish)
                    break;

                foreach (Node link in node.Links)
                {
                    if (link == null)
                        continue;
                    float distance = distances[node] + Vector3.Distance(node.transform.position, link.transform.position);
                    if (!distances.ContainsKey(link) || distance < distances[link])
                    {
                        distances[link] = distance;
                        previous[link] = node;
                        if (!open.Contains(link))
                            open.Add(link);
                    }
                }
            }

            if (!distances.ContainsKey(finish))
                return null;

            List<Node> route = new List<Node>();
            for (Node node = finish; node != start; node = previous[node])
            {
                route.Insert(0, node);
            }
            route.Insert(0, start);
            return route;
        }

        private List<Node> getGraph()
        {
            List<Node> graph = new List<Node>();
            Queue<Node> queue = new Queue<Node>(NodesManager.GetInstance().Nodes);
            while (queue.Count > 0)
            {
                Node node = queue.Dequeue();
                if (node == null || graph.Contains(node))
                    continue;
                graph.Add(node);
                foreach (Node link in node.Links)
                {
                    queue.Enqueue(link);
                }
            }
            return graph;
        }
    }
}
