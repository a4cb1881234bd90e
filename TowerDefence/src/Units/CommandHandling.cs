/*
 * Three timed action handlers, for building creation, upgrade and repair. Each one records
 * Time.time when it is constructed. Every HandleAction call returns early until its delay has
 * passed (3, 3 and 7 seconds). It then invokes its callback with true and marks itself handled, so
 * CanHandle returns false from then on. Cancellation does nothing, so a queued action always runs
 * once its delay has passed.
 */
using UnityEngine;
using TowerDefence.Save;
using TowerDefence.Core;

namespace TowerDefence.Units
{
	public class CreateBuildingAction : IActionHandler 
		{
			OnBuildingCreationComplite onBuildingCreationComplite;
			private bool isHandled=false;
			private float initialTime;
			private float timeToBuild = 3f;

			public CreateBuildingAction (OnBuildingCreationComplite anOnBuildingCreationComplite)
			{
				onBuildingCreationComplite=anOnBuildingCreationComplite;
				initialTime=Time.time;
			}

			public void HandleAction(GlobalGameContext context)
			{
				
				// The callback fires once elapsed time is at least the delay. Example: created at
				// 10.0, a call at 12.5 returns early (3 > 2.5), and a call at 13.0 fires because 3
				// > 3 is false.
				if(timeToBuild > (Time.time - initialTime)) return;
				// A null callback still marks the action handled, so it stops being offered.
				if(onBuildingCreationComplite!=null)
				{
					onBuildingCreationComplite (true);
				}
				isHandled=true;

			}

			public bool CanHandle(GlobalGameContext context)
			{			
				return !IsHandled();
			}

			public void TryCancelWaitHandling(GlobalGameContext context)
			{
			}

			public bool IsHandled()
			{
				return isHandled;
			}
		}

	public class UpgradeBuildingAction : IActionHandler 
	{
	private IBuilding building;
		OnCommandComplite onCommandComplite;
		private bool isHandled=false;
		private float initialTime;
		private float timeToUpgrade = 3f;

		public UpgradeBuildingAction (IBuilding aBuilding, OnCommandComplite anOnCommandComplite)
		{
			building=aBuilding;
			onCommandComplite=anOnCommandComplite;
			initialTime=Time.time;
		}

		public void HandleAction(GlobalGameContext context)
		{

			// Same timing rule as building creation: the callback fires once 3 seconds have
			// elapsed.
			if(timeToUpgrade > (Time.time - initialTime)) return;
			if(onCommandComplite!=null)
			{
				onCommandComplite (true);
			}
			isHandled=true;

		}

		public bool CanHandle(GlobalGameContext context)
		{			
			return !IsHandled();
		}

		public void TryCancelWaitHandling(GlobalGameContext context)
		{
		}

		public bool IsHandled()
		{
			return isHandled;
		}
	}

	public class RepairBuildingAction : IActionHandler 
	{
		private IBuilding building;
		OnCommandComplite onCommandComplite;
		private bool isHandled=false;
		private float initialTime;
		private float timeToRepair = 7f;

		public RepairBuildingAction (IBuilding aBuilding, OnCommandComplite anOnCommandComplite)
		{
			building=aBuilding;
			onCommandComplite=anOnCommandComplite;
			initialTime=Time.time;
		}

		public void HandleAction(GlobalGameContext context)
		{

			// Example: created at 20.0, the callback fires on the first call at or after 27.0.
			if(timeToRepair > (Time.time - initialTime)) return;
			if(onCommandComplite!=null)
			{
				onCommandComplite (true);
			}
			isHandled=true;

		}

		public bool CanHandle(GlobalGameContext context)
		{			
			return !IsHandled();
		}

		public void TryCancelWaitHandling(GlobalGameContext context)
		{
		}

		public bool IsHandled()
		{
			return isHandled;
		}
	}

}
