/*
 * A Building-type grid cell that takes its buildability and reported building type from the
 * HouseBase set through SetHouse. With no house set, CanBuild returns false and BuildingType is
 * Unknown. The requested building type argument is ignored in both cases.
 */
using UnityEngine;

namespace TowerDefence.Units
{
public class HouseGridCell : GridCell
{
    private HouseBase house;

    #region ILevelItme overriden

    public override void Awake()
    {
        base.Awake();

        selfType = GridCellType.Building;
    }

    public override void Start()
    {
        base.Start();
    }

    #endregion

    public void SetHouse( HouseBase aHouse )
    {
        house = aHouse;
    }

    public override bool CanBuild(BuildingType buildingType)
    {
        if ( house != null )
        {
            return house.CanBeConstructed();
        }

        return false;
    }

    public override BuildingType BuildingType
    {
        get
        {
            if ( house != null )
            {
                return house.BuildingType;
            }

            return BuildingType.Unknown;
        }
    }
}
}
