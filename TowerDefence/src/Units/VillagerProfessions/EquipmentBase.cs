using TowerDefence.Core;
using UnityEngine;

namespace TowerDefence.Units.VillagerProfessions
{
    /// <summary>
    /// A tool model under the villager's rig. The villager shows and hides it by its type.
    /// </summary>
    public abstract class EquipmentBase : MonoBehaviour
    {
        public abstract EquipmentType Type();
    }
}
