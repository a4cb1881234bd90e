/*
 * One-shot late-update action that runs the database restore: CanHandle stays true until
 * HandleAction has called LoadData once, and after that the handler reports itself handled.
 */
using UnityEngine;
using TowerDefence.Core;

namespace TowerDefence.Save {
	public class ESRestoreActionHandler : IActionHandler {
		bool isHandled = false;

		public ESRestoreActionHandler() {

		}

		public void HandleAction(GlobalGameContext context) {
			ESDatabaseManager.GetInstance().LoadData();
			isHandled = true;
		}

		public bool CanHandle(GlobalGameContext context) {
			return !IsHandled();
		}

		public void TryCancelWaitHandling(GlobalGameContext context) {

		}

		public bool IsHandled() {
			return isHandled;
		}
	}
}
