using System;
using UnityEngine;

namespace TowerDefence.Units
{
	/// <summary>
	/// The settings of a tower at one upgrade level.
	/// </summary>
	[Serializable]
	public class UpgradeOptions
	{
		public float shootDelay;
		public int damage;
		/// <summary>
		/// The most enemies one attack aims at.
		/// </summary>
		public int targetCount;
		public float radius;
		public int AllowedUnitsCountInside;
		public GameObject SwapModel;
		/// <summary>
		/// Shown during a fight only.
		/// </summary>
		public StatusPanel StatusPanel;
		public GameObject StatusPanelPosition;
		/// <summary>
		/// The tower type's own container of work points (BastionPointContainer and the like).
		/// </summary>
		public MonoBehaviour PointsContainer;
	}
}
