using System;
using System.Collections.Generic;
using TowerDefence.Core;
using UnityEngine;

namespace TowerDefence.Units.VillagerProfessions
{
    /// <summary>
    /// A villager without a trade: no tools of its own; Animations holds its own clips.
    /// </summary>
    [Serializable]
    public class SimpleVillager : IVillagerProfession
    {
        public List<ActionAnimationPair> Animations = new List<ActionAnimationPair>();

        private Villager villager;

        public void Init(Villager aVillager)
        {
            villager = aVillager;
        }

        public void Set()
        {
        }

        public void Unset()
        {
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
