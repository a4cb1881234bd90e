using System;
using System.Collections.Generic;
using TowerDefence.Core;
using UnityEngine;

namespace TowerDefence.Units.VillagerProfessions
{
    /// <summary>
    /// Works at the stonework with a stone hammer and a stone bed.
    /// </summary>
    [Serializable]
    public class MasonVillager : IVillagerProfession
    {
        public List<ActionAnimationPair> Animations = new List<ActionAnimationPair>();

        private Villager villager;

        public void Init(Villager aVillager)
        {
            villager = aVillager;
        }

        public void Set()
        {
            villager.NeedEquipment(EquipmentType.StoneHammer);
            villager.NeedEquipment(EquipmentType.StoneBed);
        }

        public void Unset()
        {
            villager.NotNeedEquipment(EquipmentType.StoneHammer);
            villager.NotNeedEquipment(EquipmentType.StoneBed);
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
