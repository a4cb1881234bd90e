using UnityEngine;

namespace TowerDefence
{
    /// <summary>
    /// The points where a Mouth's shooter takes and throws its stones at one upgrade level.
    /// </summary>
    public class MouthPointContainer : MonoBehaviour
    {
        public Transform ThrowStonePosition;
        public Transform TakeStonePosition;
    }
}
