/*
 * A Trap-type grid cell that, through the base buildingTypes check, accepts only PricklyBush,
 * StoneCollapse and Coals.
 */
namespace TowerDefence.Units
{
public class TrapGridCell : GridCell
{
    #region ILevelItem overriden

    public override void Awake()
    {
        base.Awake();

        selfType = GridCellType.Trap;

        buildingTypes.Add( BuildingType.PricklyBush );
        buildingTypes.Add( BuildingType.StoneCollapse );
        buildingTypes.Add( BuildingType.Coals );
    }

    public override void Start()
    {
        base.Start();
    }

    #endregion
}
}
