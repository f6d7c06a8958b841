/*
 * Design-time designer for C1Sizer that adds context-menu verbs (gradient editing, grid editing,
 * auto grid, clear grid, about, and two per-splitter toggles) and forwards design-surface mouse
 * drags to the sizer's Grid so splitters can be dragged in the designer. Each edit first calls
 * RaiseSetChanging, which refuses inherited read-only components and raises the component-changing
 * notification, and after the edit raises component-changed so the host records it. The two
 * splitter verbs share _SelectedSplitter, which OnContextMenu sets by probing the grid under the
 * mouse, so a toggle acts on the band that was under the cursor when the menu opened. Drags follow
 * begin, move, end: begin sends the grid a mouse-down, move forwards mouse moves, and end sends a
 * mouse-up and reports the change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.C1Sizer;
using C1.Win.C1Sizer.Design;
using C1.Win.C1Sizer.Localization;
using System.ComponentModel;
using Splitter = C1.Win.C1Sizer.Splitter;

/// <summary>
/// Derives from ParentControlDesigner, so the sizer can hold child controls on the design surface;
/// every verb and mouse hook checks that Control is a C1Sizer before acting.
/// </summary>
internal class SizerDesigner : ParentControlDesigner
{
  #region Designer Verbs

  private void AboutDesignerVerb(object sender, EventArgs e)
  {
    C1Sizer sizer = Control as C1Sizer;
    if (sizer != null)
    {
      sizer.ShowAboutBox();
    }
  }

  /// <summary>
  /// The sizer's Style is replaced only when the dialog returns OK, and component-changed is raised
  /// only in that case.
  /// </summary>
  private void EditBlendDesignerVerb(object sender, EventArgs e)
  {
    C1Sizer sizer = Control as C1Sizer;
    if (sizer != null)
    {
      // Passing false means a failure raised by the changing notification is shown to the user
      // through DisplayError, instead of being dropped silently.
      if (RaiseSetChanging(false))
      {
        StyleEditor dlg = new StyleEditor(sizer.Style);
        if (dlg.ShowDialog() == DialogResult.OK)
        {
          sizer.Style = dlg.Style;
          RaiseComponentChanged(null, null, null);
        }
      }
    }
  }

  /// <summary>
  /// Unlike the gradient verb, component-changed is raised whatever the dialog returns.
  /// </summary>
  private void EditGridDesignerVerb(object sender, EventArgs e)
  {
    Grid grid = GetGrid();
    if (grid != null)
    {
      if (RaiseSetChanging(false))
      {
        GridEditor dlg = new GridEditor(grid);
        dlg.ShowDialog();
        RaiseComponentChanged(null, null, null);
      }
    }
  }

  private void AutogenerateGridDesignerVerb(object sender, EventArgs e)
  {
    Grid grid = GetGrid();
    if (grid != null)
    {
      if (RaiseSetChanging(false))
      {
        grid.AutoGenerate();
        RaiseComponentChanged(null, null, null);
      }
    }
  }

  /// <summary>
  /// The changing notification is raised before the early returns, but component-changed is raised
  /// only after an actual Clear.
  /// </summary>
  private void ClearGridDesignerVerb(object sender, EventArgs e)
  {
    Grid grid = GetGrid();
    if (grid != null)
    {
      if (RaiseSetChanging(false))
      {
        // A grid with at most one row and one column has nothing to clear, so no confirmation is
        // asked.
        if (grid.Rows.Count <= 1 && grid.Columns.Count <= 1)
          return;

        if (grid.ConfirmClear() != DialogResult.Yes)
          return;

        grid.Clear();
        RaiseComponentChanged(null, null, null);
      }
    }
  }

  // Splitter DesignerVerb must reflect actual Band.IsSplitter property
  private Splitter _SelectedSplitter;
  /// <summary>
  /// Both verbs are created hidden in Initialize and shown only by OnContextMenu when a splitter
  /// lies under the mouse.
  /// </summary>
  private DesignerVerb _SplitterVerb;
  private DesignerVerb _FixedSizeVerb;
  /// <summary>
  /// Shared handler for both splitter verbs; sender tells them apart, and each one flips one flag
  /// on the selected splitter's Band. The changing notification was already raised in OnContextMenu
  /// when the verbs were made visible.
  /// </summary>
  private void SplitterVerb_FixedSizeVerb(object sender, EventArgs e)
  {
    if (this._SelectedSplitter != null)
    {
      if (sender.Equals(this._SplitterVerb))
      {
        this._SelectedSplitter.Band.IsSplitter = !this._SelectedSplitter.Band.IsSplitter;
        RaiseComponentChanged(null, null, null);
      }
      if (sender.Equals(this._FixedSizeVerb))
      {
        this._SelectedSplitter.Band.IsFixedSize = !this._SelectedSplitter.Band.IsFixedSize;
        RaiseComponentChanged(null, null, null);
      }
    }
  }

  #endregion //Designer Verbs

  #region Object model

  /// <summary>
  /// Nothing is set up, not even base.Initialize, unless the component is a C1Sizer.
  /// </summary>
  public override void Initialize(IComponent component)
  {
    C1Sizer sizer = component as C1Sizer;
    if (sizer != null)
    {
      base.Initialize(component);
      // Turns off the designer's own snap-grid drawing on the sizer.
      this.DrawGrid = false;

      // With the English default text, "About {0}" and the type name C1Sizer give "About C1Sizer".
      string aboutDesignerVerb = String.Format(DesignStrings.AboutSizer, sizer.GetType().Name);
      string editBlendDesignerVerb = DesignStrings.EditGradient;
      string editGridDesignerVerb = DesignStrings.EditGrid;
      string autogenerateGridDesignerVerb = DesignStrings.AutoGrid;
      string clearGridDesignerVerb = DesignStrings.ClearGrid;

      this.Verbs.Add(new DesignerVerb(editBlendDesignerVerb, this.EditBlendDesignerVerb));
      this.Verbs.Add(new DesignerVerb(editGridDesignerVerb, this.EditGridDesignerVerb));
      this.Verbs.Add(new DesignerVerb(autogenerateGridDesignerVerb, this.AutogenerateGridDesignerVerb));
      this.Verbs.Add(new DesignerVerb(clearGridDesignerVerb, this.ClearGridDesignerVerb));

      this._SplitterVerb = new DesignerVerb(DesignStrings.Splitter, this.SplitterVerb_FixedSizeVerb);
      this._FixedSizeVerb = new DesignerVerb(DesignStrings.FixedSize, this.SplitterVerb_FixedSizeVerb);
      this._SplitterVerb.Visible = false;
      this._FixedSizeVerb.Visible = false;
      this.Verbs.Add(this._SplitterVerb);
      this.Verbs.Add(this._FixedSizeVerb);

      this.Verbs.Add(new DesignerVerb(aboutDesignerVerb, this.AboutDesignerVerb));
    }
  }

  /// <summary>
  /// Drops the designer's snap-grid properties from the property window. Contains is checked first
  /// so that a name the base did not add is skipped.
  /// </summary>
  protected override void PreFilterProperties(System.Collections.IDictionary properties)
  {
    base.PreFilterProperties(properties);
    string[] propertiesToRemove = new string[] { "DrawGrid", "SnapToGrid", "GridSize", "CurrentGridSize" };
    foreach (string property in propertiesToRemove)
    {
      if (properties.Contains(property))
        properties.Remove(property);
    }
  }

  protected override void OnPaintAdornments(PaintEventArgs e)
  {
    C1Sizer sizer = this.Control as C1Sizer;
    if (sizer != null)
    {
      Grid grid = sizer.Grid;
    }
    base.OnPaintAdornments(e);
  }

  /// <summary>
  /// Turns the current pointer position into a buttonless mouse move so the grid can react to where
  /// the pointer hovers. MousePosition is in screen coordinates, so it is converted to client
  /// coordinates first.
  /// </summary>
  protected override void OnSetCursor()
  {
    base.OnSetCursor();

    // if there's a capture in progress, the Cursor will be different
    // and we shouldn't interfere.
    if (Cursor.Current != Cursors.Default)
      return;

    // Update the cursor based on the location
    Grid grid = GetGrid();
    if (grid != null)
    {
      Point pt = Control.PointToClient(Control.MousePosition);
      MouseEventArgs e = new MouseEventArgs(MouseButtons.None, 0, pt.X, pt.Y, 0);
      grid.HandleMouseMove(e);
    }
  }

  /// <summary>
  /// x and y are screen coordinates, hence PointToClient. Passing true swallows errors without a
  /// message, so a drag never opens a dialog. The mouse-down lets the grid capture a splitter at
  /// that point, which later shows up as DraggingSplitter.
  /// </summary>
  protected override void OnMouseDragBegin(int x, int y)
  {
    base.OnMouseDragBegin(x, y);

    // Capture the splitter, if any
    Grid grid = GetGrid();
    if (grid != null)
    {
      if (RaiseSetChanging(true))
      {
        Point localP = Control.PointToClient(new Point(x, y));
        MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, localP.X, localP.Y, 0);
        grid.HandleMouseDown(e);
      }
    }
  }

  /// <summary>
  /// While the grid holds a splitter, base.OnMouseDragMove is skipped so the control itself does
  /// not move. The grid still gets every move, so it tracks the pointer in both cases.
  /// </summary>
  protected override void OnMouseDragMove(int x, int y)
  {
    // Move the splitters
    Grid grid = GetGrid();
    if (grid != null && RaiseSetChanging(true))
    {
      if (grid.DraggingSplitter == null)
        base.OnMouseDragMove(x, y);
      // when a splitter is captured, we don't want to do ParentControlDesigner.OnMouseDragMove or
      // ControlDesigner.OnMouseDragMove because we don't want the control to be moved.
      Point localP = Control.PointToClient(new Point(x, y));
      MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, localP.X, localP.Y, 0);
      grid.HandleMouseMove(e);
    }
    else
    {
      base.OnMouseDragMove(x, y);
    }
  }

  /// <summary>
  /// The mouse-up coordinates are fixed at 0,0, so only the release itself reaches the grid.
  /// Component-changed is raised so the new splitter position is recorded.
  /// </summary>
  protected override void OnMouseDragEnd(bool cancel)
  {
    base.OnMouseDragEnd(cancel);

    // Release the splitters
    Grid grid = GetGrid();
    if (grid != null)
    {
      if (RaiseSetChanging(true))
      {
        MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);
        grid.HandleMouseUp(e);
        RaiseComponentChanged(null, null, null);
      }
    }
  }

  /// <summary>
  /// _SelectedSplitter is recomputed every time the menu opens, and both verbs are shown and
  /// checked to match the band's current flags. base.OnContextMenu runs last because the menu is
  /// built from the verbs as they stand at that moment.
  /// </summary>
  protected override void OnContextMenu(int x, int y)
  {
    this._SelectedSplitter = null;
    this._SelectedSplitter = this.GetSplitter();
    if (this._SelectedSplitter != null && RaiseSetChanging(true))
    {
      this._SplitterVerb.Visible = true;
      this._FixedSizeVerb.Visible = true;
      this._SplitterVerb.Checked = this._SelectedSplitter.Band.IsSplitter;
      this._FixedSizeVerb.Checked = this._SelectedSplitter.Band.IsFixedSize;
    }
    else
    {
      this._SplitterVerb.Visible = false;
      this._FixedSizeVerb.Visible = false;
    }
    base.OnContextMenu(x, y);
  }

  #endregion //Object model

  #region Implementation

  /// <summary>
  /// Returns true only when the component is not inherited read-only and RaiseComponentChanging
  /// completes without throwing. Any exception it throws is caught, turned into false, and shown
  /// only when ignoreErrors is false.
  /// </summary>
  private bool RaiseSetChanging(bool ignoreErrors)
  {
    // Don't change read-only objects
    if (this.InheritanceAttribute == InheritanceAttribute.InheritedReadOnly)
      return false;

    try
    {
      RaiseComponentChanging(null);
      return true;
    }
    catch (System.Exception ex)
    {
      if (ignoreErrors == false)
        DisplayError(ex);
      return false;
    }
  }

  /// <summary>
  /// Returns null when the designed control is not a C1Sizer.
  /// </summary>
  private Grid GetGrid()
  {
    C1Sizer sizer = Control as C1Sizer;
    if (sizer == null)
      return null;
    return sizer.Grid;
  }

  // Returns the splitter under the cursor by simulating OnMouseDragBegin
  private Splitter GetSplitter()
  {
    // Simulates a zero-click left press at the pointer, reads the splitter the grid captured, then
    // releases it at once so the grid is not left in a dragging state. The result is null when no
    // splitter is under the pointer.
    Splitter splitter = null;
    Grid grid = this.GetGrid();
    if (grid != null)
    {
      Point pt = this.Control.PointToClient(Control.MousePosition);
      MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 0, pt.X, pt.Y, 0);
      grid.HandleMouseDown(e);
      splitter = grid.DraggingSplitter;
      grid.HandleMouseUp(e);
    }
    return splitter;
  }

  #endregion //Implementation
}
