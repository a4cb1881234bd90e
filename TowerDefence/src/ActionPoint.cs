/*
 * Draws a red wire sphere of radius 0.5 at this object's position as a gizmo.
 */
using UnityEngine;

namespace TowerDefence
{
    // Base class for action point
    public class ActionPoint : MonoBehaviour
    {
        
        protected virtual void OnDrawGizmos()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(transform.position, 0.5f);
        }
    }
}
