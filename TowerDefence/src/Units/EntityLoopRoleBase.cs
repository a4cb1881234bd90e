using UnityEngine;
using TowerDefence.Core;

namespace TowerDefence.Units {
	/// <summary>
	/// Base for roles that repeat their actions in a cycle and report the role as ended after each
	/// full pass.
	/// </summary>
	public class EntityLoopRoleBase : EntityRoleBase {
		protected bool loopEnded = false;
		
		public EntityLoopRoleBase(IEntity anActor): base(anActor) {
			}
		
		public override void Play() {
			loopEnded = false;
			base.Play();
		}
		
		protected override void OnActionCommandCompleted(bool successed) {
			base.OnActionCommandCompleted(successed);
			
			// A failed action neither ends the loop nor reports the role as ended.
			if (!successed) {
				return;
			}
			
			if (loopEnded) {
				// если цикл закончен, освобождаемся, иначе выполняем дальше
				Handler.OnRoleEnded(this);
				// The flag is reset here so that the next pass can report completion again.
				loopEnded = false;
			} 
		}
		
		protected override void calculateNextActionIndex() {
			// в режиме цикла, т.е. если все роли идут по кругу
			// index must always varies from 0 to entityPoints.Count
			
			currentIndex++;
			// в режиме цикла, достигнув последней необходимейшей точки, 
			// переходим к первой и помечаем
			// лупу как закончена
			if (currentIndex >= actions.Count) {
				// After the last action, the index wraps to 0. For example, with 4 actions the
				// order is 0,1,2,3,0.
				loopEnded = true;
				currentIndex = 0;
			}
		}
		
	}
}
