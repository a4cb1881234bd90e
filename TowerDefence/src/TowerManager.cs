using UnityEngine;

/// <summary>
/// Tower settings read by GUILogic's sell price.
/// </summary>
public class TowerManager : MonoBehaviour
{
    /// <summary>
    /// Percent of the paid cost lost when a tower is sold.
    /// </summary>
    public float sellLoss;
}
