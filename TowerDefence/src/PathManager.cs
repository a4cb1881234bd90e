using UnityEngine;

/// <summary>
/// An enemy path through its waypoints. Its road reaches width to either side of the line
/// through them; a lane is a line along the road, displacement units from its left edge.
/// </summary>
public class PathManager : MonoBehaviour
{
	public Transform[] waypoints;
	public float width = 1f;
	public bool drawStraight = true;
	public Color color2 = Color.green;

	public virtual float GetPathWidth()
	{
		return width;
	}

	public virtual Vector3[] GetPath()
	{
		Vector3[] path = new Vector3[waypoints.Length];
		for (int i = 0; i < waypoints.Length; i++)
		{
			path[i] = waypoints[i].position;
		}
		return path;
	}

	/// <summary>
	/// Each point moves sideways, square to the way into it (the first point to the way out of it),
	/// so a displacement of GetPathWidth() gives the line itself.
	/// </summary>
	public virtual Vector3[] GetPath(float displacement)
	{
		Vector3[] path = GetPath();
		Vector3[] lane = new Vector3[path.Length];
		for (int i = 0; i < path.Length; i++)
		{
			Vector3 way = i > 0 ? path[i] - path[i - 1] : (path.Length > 1 ? path[1] - path[0] : Vector3.zero);
			Vector3 left = new Vector3(-way.z, 0f, way.x).normalized;
			lane[i] = path[i] + left * (GetPathWidth() - displacement);
		}
		return lane;
	}

	protected virtual void OnDrawGizmos()
	{
		if (drawStraight)
			iTween.DrawLine(waypoints, color2);
	}
}
