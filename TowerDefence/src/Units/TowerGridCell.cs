/*
 * A tower cell that highlights itself while its construction condition allows building and the
 * cell is free. It listens to an ICondition and to game-state changes. Take, Free and condition
 * changes recompute isHighlighting, and moving from Fighting to Building applies it again.
 * Entering Fighting hides the highlight. Each change goes through a coroutine that waits for the
 * end of the frame before calling Show or Hide.
 */
using UnityEngine;
using System.Collections;
using TowerDefence.Core;
using TowerDefence.Conditions;
namespace TowerDefence.Units
{
public class TowerGridCell : GridCell, IGameStateDelegate, IConditionStateListener
{
	#region Graphics overriden

	public ActionPoint LowerShootPoint;

	#endregion

	protected ICondition condition;

	private bool isHighlighting;

	#region ILevelItem overriden

	public override void Awake()
	{
		base.Awake();
		
		selfType = GridCellType.Tower;

		buildingTypes.Add( BuildingType.Bastion );
		buildingTypes.Add( BuildingType.WideBastion );
        buildingTypes.Add( BuildingType.Mouth);
        buildingTypes.Add(BuildingType.HotRain);
	}

	public override void Start()
	{
		base.Start();
		GameHandler.GetInstance().AddGameStateDelegates( this );
	}
	
	#endregion

    /// <summary>
    /// Ignores the buildingTypes filled in Awake and asks TechnicalLevelManger whether the type is
    /// buildable as a dynamic building.
    /// </summary>
    public override bool CanBuild(BuildingType buildingType)
    {
        return TechnicalLevelManger.GetInstance().CanBuildDynamicBuilding( buildingType );
    }
	
    public override void Take ()
	{
		base.Take ();

		OnConditionStateChanged();
	}

	public override void Free ()
	{
		base.Free ();

		OnConditionStateChanged();
	}

	/// <summary>
	/// SetCondition must run before Take, Free or any condition change, because
	/// OnConditionStateChanged reads condition without a null check.
	/// </summary>
	public void SetCondition( ICondition theCondition )
	{
		condition = theCondition;
		condition.AddListener( this );
	}

	public void OnConditionStateChanged()
	{
		isHighlighting = condition.CanBeConstructed() && !IsTaken;
		StartCoroutine(highlight(isHighlighting));
	}

	public void OnGameStateChanged ( GameState oldGameState, GameState newGameState )
	{
		if ( newGameState == GameState.Building && oldGameState == GameState.Fighting )
		{
			StartCoroutine(highlight(isHighlighting));
		}
		else
		if ( newGameState == GameState.Fighting )
		{
			StartCoroutine(highlight(false));
		}
	}

    public void OnGameTechnicalLevelChanged(GameTechnicalLevel techLevel)
    {
    }

	private IEnumerator highlight( bool show )
	{
		yield return new WaitForEndOfFrame();
		if ( show )
		{
			Show();
		}
		else
		{
			Hide();
		}
	}

}
}
