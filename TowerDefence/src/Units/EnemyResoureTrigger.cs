using UnityEngine;
using TowerDefence.Core;

namespace TowerDefence.Units
{
	/// <summary>
	/// Reports lost packs entering this enemy's trigger so it can try to pick them up.
	/// </summary>
	public class EnemyResoureTrigger : MonoBehaviour
	{
		public Enemy enemy;
		
		// Use this for initialization
		public void Start () 
		{
			if (enemy == null) {
				
				// Falls back to an Enemy found under the trigger's parent when none was assigned.
				enemy = gameObject.transform.parent.GetComponentInChildren<Enemy>();
					
				if (enemy == null)
					Debug.LogError("[EnemyResoureTrigger::Start] the enemy script is null");
			}
		}
		
		public void OnTriggerEnter (Collider col)
		{
			GameObject go = col.gameObject; 
			
			/*
             * StolenPackage can be on different object level, 
             * let's search it near the source of collision
             */
            StolenPackage pack = go.GetComponentInChildren<StolenPackage>();
			
			// Only active, lost packs are reported; carried ones are skipped.
			if(!go.activeInHierarchy || pack == null || !pack.IsLost)
				return;
			
			if(enemy.IsAlive())
            	enemy.Detected (pack);		
		}
		
		public void OnTriggerExit (Collider col)
		{
			
		}
	}
}
