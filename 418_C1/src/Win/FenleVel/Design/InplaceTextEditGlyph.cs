/*
 * Design-time glyphs that let a user edit, in place, text shown by a child control, by a list view
 * column caption or by a tab header. The base class handles the click: it asks the subclass's
 * GetAreas for rectangles in adorner-window coordinates and opens an InplaceTextForm over the
 * first one, bound to a property name. Each subclass builds its rectangle in the same way: from
 * the inner control's own coordinates to screen, then to the designed control's client area, then
 * to the adorner window. The tab glyph changes the flow: a click on a tab that isn't selected
 * switches to that tab, and only a click on the already selected tab starts editing.
 */
namespace C1.Win.FenleVel.Design
{
    using System.Drawing;
    using System.Windows.Forms;
using C1.Util.Design;
    using C1.Util.Design.Floaties;

    // Base class for glyphs that allow in-place text editing.
    internal abstract class InplaceTextEditGlyphBase : DesignerAreaGlyph
    {
        /// <summary>
        /// Name of the property the in-place form edits; it is passed on as TargetPropName.
        /// </summary>
        string _propName = string.Empty;

        public InplaceTextEditGlyphBase(FenleVelDesignerBase designer, GlyphManager manager, string propName)
            : base(designer, manager)
        {
            _propName = propName;
        }

        /// <summary>
        /// Overridden. Access.
        /// </summary>
        public override string StatusText
        {
            get
            {
                return DesignStrings.PrintPreviewControl.Design.InplaceTextEditStatus;
            }
        }
        public override bool OnMouseDown(MouseButtons button, Point mouseLoc)
        {
            // Only the first rectangle is used, so subclasses put the editable area first.
            Rectangle[] areas = this.GetAreas();
            // GetAreas may return null, and in that case there is nothing to edit.
            if (areas == null || areas.Length == 0)
            {
                return false;
            }

            InplaceTextForm fm = new InplaceTextForm();
            Rectangle fmr = this.AdornerWindowToScreen(areas[0]);
            // Grows the box by 2 pixels on each side so the form frames the text: for example
            // (10,10,100,20) becomes (8,8,104,24).
            fmr.Offset(-2, -2);
            fmr.Width += 4;
            fmr.Height += 4;
            fm.SetBounds(fmr);
            fm.TargetPropName = _propName;
            // The form's Location is read after SetBounds, so the form is shown at the grown
            // rectangle's corner.
            this.Manager.ShowForm(this, fm, fm.Location);
            return true;
        }
    }

    // Glyph for a child control in-place text editing.
    internal class InplaceChildControlTextEditGlyph : InplaceTextEditGlyphBase
    {
        System.Windows.Forms.Control _childControl;

        public InplaceChildControlTextEditGlyph(FenleVelDesignerBase designer, GlyphManager manager,
             System.Windows.Forms.Control childControl, string propName)
            : base(designer, manager, propName)
        {
            _childControl = childControl;
        }

        protected override Rectangle[] GetAreas()
        {
            // No area while the designed control is missing or hidden, so the base click does
            // nothing.
            if (this.Control == null || !this.Control.Visible)
                return null;

            // The child's whole surface in its own client coordinates, with (0,0) as the origin.
            Rectangle r = new Rectangle(Point.Empty, _childControl.Size);
            r = _childControl.RectangleToScreen(r);
            r = this.Control.RectangleToClient(r);
            return new Rectangle[] { this.ControlToAdornerWindow(r) };
        }
    }

    // Glyph for a caption of column of a ListView in-place text editing.
    internal class InplaceListViewCaptionTextEditGlyph : InplaceTextEditGlyphBase
    {
        System.Windows.Forms.ListView _listView;
        /// <summary>
        /// Index into Columns, which is creation order; the on-screen position comes from
        /// DisplayIndex.
        /// </summary>
        int _columnIdx = -1;

        public InplaceListViewCaptionTextEditGlyph(FenleVelDesignerBase designer, GlyphManager manager, 
            System.Windows.Forms.ListView listView, int columnIdx, string propName)
            : base(designer, manager, propName)
        {
            _listView = listView;
            _columnIdx = columnIdx;
        }

        protected override Rectangle[] GetAreas()
        {
            if (this.Control == null || !this.Control.Visible)
                return null;
            ColumnHeader ch = _listView.Columns[_columnIdx];
            int offset = 0;
            // Adds the widths of the columns shown to the left of the target. For example, if
            // columns of width 60 and 80 are displayed before it, the offset is 140.
            for (int i = 0; i < _listView.Columns.Count; i++)
            {
                if (_listView.Columns[i].DisplayIndex < ch.DisplayIndex)
                    offset += _listView.Columns[i].Width;
            }
            int height = 0;
            // The top of the first item's rectangle is taken as the height of the caption strip.
            if (_listView.Items.Count == 0)
            {
                // Adding artificial item to calculate items positions
                _listView.SuspendLayout();
                // With no items there is nothing to measure, so a temporary item is added,
                // measured and removed while layout is suspended; ResumeLayout(false) does not
                // force a relayout.
                _listView.Items.Add("dummy");
                Rectangle ir = _listView.GetItemRect(0);
                height = ir.Top;
                _listView.Items.RemoveAt(0);
                _listView.ResumeLayout(false);
            }
            else
            {
                Rectangle ir = _listView.GetItemRect(0);
                height = ir.Top;
            }
            // Caption box: x is the client left plus the offset, y is 0, the width is the column's
            // width and the height is the measured height.
            Rectangle r = new Rectangle(_listView.ClientRectangle.Left + offset, 0, ch.Width, height);
            r = _listView.RectangleToScreen(r);
            return new Rectangle[] { this.ControlToAdornerWindow(this.Control.RectangleToClient(r)) };
        }
    }
    // Glyph for a tab header of a TabControl in-place text editing.
    // Also switches the tab if clicked.
    internal class InplaceTabTextEditGlyph : InplaceTextEditGlyphBase
    {
        int _tabIdx = -1;

        public InplaceTabTextEditGlyph(FenleVelDesignerBase designer, GlyphManager manager,
        int tabIdx, string propName)
            : base(designer, manager, propName)
        {
            _tabIdx = tabIdx;
        }

        /// <summary>
        /// Returns null when the designer is not a print preview designer, when no navigation tab
        /// control is found, or when _tabIdx is past the last tab.
        /// </summary>
        System.Windows.Forms.TabControl GetTabControl()
        {
            C1PrintPreviewControlDesigner d = this.Designer as C1PrintPreviewControlDesigner;
            if (d == null)
                return null;
            System.Windows.Forms.TabControl tc = d.FindNavigationTabControl();
            if (tc == null || tc.TabCount <= _tabIdx)
                return null;
            return tc;
        }
        protected override Rectangle[] GetAreas()
        {
            if (this.Control == null || !this.Control.Visible)
                return null;

            System.Windows.Forms.TabControl tc = this.GetTabControl();
            if (tc == null)
                return null;
            Rectangle r = tc.GetTabRect(_tabIdx);
            r = tc.RectangleToScreen(r);
            Rectangle ar = this.ControlToAdornerWindow(this.Control.RectangleToClient(r));
            return new Rectangle[] { ar };
        }

        /// <summary>
        /// Overridden. Selects the tab in the tabControl if it wasn't selected.
        /// </summary>
        public override bool OnMouseDown(MouseButtons button, Point mouseLoc)
        {
            try
            {
                System.Windows.Forms.TabControl tc = GetTabControl();
                // The first click on an unselected tab only switches to it, selects that page's
                // first control in the designer and moves the glyphs to match the new layout.
                if (tc != null && tc.SelectedIndex != _tabIdx)
                {
                    tc.SelectedIndex = _tabIdx;
                    // If the page has no controls, this index throws and the catch below returns
                    // false.
                    object[] comp = new object[] { tc.SelectedTab.Controls[0] };
                    this.Designer.SelectionService.SetSelectedComponents(comp);
                    this.Manager.UpdateGlyphsPositions();
                    return true;
                }
                else
                    return base.OnMouseDown(button, mouseLoc);
            }
            catch
            {
                // Any failure while switching or editing is reported as an unhandled click.
                return false;
            }
        }

        /// <summary>
        /// Overridden. Access.
        /// </summary>
        public override string StatusText
        {
            get
            {
                System.Windows.Forms.TabControl tc = this.GetTabControl();
                // Mirrors OnMouseDown: the switch prompt is shown until the tab is selected, and
                // the editing prompt after that.
                if (tc != null && tc.SelectedIndex != _tabIdx)
                {
                    return DesignStrings.PrintPreviewControl.Design.ClickToSwitchToPanelStatus;
                }
                return base.StatusText;
            }
        }
    }
}
