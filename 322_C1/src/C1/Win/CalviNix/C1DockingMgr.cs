/*
 * Holds the layout helpers used when docking areas and the controls inside them are arranged, plus
 * the settings for the central tab's minimum width. DockOrder sorts docking areas by their kind
 * and orientation. DockLayoutItem records where one control should go, sorts against other items
 * by kind, tabbed state, position, pinned state and preferred size, and then moves or resizes the
 * control to its stored bounds. CentralTabMinimumSize keeps a width whose allowed range depends on
 * its size type.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix;
using C1.Win.CalviNix.Localization;
using C1.Win.CalviNix.Design;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

/// <summary>
/// Pairs a CalviNixDock with its index among its parent's controls; the comparison below uses only
/// the dock's kind and orientation.
/// </summary>
internal class DockOrder : IComparable
{
  public C1.Win.CalviNix.CalviNixDock Dock;
  public int ChildIndex;

  public DockOrder(  C1.Win.CalviNix.CalviNixDock dock )
  {
    this.Dock = dock;
    // The dock must already have a parent here, or this line throws.
    this.ChildIndex = dock.Parent.Controls.GetChildIndex( dock );
  }

  int IComparable.CompareTo(object obj)
  {
    int result = 0;
    DockOrder sm = obj as DockOrder;

    if ( this.Dock.Dock == DockStyle.Fill )
      result =  1;
    else if ( sm.Dock.Dock == DockStyle.Fill )
      result = -1;

    // The kind comparison sets the result from this point: equal kinds give 0, and a Bottom kind
    // on this dock gives -1, so Bottom docks sort first; any other difference gives 1.
    if ( this.Dock.DockKindValue == sm.Dock.DockKindValue )
      result =  0;
    else if ( this.Dock.DockKindValue == DockLayoutState.Bottom )  
      result = -1;
    else 
      result = 1;
     
    // Between docks of the same kind, a horizontal dock sorts after a non-horizontal one.
    if ( result == 0 )
    {
      if ( this.Dock.Horizontal && !sm.Dock.Horizontal ) 
        result = 1;
      else if ( !this.Dock.Horizontal && sm.Dock.Horizontal )
        result = -1;
    }

    return result;
  }
}


/// <summary>
/// Records the target bounds of one control in a docking layout, together with the keys used to
/// sort items before the layout is applied.
/// </summary>
internal class DockLayoutItem : IComparable
{
  private System.Windows.Forms.Control moveControl;
  private DockKind action;
  private bool isChild;
  private bool isTab;

  public Rectangle Bounds;
  private Size minParentSize;

  public System.Windows.Forms.Control Control
  {
    get { return moveControl; }
    set { moveControl = value; }
  }
  public DockKind Kind
  {
    get { return action; }
    set { action = value; }
  }
  public bool Pinned
  {
    get { return isChild; }
    set { isChild = value; }
  }
  public Size PreferredSize 
  {
    get {return minParentSize;}
    set {minParentSize = value;}
  }

  public DockLayoutItem(System.Windows.Forms.Control control, Rectangle rectangle, bool isFixed)
  {
    moveControl = control;
    isChild = isFixed;   
    if (control is C1DockingTab)
    {
      // A locked tab gets Upper and an unlocked one gets Lower; this kind drives both the sort
      // order and how ApplyLayout treats the control.
      action = ((C1DockingTab)control).IsLocked ?
        DockKind.Upper : DockKind.Lower;
    }
    else
    {
      // Non-tab controls get Dock None and a Top-Left anchor so the positions set here are not
      // overridden by automatic layout, unless the parent dock was placed by the user (not auto-created). The parent
      // must be a CalviNixDock or the cast throws.
      if (control.Dock != DockStyle.None && ((CalviNixDock)control.Parent).AutoCreated)
        control.Dock = DockStyle.None;

      if (control.Anchor != (AnchorStyles.Top | AnchorStyles.Left) && ((CalviNixDock)control.Parent).AutoCreated)
        control.Anchor = AnchorStyles.Top | AnchorStyles.Left;
    }
    Bounds = rectangle;
    this.isTab = IsTab(control);
  }

  public DockLayoutItem(System.Windows.Forms.Control control, Rectangle rectangle, DockKind kind, bool isFixed)
  {
    this.moveControl = control;
    this.isChild = isFixed;
    this.action = kind;
    this.isTab = IsTab(control);
    this.Bounds = rectangle;
  }
  public DockLayoutItem(System.Windows.Forms.Control control, Rectangle rectangle, DockKind kind, bool isFixed, bool isTab)
  {
    this.moveControl = control;
    this.isChild = isFixed;
    this.action = kind;
    this.Bounds = rectangle;
    this.isTab = isTab;
  }

  private bool IsTabbed
  {
    get {return isTab;}
    set {isTab = value;}
  }

  /// <summary>
  /// True only when the parent is an IDesignableContainer whose DockedControls contains the
  /// control; a null control or parent gives false.
  /// </summary>
  private bool IsTab(System.Windows.Forms.Control control)
  {
    if ( control != null && control.Parent != null &&
       control.Parent is IDesignableContainer &&
       ((IDesignableContainer)control.Parent).DockedControls.Contains(control))
      return true;

    return false;
  }


  int IComparable.CompareTo(object RHS)
  {
    DockLayoutItem Right = (DockLayoutItem)RHS;

    // Kinds compare by their numeric values, so the order in which DockKind declares its members
    // sets the primary order.
    int result = (int)this.action - (int)Right.Kind;

    if (result == 0)
    {
      // Within one kind, tabbed items sort after untabbed ones.
      if (IsTabbed && !Right.IsTabbed)
        return 1;
      else if (Right.IsTabbed && !IsTabbed)
        return -1;

      // sort by current top.
      result = this.Bounds.Top - Right.Bounds.Top;

      // same vertical position, sort by horizontal position.
      if (result == 0)
      {
        // Example: items at (10,5) and (30,5) give 10 - 30 = -20, so the first sorts earlier.
        result = this.Bounds.Left - Right.Bounds.Left;

        if (result == 0)
        {
          // At identical positions a pinned item sorts first; two pinned items go on as two
          // unpinned ones do.
          if (isChild == true && Right.isChild == false)
            result = -1;
          else if (Right.isChild == true && isChild == false)
            result = 1;
          else
          {
            // Preferred size breaks the last tie only when both sizes are set; otherwise the two
            // items compare equal.
            if (!this.PreferredSize.IsEmpty && !Right.PreferredSize.IsEmpty)
            {
              result = this.PreferredSize.Width - Right.PreferredSize.Width;
              if (result == 0)
                result = this.PreferredSize.Height - Right.PreferredSize.Height;
            }
          }
        }
      }
    }
    return result;
  }

  /// <summary>
  /// Caption items take their whole Bounds, size included; every other kind is only moved to
  /// Bounds.Location.
  /// </summary>
  public void ApplyLayout()
  {
    if (action == DockKind.Caption)
    {
      ModifySize();
      return;
    }

    ModifyLocation();
  }

  // Correct its location, if necessary.
  private void ModifyLocation()
  {
    if (moveControl.Location == Bounds.Location)
      return;

    // The location is locked around the move, so the layout's move is not saved as the
    // toolbar's location.
    if (Control is C1ToolBar)
      ((C1ToolBar)Control).LockLocation();

    Control.Location = Bounds.Location;

    if (Control is C1ToolBar)
      ((C1ToolBar)Control).UnlockLocation();
  }

  private void ModifySize()
  {
    if (Control.Bounds == Bounds)
      return;

    Control.Bounds = Bounds;
  }
}

namespace C1.Win.CalviNix
{
	#region ** CentralTabMinimumSize
  public class CentralTabMinimumSize
  {
    #region ** data members
    /// <summary>
    /// Defaults are a width of 20 with the AutoSize type.
    /// </summary>
    int width = 20;
    SizeType widthType = SizeType.AutoSize;

    #endregion

    #region ** constructor   
		public CentralTabMinimumSize()
		{}
		#endregion 

    #region ** public members

    /// <summary>
		/// Gets or sets the size type for the width.
		/// </summary>
    public SizeType WidthType
		{
			get
			{
				return this.widthType;
			}
      set
      {
        if( this.widthType != value )
        {
          this.widthType = value;
          // Switching to Percent clamps the width, so 250 becomes 100; switching back does not
          // restore the earlier value.
          if( this.widthType == SizeType.Percent )
            width = Math.Min( 100, width );
        }
      }
		}

    /// <summary>
    /// Gets or sets the minimum width.
		/// </summary>
    public int Width
    {
      get
      {
        return this.width;
      }
      set
      {
        // Negative widths are refused in every mode; in Percent mode values over 100 are refused
        // too, while other modes have no upper bound.
        if ( value < 0 )
          throw new ArgumentOutOfRangeException( Strings.Errors.CannotSetCentralTabMinimumWidth );
      
        if( this.WidthType == SizeType.Percent && value > 100 )
          throw new ArgumentOutOfRangeException( Strings.Errors.CannotSetCentralTabMinimumWidth );

        this.width = value;
      }
    }
    #endregion 
  }
	#endregion

}
