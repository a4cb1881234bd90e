using System;
using System.Collections.Generic;
using TowerDefence.Core;
using UnityEngine;

namespace TowerDefence.Units.VillagerProfessions
{
    /// <summary>
    /// Lives at the hunter hut and carries a spear.
    /// </summary>
    [Serializable]
    public class HunterVillager : IVillagerProfession
    {
        public List<ActionAnimationPair> Animations = new List<ActionAnimationPair>();

        private Villager villager;

        public void Init(Villager aVillager)
        {
            villager = aVillager;
        }

        public void Set()
        {
            villager.NeedEquipment(EquipmentType.Spear);
        }

        public void Unset()
        {
            villager.NotNeedEquipment(EquipmentType.Spear);
        }

        /// <summary>
        /// Null when the profession has no clip of its own for the action.
        /// </summary>
        public AnimationClip GetAnimationClip(EntityAction action)
        {
            foreach (ActionAnimationPair pair in Animations)
            {
                if (pair.ActionType == action.ActionType)
                    return pair.Clip;
            }

            return null;
        }
    }
}
