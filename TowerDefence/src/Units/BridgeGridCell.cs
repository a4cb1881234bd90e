/*
 * A Bridge-type grid cell whose buildability and reported building type come from the BridgeBase
 * set through SetBridge. Until a bridge is set, CanBuild returns false and BuildingType is
 * Unknown, whatever type is asked for.
 */
using UnityEngine;

using TowerDefence.Core;

namespace TowerDefence.Units
{
public class BridgeGridCell : GridCell
{
	public Transform SecondEntrace_;
	
	private BridgeBase bridge;

	#region ILevelItem overriden 

	public override void Awake()
	{
		base.Awake();

		selfType = GridCellType.Bridge;
	}

	public override void Start()
	{
		base.Start();
	}

	#endregion

	public void SetBridge( BridgeBase aBridge )
	{
		bridge = aBridge;
	}

	public override bool CanBuild(BuildingType buildingType)
	{
		if ( bridge != null )
		{
			return bridge.CanBeConstructed();
		}

		return false;
	}

	public override BuildingType BuildingType
	{
		get
		{
			if ( bridge != null )
			{
				return bridge.BuildingType;
			}

			return BuildingType.Unknown;
		}
	}
}
}
