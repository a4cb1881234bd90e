/*
 * Keeps the scene's single list of registered towers and passes on their villager count changes.
 * Register subscribes this manager to the tower and Unregister removes that subscription. Each
 * change a tower reports is passed to every listener added here. VillagersCountInTowers totals the
 * villagers present plus those reserved across all registered towers.
 */
using UnityEngine;
using TowerDefence.Units;
using System.Collections.Generic;

namespace TowerDefence
{
    public class TowersManager : MonoBehaviour, IVillagerCountListener
    {
        private static TowersManager instance = null;
        private List<IVillagerCountListener> villagerCountListeners = new List<IVillagerCountListener>();
        private List<TowerBase> towers = new List<TowerBase>();

        private TowersManager() { }

        public static TowersManager GetInstance()
        {
            // Returns null until this component's Awake has run, and a later Awake replaces the
            // instance.
            return instance;
        }

        public void Awake()
        {
            instance = this;
        }

        public void Register(TowerBase tower)
        {
            // A second registration is ignored, so a tower is never subscribed twice or counted
            // twice.
            if (towers.Contains(tower))
            {
                return;
            }

            towers.Add(tower);
            tower.AddVillagerCountListener(this);
        }

        public void Unregister(TowerBase tower)
        {
            if (!towers.Contains(tower))
            {
                return;
            }

            tower.RemoveVillagerCountListener(this);
            towers.Remove(tower);
        }

        public int VillagersCountInTowers()
        {
            int count = 0;

            foreach (TowerBase tower in towers)
            {
                // Reserved places count too; for example, two towers with 2 villagers and 1
                // reservation each give 6.
                count += tower.VillagersCount + tower.Reserved();
            }

            return count;
        }

        public void VillagersCountChanged(IBuilding building)
        {
            foreach (IVillagerCountListener listener in villagerCountListeners)
            {
                listener.VillagersCountChanged(building);
            }
        }

        public virtual void AddVillagerCountListener(IVillagerCountListener listener)
        {
            if (villagerCountListeners.Contains(listener))
            {
                return;
            }

            villagerCountListeners.Add(listener);
        }

        public virtual void RemoveVillagerCountListener(IVillagerCountListener listener)
        {
            if (!villagerCountListeners.Contains(listener))
            {
                return;
            }

            villagerCountListeners.Remove(listener);
        }
    }
}
