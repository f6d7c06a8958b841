/*
 * An abstract base for one row of the filter editor. It is a dock panel that can carry a drag
 * handle docked left and a remove button docked right, each created only when a subclass calls
 * InitDragButton or InitCloseButton. Button glyphs are produced in UpdateStyle from colors the
 * subclass supplies, and images come from the enclosing FilterEditorNodeView. Clicking the remove
 * button raises ItemClosed; the listener decides what removal means.
 */
using C1.DataFilter;
using C1.DataFilter.Logic;
using C1.Framework;
using C1.Win.DataFilter.Styles;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.DataFilter.View
{
  internal abstract class NodeView : DockPanel
  {
    private ButtonElement _btnClose;
    /// <summary>
    /// Each button sits in its own row panel, aligned to the near top corner of its docked strip.
    /// </summary>
    private readonly RowPanel _btnPlaceRight = new RowPanel { Style = new Style { HorizontalAlignment = Alignment.Near, VerticalAlignment = Alignment.Near } };
    private ButtonElement _btnDrag;
    private readonly RowPanel _btnLeftPlace = new RowPanel { Style = new Style { HorizontalAlignment = Alignment.Near, VerticalAlignment = Alignment.Near } };

    public event EventHandler ItemClosed;

    public NodeView()
    {
      HitTestable = true;
      Style = new Style();
    }

    protected void InitDragButton()
    {
      // The logical 11×18 size is scaled for screen DPI by HDPIService.
      _btnDrag = new ButtonElement { Style = new Style(this) { Name = "DragButton", BackImageAlignment = ImageAlignment.CenterCenter, BackImageScaling = ImageScaling.None, HorizontalAlignment = Alignment.Near, VerticalAlignment = Alignment.Near, Cursor = Cursors.Hand }, Size = HDPIService.ScaleSize(new Size(11, 18)) };
      _btnLeftPlace.Children.Add(_btnDrag);
      AddChild(_btnLeftPlace, DockStyle.Left);
    }

    protected void InitCloseButton()
    {
      _btnClose = new ButtonElement { Style = new Style(this) { Name = "RemoveButton", BackImageAlignment = ImageAlignment.CenterCenter, BackImageScaling = ImageScaling.None, HorizontalAlignment = Alignment.Near, VerticalAlignment = Alignment.Near }, Size = HDPIService.ScaleSize(new Size(18, 18)) };
      _btnClose.Click += (s, e) => ItemClosed?.Invoke(this, EventArgs.Empty);
      _btnPlaceRight.Children.Add(_btnClose);
      AddChild(_btnPlaceRight, DockStyle.Right);
    }

    /// <summary>
    /// Both defaults return null. A subclass that creates these buttons must override them, because
    /// UpdateStyle reads colors from the returned style.
    /// </summary>
    protected virtual BaseItemStyle GetRemoveGlyphStyle() => null;

    protected virtual BaseItemStyle GetDragGlyphStyle() => null;

    protected FilterEditorNodeView OwnerView => (FilterEditorNodeView)GetParentOfType(typeof(FilterEditorNodeView));

    protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
    {
      if (ds.Name == "RemoveButton")
      {
        var glyphStyle = GetRemoveGlyphStyle();
        var ownerView = OwnerView;
        // Pressed takes priority over hot, and the plain colors apply otherwise.
        if (targetElement.IsPressed)
          ds.BackImage = ownerView.GetImage(Glyphs.RemoveExpression, glyphStyle.Pressed.BackColor, glyphStyle.Pressed.BorderColor, glyphStyle.Pressed.ForeColor, GlyphSize.Small);
        else if (targetElement.IsHot)
          ds.BackImage = ownerView.GetImage(Glyphs.RemoveExpression, glyphStyle.Hot.BackColor, glyphStyle.Hot.BorderColor, glyphStyle.Hot.ForeColor, GlyphSize.Small);
        else
          ds.BackImage = ownerView.GetImage(Glyphs.RemoveExpression, glyphStyle.BackColor, glyphStyle.BorderColor, glyphStyle.ForeColor, GlyphSize.Small);
        return true;
      }
      if (ds.Name == "DragButton")
      {
        // The drag glyph is assigned only while the whole node is hovered; otherwise no image is
        // set here, yet the name still counts as handled.
        if (IsHot)
        {
          var glyphStyle = GetDragGlyphStyle();
          var ownerView = OwnerView;
          if (targetElement.IsPressed)
            ds.BackImage = ownerView.GetImage(Glyphs.DragExpression, glyphStyle.Pressed.BackColor, glyphStyle.Pressed.BorderColor, glyphStyle.Pressed.ForeColor, GlyphSize.Small);
          else if (targetElement.IsHot)
            ds.BackImage = ownerView.GetImage(Glyphs.DragExpression, glyphStyle.Hot.BackColor, glyphStyle.Hot.BorderColor, glyphStyle.Hot.ForeColor, GlyphSize.Small);
          else
            ds.BackImage = ownerView.GetImage(Glyphs.DragExpression, glyphStyle.BackColor, glyphStyle.BorderColor, glyphStyle.ForeColor, GlyphSize.Small);
        }
        return true;
      }
      return base.UpdateStyle(ds, targetElement);
    }

    /// <summary>
    /// Must only be called after InitCloseButton has created the button.
    /// </summary>
    public void HideCloseButton()
    {
      _btnClose.Visible = false;
    }

    public void UpdateDragButtonState(bool enableDrag)
    {
      // The drag button is optional, hence the null check.
      if (_btnDrag != null)
      {
        _btnDrag.Visible = enableDrag;
      }
    }

    public abstract void ApplyStyle(C1.Win.DataFilter.Styles.FilterEditorTheme theme);
  }
}
