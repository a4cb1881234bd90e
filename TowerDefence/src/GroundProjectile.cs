/*
 * Declares serializable setting groups for projectile effects and two projectile kinds built on
 * shared base classes. RollingProjectile first moves downward until it touches the enemy ground
 * layer, then rolls forward, turning toward its end point until it comes within half a unit of the
 * start-to-end distance; a wall counts as its impact only once it has gone past that distance plus
 * half a unit. SlowingProjectile marks itself executed on impact, slows its target or every enemy
 * in a sphere, and then runs the base impact handling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using TowerDefence.Core;

namespace TowerDefence {

  [System.Serializable]
  public class GetWet {
    public bool enabled;
    public GameObject Bullet;
    public GameObject Puddle;
    public bool area;
    public float radius;
    public float time;
    public int frequency;
    public float factor;
    public bool stack;
  }

  [System.Serializable]
  public class Explosion  {
    public bool enabled;
    public GameObject fx;
    public float radius;
    public float factor;
  }

  [System.Serializable]
  public class Slow {
    public bool enabled;
    public GameObject fx;
    public bool area;
    public float radius;
    public float time;
    public float factor;
  }

  [System.Serializable]
  public class Burn {
    public bool enabled;
    public GameObject fx;
    public bool area;
    public float radius;
    public float time;
    public int frequency;
    public float factor;
    public bool stack;
  }

  [System.Serializable]
  public class Weakening {
    public enum Type { healthOnly, shieldOnly, all }

    public bool enabled;
    public GameObject fx;
    public bool area;
    public float radius;
    public float factor;
    public Type type = Type.all;
  }

  public class RollingProjectile : ProjectileBase {
    public Collider ColliderObj;
    public Rigidbody RigidbodyObj;

    /// <summary>
    /// False after each spawn and set by the first contact with the enemy ground layer. It switches
    /// Straight from falling to steering.
    /// </summary>
    protected bool onGround;

    public RollingProjectile() 
      : base() {

    }

    public override void Start() {
      base.Start();
    }

    public override IEnumerator OnSpawn() {
      onGround = false;
      // Both flags are cleared before the base spawn runs, so each spawn starts falling with no
      // impact handled.
      executed = false;
      yield return StartCoroutine(base.OnSpawn());
    }

    protected override Collider getCollier() {
      return ColliderObj;
    }

    protected override Rigidbody getRigidbody() {
      return RigidbodyObj;
    }

    public override IEnumerator Straight() {
      // Example: speed 10, deltaTime 0.02 and timeScale 1 give 0.2, so a falling projectile drops
      // 0.4 and moves 0.2 forward in that frame.
      float transValue = speed * Time.deltaTime * Time.timeScale;
      if(!onGround) {
        transform.Translate(Vector3.down * 2f * transValue);
      } else if(Vector3.Distance(transform.position, startPos) + 0.5f < Vector3.Distance(startPos, endPos)) {
        transform.LookAt(new Vector3(endPos.x, transform.position.y, endPos.z));
      }

      transform.Translate(Vector3.forward * transValue);
      
      if(continuousCollision && ContinuousCollision())
        yield break;
    }

    public override IEnumerator OnTriggerEnter(Collider hitCol) {
      // Once executed, every later contact is ignored.
      if(executed)
        yield break;
      
      GameObject colGO = hitCol.gameObject;
      
      if(!onGround && colGO.layer == StaticVariables.enemyGroundLayer) {
        onGround = true;
        yield break;
      }
      
      // Example: with a start-to-end distance of 10, a wall ends the flight only after the
      // projectile is more than 10.5 from its start. Earlier wall contacts fall through to
      // hitEnemyIfPossible.
      if(onGround && colGO.layer == StaticVariables.wallLayer && Vector3.Distance(transform.position, startPos) > Vector3.Distance(startPos, endPos) + 0.5f) {
        StartCoroutine(base.HandleImpact());
        yield break;
      }
      
      hitEnemyIfPossible(hitCol);
    }
  }

  public class SlowingProjectile : FlyingProjectile {
    public Slow slow;

    protected override IEnumerator HandleImpact() {
      // Set before the slow and the base impact run, ahead of the first yield.
      executed = true;
      if(slow.enabled) 
        yield return StartCoroutine(Slow());

      yield return StartCoroutine(base.HandleImpact());
    }

    protected IEnumerator Slow() {
      List<Collider> cols = new List<Collider>();
      
      if(slow.fx)
        PoolManager.GetInstance().Pools["Particles"].Spawn(slow.fx, transform.position, Quaternion.identity);
      
      // In area mode every collider on the enemy mask within the radius is slowed. Otherwise only
      // the target's collider is slowed, and nothing when there is no target.
      if(slow.area)
        cols = new List<Collider>(Physics.OverlapSphere(transform.position, slow.radius, StaticVariables.enemyMask));
      else if(target)
        cols.Add(target.collider);
      
      foreach(Collider col in cols) {
        Enemy enemy = EnemiesManager.GetInstance().Existed(col.gameObject);
        enemy.Slow(slow.time, slow.factor);
      }
      yield break;
    }
  }
}
