/*
 * Base behaviour for every enemy unit: health and hits, tower detection, carrying a resource pack,
 * and the spawn and removal cycle through object pools. A subclass OnSpawn registers with
 * EnemiesManager to obtain a role handler, and this class then informs it of hits, path end,
 * pickups and removal. Those calls need OnSpawn to have run first. The pack field marks whether
 * the enemy is carrying something. Despawn and RemoveEnemy report outcomes to WaveManager before
 * the object returns to the "Enemies" pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TowerDefence.Units;
using TowerDefence.Core;

namespace TowerDefence
{
    public class Enemy : Entity, IEnemy
    {
        #region Fields

        protected const int ENEMY_DEFAULT_DEMAGE = 1;
		
		[HideInInspector]
        public int WaveNumber = 0;
		[HideInInspector]
		public int IndexInWave = 0;
		[HideInInspector]
		public int SerialNumberInIndex = 0;
		[HideInInspector]
		public bool isRestored;
		
        public float GetDamageAnimationBarrier = -1f;
        /// <summary>
        /// Per-shot damage passed to each projectile that Attack fires; 1 unless set in the
        /// Inspector.
        /// </summary>
        public int damageToDeal = ENEMY_DEFAULT_DEMAGE;
		public GameObject projectile;
        public Transform ShootPosition;
		public GameObject hitEffect;
		public AudioClip hitSound;
        [HideInInspector]
        public List<TowerBase> nearTowers = new List<TowerBase> ();
		[HideInInspector]
		public List<TowerBase> detectedTowers = new List<TowerBase> ();
		
		protected EnemySpawnSettings enemySpawnSettings;
		/// <summary>
		/// Set by the subclass OnSpawn from EnemiesManager.Register. Hit, PathEnd and Despawn
		/// dereference it, so they need OnSpawn to have run.
		/// </summary>
		protected EnemyRoleHandlerBase handler;
        #endregion

        #region Properties
		
		/// <summary>
		/// Non-null while the enemy carries a package; IsDragging, Detected and both
		/// SetResourcePack overloads test it.
		/// </summary>
		protected StolenPackage pack;

        #endregion

        #region Initialization

        /// <summary>
        /// Called when the script instance is being loaded.
        /// </summary>
        public override void Awake()
        {
            base.Awake();
		
        }

        public override void Start()
        {
            base.Start();

        }

        #endregion

        #region Properties

		
		public void Attack (TowerBase tower)
		{ 
            // Aims above the tower by twice its collider height: a tower at y = 1 with bounds 3
            // units tall gives a height of 1 + 3 × 2 = 7.
            float bulletHeight = tower.transform.position.y + tower.transform.collider.bounds.size.y*2;
            ProjectileBase.InstantiateProjectile(projectile, transform, tower.transform, bulletHeight, damageToDeal, true);
		}
		
		public void Attack (TrapBase trap)
		{ 
        }
        
        public void DetectedBy (TrapBase Trap)
        {		
        }
        
        public void DetectedBy (TowerBase tower)
        {	

        }
        
        public void LostBy(TowerBase tower)
        {	

        }
        
        public void LostBy(TrapBase Trap)
        {	

        }
		
		public virtual void Detected (TowerBase tower)
		{
			if(!detectedTowers.Contains (tower))
				detectedTowers.Add (tower);
		}
		
		/// <summary>
		/// A carrying enemy ignores further packages. Handler here is this class's property, since
		/// the subclass Handler properties have other types and hide it rather than override it;
		/// both read the same field.
		/// </summary>
		public virtual void Detected (StolenPackage package)
		{
			if (pack!=null)
				return;
			
			Handler.OnDetected (package);
		}
		
		public virtual void Lost(TowerBase tower)
        {
			if(detectedTowers.Contains (tower))
				detectedTowers.Remove (tower);
        }
		
		public List<TowerBase> DetectedTowers {
			get { return detectedTowers; }
		}
		
		public EnemySpawnSettings SpawnSettings
		{
			get {return enemySpawnSettings;}
			set {enemySpawnSettings = value;}
		}
		
		public virtual IEnumerator OnSpawn (GameObject instance)
		{
			Spawn ();
			
			yield break;
		}
		
		/// <summary>
		/// Refills health to MaxHealth, so a pooled enemy respawns at full health.
		/// </summary>
		protected virtual void Spawn ()
		{
			Health = MaxHealth;
		}
		
		public virtual IEnumerator OnDespawn ()
		{
			Despawn ();
			
			yield break;
		}
		
		/// <summary>
		/// A carried pack is stolen and WaveManager is told it left the scene, matching the
		/// ResourcesInScene call in setResourcePack. The handler hears of the removal before
		/// EnemiesManager drops it.
		/// </summary>
		protected void Despawn ()
		{
			if(pack != null) {
				pack.Steal();
				pack = null;
				WaveManager.GetInstance().ResourcesOutOfScene();
			}
			
			handler.OnActorRemoved (this);
			
			EnemiesManager.GetInstance().UnRegister(this);
		}
		
		/// <summary>
		/// True when the vectors differ by at most 3 on every axis: (0,0,0) and (3,2,-1) are close,
		/// while (0,0,0) and (3.5,0,0) are not.
		/// </summary>
		bool VectorsClose(Vector3 v1, Vector3 v2)
		{
			Vector3 difference = v1 - v2;
			if( Mathf.Abs(difference.x) > 3 ||
				Mathf.Abs(difference.y) > 3 ||
				Mathf.Abs(difference.z) > 3) {
				return false;
			}
			return true;
		}

        public void AddTower(TowerBase tower)
        {
            nearTowers.Add(tower);    
        }
		
		public void RemoveTower(TowerBase tower)
        {
            nearTowers.Remove(tower);
        }
		
        /// <summary>
        /// Dead or inactive enemies ignore hits. Health is not clamped and may drop below zero, and
        /// the handler receives the raw damage.
        /// </summary>
        public void Hit(int damage)
        {
            if (!IsAlive())
                return;
		
            Health -= damage;
			handler.OnHit (damage);
        }

        /// <summary>
        /// Stopping all coroutines first also ends any running DamageOverTime or unfinished
        /// setResourcePack before removal starts.
        /// </summary>
        public void EndAttack()
        {
            StopAllCoroutines();
            StartCoroutine(RemoveEnemy());
        }

        public bool IsAlive()
        {
            // True only when the enemy is not killed and is active in the hierarchy, so a
            // deactivated pooled enemy counts as dead.
            return !(IsKilled || !gameObject.activeInHierarchy);
        }

		public void Slow(float slowTime, float slowFactor)
        {
            if (Health <= 0 || !gameObject.activeInHierarchy)
                return;
        }

        /// <summary>
        /// vars holds total damage, duration and hit count. The first hit lands at once and the
        /// rest are spaced duration / (count - 1) apart, each dealing total / count truncated. {10,
        /// 2, 5} gives 5 hits of 2, one every 0.5 s, while {10, 2, 3} gives 3 hits of 3 and loses 1
        /// to truncation. A count of 1 gives a single hit because the loop never runs.
        /// </summary>
        public IEnumerator DamageOverTime(float[] vars)
        {
            float delay = vars[1] / (vars[2] - 1);
            int dotDmg = (int)(vars[0] / vars[2]);
            Hit(dotDmg);
            for (var i = 0; i < vars[2] - 1; i++)
            {
                yield return new WaitForSeconds(delay);
                Hit(dotDmg);
            }
            foreach (Transform child in transform)
            {
                if (child.name.Contains("(Clone)"))
                {
                    PoolManager.GetInstance().Pools["Particles"].Despawn(child.gameObject);
                }
            }
        }

        public void PathEnd()
        {
            handler.OnPathEnded(this);
        }
		
        /// <summary>
        /// Unlinks this enemy from every nearby tower's inRange list, then returns spawned child
        /// objects, recognised by "(Clone)" in their names, to the "Particles" pool.
        /// </summary>
        public void ClearEnemy()
        {
            for (int i = 0; i < nearTowers.Count; i ++)
            {
                nearTowers[i].inRange.Remove(this);
            }
            nearTowers.Clear();
            foreach (Transform child in transform)
            {
                if (child.name.Contains("(Clone)"))
                {
                    PoolManager.GetInstance().Pools["Particles"].Despawn(child.gameObject);
                }
            }
        }

        /// <summary>
        /// An enemy removed without being killed is counted as having stolen food. Either way
        /// WaveManager is told before the object goes back to the "Enemies" pool.
        /// </summary>
        protected IEnumerator RemoveEnemy()
        {
            ClearEnemy();
            if (IsKilled) // Free resource if enemy was killed
				WaveManager.GetInstance().EnemyWasKilled();
            else
                WaveManager.GetInstance().EnemyStoleFood();
            PoolManager.GetInstance().Pools["Enemies"].Despawn(gameObject);
			
            yield break;
        }

        /// <summary>
        /// Skips ClearEnemy and the WaveManager report, so tower links and wave counts are left as
        /// they are.
        /// </summary>
        public void ForeceDespawn()
        {
            StopAllCoroutines();
            PoolManager.GetInstance().Pools["Enemies"].Despawn(gameObject);
        }
		
		/// <summary>
		/// Unity's overloaded bool on the manager is false once the manager has been destroyed, as
		/// during scene unload, and the call is skipped then.
		/// </summary>
		public void OnDestroy()
        {
			if(EnemiesManager.GetInstance())
            	EnemiesManager.GetInstance().OnEnemyDestoyed(this);
        }
		
		public virtual EnemyRoleHandlerBase Handler {
			get {
				return handler;
			}
		}
		
		/// <summary>
		/// Parents an existing package to this enemy at CarryResourcePoint; a second pack is
		/// ignored while one is held.
		/// </summary>
		public void SetResourcePack (StolenPackage aPack)
		{
			if (pack != null)
				return;
			pack = aPack;
			
			pack.transform.parent = gameObject.transform;
			pack.transform.position = CarryResourcePoint.position;
		}
		
		/// <summary>
		/// The coroutine runs up to its first yield at once, so the pack is spawned before this
		/// method returns. StopAllCoroutines in EndAttack or ForeceDespawn can still cut off the
		/// later attach step.
		/// </summary>
		public void SetResourcePack (ResourcePack aPack)
		{
			if (pack != null)
				return;
			
			StartCoroutine(setResourcePack (aPack));
		}
		
		/// <summary>
		/// The pack is assigned and counted at once, so a second call in that frame spawns no
		/// other pack and a despawn in that frame steals it; one frame later it is attached, unless
		/// it was lost meanwhile.
		/// </summary>
		IEnumerator setResourcePack (ResourcePack aPack)
		{
			GameObject packGo = PoolManager.GetInstance ().Pools ["Resources"].Spawn (GameResourceManger.GetInstance ().ResourcePrefab, CarryResourcePoint.position, Quaternion.identity);
			
			pack = packGo.GetComponent<StolenPackage> ();
			pack.Pack = aPack;
			
			WaveManager.GetInstance ().ResourcesInScene ();
			
			yield return new WaitForEndOfFrame ();
			
			if (pack != null)
				pack.transform.parent = gameObject.transform;
		}
		
		public void StealResourcePack ()
		{
			if (pack == null)
				return;
		}
		
		public bool IsDragging ()
		{
			return pack != null;
		}
		
		/// <summary>
		/// Unparents the pack and drops it where the enemy stands, after which the enemy can pick
		/// up another.
		/// </summary>
		public void LoseResourcePack ()
		{
			if (pack == null)
				return;
			
			pack.transform.parent = null;
			pack.transform.position = gameObject.transform.position;
			
			pack.Drop ();
			pack = null;
		}
		
		#endregion
	}
	
	/// <summary>
	/// Serializable so a component holding it can show and edit it in the Inspector.
	/// </summary>
	[Serializable]
	public class EnemySpawnSettings
	{
		public PathManager	PathManager;
	}
	
	[Serializable]
	public class Shield
	{
		public bool enabled = false;
		public float value = 10;
		[HideInInspector]
		public float maxValue = 0;
		public TDValue regenType;
		public float regenValue = 0f;
		public float interval = 1;
		public float delay = 1;
		public UISlider bar;
	}
}
