using UnityEngine;

namespace TowerDefence
{
    /// <summary>
    /// The points where a HotRain's villager gets, prepares and pours the liquid at one upgrade
    /// level.
    /// </summary>
    public class HotRainPointContainer : MonoBehaviour
    {
        public Transform GetLiquidPosition;
        public Transform PrepareLiquidPosition;
        public Transform PourLiquidPosition;
    }
}
