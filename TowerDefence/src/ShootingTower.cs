/*
 * Adds projectile firing to the base tower. Shoot starts a coroutine that waits ShootDelay
 * seconds, then spawns the projectile at shotPos toward the target with the current upgrade
 * level's damage, and then plays the shot sound. CheckAngle replaces the base always-true check
 * with a horizontal firing cone of ShotAngle degrees around shotPos's forward direction, which
 * GetTargets uses to filter targets. WasBuilt resets the shot point's local rotation and links any
 * TowerRotation on the turret to this tower, so subclasses that turn the shot point must do it
 * after calling it.
 */
using TowerDefence.Core;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace TowerDefence
{
    public class ShootingTower : TowerBase
    {
        public GameObject projectile; //Projectile prefab that is shot by this tower
        public float ShootDelay = 1.0f;
        public Transform shotPos; //A gameobject placed at the end of the cannon that marks where the projectiles appear and the direction they shoot in
        public AudioClip shotSound; //A sound made when a projectile is fired
        public float ShotAngle;

        public ShootingTower() : base()
        {
        }

        public override void Awake()
        {
            base.Awake();
        }

        public override void WasBuilt(bool resotre)
        {
            base.WasBuilt(resotre);

            if (shotPos != null && shotPos.localRotation != Quaternion.identity)
            {
                shotPos.localRotation = Quaternion.identity;
            }

            if (turret)
            {
                // With a zero angle CheckAngle accepts only enemies lying exactly ahead, which is
                // why this warns.
                if (ShotAngle == 0)
                {
                    Debug.LogWarning("Turret set on '" + gameObject.name + "' but shot angle equals zero!");
                }

                TowerRotation turretRotation = turret.gameObject.GetComponent<TowerRotation>();
                if (turretRotation)
                {
                    // TowerRotation reads currentTarget and inRange through this reference on
                    // every frame.
                    turretRotation.towerScript = this;
                }
                else
                {
                    Debug.LogWarning("Turret set on '" + gameObject.name + "' but no TowerRotation script attached to it!");
                }
            }
        }

        public virtual void Shoot(Transform target)
        {
            // Each call starts its own coroutine, so calls closer together than ShootDelay leave
            // several shots pending at once.
            StartCoroutine(AutoAttack(new KeyValuePair<Transform, float>(target, ShootDelay)));
        }

        private IEnumerator AutoAttack(KeyValuePair<Transform, float> args)
        {
            // With a zero or negative delay there is no wait, and the projectile is spawned within
            // the StartCoroutine call itself.
            if (args.Value > 0)
            {
                yield return new WaitForSeconds(args.Value);
            }

            // Damage is read when the shot actually happens, so an upgrade made during the wait
            // already applies to this projectile.
            ProjectileBase.InstantiateProjectile(projectile, shotPos, args.Key, Options[CurrentUpgradeLevel].damage);
            ShotEffect(); //Call the shot effects function
        }

        protected override bool CheckAngle(Transform enemy)
        {
            // Only X and Z are used, so height differences do not change the angle. Vector2.Angle
            // is unsigned, so the cone is symmetric. Example: ShotAngle 90 accepts an enemy 40
            // degrees off forward (40 <= 45) and rejects one at 50.
            Vector2 enemyPos = new Vector2(enemy.position.x, enemy.position.z);

            Vector2 shotPosition = new Vector2(shotPos.position.x, shotPos.position.z);

            Vector2 vecToEnemy = enemyPos - shotPosition;

            Vector2 forward = new Vector2(shotPos.forward.x, shotPos.forward.z);

            float angle = Vector2.Angle(forward, vecToEnemy);

            if (angle <= ShotAngle / 2)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        protected virtual void ShotEffect()
        {
            AudioManager.Play(shotSound, shotPos.position);
        }

        protected void OnDrawGizmos()
        {
            Gizmos.color = Color.red;
            if(!enabled)
            {
                return;
            }

            // Red lines join the shot point to every enemy currently in range; everything after
            // this needs a shot point.
            if(shotPos && inRange.Count > 0)
            {
                foreach(Enemy enemy in inRange)
                {
                    Gizmos.DrawLine(shotPos.position, enemy.GameObject.transform.position);
                }
            }

            if (!shotPos)
            {
                return;
            }

            Gizmos.color = Color.green;

            // Green rays show the cone's centre and both of its edges, each as long as the current
            // level's radius.
            float range = Options[CurrentUpgradeLevel].radius;
            float halfOfAngle = ShotAngle / 2;

            var middleLine = shotPos.TransformDirection(Vector3.forward) * range;
            Gizmos.DrawRay(shotPos.position, middleLine);

            var rotateVector = Quaternion.AngleAxis(halfOfAngle, Vector3.up);
            var rightLine = shotPos.TransformDirection(rotateVector * Vector3.forward) * range;
            Gizmos.DrawRay(shotPos.position, rightLine);

            rotateVector = Quaternion.AngleAxis(halfOfAngle, Vector3.down);
            var leftLine = shotPos.TransformDirection(rotateVector * Vector3.forward) * range;
            Gizmos.DrawRay(shotPos.position, leftLine);
        }
    }
}
