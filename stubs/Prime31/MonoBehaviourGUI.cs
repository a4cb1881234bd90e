// Stand-in for Prime31's MonoBehaviourGUI, the base of its demo GUI behaviours; nothing of it is used.
namespace Prime31
{
	public class MonoBehaviourGUI : UnityEngine.MonoBehaviour
	{
	}
}
