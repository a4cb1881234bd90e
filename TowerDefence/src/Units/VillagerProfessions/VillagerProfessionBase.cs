using System;
using System.Collections.Generic;
using TowerDefence.Core;
using UnityEngine;

namespace TowerDefence.Units.VillagerProfessions
{
    /// <summary>
    /// What every profession shares: its villager, the tools it shows while it is set, and its own
    /// clips in Animations.
    /// </summary>
    [Serializable]
    public abstract class VillagerProfessionBase : IVillagerProfession
    {
        public List<ActionAnimationPair> Animations = new List<ActionAnimationPair>();

        private Villager villager;
        private readonly EquipmentType[] equipment;

        protected VillagerProfessionBase(params EquipmentType[] equipment)
        {
            this.equipment = equipment;
        }

        public void Init(Villager aVillager)
        {
            villager = aVillager;
        }

        public void Set()
        {
            foreach (EquipmentType type in equipment)
                villager.NeedEquipment(type);
        }

        public void Unset()
        {
            foreach (EquipmentType type in equipment)
                villager.NotNeedEquipment(type);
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
