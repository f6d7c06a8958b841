/*
 * Provides design-time support for Windows Forms controls. An abstract control designer fetches
 * designer services when it is initialized. It installs two adorners: a selection glyph that
 * paints nothing, and a status glyph that draws a name tooltip under the hovered control. It
 * builds a floating toolbar through an overridable CreateMainFloatie hook, and it implements the
 * floatie owner and adapter interfaces. Through these the toolbar and its pop-up forms read
 * selection, mouse-over state and positions, and route edits through the component change service.
 * Two concrete designers fill the toolbar for a calendar and a schedule control, and an icon
 * picker control completes the file.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.MisaVia.Design
{
    #region UI Support

    /// <summary>
    /// Contract between the designer and the glyphs, floatie toolbar and pop-up forms. It exposes
    /// screen and adorner-window geometry, tooltip state, the main floatie, designer services, and
    /// the change-notification pair that wraps a property edit.
    /// </summary>
    internal interface IFloatieAdapter : C1.Util.Design.Floaties.IFloatieOwner, System.IServiceProvider
    {
        System.Drawing.Point Location { get; }
        System.Drawing.Rectangle Bounds { get; }
        System.Windows.Forms.Design.Behavior.Adorner StatusAdorner { get; }
        string ControlNameForTooltip { get; }
        object ControlForTooltip { get; }
        bool FloatieFormShown { get; }
        bool IsFloatieVisible { get; }
        bool EnableUI { get; }
        C1.Util.Design.Floaties.MainFloatie MainFloatie { get; }
        System.ComponentModel.Design.ISelectionService SelectionService { get; }
        System.ComponentModel.Design.ComponentDesigner Designer { get; }
        System.IServiceProvider ServiceProvider { get; }
        System.ComponentModel.Design.DesignerActionUIService DesignerActionUIService { get; }
        System.ComponentModel.Design.IComponentChangeService ComponentChangeService { get; }
        void OnComponentChanged(object component,System.ComponentModel.MemberDescriptor member);
        bool OnBeforeComponentChanging(object component);
    }

    /// <summary>
    /// Subclasses populate _mainFloatie by overriding CreateMainFloatie. That hook runs during
    /// Initialize and again after every drag ends, so it must tolerate being called more than once
    /// on the same designer.
    /// </summary>
    internal abstract class BaseDesigner : System.Windows.Forms.Design.ControlDesigner, IFloatieAdapter
    {
        protected System.ComponentModel.Design.IDesignerHost _designerHost;
        protected System.ComponentModel.Design.IComponentChangeService _componentChangeService;
        private System.ComponentModel.Design.ISelectionService _selectionService;
        private System.ComponentModel.Design.DesignerActionUIService _designerActionUIService;

        /// <summary>
        /// Holds the SelectionGlyph; it is kept so the same instance can be removed on dispose or
        /// when the adorners are rebuilt after a drag.
        /// </summary>
        private System.Windows.Forms.Design.Behavior.Adorner _selectionAdorner;
        /// <summary>
        /// Holds the single StatusGlyph at Glyphs[0], which OnMouseEnter casts and updates.
        /// </summary>
        private System.Windows.Forms.Design.Behavior.Adorner _statusAdorner;

        protected C1.Util.Design.Floaties.MainFloatie _mainFloatie;
        /// <summary>
        /// The pop-up settings form that is currently open, if any; at most one is open at a time
        /// because ShowFloatieForm closes the previous one first.
        /// </summary>
        protected BaseFloatieForm _floatieForm;
        /// <summary>
        /// True between OnBeforeShowFloatieForm and OnAfterHideFloatieForm; read by floatie code
        /// through IFloatieAdapter.FloatieFormShown.
        /// </summary>
        private bool _floatieFormShown;
        /// <summary>
        /// Set by OnMouseEnter and cleared by OnMouseLeave; drives both the tooltip painting and
        /// ControlForTooltip.
        /// </summary>
        private bool _mouseOver;
        private bool _enableUI = true;

        /// <summary>
        /// Client-space offset of the toolbar menu; MenuPosition converts it to screen coordinates
        /// relative to the control's client origin.
        /// </summary>
        private static readonly System.Drawing.Point s_menuOffset = new System.Drawing.Point(26, -7);

        protected BaseDesigner()
        {
        }

        #region dispose Component Designer

        /// <summary>
        /// Undoes what Initialize and InitializeAdorners set up: the EndDrag subscription, any open
        /// pop-up form, the main floatie and both adorners, before the base designer is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                BehaviorService.EndDrag -= new System.Windows.Forms.Design.Behavior.BehaviorDragDropEventHandler(BehaviorService_EndDrag);

                if (_floatieForm != null)
                {
                    _floatieForm.Close();
                    _floatieForm = null;
                }
                if (_mainFloatie != null)
                {
                    _mainFloatie.Dispose();
                    _mainFloatie = null;
                }

                System.Windows.Forms.Design.Behavior.BehaviorServiceAdornerCollection adorners = BehaviorService.Adorners;
                adorners.Remove(_statusAdorner);
                adorners.Remove(_selectionAdorner);
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The services are fetched after base.Initialize so the designer is sited.
        /// InitializeAdorners then runs, which calls CreateMainFloatie, so subclasses must set any
        /// fields their override reads before calling this method.
        /// </summary>
        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize(component);

            _designerHost = this.GetService(typeof(System.ComponentModel.Design.IDesignerHost)) as System.ComponentModel.Design.IDesignerHost;
            _componentChangeService = this.GetService(typeof(System.ComponentModel.Design.IComponentChangeService)) as System.ComponentModel.Design.IComponentChangeService;
            _selectionService = this.GetService(typeof(System.ComponentModel.Design.ISelectionService)) as System.ComponentModel.Design.ISelectionService;
            _designerActionUIService = this.GetService(typeof(System.ComponentModel.Design.DesignerActionUIService)) as System.ComponentModel.Design.DesignerActionUIService;

            BehaviorService.EndDrag += new System.Windows.Forms.Design.Behavior.BehaviorDragDropEventHandler(BehaviorService_EndDrag);

            InitializeAdorners();
        }

        #endregion dispose Component Designer

        #region Control State

        /// <summary>
        /// Creates fresh adorner instances each time, so calling it again after removing the old
        /// adorners (as BehaviorService_EndDrag does) does not register duplicates.
        /// </summary>
        private void InitializeAdorners()
        {
            System.Windows.Forms.Design.Behavior.BehaviorServiceAdornerCollection adorners = BehaviorService.Adorners;

            _selectionAdorner = new System.Windows.Forms.Design.Behavior.Adorner();
            _selectionAdorner.Glyphs.Add(new SelectionGlyph(this));
            adorners.Add(_selectionAdorner);

            _statusAdorner = new System.Windows.Forms.Design.Behavior.Adorner();
            _statusAdorner.Glyphs.Add(new StatusGlyph(this));
            adorners.Add(_statusAdorner);

            CreateMainFloatie();
        }

        protected virtual void CreateMainFloatie()
        {
        }

        /// <summary>
        /// Explicit IServiceProvider implementation that forwards to the designer's own GetService,
        /// letting the adapter be handed out as a service provider.
        /// </summary>
        object System.IServiceProvider.GetService(Type serviceType)
        {
            return GetService(serviceType);
        }

        /// <summary>
        /// Looks up the data source provider service on each access; the result is null when the
        /// host does not offer it.
        /// </summary>
        public System.ComponentModel.Design.Data.DataSourceProviderService DsProvider
        {
            get { return (System.ComponentModel.Design.Data.DataSourceProviderService)this.GetService(typeof(System.ComponentModel.Design.Data.DataSourceProviderService)); }
        }

        public override System.ComponentModel.Design.DesignerActionListCollection ActionLists
        {
            // A new collection is built on every get: the BaseDesignerActionList comes first,
            // followed by whatever lists the base designer supplies.
            get
            {
                System.ComponentModel.Design.DesignerActionListCollection actions = new System.ComponentModel.Design.DesignerActionListCollection();
                actions.Add(new BaseDesignerActionList(this));
                actions.AddRange(base.ActionLists);
                return actions;
            }
        }
        
        /// <summary>
        /// Adds a shadow EnableUI property owned by the designer type, not by the control. Its
        /// design-only attribute keeps the value as design-time state, and its default of true
        /// matches the initial field value.
        /// </summary>
        protected override void PreFilterProperties(System.Collections.IDictionary props)
        {
            base.PreFilterProperties(props);

            // add our new properties
            props["EnableUI"] = System.ComponentModel.TypeDescriptor.CreateProperty(this.GetType(), "EnableUI", typeof(bool),
                new System.Attribute[] { 
                    new Localization.C1CategoryAttribute("Design"),
                    System.ComponentModel.DesignOnlyAttribute.Yes,
                    new System.ComponentModel.DefaultValueAttribute(true),
                    new Localization.C1DescriptionAttribute("Design.EnableUI","Specifies whether the Smart Designer is enabled.")
                    });
        }

        public virtual bool EnableUI
        {
            get { return _enableUI; }
            set
            {
                // The value changes only if it actually differs and the change service accepts the
                // pending change. The full notification is raised only after the field is updated,
                // so a refused change leaves the old value untouched.
                if(_enableUI!=value && ((IFloatieAdapter)this).OnBeforeComponentChanging(this.Component))
                {
                    _enableUI = value;
                    RaiseComponentChanged(null, null, null);
                }
            }
        }
        #endregion Control State

        #region Floatie

        void IFloatieAdapter.OnComponentChanged(object component,
            System.ComponentModel.MemberDescriptor member)
        {
            // Raises the completed-change notification with no old or new value, meant to pair
            // with a prior OnBeforeComponentChanging call.
            _componentChangeService.OnComponentChanged(component, member, null, null);
        }

        /// <summary>
        /// Returns false instead of propagating when the change service throws on the changing
        /// notification. The message is shown under the component's site name, and callers use the
        /// false result to skip the edit or restore the previous UI value.
        /// </summary>
        bool IFloatieAdapter.OnBeforeComponentChanging(object component)
        {
            try
            {
                _componentChangeService.OnComponentChanging(component, null);
                return true;
            }
            catch (Exception ex)
            {
                ShowErrorMessage(null, this.Component.Site.Name, ex.Message);
                return false;
            }
        }

        System.Windows.Forms.Control C1.Util.Design.Floaties.IFloatieOwner.Control
        {
            get { return Control; }
        }

        /// <summary>
        /// The toolbar is enabled only while the smart designer is switched on and this control is
        /// the primary selection.
        /// </summary>
        bool C1.Util.Design.Floaties.IFloatieOwner.FloatieEnabled()
        {
            return EnableUI && _selectionService.PrimarySelection == Control;
        }

        System.Windows.Forms.Form C1.Util.Design.Floaties.IFloatieOwner.FindForm()
        {
            return Control.FindForm();
        }

        System.ComponentModel.Design.IDesignerEventService C1.Util.Design.Floaties.IFloatieOwner.GetDesignerEventService()
        {
            return this.GetService(typeof(System.ComponentModel.Design.IDesignerEventService)) as System.ComponentModel.Design.IDesignerEventService;
        }

        bool C1.Util.Design.Floaties.IFloatieOwner.IsMouseOver()
        {
            return _mouseOver;
        }

        System.ComponentModel.Design.ISelectionService IFloatieAdapter.SelectionService
        {
            get { return _selectionService; }
        }

        System.ComponentModel.Design.DesignerActionUIService IFloatieAdapter.DesignerActionUIService
        {
            get { return _designerActionUIService; }
        }

        System.ComponentModel.Design.IComponentChangeService IFloatieAdapter.ComponentChangeService
        {
            get { return _componentChangeService; }
        }

        System.Drawing.Point C1.Util.Design.Floaties.IFloatieOwner.MenuPosition()
        {
            // Example: with the client origin at screen point (100, 200), the offset (26, -7)
            // yields a menu position of (126, 193).
            return Control.PointToScreen(s_menuOffset);
        }

        double C1.Util.Design.Floaties.IFloatieOwner.ZoomFactor()
        {
            // Zoom is fixed at 1, so the floatie code uses unscaled sizes for this designer.
            return 1;
        }

        /// <summary>
        /// Both theme callbacks are intentionally empty for this designer family.
        /// </summary>
        void C1.Util.Design.Floaties.IFloatieOwner.PopulateAppliedTheme()
        {
        }

        void C1.Util.Design.Floaties.IFloatieOwner.PopulateAvailableThemes()
        {
        }

        System.ComponentModel.Design.ComponentDesigner IFloatieAdapter.Designer
        {
            get { return this; }
        }

        System.IServiceProvider IFloatieAdapter.ServiceProvider
        {
            get { return this; }
        }

        bool IFloatieAdapter.IsFloatieVisible
        {
            // Unlike FloatieEnabled, this ignores EnableUI and checks only whether the control is
            // the primary selection.
            get { return _selectionService.PrimarySelection == Control; }
        }

        System.Drawing.Rectangle IFloatieAdapter.Bounds
        {
            // Returns the control's display rectangle, which is relative to the control; glyphs
            // add Location to place it in the adorner window.
            get { return Control.DisplayRectangle; }
        }

        C1.Util.Design.Floaties.MainFloatie IFloatieAdapter.MainFloatie
        {
            get { return _mainFloatie; }
        }

        bool IFloatieAdapter.FloatieFormShown
        {
            get { return _floatieFormShown; }
        }

        object IFloatieAdapter.ControlForTooltip
        {
            get
            {
                // Non-null only while the mouse is over the control or the main floatie is open;
                // ControlNameForTooltip turns a null here into an empty name.
                if (_mouseOver || _mainFloatie.IsOpen)
                    return Control;
                return null;
            }
        }

        string IFloatieAdapter.ControlNameForTooltip
        {
            get
            {
                var c = ((IFloatieAdapter)this).ControlForTooltip as System.ComponentModel.Component;
                return c == null ? string.Empty : c.Site.Name;
            }
        }

        /// <summary>
        /// Converts the control's position into adorner-window coordinates, the space in which the
        /// glyph bounds and the tooltip rectangle are drawn.
        /// </summary>
        System.Drawing.Point IFloatieAdapter.Location
        {
            get { return BehaviorService.ControlToAdornerWindow(Control); }
        }

        System.Windows.Forms.Design.Behavior.Adorner IFloatieAdapter.StatusAdorner
        {
            get { return _statusAdorner; }
        }

        /// <summary>
        /// Opens a pop-up settings form just below either the clicked toolbar item or, when no item
        /// is given, the floatie itself. The form is kept on screen, owned by the floatie, and
        /// tracked in _floatieForm until its FormClosed handler runs.
        /// </summary>
        public void ShowFloatieForm(C1.Util.Design.Floaties.FloatieBase floatie, System.Windows.Forms.ToolStripItem floatieItem, BaseFloatieForm form)
        {
            // Closing the previous form raises its FormClosed handler, which resets the previous
            // floatie's drop-down flag and disposes that form before the new one is attached.
            if (_floatieForm != null)
                _floatieForm.Close();

            System.Drawing.Point p;
            System.Drawing.Rectangle windowRect;

            // figure out our location
            p = floatieItem == null
                ? new System.Drawing.Point(floatie.Bounds.Left, floatie.Bounds.Bottom)
                : floatie.ToolStrip.PointToScreen(new System.Drawing.Point(floatieItem.Bounds.Left, floatieItem.Bounds.Bottom));

            windowRect = System.Windows.Forms.Screen.FromPoint(p).Bounds;

            // The form is shifted left or up so it stays on the screen that contains the anchor
            // point. For example, with the screen's right edge at 1920, p.X = 1800 and a form
            // width of 300, 2100 exceeds 1920, so p.X becomes 1620.
            if ((p.X + form.Width) > windowRect.Right)
                p.X = windowRect.Right - form.Width;

            if ((p.Y + form.Height) > windowRect.Bottom)
                p.Y = windowRect.Bottom - form.Height;

            // The cast requires the floatie to be a Form; owning the pop-up keeps it tied to the
            // floatie window.
            form.Owner = (System.Windows.Forms.Form)floatie;
            form.TopMost = true;

            // Marks the floatie as having an open drop-down until FloatieFormClosed clears the
            // flag when the form closes.
            floatie.InOwnerDropDown = true;

            _floatieForm = form;
            // The handler is attached before Show so that any close, including one triggered
            // during showing, runs the cleanup.
            _floatieForm.FormClosed += FloatieFormClosed;
            _floatieForm.Location = p;
            // The form is initialized with this adapter and the show notifications run before it
            // becomes visible, so FloatieFormShown is already true when it appears.
            _floatieForm.InitFloatieForm(this);
            OnBeforeShowFloatieForm();
            _floatieForm.Show();
        }

        /// <summary>
        /// Three overloads build an error dialog from different detail sets. An owner centres the
        /// dialog on that form, which must actually be a Form for the cast; with no owner it is
        /// centred on the screen, and in both cases it is shown modally and topmost.
        /// </summary>
        public static void ShowErrorMessage(System.Windows.Forms.IWin32Window owner,
            string componentname, string value, Type type, string extraMessage)
        {
            var dlg = new Forms.ErrorForm(componentname, value, type, extraMessage);

            if (owner != null)
            {
                dlg.Owner = (System.Windows.Forms.Form)owner;
                dlg.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            }
            else
            {
                dlg.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            }

            dlg.TopMost = true;
            dlg.ShowDialog();
        }

        public static void ShowErrorMessage(System.Windows.Forms.IWin32Window owner,
            string componentname, string value, string propertyName, string extraMessage)
        {
            var dlg = new Forms.ErrorForm(componentname, value, propertyName, extraMessage);

            if (owner != null)
            {
                dlg.Owner = (System.Windows.Forms.Form)owner;
                dlg.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            }
            else
            {
                dlg.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            }

            dlg.TopMost = true;
            dlg.ShowDialog();
        }

        public static void ShowErrorMessage(System.Windows.Forms.IWin32Window owner,
            string componentname, string message){
            var dlg = new Forms.ErrorForm(componentname, message);

            if (owner != null) {
                dlg.Owner = (System.Windows.Forms.Form)owner;
                dlg.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            }
            else {
                dlg.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            }

            dlg.TopMost = true;
            dlg.ShowDialog();
        }

        /// <summary>
        /// Cleanup after a pop-up form closes. It releases the owning floatie's drop-down flag and
        /// disposes the form. It then runs the after-hide notifications unless
        /// FloatieFormDeactivated flagged this close, and that flag is consumed so it affects only
        /// one close.
        /// </summary>
        private void FloatieFormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            if (_floatieForm != null)
            {
                var floatie = _floatieForm.Owner as C1.Util.Design.Floaties.FloatieBase;
                if (floatie != null)
                    floatie.InOwnerDropDown = false;

                _floatieForm.Dispose();
                _floatieForm = null;

                if (!_floatieDeactivated)
                    OnAfterHideFloatieForm();

                _floatieDeactivated = false;
            }
        }

        /// <summary>
        /// One-shot flag set by FloatieFormDeactivated and cleared in FloatieFormClosed; while set,
        /// the after-hide notifications are skipped.
        /// </summary>
        private bool _floatieDeactivated;

        internal void FloatieFormDeactivated()
        {
            _floatieDeactivated = true;
        }

        internal event System.EventHandler BeforeShowFloatieForm
        {
            add { _beforeShowFloatieForm += value; }
            remove { _beforeShowFloatieForm -= value; }
        }

        private System.EventHandler _beforeShowFloatieForm;
        /// <summary>
        /// The shown flag is set before subscribers run so they already observe FloatieFormShown as
        /// true. The status adorner is invalidated last so it repaints with the new state.
        /// </summary>
        private void OnBeforeShowFloatieForm()
        {
            _floatieFormShown = true;
            if (_mainFloatie != null)
                _mainFloatie.ShowHelp = false;

            if (_beforeShowFloatieForm != null)
                _beforeShowFloatieForm(this, EventArgs.Empty);

            _statusAdorner.Invalidate();
        }

        internal event System.EventHandler AfterHideFloatieForm
        {
            add { _afterHideFloatieForm += value; }
            remove { _afterHideFloatieForm -= value; }
        }

        private System.EventHandler _afterHideFloatieForm;
        /// <summary>
        /// Mirror of OnBeforeShowFloatieForm: it clears the flag first, notifies subscribers,
        /// restores the help display and repaints the status adorner.
        /// </summary>
        internal void OnAfterHideFloatieForm()
        {
            _floatieFormShown = false;

            if (_afterHideFloatieForm != null)
                _afterHideFloatieForm(this, EventArgs.Empty);

            if (_mainFloatie != null)
                _mainFloatie.ShowHelp = true;

            _statusAdorner.Invalidate();
        }

        /// <summary>
        /// Closes the current pop-up form, if one is open, and clears the reference; the form's own
        /// FormClosed handler also runs as part of Close.
        /// </summary>
        internal void CloseFloatieForm()
        {
            if (_floatieForm != null)
            {
                _floatieForm.Close();
                _floatieForm = null;
            }
        }

        /// <summary>
        /// Closes the toolbar by setting IsOpen rather than disposing it, so the same main floatie
        /// can be reopened later.
        /// </summary>
        internal void CloseMainFloatie()
        {
            if (_mainFloatie != null)
                _mainFloatie.IsOpen = false;
        }

        /// <summary>
        /// Before a drag starts, the pop-up form is closed and the toolbar hidden so they do not
        /// stay at the control's old position.
        /// </summary>
        protected override void OnMouseDragBegin(int x,  int y)
        {
            if (_floatieForm != null)
                _floatieForm.Close();
            if (_mainFloatie != null)
                _mainFloatie.Hide();

            base.OnMouseDragBegin(x, y);
        }

        /// <summary>
        /// After any drag ends, the pop-up form and main floatie are discarded and both adorners
        /// removed. Everything is then rebuilt through InitializeAdorners, which calls
        /// CreateMainFloatie again, and the behavior service repaints. This also resets the status
        /// glyph's cached tooltip position.
        /// </summary>
        private void BehaviorService_EndDrag(object sender, System.Windows.Forms.Design.Behavior.BehaviorDragDropEventArgs e)
        {
            if (_floatieForm != null)
            {
                _floatieForm.Close();
                _floatieForm = null;
            }
            if (_mainFloatie != null)
            {
                _mainFloatie.Dispose();
                _mainFloatie = null;
            }

            System.Windows.Forms.Design.Behavior.BehaviorServiceAdornerCollection adorners = BehaviorService.Adorners;
            adorners.Remove(_statusAdorner);
            adorners.Remove(_selectionAdorner);
            InitializeAdorners();
            BehaviorService.Invalidate();
        }

        #endregion Floatie


        protected override void OnMouseEnter()
        {
            // The flag must be set before ControlNameForTooltip is read, because ControlForTooltip
            // returns null unless the mouse is over the control or the floatie is open.
            _mouseOver = true;

            if (EnableUI)
            {
                ((StatusGlyph) _statusAdorner.Glyphs[0]).Text = ((IFloatieAdapter) this).ControlNameForTooltip + " - " +
                                                                this.Component.GetType().FullName;
                _statusAdorner.Invalidate();
            }
            base.OnMouseEnter();
        }

        protected override void OnMouseLeave()
        {
            // Clearing the flag is enough to hide the tooltip, because StatusGlyph.Paint returns
            // early when IsMouseOver is false; the invalidate forces that repaint.
            _mouseOver = false;

            if (EnableUI)
                _statusAdorner.Invalidate();

            base.OnMouseLeave();
        }
    }
}

namespace C1.Win.MisaVia.Design
{
    /// <summary>
    /// Glyph that covers the control's area in adorner-window coordinates but paints nothing and
    /// never claims a hit test, so mouse input passes through to the normal designer behavior.
    /// </summary>
    internal class SelectionGlyph : System.Windows.Forms.Design.Behavior.Glyph
    {
        IFloatieAdapter _adapter;

        public SelectionGlyph(IFloatieAdapter adapter)
            : base(null)
        {
            _adapter = adapter;
        }

        public override Rectangle Bounds
        {
            get
            {
                // Example: a display rectangle of (0, 0, 300, 200) with the control at
                // adorner-window point (40, 60) gives bounds of (40, 60, 300, 200).
                Rectangle bounds = _adapter.Bounds;
                bounds.Offset(_adapter.Location);
                return bounds;
            }
        }

        public override void Paint(PaintEventArgs pe)
        {
        }
        public override System.Windows.Forms.Cursor GetHitTest(Point p)
        {
            return null;
        }
    }

    /// <summary>
    /// Glyph that draws a tooltip-style box with the Text value below the hovered control. The
    /// box's rectangle is measured once and cached until Text changes or the glyph is recreated.
    /// </summary>
    internal class StatusGlyph : System.Windows.Forms.Design.Behavior.Glyph
    {
        IFloatieAdapter _adapter;
        private string _tooltipText = string.Empty;
        private Rectangle _tooltipLocation;
        /// <summary>
        /// Starts true so the first paint with text measures the tooltip; set again whenever Text
        /// changes.
        /// </summary>
        private bool _needComputeLocation = true;

        public StatusGlyph(IFloatieAdapter adapter)
            : base(null)
        {
            _adapter = adapter;
        }

        private static System.Drawing.Font Font
        {
            get { return System.Windows.Forms.Control.DefaultFont; }
        }

        public override void Paint(PaintEventArgs e)
        {
            // Nothing is drawn unless the mouse is over the control, the smart designer is enabled
            // and there is text to show.
            if (!_adapter.IsMouseOver() || !_adapter.EnableUI)
                return;

            if (string.IsNullOrEmpty(Text))
                return;

            var g = e.Graphics;
            if (_needComputeLocation)
            {
                // The measured size gets 2 extra pixels per dimension to leave room for the
                // border. For example, text measured at 120 by 13 with a control 200 high located
                // at (50, 40) gives the rectangle (60, 250, 122, 15): 10 pixels in from the
                // control's left edge and 10 pixels below its bottom.
                SizeF sz = g.MeasureString(_tooltipText, Font);
                sz.Width += 2;
                sz.Height += 2;
                _tooltipLocation = new Rectangle(10,
                    _adapter.Bounds.Height + 10, (int) sz.Width, (int) sz.Height);
                _tooltipLocation.Offset(_adapter.Location);
                _needComputeLocation = false;
            }
            g.FillRectangle(SystemBrushes.Info, _tooltipLocation);
            g.DrawRectangle(SystemPens.InfoText, _tooltipLocation);
            g.DrawString(_tooltipText, Font, SystemBrushes.ControlText, _tooltipLocation);
        }

        /// <summary>
        /// Returning null means this glyph never takes over mouse handling.
        /// </summary>
        public override System.Windows.Forms.Cursor GetHitTest(Point p)
        {
            return null;
        }

        internal string Text
        {
            get{ return _tooltipText; }
            set
            {
                // Only a different string clears the cached rectangle, so setting the same text
                // repeatedly does not trigger remeasuring.
                if (_tooltipText!=value)
                {
                    _needComputeLocation = true;
                    _tooltipText = value;
                }
            }
        }
    }

    #endregion UI Support
}

namespace C1.Win.MisaVia.Design
{
	/// <summary>
	/// Designer for the calendar control. It adds calendar and localization action lists and a
	/// toolbar with appearance, properties, parameters and localize buttons, each opening a pop-up
	/// form bound to the calendar.
	/// </summary>
	internal class C1CalendarDesigner : BaseDesigner
	{
		#region private fields
		private C1Calendar _calendar;
		private System.ComponentModel.Design.DesignerActionListCollection _actions;
		#endregion private fields

		public override void Initialize(System.ComponentModel.IComponent component)
		{
			// The calendar field is set before base initialization, because base initialization
			// creates the toolbar whose button handlers use it.
			_calendar = (C1Calendar)component;
			base.Initialize (component);
		}

		#region public properties
		internal C1Calendar Calendar
		{
			get { return _calendar; }
		}
		protected override void OnContextMenu(int x, int y)
		{
			base.OnContextMenu (x, y);
		}
		#endregion public properties

		#region overrides
		#region ActionLists
		public override System.ComponentModel.Design.DesignerActionListCollection ActionLists
		{
			get
			{
				// The collection is built once and cached. Unlike the base override, it holds only
				// the calendar and localization lists, without BaseDesignerActionList or the base
				// designer's lists.
				if(_actions == null)
				{
					_actions = new System.ComponentModel.Design.DesignerActionListCollection();
					_actions.Add(new C1CalendarActionList(this, (C1Calendar)Control));
					_actions.Add(new C1.Win.Localization.Design.LocalizeActionList(Control, this));
				}
				return _actions;
			}
		}
		#endregion ActionLists
		#endregion overrides
        #region floaties
        protected override void CreateMainFloatie()
        {
            // Each button is added to the toolbar in order. Images come from resources in this
            // designer's assembly, except the parameters button, which converts an icon resource
            // located by the MisaVia type.
            this._mainFloatie = new C1.Util.Design.Floaties.MainFloatie(this);

            var themeButton = new System.Windows.Forms.ToolStripButton();
            themeButton.Image = C1.Win.Localization.Design.Imager.GetImage(this.GetType().Assembly, "Images.png");
            themeButton.Click += OnThemeButtonClick;
            themeButton.ToolTipText = C1.Win.MisaVia.Localization.Strings.Floaties.AppearanceOptions;
            this._mainFloatie.Items.Add(themeButton);

            var calendarSettingsButton = new System.Windows.Forms.ToolStripButton();
            calendarSettingsButton.Image = C1.Win.Localization.Design.Imager.GetImage(this.GetType().Assembly, "Props.png");
            // The properties-style image opens the calendar settings form, while the parameters
            // button opens the schedule settings form.
            calendarSettingsButton.Click += settingsButton_Click;
            calendarSettingsButton.ToolTipText = C1.Win.MisaVia.Localization.Strings.Floaties.CalendarProperties;
            this._mainFloatie.Items.Add(calendarSettingsButton);

            var paramButton = new System.Windows.Forms.ToolStripButton();
            paramButton.Image = new System.Drawing.Icon(typeof(MisaVia), "misavia.ico").ToBitmap();
            paramButton.Click += calendarSettingsButton_Click;
            paramButton.ToolTipText = C1.Win.MisaVia.Localization.Strings.Floaties.CalendarParameters;
            this._mainFloatie.Items.Add(paramButton);

            System.Windows.Forms.ToolStripButton localizeButton = new System.Windows.Forms.ToolStripButton();
            localizeButton.Image = C1.Win.Localization.Design.Imager.GetImage(this.GetType().Assembly, "Localize.png");
            localizeButton.ToolTipText = C1.Win.Localization.Design.DesignLocalizationStrings.Localizer.DesignActionCaption;
            localizeButton.Click += localize_Click;
            this._mainFloatie.Items.Add(localizeButton);
        }

        private void localize_Click(object sender, EventArgs e)
        {
            try
            {
                // The toolbar is marked as owning a drop-down while the localization dialog runs;
                // finally clears the flag even if Localize throws.
                _mainFloatie.InOwnerDropDown = true;
                C1.Win.Localization.Design.LocalizeActionList.Localize(this);
            }
            finally
            {
                _mainFloatie.InOwnerDropDown = false;
            }
        }

        private void calendarSettingsButton_Click(object sender, EventArgs e)
        {
            ShowFloatieForm(_mainFloatie, sender as System.Windows.Forms.ToolStripItem, new C1.Win.MisaVia.Design.Forms.ScheduleSettingsForm(_calendar));
        }

        private void settingsButton_Click(object sender, EventArgs e)
        {
            ShowFloatieForm(_mainFloatie, sender as System.Windows.Forms.ToolStripItem, new C1.Win.MisaVia.Design.Forms.CalendarSettingsForm(_calendar));
        }

        private void OnThemeButtonClick(object sender, EventArgs e)
        {
            ShowFloatieForm(_mainFloatie, sender as System.Windows.Forms.ToolStripItem, new Forms.CalendarThemeForm(_calendar));
        }
        #endregion floaties
	}
}

namespace C1.Win.MisaVia.Design
{
	/// <summary>
	/// Designer for the schedule control. Its toolbar includes a view-type combo box that is kept
	/// in sync with the control's ViewType, plus buttons for behavior, appearance, parameters,
	/// storage and localization forms.
	/// </summary>
	internal class MisaViaDesigner : BaseDesigner
	{
		#region private fields
		private MisaVia _schedule;
		private System.Windows.Forms.ToolStripComboBox _cmbView;
		private System.ComponentModel.Design.DesignerActionListCollection _actions;
		#endregion private fields

		public override void Initialize(System.ComponentModel.IComponent component)
		{
			// The schedule field must be set before base.Initialize, because CreateMainFloatie
			// runs inside it and reads _schedule.ViewType to preselect the combo. The
			// change-service subscription comes afterwards because base.Initialize fetches that
			// service.
			_schedule = (MisaVia)component;
			base.Initialize (component);
			_schedule.SelectionChanged += new System.EventHandler<SelectionChangedEventArgs>(_schedule_SelectionChanged);
			if (_componentChangeService != null)
			{
				_componentChangeService.ComponentChanged += new System.ComponentModel.Design.ComponentChangedEventHandler(_componentChangeService_ComponentChanged);
			}
		}

		/// <summary>
		/// Both handlers pull the current ViewType into the combo. The combo may be a newer
		/// instance than the one from Initialize, because it is recreated whenever the toolbar is
		/// rebuilt after a drag.
		/// </summary>
		private void _schedule_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			_cmbView.SelectedItem = _schedule.ViewType;
		}

		private void _componentChangeService_ComponentChanged(object sender, System.ComponentModel.Design.ComponentChangedEventArgs e)
		{
			_cmbView.SelectedItem = _schedule.ViewType;
		}

		/// <summary>
		/// Removes the two subscriptions made in Initialize; the base class then disposes the
		/// toolbar and adorners.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_schedule.SelectionChanged -= new System.EventHandler<SelectionChangedEventArgs>(_schedule_SelectionChanged);
				if (_componentChangeService != null)
					_componentChangeService.ComponentChanged -= new System.ComponentModel.Design.ComponentChangedEventHandler(_componentChangeService_ComponentChanged);
			}
			base.Dispose(disposing);
		}

		#region public properties
		internal MisaVia Schedule
		{
			get { return _schedule; }
		}
		#region ActionLists
		public override System.ComponentModel.Design.DesignerActionListCollection ActionLists
		{
			get
			{
				// Built once and cached, holding only the schedule and localization action lists.
				if(_actions == null)
				{
					_actions = new System.ComponentModel.Design.DesignerActionListCollection();
					_actions.Add(new MisaViaActionList(this, (MisaVia)Control));
					_actions.Add(new C1.Win.Localization.Design.LocalizeActionList(Control, this));
				}
				return _actions;
			}
		}
		#endregion ActionLists

		#endregion public properties

		#region overrides
		#region mainFloatie
		protected override void CreateMainFloatie()
		{
			// The combo lists the five view values in the order shown and starts on the schedule's
			// current view. DropDownList restricts input to those values, and its change handler
			// is attached after the initial selection so building the toolbar does not trigger an
			// edit.
			this._mainFloatie = new C1.Util.Design.Floaties.MainFloatie(this);
			//initializing main floatie
			this._cmbView = new System.Windows.Forms.ToolStripComboBox();
			this._cmbView.ToolTipText = C1.Win.MisaVia.Localization.Strings.Floaties.DefaultView;
			this._cmbView.Items.Add(C1.Win.MisaVia.ScheduleViewEnum.DayView);
			this._cmbView.Items.Add(C1.Win.MisaVia.ScheduleViewEnum.WorkWeekView);
			this._cmbView.Items.Add(C1.Win.MisaVia.ScheduleViewEnum.WeekView);
			this._cmbView.Items.Add(C1.Win.MisaVia.ScheduleViewEnum.MonthView);
			this._cmbView.Items.Add(C1.Win.MisaVia.ScheduleViewEnum.TimeLineView);

			this._cmbView.SelectedItem = _schedule.ViewType;
			this._cmbView.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbView.SelectedIndexChanged += new EventHandler(cmbView_SelectedIndexChanged);

			this._mainFloatie.Items.Add(this._cmbView);

			var behaviorButton = new System.Windows.Forms.ToolStripButton();
			behaviorButton.Image = C1.Win.Localization.Design.Imager.GetImage(this.GetType().Assembly, "Props.png");
			behaviorButton.Click += OnBehaviorButtonClick;
			behaviorButton.ToolTipText = C1.Win.MisaVia.Localization.Strings.Floaties.MisaViaSettings;
			this._mainFloatie.Items.Add(behaviorButton);

			var themeButton = new System.Windows.Forms.ToolStripButton();
			themeButton.Image = C1.Win.Localization.Design.Imager.GetImage(this.GetType().Assembly, "Images.png");
			themeButton.Click += OnThemeButtonClick;
			themeButton.ToolTipText = C1.Win.MisaVia.Localization.Strings.Floaties.AppearanceOptions;
			this._mainFloatie.Items.Add(themeButton);

			var settingsButton = new System.Windows.Forms.ToolStripButton();
			settingsButton.Image = new System.Drawing.Icon(typeof(MisaVia), "misavia.ico").ToBitmap();
			settingsButton.Click += settingsButton_Click;
			settingsButton.ToolTipText = C1.Win.MisaVia.Localization.Strings.Floaties.CalendarParameters;
			this._mainFloatie.Items.Add(settingsButton);

			var dataButton = new System.Windows.Forms.ToolStripButton();
			dataButton.Image = C1.Win.Localization.Design.Imager.GetImage(this.GetType().Assembly, "Data.png");
			dataButton.Click += OnDSButtonClick;
			dataButton.ToolTipText = C1.Win.MisaVia.Localization.Strings.Floaties.StorageProperties;
			this._mainFloatie.Items.Add(dataButton);
            
            System.Windows.Forms.ToolStripButton localizeButton = new System.Windows.Forms.ToolStripButton();
            localizeButton.Image = C1.Win.Localization.Design.Imager.GetImage(this.GetType().Assembly, "Localize.png");
            localizeButton.ToolTipText = C1.Win.Localization.Design.DesignLocalizationStrings.Localizer.DesignActionCaption;
            localizeButton.Click +=new EventHandler(localize_Click);
            this._mainFloatie.Items.Add(localizeButton);		
		}

		/// <summary>
		/// The toolbar is marked as owning a drop-down while the localization dialog runs; finally
		/// clears the flag even if Localize throws.
		/// </summary>
		private void localize_Click(object sender, EventArgs e)
		{
			try
			{
				_mainFloatie.InOwnerDropDown = true;
				C1.Win.Localization.Design.LocalizeActionList.Localize(this);
			}
			finally
			{
				_mainFloatie.InOwnerDropDown = false;
			}
		}

		/// <summary>
		/// Applies a combo choice to the schedule through the change-service protocol. The equality
		/// check turns the handler into a no-op when the combo is being synced from ViewType, which
		/// prevents loops with the sync handlers.
		/// </summary>
		private void cmbView_SelectedIndexChanged(object sender, EventArgs e)
		{
			if((ScheduleViewEnum)_cmbView.SelectedItem != _schedule.ViewType)
			{
				if(((IFloatieAdapter)this).OnBeforeComponentChanging(_schedule))
				{
					// Setting the value through the property descriptor, not directly, lets the
					// designer environment see the ViewType change as a normal property edit.
					System.ComponentModel.TypeDescriptor.GetProperties(_schedule)["ViewType"].SetValue(_schedule, (ScheduleViewEnum)_cmbView.SelectedItem);
				}
				else
				{
					// If the change is refused, the combo reverts to the current view. The
					// SelectedIndexChanged this raises then finds equal values and does nothing.
					_cmbView.SelectedItem = _schedule.ViewType;
				}
			}
		}

		private void OnBehaviorButtonClick(object sender, EventArgs e)
		{
			ShowFloatieForm(_mainFloatie, sender as System.Windows.Forms.ToolStripItem, new C1.Win.MisaVia.Design.Forms.ScheduleBehaviorForm(_schedule));
		}

		private void OnDSButtonClick(object sender, EventArgs e)
		{
			ShowFloatieForm(_mainFloatie, sender as System.Windows.Forms.ToolStripItem, new C1.Win.MisaVia.Design.Forms.DataForm(_schedule));
		}

		private void settingsButton_Click(object sender, EventArgs e)
		{
			ShowFloatieForm(_mainFloatie, sender as System.Windows.Forms.ToolStripItem, new C1.Win.MisaVia.Design.Forms.ScheduleSettingsForm(_schedule));
		}

		private void OnThemeButtonClick(object sender, EventArgs e)
		{
			ShowFloatieForm(_mainFloatie, sender as System.Windows.Forms.ToolStripItem, new C1.Win.MisaVia.Design.Forms.ScheduleThemeForm(_schedule));
		}
		#endregion mainFloatie
		#endregion overrides
	}
}

namespace C1.Win.MisaVia.Design
{
    /// <summary>
    /// Provides UI for choosing icon:
    /// 
    /// Icon ---------------------- v
    /// </summary>
    internal class IconPicker : C1.Util.Design.UITypeEditorControl
    {
        public IconPicker()
            : base(new System.Drawing.Design.IconEditor(), false)
        {
            base.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        }

        /// <summary>
        /// Hides the inherited style from the property grid and ignores assignments, so the picker
        /// always reports DropDownList.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public new System.Windows.Forms.ComboBoxStyle DropDownStyle
        {
            get { return System.Windows.Forms.ComboBoxStyle.DropDownList; }
            set
            {
                // nop!
            }
        }

        public System.Drawing.Icon Value
        {
            // Any value that is not an Icon, including null, is reported as null.
            get
            {
                if (!(base.Value is System.Drawing.Icon))
                    return null;
                return (System.Drawing.Icon)base.Value;
            }
            set
            {
                base.Value = value;
            }
        }

        /// <summary>
        /// Draws a white swatch at most 18 pixels wide containing the icon, with a border, followed
        /// by the name of the icon's runtime type, which is empty when there is no icon. For
        /// example, bounds of (0, 0, 120, 16) give a swatch of (0, 0, 18, 15) and a text area of
        /// (19, 0, 102, 16).
        /// </summary>
        protected override void OnDrawItem(System.Windows.Forms.DrawItemEventArgs e)
        {
            // draw an stretched swatch
            var icon = this.Value;
            var s = icon == null ? string.Empty : icon.GetType().Name;

            Rectangle r = new Rectangle(e.Bounds.X, e.Bounds.Y, Math.Min(e.Bounds.Width, c_swatchWidth), e.Bounds.Height - 1);
            Rectangle rText = new Rectangle(r.Right + 1, e.Bounds.Y, e.Bounds.Width - r.Width, e.Bounds.Height);

            using (SolidBrush backBrush = new SolidBrush(e.BackColor))
            {
                using (SolidBrush foreBrush = new SolidBrush(e.ForeColor))
                {
                    using (Pen borderPen = new Pen(e.ForeColor))
                    {
                        e.Graphics.FillRectangle(backBrush, e.Bounds);
                        e.Graphics.FillRectangle(Brushes.White, r);
                        if(icon!=null)
                            e.Graphics.DrawIcon(icon, r);
                        e.Graphics.DrawRectangle(borderPen, r);
                        e.Graphics.DrawString(s, this.Font, foreBrush, rText, s_sf);
                    }
                }
            }
        }

        /// <summary>
        /// Shared format that centres the item text vertically inside its rectangle; it is created
        /// once in the static constructor.
        /// </summary>
        static readonly StringFormat s_sf;
        private const int c_swatchWidth = 18;
        static IconPicker()
        {
            s_sf = new StringFormat();
            s_sf.LineAlignment = StringAlignment.Center;
        }
    }
}
