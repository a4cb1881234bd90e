using UnityEngine;
using TowerDefence.Core;

namespace TowerDefence.Units {
	/// <summary>
	/// Base for roles that pick a random next action other than the current one.
	/// </summary>
	public class EntityRandomRoleBase : EntityRoleBase {
		public EntityRandomRoleBase(IEntity anActor): base(anActor) {
		}
		
		protected override void calculateNextActionIndex() {
			// если выбирать не из чего, остаемся на первом действии
			if (actions.Count <= 1) {
				currentIndex = 0;
				return;
			}
			// A new Random is made on every call, so calls close together can produce the same
			// sequence.
			System.Random random = new System.Random();
			int idx = 0;
			
			// выбираем случайное действие, отличное от текущего
			do {
				// This loop ends because there are at least two actions to choose from.
				idx = random.Next(actions.Count);
			} while (idx == currentIndex);
			
			currentIndex = idx;
		}
	}
}
