using UnityEngine;

namespace TowerDefence.Units
{
	/// <summary>
	/// A tower's panel over its head, shown while the tower fights.
	/// </summary>
	public class StatusPanel : MonoBehaviour
	{
		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
