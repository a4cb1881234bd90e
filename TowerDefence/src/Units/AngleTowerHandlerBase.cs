/*
 * Pauses a tower shooter's role until the tower has targets, then plays it again. wait pauses the
 * role and runs waitFor as a coroutine on the villager, polling the target list from the
 * subclass's tower(). The ended flag, kept by the break and end callbacks, lets the poll stop
 * early.
 */
using UnityEngine;
using System.Collections;
using TowerDefence.Core;
using System.Collections.Generic;




namespace TowerDefence.Units
{
    public abstract class AngleTowerHandlerBase : ProfessinVillagerRoleHandler
	{
        protected delegate bool ConditionFunc();
        protected delegate void ExecFunc();

        /// <summary>
        /// Lets a pending waitFor loop exit instead of polling forever. OnRoleBreaked sets it;
        /// OnRoleEnded sets it to the role's IsEnded, so a loop pass's report clears it.
        /// </summary>
        protected bool ended;

        /// <summary>
        /// True while a waitFor loop runs; a call made meanwhile returns at once and its exec never
        /// runs, so only the first loop's role is played again.
        /// </summary>
        protected bool isWaiting;


        protected abstract TowerBase tower();


        protected AngleTowerHandlerBase()
        {
        }

        public override void OnRoleBreaked(IEntityRole entityRole)
        {
            base.OnRoleBreaked(entityRole);
            ended = true;
        }

        public override void OnRoleEnded(IEntityRole entityRole)
        {
            base.OnRoleEnded(entityRole);
            ended = entityRole.IsEnded;
        }

		protected void wait(Villager villager, IEntityRole entityRole)
		{
            entityRole.Pause();
			villager.StartCoroutine(waitFor(new ConditionFunc(()=>{
				List<Transform> targets = tower().GetTargets();
        		return (targets != null) && (targets.Count > 0);
			}), () => {
				if ( (entityRole.IsPaused) && (!entityRole.IsEnded) )
				{
					entityRole.Play();
				}
			}));
		}

        protected IEnumerator waitFor(ConditionFunc condition, ExecFunc exec)
        {
            if (isWaiting)
            {
                yield break;
            }
            isWaiting = true;

			// Polled once per frame: the loop leaves on the first frame with a non-null, non-empty
			// target list, or once ended is set.
			while ( (!condition()) && (!ended) )
            {
                yield return new WaitForEndOfFrame();
            }
				
            isWaiting = false;

            exec();
        }
	}
}
