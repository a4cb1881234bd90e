using System;
using System.Collections.Generic;
using TowerDefence.Core;
using UnityEngine;

namespace TowerDefence.Units.VillagerProfessions
{
    /// <summary>
    /// Works the garden with a hoe; Animations holds its gathering and tillage clips.
    /// </summary>
    [Serializable]
    public class GardenerVillager : IVillagerProfession
    {
        public List<ActionAnimationPair> Animations = new List<ActionAnimationPair>();

        private Villager villager;

        public void Init(Villager aVillager)
        {
            villager = aVillager;
        }

        public void Set()
        {
            villager.NeedEquipment(EquipmentType.Hoe);
        }

        public void Unset()
        {
            villager.NotNeedEquipment(EquipmentType.Hoe);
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
