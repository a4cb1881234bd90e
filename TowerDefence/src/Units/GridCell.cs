/*
 * A clickable grid cell that passes mouse events to its ICellDelegate listeners and reports which
 * building types it accepts. Enter, exit and mouse-up reach every delegate only while
 * CanRaiseMouseEvent holds. That needs unit mouse events allowed globally, an active object, a
 * free cell, and a game state other than Fighting. Start registers the cell with GridManager and
 * TechnicalLevelManger. Subclasses set selfType and fill buildingTypes in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TowerDefence.Units
{

public class GridCell : HighlightableObject, ILevelItme
{
    public GridCellState State;

    public virtual void AddDelegate( ICellDelegate aDelegate )
    {
        // Duplicates are not checked, so a delegate added twice receives each event twice.
        delegates.Add( aDelegate );
    }

    public virtual void RemoveDelegate( ICellDelegate aDelegate )
    {
        if ( delegates.Contains( aDelegate ) )
        {
            delegates.Remove( aDelegate );
        }
    }

    protected virtual void DispatchMouseClick()
    {
        // The list is iterated directly, so a delegate that adds or removes delegates inside its
        // callback makes the enumerator throw.
        foreach ( var aDelegate in delegates )
        {
            aDelegate.OnMouseClick( this );
        }
    }

    protected virtual void DispatchMouseEnter()
    {
        foreach ( var aDelegate in delegates )
        {
            aDelegate.OnMouseEnter( this );
        }
    }

    protected virtual void DispatchMouseLeave()
    {
        foreach ( var aDelegate in delegates )
        {
            aDelegate.OnMouseLeave( this );
        }
    }
    
    public virtual void OnMouseEnter()
    {
        if ( CanRaiseMouseEvent() )
        {
            DispatchMouseEnter();
        }
    }
    
    public virtual void OnMouseExit()
    {
        if ( CanRaiseMouseEvent() )
        {
            DispatchMouseLeave();
        }
    }
    
    /// <summary>
    /// Clicks are sent on mouse-up, so pressing the button does nothing.
    /// </summary>
    public virtual void OnMouseDown()
    {
        
    }
    
    public virtual void OnMouseUp()
    {
        if ( CanRaiseMouseEvent() )
        {
            DispatchMouseClick();
        }
    }

    public virtual void Take()
    {
        // Take does not write State here, so IsTaken changes only if GridManager updates it.
        GridManager.GetInstance().TookCell( this );
    }

    public virtual void Free()
    {
        GridManager.GetInstance().FreeCell( this );
    }

    public virtual bool IsTaken
    {
        get
        {
            return State == GridCellState.Taken;
        }
    }

    /// <summary>
    /// A type is accepted only if it is in buildingTypes, which starts empty, so a plain GridCell
    /// accepts nothing.
    /// </summary>
    public virtual bool CanBuild( BuildingType buildingType )
    {
        if ( !buildingTypes.Contains( buildingType ) )
        {
            return false;
        }

        return true;
    }

    #region Level owning

    public GameTechnicalLevel Level_;
    
    public virtual GridCellType Type
    {
        get
        {
            return selfType;
        }
    }
    
    public virtual GameTechnicalLevel Level
    {
        get
        {
            return Level_;
        }
        set
        {
            Level_ = value;
        }
    }

    #endregion

    #region ILevelItem overriden

    public virtual void Awake()
    {
        
    }

    public virtual void Start()
    {
        GridManager.GetInstance().AddGridCell( this );

        TechnicalLevelManger.GetInstance().RegisterLevelItem( this );
    }
    #endregion

    #region Graphics layer

    public virtual bool IsHidden()
    {
        return !gameObject.activeInHierarchy;
    }
    
    public virtual void Show()
    {
        // Show and Hide only switch flashing on or off and leave the active state alone, while
        // IsHidden reads the active state.
        FlashingOn( 0.7f );
    }
    
    public virtual void Hide()
    {
        FlashingOff();
    }

    #endregion

    public Transform Entrence_;

    #region Only for editor app
    public virtual BuildingType BuildingType
    {
        get
        {
            return BuildingType.Unknown;
        }
    }
    #endregion

    public virtual Transform GetEntrence()
    {
        if ( Entrence_ == null )
        {
            return transform;
        }

        return Entrence_; 
    }

    protected bool CanRaiseMouseEvent()
    {
        var gameState = Core.GameHandler.GetInstance().GetGameState();
        return Core.GlobalGameContext.GetInstance().IsRaiseMouseEventForGameUnitAllowed() && gameObject.activeInHierarchy && !IsTaken && gameState != Core.GameState.Fighting;
    }
    
    protected List< ICellDelegate > delegates = new List<ICellDelegate>();
    protected GridCellType selfType;
    protected HashSet< BuildingType > buildingTypes = new HashSet< BuildingType >();
    protected bool isHidden;
}
}
