/*
 * Provides design-time feedback for a selected BrateTraBase grid: it tracks which column the mouse
 * is over, paints a highlight on that column in the adorner window, and on a left click replaces
 * the designer's smart-tag action lists with a ColumnActionList for that column. Bounds is empty,
 * so the base glyph detects no hits; GetHitTest chooses the cursor instead, and mouse events come
 * in through OnMouseMove, OnMouseLeave and OnMouseDown. The hover index lives in _hoverCol, and
 * every change to it invalidates the behavior service so that Paint redraws. The constructor
 * subscribes to selection and component-change events, and Dispose removes those handlers.
 */
using System;
using System.Drawing;
using System.ComponentModel.Design;
using System.Windows.Forms.Design.Behavior;
using System.Windows.Forms.Design;
using System.Windows.Forms.VisualStyles;
using System.Windows.Forms;

namespace C1.Win.BrateTra.Design
{
    internal class GridGlyph : Glyph, IDisposable
    {
        public GridGlyph(BehaviorService behaviorService, IComponentChangeService changeService, 
            ISelectionService selectionService, 
            GridDesigner designer, Adorner adorner): base(null)
        {
            _behaviorService = behaviorService;
            _changeService = changeService;
            _selectionService = selectionService;
            _designer = designer;
            _gridAdorner = adorner;
            // Null when the designed component is not a BrateTraBase; HoverColumn, Paint and the
            // other members check _flex for null.
            _flex = _designer.Component as BrateTraBase;

            _selectionService.SelectionChanged += new EventHandler(selectionService_SelectionChanged);
            _changeService.ComponentChanged += new ComponentChangedEventHandler(changeService_ComponentChanged);



            // The behavior gets this glyph so it can pass mouse events back to the OnMouse
            // methods.
            GridBehavior behavior = new GridBehavior(this);
            SetBehavior(behavior);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        public virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                //disconnect the selection and change services if allocated
                if (_selectionService != null) _selectionService.SelectionChanged -= new
                    EventHandler(selectionService_SelectionChanged);
                if (_changeService != null) _changeService.ComponentChanged -= new
                    ComponentChangedEventHandler(changeService_ComponentChanged);
            }
        }

        /// <summary>
        /// Gets the bounds of the glyph in the parent's ClientCoordinates.
        /// </summary>
        /// <remarks>We do not override the point where the control resides
        /// since the designer adorner will take care of that.</remarks>
        public override Rectangle Bounds
        {
            get
            {
                //we do not want to have the base class recognize hits, etc., all stuff is done manually.
                return Rectangle.Empty;
            }
        }

        public int HoverColumn
        {
            get
            {
                // Drops a stale index when columns were removed after the hover was set; for
                // example, a hover of 5 with only 4 columns left reads as -1.
                if (_flex != null && _hoverCol >= _flex.Cols.Count) _hoverCol = -1;
                return _hoverCol;
            }
            set
            {
                if (_flex != null && _hoverCol != value)
                {
                    // Only a real column (value above -1) needs _designer.OnChanging() to return
                    // true; if it returns false, the old hover stays. Clearing to -1 is always
                    // allowed.
                    if (value > -1 && !_designer.OnChanging()) return;
                    _hoverCol = value;
                    _behaviorService.Invalidate();
                }
            }
        }

        public void OnMouseMove(MouseButtons button, Point mouseLoc)
        {
            // Hover highlighting applies only while the grid is the primary selection, so any
            // other selection clears it.
            if (_selectionService.PrimarySelection != _flex)
            {
                HoverColumn = -1;
                return;
            }

            if (button == MouseButtons.None)
            {
                // The column comes from the grid's own HitTest. Moves made with a button held are
                // ignored, so a drag keeps the current highlight.
                HoverColumn = _flex.HitTest().Column;

            }
        }

        public void OnMouseLeave()
        {
            HoverColumn = -1;
        }

        public void OnMouseDown(MouseButtons button, Point mouseLoc)
        {
            if (button == MouseButtons.Left)
            {
                if (HoverColumn < 0)
                    return;

                // If OnChanging returns false, the click leaves the action lists untouched.
                if (!_designer.OnChanging())
                {
                    return;
                }

                // Without the action UI service, the click has no effect.
                DesignerActionUIService svc = _designer._designerActionUISvc;
                if (svc != null)
                {
                    svc.HideUI(_flex);
                    // Clearing first leaves the column's list as the only one shown when the UI
                    // reopens.
                    _designer.ActionLists.Clear();
                    Column col = _flex.Cols[HoverColumn];
                    _designer.ActionLists.Add(new ColumnActionList(_designer ,col));
                    svc.ShowUI(_flex);
                }
            }
        }

        public override void Paint(PaintEventArgs e)
        {
            if (_behaviorService == null || e.Graphics == null ||
                HoverColumn < 0 || _flex == null ||
                _flex.Rows.Count <= 0 || _flex.Cols.Count <= 0) 
                return;
            
            // Starts from the column's cell in row 0. The huge height, clipped to the client area,
            // stretches the rectangle to the bottom of the visible grid.
            Rectangle rc = _flex.GetCellRect(0, HoverColumn, false);
            rc.Height = 32000;
            rc.Intersect(_flex.ClientRectangle);
            // The rectangle goes from grid client coordinates to screen coordinates and then to
            // adorner window coordinates, where the glyph paints.
            rc = _flex.RectangleToScreen(rc);
            rc.Location = _behaviorService.ScreenToAdornerWindow(rc.Location);

            // A translucent fill (alpha 60) over the whole column.
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(60, VisualStyleInformation.ControlHighlightHot)))
            {
                e.Graphics.FillRectangle(brush, rc);
            }
            using (SolidBrush brush = new SolidBrush(VisualStyleInformation.ControlHighlightHot))
            {
                // Excluding the rectangle shrunk by 2 leaves only a 2-pixel frame for the solid
                // fill; a 100x200 area keeps its inner 96x196 clear.
                rc.Inflate(-2, -2);
                e.Graphics.ExcludeClip(rc);
                rc.Inflate(2, 2);

                e.Graphics.FillRectangle(brush, rc);
            }

            

        }

        private Rectangle GetHoverBounds()
        {
            if (_flex.Rows.Count <= 0) return Rectangle.Empty;

            // this rectangle will be used for OnEnter highlight rect and for hit testing
            // we make it width of grid and height == fixed row height or first row height if no fixed rows
            Rectangle rcHit = _flex.ClientRectangle;
            // The band is as wide as the client area and as tall as the first non-fixed row.
            if (_flex.Rows.Count > _flex.Rows.Fixed && _flex.Cols.Count > 0)
            {
                Rectangle rc = _flex.GetCellRect(_flex.Rows.Fixed, 0);
                rcHit.Y = rc.Y;
                rcHit.Height = rc.Height;
            }
            else
            {
                // With no scrollable rows, the band is one default row height tall, just under the
                // last row.
                rcHit.Y = _flex.GetCellRect(_flex.Rows.Count - 1, 0).Bottom;
                rcHit.Height = _flex.Rows.DefaultSize;
            }

            // convert to control coordinates (required to do hit testing)
            Point ptToolStripOffset = _behaviorService.ControlToAdornerWindow(_flex);
            rcHit.Offset(ptToolStripOffset);

            return rcHit;
        }

        public override Cursor GetHitTest(Point pt)
        {
            // Returning null leaves the cursor to other behaviors. The checks run only while the
            // grid is selected and no mouse button is down.
            if (_selectionService.PrimarySelection == _flex &&
                Control.MouseButtons == MouseButtons.None)
            {
                HitTestTypeEnum hitType = _flex.HitTest().Type;

                // provide feedback for hovering    
                if (GetHoverBounds().Contains(pt) && hitType != HitTestTypeEnum.RowFreeze)
                {
                    return Cursors.Hand;
                }

                // avoid changing the cursor on GridBehavior when the mouse is on a column header
                if (hitType == HitTestTypeEnum.ColumnHeader)
                {
                    return Cursors.Default;
                }
            }
            return null;
        }

        #region event handlers
        private void selectionService_SelectionChanged(object sender, EventArgs e)
        {
            // The adorner draws only while the grid is the primary selection.
            _gridAdorner.Enabled = object.ReferenceEquals(_selectionService.PrimarySelection, _flex);
        }

        private void changeService_ComponentChanged(object sender, ComponentChangedEventArgs e)
        {
            // Only changes to the grid's size or position matter. Member is null when the whole
            // component is reported changed, and those notifications are ignored.
            if (object.ReferenceEquals(e.Component, _flex) && e.Member != null)
            {
                switch (e.Member.Name)
                {
                    case "Size":
                    case "Height":
                    case "Width":
                    case "Location":
                        _gridAdorner.Invalidate(); // invalidating parent redundant, actually
                        break;
                }
            }
        }
        #endregion


        #region fields
        BrateTraBase _flex;
        BehaviorService _behaviorService;
        IComponentChangeService _changeService;
        ISelectionService _selectionService;
        GridDesigner _designer;
        Adorner _gridAdorner;
        /// <summary>
        /// -1 means no column is hovered.
        /// </summary>
        int _hoverCol = -1;

        #endregion

    }
}
