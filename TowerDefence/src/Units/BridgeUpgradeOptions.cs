using System;
using UnityEngine;

namespace TowerDefence.Units
{
	/// <summary>
	/// The model of a bridge at one upgrade level.
	/// </summary>
	[Serializable]
	public class BridgeUpgradeOptions
	{
		public GameObject SwapModel;
	}
}
