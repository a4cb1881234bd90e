using UnityEngine;
using System.Collections.Generic;
using TowerDefence.Save;

namespace TowerDefence.Units
{
	/// <summary>
	/// Base of the homes and workplaces. It hands itself to its cell, shows the model of its level
	/// once built, and is saved with the database.
	/// </summary>
	public class HouseBase : ConditionBasedBuilding
	{
		public HouseGridCell TheCell;
		/// <summary>
		/// The built model of each upgrade level; the last one serves any higher level.
		/// </summary>
		public List<GameObject> LevelModels;

		protected List<Node> nodes = new List<Node>();

		public HouseBase () {}

		public override void Awake ()
		{
			base.Awake();
			TheCell.SetHouse(this);
		}

		public override void Start ()
		{
			base.Start();

			DatabaseManagerFactory.GetDefaultDatabaseManager().Register(this);
		}

		/// <summary>
		/// A house built statically (the first hut) takes its cell here, as a build by a villager
		/// does before it completes.
		/// </summary>
		public override void WasBuilt (bool resotre)
		{
			if (!TheCell.IsTaken)
			{
				TheCell.Take();
			}
			base.WasBuilt(resotre);
		}

		/// <summary>
		/// Workplaces hold the villagers that belong to them; the homes override this.
		/// </summary>
		public override bool CanContainsBelongsUnits ()
		{
			return true;
		}

		/// <summary>
		/// The level is raised before the base upgrade, so the listeners see the new level.
		/// </summary>
		public override void Upgrade ()
		{
			if (CanBeUpgraded())
			{
				CurrentUpgradeLevel++;
			}
			base.Upgrade();
		}

		protected override void updateVisualModel (bool showCurrent)
		{
			if (LevelModels.Count == 0)
			{
				return;
			}
			for (int i = 0; i < LevelModels.Count; i++)
			{
				LevelModels[i].SetActive(false);
			}
			LevelModels[Mathf.Min(CurrentUpgradeLevel, LevelModels.Count - 1)].SetActive(showCurrent);
		}
	}
}
