using UnityEngine;
using System.Collections;
using TowerDefence.Core;
using TowerDefence.Units;

namespace TowerDefence
{
    /// <summary>
    /// A shot spawned from the "Particles" pool at its start point. Each frame Straight moves it
    /// on; when it reaches its aim point, or touches a live enemy, HandleImpact deals the damage
    /// and returns it to the pool.
    /// </summary>
    public class ProjectileBase : MonoBehaviour
    {
        public float speed = 10f;
        /// <summary>
        /// Also checks the way covered in each step for an enemy, so a fast shot cannot pass
        /// through one between two frames.
        /// </summary>
        public bool continuousCollision;

        protected bool executed;
        protected Vector3 startPos;
        protected Vector3 endPos;
        protected Transform target;

        private int damage;
        private bool targetIsBuilding;
        private bool hit;
        private Vector3 lastPos;

        /// <summary>
        /// A shot at an enemy, aimed at the target's own height.
        /// </summary>
        public static void InstantiateProjectile(GameObject prefab, Transform shotPos, Transform target, int damage)
        {
            InstantiateProjectile(prefab, shotPos, target, target.position.y, damage, false);
        }

        /// <summary>
        /// The shot aims at the target's position raised to height. When targetIsBuilding is true
        /// the target is a building (an enemy shooting a tower), which is hit on arrival only.
        /// </summary>
        public static void InstantiateProjectile(GameObject prefab, Transform shotPos, Transform target, float height, int damage, bool targetIsBuilding)
        {
            GameObject go = PoolManager.GetInstance().Pools["Particles"].Spawn(prefab, shotPos.position, shotPos.rotation);
            ProjectileBase projectile = go.GetComponent<ProjectileBase>();
            projectile.target = target;
            projectile.damage = damage;
            projectile.targetIsBuilding = targetIsBuilding;
            projectile.startPos = shotPos.position;
            projectile.lastPos = shotPos.position;
            projectile.endPos = new Vector3(target.position.x, height, target.position.z);
            go.transform.LookAt(projectile.endPos);
        }

        public virtual void Start()
        {
        }

        /// <summary>
        /// Sent by the pool on each spawn. The flight starts a frame later, once InstantiateProjectile
        /// has set the shot up, and takes one Straight step a frame until the shot has hit.
        /// </summary>
        public virtual IEnumerator OnSpawn()
        {
            executed = false;
            hit = false;
            yield return null;
            while (!executed)
            {
                StartCoroutine(Straight());
                yield return null;
            }
        }

        protected virtual Collider getCollier()
        {
            return collider;
        }

        protected virtual Rigidbody getRigidbody()
        {
            return GetComponent<Rigidbody>();
        }

        /// <summary>
        /// One step in a straight line toward the aim point; arriving there is a hit.
        /// </summary>
        public virtual IEnumerator Straight()
        {
            transform.position = Vector3.MoveTowards(transform.position, endPos, speed * Time.deltaTime);

            if (continuousCollision && ContinuousCollision())
                yield break;

            if (transform.position == endPos)
            {
                hit = true;
                StartCoroutine(HandleImpact());
            }
        }

        public virtual IEnumerator OnTriggerEnter(Collider hitCol)
        {
            if (executed)
                yield break;

            hitEnemyIfPossible(hitCol);
        }

        /// <summary>
        /// Deals the damage to the target when the shot has hit it, then returns the shot to the
        /// pool. A shot that burst elsewhere (a wall) deals none.
        /// </summary>
        protected virtual IEnumerator HandleImpact()
        {
            executed = true;
            if (hit && target)
            {
                if (targetIsBuilding)
                {
                    target.GetComponent<Building>().Hit(damage);
                }
                else
                {
                    Enemy enemy = EnemiesManager.GetInstance().Existed(target.gameObject);
                    if (enemy != null)
                    {
                        enemy.Hit(damage);
                    }
                }
            }
            PoolManager.GetInstance().Pools["Particles"].Despawn(gameObject);
            yield break;
        }

        /// <summary>
        /// Casts along the way covered since the last check; an enemy found there is hit. Returns
        /// true when the shot has hit.
        /// </summary>
        protected bool ContinuousCollision()
        {
            RaycastHit hitInfo;
            Vector3 way = transform.position - lastPos;
            bool found = Physics.Raycast(lastPos, way, out hitInfo, way.magnitude, StaticVariables.enemyMask);
            lastPos = transform.position;
            if (found)
            {
                hitEnemyIfPossible(hitInfo.collider);
            }
            return executed;
        }

        /// <summary>
        /// A live enemy touched by a shot at enemies becomes its target and is hit.
        /// </summary>
        protected void hitEnemyIfPossible(Collider hitCol)
        {
            if (targetIsBuilding)
            {
                return;
            }
            Enemy enemy = EnemiesManager.GetInstance().Existed(hitCol.gameObject);
            if (enemy == null || !enemy.IsAlive())
            {
                return;
            }
            target = enemy.transform;
            hit = true;
            StartCoroutine(HandleImpact());
        }
    }
}
