using UnityEngine;

namespace TowerDefence
{
    /// <summary>
    /// The points where a Bastion's two shooters take and throw their stones at one upgrade level.
    /// </summary>
    public class BastionPointContainer : MonoBehaviour
    {
        public Transform ThrowStonePosition;
        public Transform TakeStonePosition;
        public Transform ThrowStonePositionTwo;
        public Transform TakeStonePositionTwo;
    }
}
