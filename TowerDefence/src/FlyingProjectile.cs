using UnityEngine;
using System.Collections;

namespace TowerDefence
{
    /// <summary>
    /// A shot through the air that follows its target, so it meets the target where it has gone.
    /// </summary>
    public class FlyingProjectile : ProjectileBase
    {
        public override IEnumerator Straight()
        {
            if (target && target.gameObject.activeInHierarchy)
            {
                endPos = new Vector3(target.position.x, endPos.y, target.position.z);
            }
            return base.Straight();
        }
    }
}
