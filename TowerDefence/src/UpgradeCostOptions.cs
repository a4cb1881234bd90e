using System;

/// <summary>
/// One upgrade level: its cost per resource, in GameHandler.resources order.
/// </summary>
[Serializable]
public class UpgradeCostOptions
{
    public float[] cost;
}
