 /*
  * Holds a control's display state (tag, visibility, selection, size, location, index and order)
  * as plain fields behind internal properties. A virtual Clone copies it through the copy
  * constructor.
  */
 using System;
using System.Drawing;

 internal class ControlState
{
	// Fields

	private object tag = null;
	private bool visible = true;
	private bool selected = false;
	/// <summary>
	/// Width and Height each start at -1. Size is a struct held in a field, so the Width and Height
	/// setters change this copy in place.
	/// </summary>
	private Size size = new Size(-1, -1);
	private Point location = new Point(0,0);
	private int index = -1;
  private int order = 0;

	// Constructor

	internal ControlState()
	{
    }

  /// <summary>
  /// Copies tag, visibility, selection and size only, so the copy keeps location (0,0), index -1
  /// and order 0. Tag is shared by reference, not duplicated.
  /// </summary>
  internal ControlState(ControlState other)
    {
		this.tag = other.tag;
        this.visible = other.visible;
        this.selected = other.selected;
        this.size = other.size;
    }

  internal virtual ControlState Clone()
    {
        return new ControlState(this);
    }

	// Properties

    internal object Tag
    {
		get { return tag; }
		set { tag = value; }
    }

    internal bool Visible
    {
		get { return visible; }
		set { visible = value; }
    }

    internal bool Selected
  {
		get { return selected; }
		set { selected = value; }
    }

    internal int Height
    {
		get { return size.Height; }
		set { size.Height = value; }
    }

    internal int Width
    {
		get { return size.Width; }
		set { size.Width = value; }
    }

    internal int LocationX
    {
		get { return location.X; }
		set { location.X = value; }
    }

    internal int LocationY
    {
		get { return location.Y; }
		set { location.Y = value; }
    }

    internal int Index
    {
        get
        {
            return index;
        }
        set
        {
            index = value;
        }
    }

    internal int Order
    {
        get
        {
            return order;
        }
        set
        {
            order = value;
        }
    }
}
