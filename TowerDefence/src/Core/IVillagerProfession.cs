using UnityEngine;
using TowerDefence.Units;

namespace TowerDefence.Core {
    /// <summary>
    /// GetAnimationClip returns null when the villager's own clip is to be used.
    /// </summary>
    public interface IVillagerProfession {
        void Init(Villager villager);
        void Set();
        void Unset();
        AnimationClip GetAnimationClip(EntityAction action);
    }
}
