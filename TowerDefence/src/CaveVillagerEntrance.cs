/*
 * Component that exposes the Transform of its assigned ActionPoint as the cave's villager
 * entrance.
 */
using UnityEngine;
using TowerDefence;
using TowerDefence.Core;
using TowerDefence.Units;

namespace TowerDefence
{
	public class CaveVillagerEntrance : MonoBehaviour 
	{
		public ActionPoint Entrance;

		public void Awake ()
		{
		}

		public Transform GetEntrance ()
		{
			return Entrance.transform;
		}
	}
}
