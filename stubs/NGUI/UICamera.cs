// Stand-in for NGUI's UICamera: the object under the pointer and the camera that sees the GUI.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static GameObject hoveredObject;
	public static Camera currentCamera;
}
