using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A tower's upgrade levels, each with its cost, and the level it has reached.
/// </summary>
public class Upgrade : MonoBehaviour
{
    public int curLvl;
    public List<UpgradeCostOptions> options;

    /// <summary>
    /// Raises the tower to the next level.
    /// </summary>
    public void LVLchange()
    {
        curLvl++;
    }
}
