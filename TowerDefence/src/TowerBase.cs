/*
 * Base for towers that hold villagers and attack enemies within a range. RangeTrigger adds enemies
 * to inRange and calls StartInvoke when the first one arrives. StartInvoke then calls CheckRange
 * repeatedly at the current level's shootDelay, which raises OnTargetsDetected, or raises
 * OnTargetsLost and stops repeating once the list is empty. Subclasses react through four empty
 * virtual hooks and call GetTargets, which picks up to targetCount targets by shootOrder and
 * CheckAngle. Per-level settings in Options are indexed by CurrentUpgradeLevel, which WasBuilt and
 * DestroyByVillager reset to 0, and built towers are registered with TowersManager.
 */
using UnityEngine;
using System.Collections;
using TowerDefence.Core;
using System.Collections.Generic;
using TowerDefence.Units;

namespace TowerDefence
{

    public class TowerBase : ConditionBasedBuilding
    {
        /// <summary>
        /// InvokeRepeating, IsInvoking and CancelInvoke find the method by this name, so it must
        /// stay equal to the CheckRange method's name.
        /// </summary>
        public const string CHECK_RANGE_TAG = "CheckRange";

        public Transform turret; //Assign a turret gameobject to this if this tower type uses turrets.
        public Transform RangeTrigger; //The transform of the gameobject that is attached to the tower which contains the range trigger collider
        public GameObject RangeIndicator; //The collider and mesh renderer for the gameobject showing the attack range of this tower.
        /// <summary>
        /// Must hold at least CurrentUpgradeLevel + 1 entries; CanBeUpgraded keeps the level at or
        /// below Options.Count - 1.
        /// </summary>
        public List<UpgradeOptions> Options; //Settings of this tower for each upgrade level.

        [HideInInspector]
        public float lastShot; //The time, in seconds, since this tower last fired
        public ShootOrder shootOrder; //Describes in what order the tower chooses his target

        [HideInInspector]
        public Transform currentTarget;

        public UISlider HealthBarGO;

        [HideInInspector]
        public List<Enemy> inRange = new List<Enemy>(); //All the enemies within the attack radius.

        public EnemyType myTargets = EnemyType.Both;

        public float projSpacing = 3f;

        private SphereCollider sphereCollider;
        private HighlightableObject highlightableObject;

        public TowerBase() : base()
        {
        }

        public override void Awake()
        {
            base.Awake();
            enabled = true;
            // The range collider is cached because changeRange resizes it each time the visual
            // model is updated.
            sphereCollider = RangeTrigger.GetComponent<SphereCollider>();
            highlightableObject = gameObject.AddComponent<HighlightableObject>();
        }

        public override void Start()
        {
            base.Start();
            HealthBarGO.gameObject.SetActive(false);
        }

        public override void WasBuilt(bool resotre)
        {
            // The entrance node is linked to the nearest existing node before base.WasBuilt runs.
            Node startNode = Entrance.gameObject.GetComponent<Node>();
            Node newConnection = NodesManager.GetInstance().GetClosestNode(Entrance.transform.position);

            newConnection.Connect(startNode);

            base.WasBuilt(resotre);

            // Even when resotre is true, the level is set back to 0 here after the base call, so
            // the tower starts from its first Options entry.
            CurrentUpgradeLevel = 0;
            GridCell.ReinitMaterials();
            OnConditionStateChanged();
            TowersManager.GetInstance().Register(this);
            // Polling starts right away; with an empty inRange the first CheckRange simply stops
            // it again.
            StartInvoke(0.0f);
        }

        public void StartInvoke(float delay)
        {
            // Disabled towers never poll, and the IsInvoking check stops repeated calls, such as
            // one per entering enemy, from stacking extra schedules.
            if(enabled)
            {
                if(!IsInvoking(CHECK_RANGE_TAG))
                {
                    // The repeat rate is fixed when the schedule is set, so an upgrade that
                    // changes shootDelay only takes effect after polling stops and restarts.
                    // Example: delay 0 and shootDelay 1.5 give calls at 0.1 s, 1.6 s and 3.1 s.
                    InvokeRepeating(CHECK_RANGE_TAG, delay + 0.1f, Options[CurrentUpgradeLevel].shootDelay);
                }
            }
        }

        public void StopInvoke()
        {
            // OnTargetsLost runs before the cancel, so subclasses are told even when polling is
            // stopped from outside CheckRange.
            OnTargetsLost();
            CancelInvoke(CHECK_RANGE_TAG);
        }

        //This function checks if there are any targets in visible range and activates the required actions to handle them
        private void CheckRange()
        {
            if (inRange.Count == 0)
            {
                // StopInvoke runs before currentTarget is cleared, so OnTargetsLost can still read
                // the last target.
                StopInvoke();
                currentTarget = null;
                return;
            }

            OnTargetsDetected();
        }

        public int DamageToEnemy()
        {
            return Options[CurrentUpgradeLevel].damage;
        }

        public override void DestroyByVillager()
        {
            // Before teardown the tower is hidden and marked unbuilt. Its creation stage and
            // upgrade level go back to 0 with models hidden, so the object despawned into the
            // Towers pool starts over as a fresh tower.
            RangeIndicator.renderer.enabled = false;
            IsBuilt = false;
            

            base.DestroyByVillager();

            CreationStageIndex = 0;
            updateCreateionStageModel(false);

            CurrentUpgradeLevel = 0;
            updateVisualModel(false);
           
            TowersManager.GetInstance().Unregister(this);
            freeCell();
            
            PoolManager.GetInstance().Pools["Towers"].Despawn(gameObject);
        }

        public void ReInitCheckRange()
        {
            // GetTargets returns null when nothing is in range, and can return an empty list when
            // no one in range passes the angle filter. Both cases restart polling after 0.5 s, and
            // StopInvoke also raises OnTargetsLost.
            List<Transform> targets = GetTargets();

            if (targets == null || targets.Count == 0)
            {
                StopInvoke();
                InvokeRepeating(CHECK_RANGE_TAG, 0.5f, Options[CurrentUpgradeLevel].shootDelay);
            }
        }

        public override bool CanBeUpgraded()
        {
            // Example: with three Options entries, level 1 may upgrade (2 < 3) but level 2 may not
            // (3 < 3 is false).
            return CurrentUpgradeLevel + 1 < Options.Count && base.CanBeUpgraded();
        }

        public override void Upgrade()
        {
            // The level only moves when an upgrade is allowed, yet materials are refreshed and
            // base.Upgrade runs on every call.
            if(CanBeUpgraded())
            {
                CurrentUpgradeLevel++;
            }
            highlightableObject.ReinitMaterials();
            base.Upgrade();
        }

        public List<Transform> GetTargets()
        {
            if (inRange.Count == 0)
            {
                return null;
            }

            // Every branch stops at this many targets, and a count of 0 gives an empty list.
            int count = Options[CurrentUpgradeLevel].targetCount;

            List<Transform> desired = new List<Transform>();

            switch (shootOrder)
            {
                case ShootOrder.FirstIn:
                    // currentTarget is the oldest enemy in range whether or not it passes
                    // CheckAngle; only the returned list is filtered by angle.
                    currentTarget = inRange[0].GameObject.transform;
                    for (int i = 0; i < inRange.Count; i++)
                    {
                        if (desired.Count == count)
                        {
                            break;
                        }

                        Transform testTarget = inRange[i].GameObject.transform;

                        if (CheckAngle(testTarget))
                        {
                            desired.Add(testTarget);
                        }
                    }
                    break;

                case ShootOrder.LastIn:
                    currentTarget = inRange[inRange.Count - 1].GameObject.transform;
                    for (int i = 0; i < inRange.Count; i++)
                    {
                        if (desired.Count == count)
                        {
                            break;
                        }

                        // This walks inRange backwards, so the newest arrival is tried first.
                        Transform testTarget = inRange[inRange.Count - i - 1].GameObject.transform;

                        if (CheckAngle(testTarget))
                        {
                            desired.Add(testTarget);
                        }
                    }
                    break;

                case ShootOrder.Strongest:
                case ShootOrder.Weakest:
                    // A copy is sorted by repeated selection: each pass takes the highest (or
                    // lowest) Health from what remains, and ties go to the earlier entry because
                    // the comparison is strict. Example: healths 30, 80, 50 with Strongest and
                    // targetCount 2 give 80, 50, 30, trimmed to 80, 50.
                    List<Enemy> ordererList = new List<Enemy>();

                    for (int i = 0; i < inRange.Count; i++)
                    {
                        ordererList.Add(inRange[i]);
                    }

                    switch (shootOrder)
                    {
                        case ShootOrder.Strongest:
                            for (int i = 0; i < inRange.Count; i++)
                            {
                                float maxHealth = float.MinValue;
                                Transform target = null;
                                int index = 0;

                                for (int j = 0; j < ordererList.Count; j++)
                                {
                                    float health = ordererList[j].Health;
                                    if (health > maxHealth)
                                    {
                                        target = ordererList[j].transform;
                                        maxHealth = health;
                                        index = j;
                                    }
                                }

                                desired.Add(target);
                                ordererList.RemoveAt(index);
                            }
                            break;
                        case ShootOrder.Weakest:
                            for (int i = 0; i < inRange.Count; i++)
                            {
                                float minHealth = float.MaxValue;
                                Transform target = null;
                                int index = 0;

                                for (int j = 0; j < ordererList.Count; j++)
                                {
                                    float health = ordererList[j].Health;
                                    if (health < minHealth)
                                    {
                                        target = ordererList[j].transform;
                                        minHealth = health;
                                        index = j;
                                    }
                                }

                                desired.Add(target);
                                ordererList.RemoveAt(index);
                            }
                            break;

                    }

                    // This is set before the angle filter, so currentTarget is the overall
                    // strongest or weakest enemy even if it lies outside the cone.
                    currentTarget = desired[0].transform;

                    // Only towers with a turret filter these two orders by angle; without one,
                    // every enemy in range is a candidate. Iterating over a copy lets desired be
                    // changed inside the loop.
                    if (turret)
                    {
                        Transform[] desiredArray = new Transform[desired.Count];
                        desired.CopyTo(desiredArray);

                        foreach (Transform testTarget in desiredArray)
                        {
                            
                            if (!CheckAngle(testTarget))
                            {
                                desired.Remove(testTarget);
                            }
                        }
                    }

                    if (desired.Count > count)
                    {
                        // Trimming comes last, so the targets kept are the best-ranked ones that
                        // passed the filter.
                        desired.RemoveRange(count, desired.Count - count);
                    }
                    break;
            }

            return desired;
        }

        protected virtual bool CheckAngle(Transform enemy)
        {
            // There is no restriction by default; ShootingTower narrows this to its firing cone.
            return true;
        }

        protected override void OnMouseEnter()
        {
            if (!IsBuilt)
            {
                return;
            }
            RangeIndicator.renderer.enabled = true;
        }

        protected override void OnMouseExit()
        {
            if (!IsBuilt)
            {
                return;
            }
            RangeIndicator.renderer.enabled = false;
        }

        protected virtual void OnTargetsLost()
        {

        }

        protected virtual void BeforeAttack(Transform trans)
        {

        }

        protected virtual void AfterAttack()
        {

        }

        protected virtual void OnTargetsDetected()
        {

        }

        public override int VillagersCapacity
        {
            get
            {
                return Options[CurrentUpgradeLevel].AllowedUnitsCountInside;
            }
        }

        public override void OnGameStateChanged(GameState oldGameState, GameState newGameState)
        {
            base.OnGameStateChanged(oldGameState, newGameState);

            // Inactive towers get the base handling but skip the health and status panel updates
            // below.
            if(!gameObject.activeInHierarchy)
            {
                return;
            }

            // Entering or leaving the Fighting state restores full default health, and the status
            // panel is shown only while fighting.
            if ((newGameState == GameState.Fighting || oldGameState == GameState.Fighting))
            {
                MaxHealth = getDefaultMaxHealth();
                Health = MaxHealth;
            }

            if(newGameState == GameState.Fighting)
            {
                Options[CurrentUpgradeLevel].StatusPanel.Show();
            }
            else
            {
                Options[CurrentUpgradeLevel].StatusPanel.Hide();
            }
        }

        public override void OnGameTechnicalLevelChanged(GameTechnicalLevel techLevel)
        {
            base.OnGameTechnicalLevelChanged(techLevel);
        }

        public virtual bool IsFights()
        {
            // A tower fights only if it has at least one villager, has positive health and is
            // built.
            if (villagers.Count == 0)
            {
                return false;
            }

            if(Health <= 0)
            {
                return false;
            }

            if (!IsBuilt)
            {
                return false;
            }

            return true;
        }

        public override void Hit(int damage)
        {
            // Hits on an already killed tower are ignored, so villagers hear about the break once,
            // on the hit that kills it.
            if (isKilled)
            {
                return;
            }
            base.Hit(damage);

            if (isKilled)
            {
                foreach (Villager villager in villagers)
                {
                    villager.HandleTowerBreak(this);
                }
            }
        }

        protected override void updateVisualModel(bool showCurrent)
        {
            // All level models are hidden first, so at most one is ever active, and showCurrent
            // false leaves none visible.
            for (int i = 0; i < Options.Count; i++)
            {
                Options[i].SwapModel.SetActive(false);
            }

            Options[currentUpgradeLevel].SwapModel.SetActive(showCurrent);

            if (showCurrent)
            {
                // Each time a model is shown, a new health bar is made at that level's status
                // panel position.
                healthBar = new TowerNGUIHelthBarRepresintation(this, HealthBarGO, Options[currentUpgradeLevel].StatusPanelPosition.transform.position);
            }

            changeRange();
        }

        protected override IEnumerator highlight(bool show)
        {
            yield return new WaitForEndOfFrame();

            if(show)
            {
                highlightableObject.FlashingOn(0.7f);
            }
            else
            {
                highlightableObject.FlashingOff();
            }
        }

        protected override void restoreComplite()
        {
            highlightableObject.ReinitMaterials();
            base.restoreComplite();
        }

        private void changeRange()
        {
            float range = Options[CurrentUpgradeLevel].radius;
            sphereCollider.radius = range;

            // Renderer bounds grow in proportion to local scale, so scale * 2 * range / width is
            // the scale at which the indicator's width equals the range diameter. Example: range
            // 5, width 2 and scale 1 give scale 5, making the width 10.
            Vector3 bounds = RangeIndicator.renderer.bounds.size;

            Vector3 scall = RangeIndicator.transform.localScale;
            scall.z = (range * 2 * scall.z) / bounds.z;
            scall.x = (range * 2 * scall.x) / bounds.x;
            RangeIndicator.transform.localScale = scall;
            
        }

        /// <summary>
        /// RangeTrigger compares Ground and Air by name with an enemy's tag, so these names must
        /// match the tags; Both accepts any live enemy on the enemy layer.
        /// </summary>
        public enum EnemyType { Ground, Air, Both }
        public enum ShootOrder : int { FirstIn, LastIn, Strongest, Weakest }
    }
}
