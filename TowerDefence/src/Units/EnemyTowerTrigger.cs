/*
 * Relays trigger contacts with buildings to the owning enemy as tower detections and losses. It
 * passes on only active objects on the tower layer whose Building is listed by BuildingsGlobal.
 */
using UnityEngine;
using TowerDefence.Core;

namespace TowerDefence.Units
{
	public class EnemyTowerTrigger : MonoBehaviour
	{
		public Enemy enemy;
		
		// Use this for initialization
		public void Start () 
		{
			if (enemy == null) {
				
				// Searches the parent and all its descendants, so the enemy can sit on a sibling
				// object; the trigger needs a parent.
				enemy = gameObject.transform.parent.GetComponentInChildren<Enemy>();
					
				if (enemy == null)
					Debug.LogError("[EnemyRangeTrigger::Start] the enemy script is null");
			}
		}
		
		public void OnTriggerEnter (Collider col)
		{
			GameObject go = col.gameObject; 
			Building tower = go.GetComponentInChildren<Building>();
			
			if(!go.activeInHierarchy || tower == null || !BuildingsGlobal.GetInstance().GetHandler().Buildings.Contains(tower))
				return;
			
			// The cast to TowerBase throws if a listed building on the tower layer is not a
			// TowerBase. Dead enemies get no detection.
			if(go.layer == StaticVariables.towerLayer)
				if(enemy.IsAlive())
            		enemy.Detected ((TowerBase)tower);		
		}
		
		public void OnTriggerExit (Collider col)
		{
			GameObject go = col.gameObject; 
			Building tower = go.GetComponentInChildren<Building>();
			
			if(!go.activeInHierarchy || tower == null || !BuildingsGlobal.GetInstance().GetHandler().Buildings.Contains(tower))
				return;
			
			// Unlike entry, exit does not check IsAlive, so a dead enemy still drops the tower.
			if(go.layer == StaticVariables.towerLayer)
				enemy.Lost ((TowerBase)tower);
		}
	}
}
