/*
 * Inherits the resume-upgrade role unchanged and adds no behaviour of its own.
 */
namespace TowerDefence.Units
{
    public class ResumeDestroyBuildingRole : ResumeUpgradeBuildingRole
    {
        public ResumeDestroyBuildingRole(Villager aVillager, IBuilding aBuilding) : base(aVillager, aBuilding)
        {
        }
    }
}
