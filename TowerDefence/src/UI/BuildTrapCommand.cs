/*
 * Places the trap type named by the pressed button. CanExecute checks only that the info exists
 * and the price can be invoiced; it does not ask the cell. Execute writes the info into the panel
 * Context. If a BuildingCreator made from that Context allows it, Execute builds and spawns the
 * trap prefab from the Towers pool at the cell's position. The panel is hidden afterwards unless
 * the type was unknown.
 */
using UnityEngine;

using TowerDefence.Units;

namespace TowerDefence.UI
{
public class BuildTrapCommand : CommandBase
{
    public BuildTrapCommand( GUIMenuBase aPanel ): base( aPanel )
    {
    }
    
    public override bool CanExecute( GameObject button )
    {
        BuildingType buildingType = button.GetComponent<ButtonTowerType>().BtnTowerType;
        BuildingInfo buildingInfo = BuildingsGlobal.GetInstance().GetBuildingsInfo( buildingType );
        
        if ( buildingInfo == null )
        {
            return false;
        }
        
        return TowerDefence.Core.Invoice.CanBeInvoiced( buildingInfo.Prices );
    }
    
    public override void Execute( GameObject button )
    {
        BuildingType buildingType = button.GetComponent<ButtonTowerType>().BtnTowerType;
        BuildingInfo buildingInfo = BuildingsGlobal.GetInstance().GetBuildingsInfo( buildingType );
            
        if ( buildingInfo == null )
        {
            return;
        }

        panel.Context.BuildingInfo = buildingInfo;

        var context = panel.Context;
        var creator = new BuildingCreator( context );
        if ( creator.CanBuild() )
                creator.Build( ( successed ) => PoolManager.GetInstance().Pools["Towers"].Spawn( context.BuildingInfo.GamePrefab, context.Cell.transform.position, Quaternion.identity ) );

        panel.Hide();
    }
}
}
