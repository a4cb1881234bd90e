// Stand-in for iTween: only its gizmo line drawing is used, and gizmos draw nothing here.
using UnityEngine;

public class iTween
{
	public static void DrawLine(Transform[] line, Color color)
	{
	}
}
