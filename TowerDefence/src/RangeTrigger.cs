using UnityEngine;
using TowerDefence.Core;

namespace TowerDefence
{
    //This script is attached to the range indicator of all towers.
    //The script uses trigger colliders to handle collision events between one of the enemies and the tower.
    //When an enemy gets inside the collider they does the following:
    //	1) Adds them self to the towers list of enemies within the attack radius.
    //	2) Tells the tower to start searching for enemies.
    //When the enemy gets outside the radius:
    //	1) If the enemy is still registered, then de-register it from the tower.

    public class RangeTrigger : MonoBehaviour
    {
        private TowerBase towerScript; //The script on the parent Tower object	

        private void Start()
        {
            // The range object must be a direct child of a GameObject that has a TowerBase.
            towerScript = transform.parent.gameObject.GetComponent<TowerBase>();
        }

        //Called when an object enters a trigger collider attached to the object this script is attached to
        private void OnTriggerEnter(Collider col)
        {
            // An enemy's collider sits on a child object; the enemy itself is that child's parent.
            Transform parent = col.gameObject.transform.parent;
            GameObject enemyGameObject = parent != null ? parent.gameObject : null;

            if (enemyGameObject == null)
            {
                return;
            }
            
            if(!EnemiesManager.GetInstance().IsExist(enemyGameObject))
            {
                return;
            }

            // Dead enemies entering the range are ignored.
            if(!EnemiesManager.GetInstance().Existed(enemyGameObject).IsAlive())
            {
                return;
            }

            if (enemyGameObject.layer == StaticVariables.enemyLayer)
            {
                // Unless the tower targets Both, the enemy's tag must equal the EnemyType name,
                // for example "Ground" or "Air".
                if (towerScript.myTargets == TowerBase.EnemyType.Both || enemyGameObject.tag == towerScript.myTargets.ToString())
                {
                    Enemy enemy = enemyGameObject.GetComponent<Enemy>();
                    // A mismatch is only logged; the component found on the object is still
                    // registered.
                    if (enemy != EnemiesManager.GetInstance().Existed(enemyGameObject))
                    {
                        Debug.LogError("[RangeTrigger::OnTriggerEnter] entities manager contains bad links");
                    }

                    towerScript.inRange.Add(enemy);
                    enemy.AddTower(towerScript);
                    enemy.DetectedBy(towerScript);
                }
            }

            // Only the first tracked enemy starts the check loop. StartInvoke ignores the call if
            // the loop is already running.
            if (towerScript.inRange.Count == 1)
            {
                towerScript.StartInvoke(0f);
            }
        }

        //Called when an object exits a trigger collider attached to the object this script is attached to
        private void OnTriggerExit(Collider col)
        {
            Transform parent = col.gameObject.transform.parent;
            GameObject enemyGameObject = parent != null ? parent.gameObject : null;

            if (enemyGameObject == null)
            {
                Debug.Log("[RangeTrigger::OnTriggerExit] This is not an enemy");
                return;
            }

            Enemy enemy = enemyGameObject.GetComponent<Enemy>();

            if (enemy != null)
            {
                // No alive or layer check here, so enemies that die and then leave are still
                // removed.
                if (towerScript.inRange.Contains(enemy))
                {
                    towerScript.inRange.Remove(enemy);
                    enemy.RemoveTower(towerScript);
                }
            }
        }
    }
}
