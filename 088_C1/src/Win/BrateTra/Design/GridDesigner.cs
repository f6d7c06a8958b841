/*
 * Adds design-time support to the grid control: context-menu verbs, a smart-tag panel, change
 * notifications and mouse hit-testing. When the grid is initialized, GridDesigner fetches the
 * host's design services, adds an Adorner holding a GridGlyph, and hooks column resize and drag so
 * they reach OnChanged. The style and column dialogs call OnComponentChanging before the edit and
 * OnComponentChanged only on OK, so the host's undo covers the whole dialog. GetHitTest passes
 * mouse input to the live grid over headers, resize zones and the scroll-bar strip.
 * AlignmentMapper converts between TextAlignEnum values and a pair of horizontal and vertical
 * indices.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using C1.Win.BrateTra.Util.BaseControls;

namespace C1.Win.BrateTra.Design
{
    /// <summary>
    /// Converts a horizontal index (0 general, 1 left, 2 center, 3 right) and a vertical index (0
    /// top, 1 center, 2 bottom) to a TextAlignEnum value and back.
    /// </summary>
    internal class AlignmentMapper
    {
        /// <summary>
        /// Lookup table built on first use and shared by all callers; the row is the vertical index
        /// and the column is the horizontal index.
        /// </summary>
        private static TextAlignEnum[,] _ta;

        internal static TextAlignEnum MapToTextAlign(int ha, int va)
        {
            if (_ta == null)
            {
                _ta = new TextAlignEnum[3, 4];
                _ta[0, 0] = TextAlignEnum.GeneralTop;
                _ta[0, 1] = TextAlignEnum.LeftTop;
                _ta[0, 2] = TextAlignEnum.CenterTop;
                _ta[0, 3] = TextAlignEnum.RightTop;
                _ta[1, 0] = TextAlignEnum.GeneralCenter;
                _ta[1, 1] = TextAlignEnum.LeftCenter;
                _ta[1, 2] = TextAlignEnum.CenterCenter;
                _ta[1, 3] = TextAlignEnum.RightCenter;
                _ta[2, 0] = TextAlignEnum.GeneralBottom;
                _ta[2, 1] = TextAlignEnum.LeftBottom;
                _ta[2, 2] = TextAlignEnum.CenterBottom;
                _ta[2, 3] = TextAlignEnum.RightBottom;
            }
            // Indexed as [va, ha], so ha=2 with va=1 reads _ta[1, 2], which is CenterCenter. An ha
            // outside 0–3 or a va outside 0–2 throws IndexOutOfRangeException.
            return _ta[va, ha];
        }

        /// <summary>
        /// Returns the column index used by MapToTextAlign; the General* values and any other value
        /// fall to the default and give 0.
        /// </summary>
        internal static int MapToHorzAlignment(SellaRex style)
        {
            switch (style.TextAlign)
            {
                case TextAlignEnum.LeftTop:
                case TextAlignEnum.LeftCenter:
                case TextAlignEnum.LeftBottom:
                    return 1;

                case TextAlignEnum.CenterTop:
                case TextAlignEnum.CenterCenter:
                case TextAlignEnum.CenterBottom:
                    return 2;

                case TextAlignEnum.RightTop:
                case TextAlignEnum.RightCenter:
                case TextAlignEnum.RightBottom:
                    return 3;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Returns the row index used by MapToTextAlign; every Top value falls to the default and
        /// gives 0. Passing both results back into MapToTextAlign returns the original value for
        /// each of the twelve table entries.
        /// </summary>
        internal static int MapToVertAlignment(SellaRex style)
        {
            switch (style.TextAlign)
            {
                case TextAlignEnum.LeftCenter:
                case TextAlignEnum.CenterCenter:
                case TextAlignEnum.RightCenter:
                case TextAlignEnum.GeneralCenter:
                    return 1;

                case TextAlignEnum.LeftBottom:
                case TextAlignEnum.CenterBottom:
                case TextAlignEnum.RightBottom:
                case TextAlignEnum.GeneralBottom:
                    return 2;

                default:
                    return 0;
            }
        }
    }

    /// <summary>
    /// ControlDesigner for the BrateTra control.
    /// </summary>
    public class GridDesigner : ControlDesigner
    {
        /// <summary>
        /// Filled by InitializeServices and handed to GridGlyph and the action lists; a field stays
        /// null when the host does not offer that service.
        /// </summary>
        internal IComponentChangeService _changeService    = null;
        internal ISelectionService _selectionService       = null;
        internal BehaviorService _behaviorSvc              = null;
        internal DesignerActionUIService _designerActionUISvc = null;
        internal Adorner _adorner                          = null;
        private GridGlyph _glyph;
    #region Designer action lists

        private DesignerActionListCollection _actions;


        /// <summary>
        /// Returns a collection of design-time actions associated with the control.
        /// These actions are displayed when the user presses the small tasks block in
        /// the upper right corner of the control at design-time.
        /// </summary>
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // Built on the first read. ColumnTasks and GridTasks later clear and refill this
                // same collection to switch the smart-tag panel between grid and column tasks.
                if (_actions == null)
                {
                    _actions = new DesignerActionListCollection();
                    _actions.Add(new GridDesignerActionList(this,
                        (ISelectionService)GetService(typeof(ISelectionService))));
                }
                return _actions;
            }
        }

        #endregion end designer action lists

    #region Designer's public interface

        /// <summary>
        /// Initializes the designer with the specified component.
        /// </summary>
        /// <param name="component">The component to edit with this designer.</param>
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            // Components that are not a BrateTraBase keep only the base designer behaviour: no
            // verbs, no handlers, no services and no adorner.
            BrateTraBase grid = component as BrateTraBase;
            if (grid != null)
            {
                // Add design-time items to the context menu of the grid.
                Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("About BrateTra..."), new EventHandler(ShowAboutBox)));
                Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("Styles..."), new EventHandler(EditStyles)));
                Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("Designer..."), new EventHandler(EditColumns)));

                // Resizing or dragging a column in the designer changes the grid directly, so
                // these handlers call OnChanged to report the change to the host.
                grid.AfterResizeColumn += new RowColEventHandler(_flex_AfterResizeColumn);
                grid.AfterDragColumn += new DragRowColEventHandler(_flex_AfterDragColumn);

                // Services must be fetched first, because InitializeAdorners needs _behaviorSvc
                // and passes the other services to the glyph.
                InitializeServices();
                InitializeAdorners();
            }
        }

        /// <summary>
        /// Displays the about box of the grid.
        /// </summary>
        /// <param name="sender">Ignd</param>
        /// <param name="e">Ignd</param>
        private void ShowAboutBox(object sender, EventArgs e)
        {
            BrateTraBase _flex = Control as BrateTraBase;
            if (_flex != null)
            {
                _flex.ShowAboutBox();
            }
        }

        /// <summary>
        /// Displays the style editor dialog box so user can change the appearance of 
        /// the grid at design-time.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void EditStyles(object sender, EventArgs e)
        {
            BrateTraBase _flex = Control as BrateTraBase;
            if (_flex == null)
                return;
            IComponentChangeService changeService = (IComponentChangeService)_flex.Site.GetService(typeof(IComponentChangeService));
            if (changeService != null)
            {
                // component change MUST be declared BEFORE any modification,
                // so that undo mechanism works properly
                changeService.OnComponentChanging(_flex, null);
            }
            using (GridStyleEditorForm dlg = new GridStyleEditorForm(_flex.Styles))
            {
                DialogResult res = dlg.ShowDialog();
                // OnComponentChanged is raised only when the dialog returns OK, so only accepted
                // edits are reported as changes.
                if (res == DialogResult.OK && changeService != null)
                {
                    changeService.OnComponentChanged(_flex, null, null, null);
                }
            }
        }

        /// <summary>
        /// Displays the Column Collection Editor dialog box so user can create/delete/modify columns of 
        /// the grid at design-time.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void EditColumns(object sender, EventArgs e)
        {
            BrateTraBase _flex = Control as BrateTraBase;
            if (_flex == null)
                return;

            IComponentChangeService changeService = (IComponentChangeService)_flex.Site.GetService(typeof(IComponentChangeService));
            if (changeService != null)
            {
                // component change MUST be declared BEFORE any modification,
                // so that undo mechanism works properly
                changeService.OnComponentChanging(_flex, null);
            }
            using (GridColumnEditorForm dlg = new GridColumnEditorForm(_flex))
            {
                DialogResult res = dlg.ShowDialog();
                if (res == DialogResult.OK && changeService != null)
                {
                    changeService.OnComponentChanged(_flex, null, null, null);
                }
            }
        }
    #endregion end public interface

        protected override void Dispose(bool disposing)
        {
            BrateTraBase _flex = Control as BrateTraBase;
            if (_flex != null)
            {
                // Removing a newly created delegate works because delegates compare equal when
                // they share the same target and method.
                _flex.AfterResizeColumn -= new RowColEventHandler(_flex_AfterResizeColumn);
                _flex.AfterDragColumn -= new DragRowColEventHandler(_flex_AfterDragColumn);
            }

            // Takes the adorner, and with it the glyph, out of the behaviour service so it is no
            // longer drawn or hit-tested once this designer is gone.
            if (_behaviorSvc != null && _behaviorSvc.Adorners != null)
            {
                _behaviorSvc.Adorners.Remove(_adorner);
            }
            base.Dispose(disposing);
        }
    #region Design services

        
        private void InitializeServices()
        {
            _changeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            _selectionService = GetService(typeof(ISelectionService)) as ISelectionService;
            _behaviorSvc = GetService(typeof(BehaviorService)) as BehaviorService;
            _designerActionUISvc = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
        }

        /// <summary>
        /// Registers one Adorner holding one GridGlyph; if the host has no BehaviorService, no
        /// adorner is created.
        /// </summary>
        private void InitializeAdorners()
        {
            // NOTE: We can use _behaviorSvc to hit-test the glyphs we implement
            // against a point that is in the ADORNER'S COORDINATE SPACE...
            if (_behaviorSvc != null)
            {
                _adorner = new Adorner();
                _behaviorSvc.Adorners.Add(_adorner);
                _glyph = new GridGlyph(_behaviorSvc, _changeService, _selectionService, this,
                    _adorner);
                _adorner.Glyphs.Add(_glyph);
            }
        }
    #endregion

    #region Event handcoding        	

        private void _flex_AfterResizeColumn(object sender, RowColEventArgs e)
        {
            OnChanged();
        }
        private void _flex_AfterDragColumn(object sender, DragRowColEventArgs e)
        {
            OnChanged();
        }
        /// <summary>
        /// Raises no notification itself. It only reports whether the grid is sited and a change
        /// service is available, and callers use it as a gate before they edit.
        /// </summary>
        internal bool OnChanging()
        {
            BrateTraBase _flex = Control as BrateTraBase;
            if (_flex != null && _flex.Site != null)
            {
                IComponentChangeService changeService = (IComponentChangeService)
                    _flex.Site.GetService(typeof(IComponentChangeService));
                if (changeService != null)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Called after a modification. It raises changing and changed back to back with a null
        /// member, which marks the whole grid as changed so the host re-serializes it. Any
        /// exception is shown in a message box instead of propagating.
        /// </summary>
        internal void OnChanged()
        {
            BrateTraBase _flex = Control as BrateTraBase;
            if (_flex != null && _flex.Site != null)
            {
                IComponentChangeService changeService = (IComponentChangeService)
                    _flex.Site.GetService(typeof(IComponentChangeService));
                if (changeService != null)
                {
                    try
                    {
                        changeService.OnComponentChanging(_flex, null);
                        changeService.OnComponentChanged(_flex, null, null, null);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Microsoft Visual Studio");
                    }
                }
            }
        }
        #endregion   
        /// <summary>
    /// That's the point where we define what, if any part of the control will be considered active by Windows Forms design environment. 
    /// Here we hit test our control, we are only interested in the headers, the column resize area and the scroll bars.
    /// </summary>
    /// <param name="pt">A Point.</param>
    /// <returns>True if a hit test was successful.</returns>
    protected override bool GetHitTest(Point pt) 
    {
        // Custom hit-testing applies only while the grid is selected. For an unselected grid the
        // base result is used, so a click selects it first.
        if (_selectionService != null && _selectionService.GetComponentSelected(Control))
        {
            HitTestTypeEnum hitTest = this.HitTestGrid(pt);
            switch (hitTest)
            {
                case HitTestTypeEnum.ColumnHeader:
                case HitTestTypeEnum.RowHeader:
                // Returning true passes the mouse to the running grid, so header clicks and column
                // resizing work on the design surface.
                case HitTestTypeEnum.ColumnResize:	return true;
                case HitTestTypeEnum.None:
                    if (this.HitTestScrollBars(pt))
                        return true;
                    break;
            }
        }
        return base.GetHitTest (pt);
    }

    private HitTestTypeEnum HitTestGrid(Point pt)
    {
        BrateTraBase _flex = Control as BrateTraBase;
        if ( _flex != null )
        {
            // The point arrives in screen coordinates and is converted to client coordinates
            // before the grid's own HitTest.
            pt = _flex.PointToClient(pt);
            return _flex.HitTest(pt).Type;
        }
        return HitTestTypeEnum.None;
    }

    private bool HitTestScrollBars(Point pt)
    {
		BrateTraBase _flex = Control as BrateTraBase;
		if ( _flex != null )
		{
			ScrollBars bars = _flex.ScrollBars;
			if ( bars != ScrollBars.None )
			{
				System.Drawing.Rectangle rc = _flex.ScrollableRectangle;
				pt = _flex.PointToClient(pt);
				// Only the strip below the scrollable rectangle is tested. With a bottom of 200
				// and a right edge of 300, client point (150, 210) gives true and (310, 210) gives
				// false.
				return ( pt.Y > rc.Bottom && pt.X <= rc.Right );
			}
		}
		return false;
	}
    
}
}
