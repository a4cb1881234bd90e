/*
 * Joins several path pieces into one centreline and derives a road on each side of it. Start
 * gathers each piece's points, offset by half the width, into the cached centreline; GetRoad
 * offsets every point after the first sideways by PathWidth; GetPath picks a line between the two
 * roads.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TowerDefence
{
public class CombinedPath : PathManager
{
	
	public float PathWidth = 2;
	
	public PathManager[] PathPieces;
	
	private List<Vector3> originalPath;
	
	public void Start ()
	{
		originalPath = new List<Vector3> ();
		for (int i = 0; i < PathPieces.Length; i++) {
			originalPath.AddRange (PathPieces [i].GetPath (PathWidth / 2));
		}
	}
	
	public override float GetPathWidth ()
	{
		return PathWidth;
	}
	
	public override Vector3[] GetPath ()
	{
		return GetPath (PathWidth);
	}
	
	public override Vector3[] GetPath (float displacement)
	{
		// For example, with PathWidth 2, a point at (0,0,0) and the previous one at (0,0,-1), the
		// left road gets (-2,0,0) and the right gets (2,0,0), so the default displacement of 2
		// returns (0,0,0). The first point is the same on both roads, so its direction normalizes
		// to zero and the point stays put.
		List<Vector3> leftRoad = GetRoad (true);
		List<Vector3> rightRoad = GetRoad (false);
		
		List<Vector3> newPath = new List<Vector3> ();
		
		for (int i = 0; i < rightRoad.Count; i++) {
			newPath.Add (leftRoad [i] + (rightRoad [i] - leftRoad [i]).normalized * displacement);
		}
		
		return newPath.ToArray ();
	}
	
	public List<Vector3> GetRoad (bool LeftSide)
	{
		List<Vector3> finalList = new List<Vector3> ();
		
		// Builds the centreline when Start has not run yet, such as when gizmos are drawn in the
		// editor.
		if (originalPath == null) {
			Start ();
		}
		
		for (int i = 0; i < originalPath.Count; i++) {
			if (i == 0) {
				finalList.Add (originalPath [i]);
				continue;
			}
			
			Vector3 point = originalPath [i];
			Vector3 previousPoint = originalPath [i - 1];
			
			Vector3 perpendicular = GetPerpendicular (point - previousPoint);
			
			Vector3 targetVector;
			if (LeftSide) {
				targetVector = point + perpendicular.normalized * PathWidth;
			} else {
				targetVector = point - perpendicular.normalized * PathWidth;
			}
			
			finalList.Add (targetVector);
		}
		
		return finalList;
	}
	
	public Vector3 GetPerpendicular (Vector3 input)
	{
		// Turns the direction a quarter turn in the horizontal plane and keeps its height.
		return new Vector3 (-input.z, input.y, input.x);
	}

	protected override void OnDrawGizmos ()
	{
		Gizmos.color = new Color (1, 0.6f, 0.2f);
		
		List<Vector3> leftRoad = GetRoad (true);
		List<Vector3> rightRoad = GetRoad (false);
		
		for (int i = 1; i < rightRoad.Count; i++) {
			Gizmos.DrawLine (rightRoad [i - 1], rightRoad [i]);
			Gizmos.DrawLine (leftRoad [i - 1], leftRoad [i]);
		}
		
		if (drawStraight) {
			iTween.DrawLine (waypoints, color2);
		}
		
		Gizmos.color = Color.green;
		Gizmos.DrawSphere (originalPath [0], 1);
	}


}
}
