using UnityEngine;

namespace TowerDefence.Core {

    /// <summary>
    /// The carried food on the pooled resource-pack object. A pack dropped on the ground is held by
    /// the cave until someone raises it or the fight ends and it is stored.
    /// </summary>
    public class StolenPackage : MonoBehaviour {
        private ResourcePack pack;
        private bool isLost;

        /// <summary>
        /// Setting a pack starts a new carry of the pooled object, so it is not lost.
        /// </summary>
        public ResourcePack Pack {
            get { return pack; }
            set {
                pack = value;
                isLost = false;
            }
        }

        public bool IsLost {
            get { return isLost; }
        }

        public void Drop() {
            isLost = true;
            Cave.GetInstance().Push(this);
        }

        public void Raise() {
            isLost = false;
            Cave.GetInstance().Pop(this);
        }

        /// <summary>
        /// The food left the map with an enemy, so nothing is stored.
        /// </summary>
        public void Steal() {
            Cave.GetInstance().Pop(this);
            Destroy();
        }

        /// <summary>
        /// Does not pop from the cave: the cave calls this while going through its packs.
        /// </summary>
        public void Store() {
            pack.Store();
            Destroy();
        }

        public void Destroy() {
            PoolManager.GetInstance().Pools["Resources"].Despawn(gameObject);
        }
    }
}
