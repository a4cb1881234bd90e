/*
 * Tags the hoe model, which gardeners need, by its equipment type.
 */
using TowerDefence.Core;

namespace TowerDefence.Units.VillagerProfessions
{
    public class Hoe : EquipmentBase
    {
        public override EquipmentType Type()
        {
            return EquipmentType.Hoe;
        }
    }
}
