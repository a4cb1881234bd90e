using UnityEngine;

namespace TowerDefence.Units
{
	/// <summary>
	/// A trap on a trap cell. Its trigger tells each enemy that comes into its reach, and that
	/// enemy's handler, and tells them again when the enemy leaves.
	/// </summary>
	public class TrapBase : Building
	{
		/// <summary>
		/// An enemy's collider sits on a child object; the enemy itself is that child's parent.
		/// </summary>
		public void OnTriggerEnter(Collider col)
		{
			Enemy enemy = enemyOf(col);
			if (enemy == null || !enemy.IsAlive())
			{
				return;
			}
			enemy.DetectedBy(this);
			enemy.Handler.OnDetected(this);
		}

		public void OnTriggerExit(Collider col)
		{
			Enemy enemy = enemyOf(col);
			if (enemy == null)
			{
				return;
			}
			enemy.LostBy(this);
			enemy.Handler.OnLost(this);
		}

		/// <summary>
		/// A trap is never built by a villager, so a restored one takes its cell here.
		/// </summary>
		protected override void restoreComplite()
		{
			takeCell();
			base.restoreComplite();
		}

		private Enemy enemyOf(Collider col)
		{
			Transform parent = col.gameObject.transform.parent;
			if (parent == null)
			{
				return null;
			}
			return EnemiesManager.GetInstance().Existed(parent.gameObject);
		}
	}
}
