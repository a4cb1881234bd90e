/*
 * Turns a turret on every frame toward its tower's current target, around the vertical axis only;
 * towerScript is assigned by ShootingTower.WasBuilt.
 */
using UnityEngine;

namespace TowerDefence
{
    public class TowerRotation : MonoBehaviour
    {
        public float damping; //The damping of the rotation

        [HideInInspector]
        public TowerBase towerScript;

        private void Awake()
        {
            enabled = true;
        }

        private void Update()
        {
            var target = towerScript.currentTarget;

            if (target)
            {
                // If the current target has left the range list, the first enemy still in range is
                // used instead; with none left, the turret stays still.
                if (!towerScript.inRange.Contains(target.gameObject.GetComponent<Enemy>()))
                {
                    if (towerScript.inRange.Count > 0)
                    {
                        target = towerScript.inRange[0].transform;
                    }
                    else
                    {
                        target = null;
                    }
                }
            }

            if (!target)
            {
                return;
            }
            
            Vector3 direction = (target.position) - transform.position;

            // Larger damping means slower turning: with damping 5 at 60 frames per second, each
            // frame covers about 3% of the remaining angle.
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), Time.deltaTime / (this.damping / 10f));
            // Pitch and roll are zeroed after the slerp, so only the yaw remains.
            transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
        }
    }

}
