/*
 * Bridge buildings that join two path-node areas. Awake hands the bridge to its grid cell, and
 * Start links each entrance node to the closest node that NodesManager reports. Only when the
 * bridge is built are the two entrances linked to each other, so paths can cross it. The upgrade
 * level indexes Options, which both limits upgrades and picks the visible model.
 */
using UnityEngine;
using System.Collections.Generic;
using TowerDefence.Save;

namespace TowerDefence.Units
{
    public class BridgeBase : ConditionBasedBuilding
    {
        public ActionPoint SecondEntrance_;
        public List<BridgeUpgradeOptions> Options;
        
        public BridgeGridCell TheCell;

        public BridgeBase () {}
        
        public override void Awake ()
        {
            base.Awake();
            TheCell.SetBridge(this);
        }
        
        public override void Start ()
        {
            base.Start();

            // initial connection
            Node first = Entrance.gameObject.GetComponent<Node>();
            Node second = SecondEntrance_.gameObject.GetComponent<Node>();
            Node closeToFirst = NodesManager.GetInstance().GetClosestNode(Entrance.gameObject.transform.position);
            Node closeToSecond = NodesManager.GetInstance().GetClosestNode(SecondEntrance_.gameObject.transform.position);
            closeToFirst.Connect(first);
            closeToSecond.Connect(second);
            
            DatabaseManagerFactory.GetDefaultDatabaseManager().Register(this);
        }
        
        public virtual Transform GetSecondEntrance () { return SecondEntrance_.transform; }

        /// <summary>
        /// An upgrade is allowed only while a next option exists; with 3 options, levels 0 and 1
        /// can upgrade and level 2 cannot.
        /// </summary>
        public override bool CanBeUpgraded () { return CurrentUpgradeLevel + 1 < Options.Count && base.CanBeUpgraded(); }
        public override void WasBuilt (bool resotre)
        {
            Node first = Entrance.gameObject.GetComponent<Node>();
            Node second = SecondEntrance_.gameObject.GetComponent<Node>();
            // Before this link, paths reach each side of the bridge but cannot cross it.
            first.Connect(second);
            
            base.WasBuilt(resotre);
        }
        
        protected override void updateVisualModel (bool showCurrent)
        {
            // Every option's model is hidden first so that at most one stays active; the current
            // level's model is then shown or hidden by showCurrent.
            for(int i = 0; i < Options.Count; i++) 
            {
                if(Options[i].SwapModel != null) {
                    Options[i].SwapModel.SetActive(false);
                }
            }
            
            Options[CurrentUpgradeLevel].SwapModel.SetActive(showCurrent);
        }
    }
    
    public class MasonBridge : BridgeBase
    {
        public MasonBridge () {}
        public override BuildingType BuildingType { get { return BuildingType.MasonBridge; } }
        
        public override void WasBuilt (bool resotre) 
        {
            // The technical level is updated from condition before the shared bridge linking runs.
            TechnicalLevelManger.GetInstance().UpdateTo(condition.Platform());
            base.WasBuilt(resotre);
        }
    }
    
    public class SimpleBridge : BridgeBase
    {
        public SimpleBridge () {}
        public override BuildingType BuildingType { get { return BuildingType.SimpleBridge; } }
    }
}
