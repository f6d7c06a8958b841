/*
 * Provides the design-time base for the library's controls. Initialize gathers the host services,
 * then builds the selection and status adorners and the main floatie; Dispose and ClearAdorners
 * tear these down again. The designer exposes itself to floaties through IFloatieService, giving
 * them selection state, hover state and screen positions, and routing their component-change
 * notifications. ShowFloatieForm opens one drop-down form at a time next to a floatie. The form's
 * FormClosed handler and the Before/After show-hide methods keep _floatieFormShown, the floatie's
 * help flag and the status glyph in step. Each behavior-service drag end discards and rebuilds the
 * adorners and the floatie.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Data;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using C1.Util.Design.Floaties;
using SmartAssembly.Attributes;

namespace C1.Win.MisaVia.Design
{
	/// <summary>
	/// A base designer for MisaVia controls.
	/// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal abstract class BaseDesigner : ControlDesigner, IFloatieService
    {
        /// <summary>
        /// Design-time switch surfaced as the EnableUI property. When false, floaties see the
        /// control as unselected and hovering does not update the status glyph text.
        /// </summary>
        private bool                        _enableUI = true;
        /// <summary>
        /// Anchor for the floatie menu in control client coordinates. IFloatieOwner.Position
        /// converts it to screen coordinates, which puts the menu 26 pixels right of and 7 pixels
        /// above the client origin.
        /// </summary>
        private static readonly Point       s_menuOffset = new Point(26, -7);
        protected IDesignerHost             _designerHost;
        protected IComponentChangeService   _componentChangeService;
        private ISelectionService           _selectionService;
        private DesignerActionUIService     _designerActionUIService;
        private Adorner                     _selectionAdorner;
        private Adorner                     _statusAdorner;
        protected MainFloatie               _mainFloatie;
        protected BaseFloatieForm           _floatieForm;
        /// <summary>
        /// True from OnBeforeShowFloatieForm until OnAfterHideFloatieForm, and reported through
        /// IFloatieService.FloatieFormShown.
        /// </summary>
        private bool                        _floatieFormShown;
        /// <summary>
        /// Maintained by OnMouseEnter and OnMouseLeave, and read by InsideOwner and
        /// SelectedElement.
        /// </summary>
        private bool                        _mouseOver;
        private EventHandler                _beforeShowFloatieForm;
        private EventHandler                _afterHideFloatieForm;
        /// <summary>
        /// Set by FloatieFormDeactivated so that the next FloatieFormClosed skips raising
        /// AfterHideFloatieForm; that close then clears it again.
        /// </summary>
        private bool                        _floatieDeactivated;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removing the handler stops a disposed designer from being rebuilt by later
                // drags. The null check matches Initialize, where the service may be absent.
                if (BehaviorService != null)
                    BehaviorService.EndDrag -= new BehaviorDragDropEventHandler(BehaviorService_EndDrag);
                // Besides the glyphs, this also closes any open floatie form and disposes the main
                // floatie.
                ClearAdorners();
            }
            base.Dispose(disposing);
        }

        public override void Initialize(System.ComponentModel.IComponent component)
        {
            // The base call comes first because Component, Control and GetService are needed by
            // the lookups below.
            base.Initialize(component);

            // Each lookup uses as, so a host that lacks a service leaves the matching field null.
            _designerHost = GetService(typeof(IDesignerHost)) as IDesignerHost;
            _componentChangeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            _selectionService = GetService(typeof(ISelectionService)) as ISelectionService;
            _designerActionUIService = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;

            // Subscribing to EndDrag means BehaviorService_EndDrag rebuilds the adorners after
            // every drag.
            if (BehaviorService != null)
                BehaviorService.EndDrag += new BehaviorDragDropEventHandler(BehaviorService_EndDrag);
            
            InitializeAdorners();
        }

        private void InitializeAdorners()
        {
            // Mono's designer host has no behavior service: no glyphs, the floatie is still made
            if (BehaviorService == null)
            {
                CreateMainFloatie();
                return;
            }
            BehaviorServiceAdornerCollection adorners = BehaviorService.Adorners;

            // Each glyph gets its own adorner, so the status glyph can be repainted on its own and
            // each can be removed separately in ClearAdorners.
            _selectionAdorner = new Adorner();
            _selectionAdorner.Glyphs.Add(new SelectionGlyph(this));
            adorners.Add(_selectionAdorner);

            _statusAdorner = new Adorner();
            _statusAdorner.Glyphs.Add(new StatusGlyph(this));
            adorners.Add(_statusAdorner);

            // Called on both paths, after the glyphs exist; the base implementation is empty.
            CreateMainFloatie();
        }

        /// <summary>
        /// Reverses InitializeAdorners and also closes the floatie form. Every field is set to null
        /// after it is released, so a repeat call skips parts that are already gone.
        /// </summary>
        private void ClearAdorners()
        {
            if (_floatieForm != null)
            {
                // Close raises FormClosed, so FloatieFormClosed runs here as well: it resets the
                // floatie's InOwnerDropDown, disposes the form and may raise AfterHideFloatieForm.
                _floatieForm.Close();
                _floatieForm = null;
            }

            if (_mainFloatie != null)
            {
                _mainFloatie.Dispose();
                _mainFloatie = null;
            }

            // The floatie and form are released before this check because InitializeAdorners
            // creates the floatie even when there is no behavior service.
            if (BehaviorService == null)
                return;
            BehaviorServiceAdornerCollection adorners = BehaviorService.Adorners;
            if (_selectionAdorner != null)
            {
                adorners.Remove(_selectionAdorner);
                _selectionAdorner.Glyphs.Clear();
                _selectionAdorner = null;
            }

            if (_statusAdorner != null)
            {
                adorners.Remove(_statusAdorner);
                _statusAdorner.Glyphs.Clear();
                _statusAdorner = null;
            }

            // Repaints the adorner window so the removed glyphs disappear.
            BehaviorService.Invalidate();
        }

        /// <summary>
        /// Hook for building the main floatie. It runs on initialization and again after every drag
        /// end, and by then ClearAdorners has already disposed any previous floatie.
        /// </summary>
        protected virtual void CreateMainFloatie()
        {
        }

        // The host's behavior service (ControlDesigner's property reads the same service on .NET; Mono does not
        // implement that property, and its designer host has no such service)
        private new BehaviorService BehaviorService
        {
            // Looked up on every access rather than cached, so every caller has to handle a null
            // result.
            get { return GetService(typeof(BehaviorService)) as BehaviorService; }
        }

        /// <summary>
        /// Floaties receive this designer as their IServiceProvider through Provider, so their
        /// requests reach ComponentDesigner.GetService and thus the component's site.
        /// </summary>
        object IServiceProvider.GetService(Type serviceType)
        {
            return GetService(serviceType);
        }

        public DataSourceProviderService DsProvider
        {
            // Casting a missing service yields null, so this returns null when the host offers no
            // data source provider.
            get{return (DataSourceProviderService)GetService(typeof(DataSourceProviderService));}
        }

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // This designer's list is added first, so its items appear ahead of those
                // inherited from ControlDesigner.
                DesignerActionListCollection actions = new DesignerActionListCollection();
                actions.Add(new BaseDesignerActionList(this));
                actions.AddRange(base.ActionLists);
                return actions;
            }
        }

        protected override void PreFilterProperties(IDictionary props)
        {
            base.PreFilterProperties(props);
            // The descriptor is declared on the designer type, so the property grid reads and
            // writes this designer's EnableUI rather than a control member. DesignOnly marks it as
            // a design-time property.
            props["EnableUI"] = TypeDescriptor.CreateProperty(GetType(), "EnableUI", typeof(bool),
                new Attribute[] {
                    new C1.Win.MisaVia.Localization.C1CategoryAttribute("Design"),
                    DesignOnlyAttribute.Yes,
                    new DefaultValueAttribute(true),
                    new C1.Win.MisaVia.Localization.C1DescriptionAttribute("Design.EnableUI", "Specifies whether the Smart Designer is enabled.")
                });
        }

        public virtual bool EnableUI
        {
            get { return _enableUI; }
            set
            {
                // An equal value does nothing. Otherwise the host hears a changing notification
                // before the write and a changed notification after it; if the changing call
                // throws, the stored value is kept.
                if (_enableUI != value)
                {
                    if (((IFloatieService)this).OnComponentChanging(Component))
                    {
                        _enableUI = value;
                        // Null member and values report a general change of the component.
                        RaiseComponentChanged(null, null, null);
                    }
                }
            }
        }

        #region IFloatieService

        public void OnComponentChanged(object component, MemberDescriptor member)
        {
            // No old or new values are passed, so listeners learn only which member changed.
            _componentChangeService.OnComponentChanged(component, member, null, null);
        }

        /// <summary>
        /// Any exception from the change service is treated as a veto: an error dialog names this
        /// designer's component, and false tells the caller to leave the value unchanged.
        /// </summary>
        public bool OnComponentChanging(object component)
        {
            try
            {
                _componentChangeService.OnComponentChanging(component, null);
                return true;
            }
            catch (Exception x)
            {
                ShowErrorMessage(null, Component.Site.Name, x.Message);
                return false;
            }
        }

        Control IFloatieOwner.Control
        {
            get{return Control;}
        }

        bool IFloatieOwner.ControlSelected
        {
            // Requires both EnableUI and primary selection, so switching EnableUI off makes
            // floaties treat the control as unselected.
            get{return EnableUI && _selectionService.PrimarySelection == Control;}
        }

        Form IFloatieOwner.OwnerForm
        {
            get{return Control.FindForm();}
        }

        IDesignerEventService IFloatieOwner.DesignerEventService
        {
            get{return GetService(typeof(IDesignerEventService)) as IDesignerEventService;}
        }

        bool IFloatieOwner.InsideOwner
        {
            get{return _mouseOver;}
        }

        ISelectionService IFloatieService.SelectionService
        {
            get{return _selectionService;}
        }

        public DesignerActionUIService DesignerActionUIService
        {
            get{return _designerActionUIService;}
        }

        public IComponentChangeService ComponentChangeService
        {
            get{return _componentChangeService;}
        }

        Point IFloatieOwner.Position
        {
            // Converts s_menuOffset from client to screen coordinates; for example, a client
            // origin at screen point (500, 300) gives (526, 293).
            get{return Control.PointToScreen(s_menuOffset);}
        }

        double IFloatieOwner.Opacity
        {
            get { return 1.0; }
        }

        void IFloatieOwner.OnFloatieShowing()
        {
            // does nothing
        }

        void IFloatieOwner.OnFloatieHidden()
        {
            // does nothing
        }

        ComponentDesigner IFloatieService.Designer
        {
            get{return this;}
        }

        IServiceProvider IFloatieService.Provider
        {
            get{return this;}
        }

        bool IFloatieService.FramesMatch
        {
            // Uses the same selection test as ControlSelected but ignores EnableUI.
            get{return _selectionService.PrimarySelection == Control;}
        }

        Rectangle IFloatieService.SelectedBounds
        {
            // Returns the display area in the control's own client coordinates.
            get{return Control.DisplayRectangle;}
        }

        MainFloatie IFloatieService.MainFloatie
        {
            get{return _mainFloatie;}
        }

        bool IFloatieService.FloatieFormShown
        {
            get{return _floatieFormShown;}
        }

        object IFloatieService.SelectedElement
        {
            get
            {
                // If the mouse is over the control or the floatie is open then we want to
                // display details about the selected control (which is this control).
                if (_mouseOver || _mainFloatie.IsOpen)
                    return Control;
                return null;
            }
        }

        string IFloatieService.SelectedElementName
        {
            get
            {
                // The is test also fails for null, so the result is an empty string whenever
                // nothing is hovered and the floatie is closed.
                object Element = ((IFloatieService)this).SelectedElement;
                if (Element != null && Element is Component)
                    return ((Component)Element).Site.Name;
                else
                    return String.Empty;
            }
        }

        Point IFloatieService.LocationToAdorner
        {
            get{return BehaviorService.ControlToAdornerWindow(Control);}
        }

        Adorner IFloatieService.StatusAdorner
        {
            get{return _statusAdorner;}
        }

        /// <summary>
        /// Displays the floatie form in proper position.
        /// </summary>
        /// <param name="floatie">The floatie form owner.</param>
        /// <param name="floatieItem">The corresponding tool strip item.</param>
        /// <param name="form">The floatie form to be displayed.</param>
        public void ShowFloatieForm(FloatieBase floatie, ToolStripItem floatieItem, BaseFloatieForm form)
        {
            // Only one floatie form is kept open; closing the previous one runs FloatieFormClosed,
            // which disposes it and resets its floatie.
            if (_floatieForm != null)
            {
                _floatieForm.Close();
            }

            // The anchor is the bottom-left of the clicked tool-strip item, converted from
            // tool-strip client to screen coordinates; with no item, it is the bottom-left of the
            // floatie's own bounds.
            Point p = floatieItem == null ? new Point(floatie.Bounds.Left, floatie.Bounds.Bottom) :
                      floatie.ToolStrip.PointToScreen(new Point(floatieItem.Bounds.Left, floatieItem.Bounds.Bottom));
            // Only the right and bottom edges are clamped, against the full bounds of the screen
            // holding the anchor. For example, with the screen's right edge at 1920, a form width
            // of 300 and p.X of 1700, the sum 2000 exceeds 1920, so p.X becomes 1620.
            Rectangle wa = Screen.FromPoint(p).Bounds;

            if (p.X + form.Width > wa.Right)
                p.X = wa.Right - form.Width;
            if (p.Y + form.Height > wa.Bottom)
                p.Y = wa.Bottom - form.Height;

            // The form is owned by the floatie, so it stays above it. InOwnerDropDown stays true
            // until FloatieFormClosed resets it.
            form.Owner = floatie;
            form.TopMost = true;
            floatie.InOwnerDropDown = true;
            _floatieForm = form;
            // The close handler is attached to each new form, and it also disposes that form.
            _floatieForm.FormClosed += new FormClosedEventHandler(FloatieFormClosed);
            _floatieForm.Location = p;
            _floatieForm.InitFloatieForm(this);

            // Raised before Show, so subscribers and the status glyph already see FloatieFormShown
            // as true when the form appears.
            OnBeforeShowFloatieForm();
            _floatieForm.Show();
        }

        /// <summary>
        /// Shows a dialog with specified error.
        /// </summary>
        /// <param name="owner">The owner of the dialog.</param>
        /// <param name="componentname">The name of the control which failed.</param>
        /// <param name="value">The invalid value.</param>
        /// <param name="type">The type of the failed value.</param>
        /// <param name="extraMessage">The extra message.</param>
        public static void ShowErrorMessage(IWin32Window owner, string componentname, string value, Type type, string extraMessage)
        {
            // All three overloads share this dialog setup and differ only in which ErrorForm
            // constructor builds the text.
            Forms.ErrorForm form = new Forms.ErrorForm(componentname, value, type, extraMessage);
            if (owner != null)
            {
                // The owner must be a Form for this cast to succeed. The dialog centers on it, or
                // on the screen when there is no owner, and ShowDialog blocks until it is closed.
                form.Owner = (Form)owner;
                form.StartPosition = FormStartPosition.CenterParent;
            }
            else
            {
                form.StartPosition = FormStartPosition.CenterScreen;
            }
            form.TopMost = true;
            form.ShowDialog();
        }

        /// <summary>
        /// Shows a dialog with specified error.
        /// </summary>
        /// <param name="owner">The owner of the dialog.</param>
        /// <param name="componentname">The name of the control which failed.</param>
        /// <param name="value">The invalid value.</param>
        /// <param name="propertyName">The name of the failed property.</param>
        /// <param name="extraMessage">The extra message.</param>
        public static void ShowErrorMessage(IWin32Window owner, string componentname, string value, string propertyName, string extraMessage)
        {
            // Identical setup, with the failed property named by a string instead of a type.
            Forms.ErrorForm form = new Forms.ErrorForm(componentname, value, propertyName, extraMessage);
            if (owner != null)
            {
                form.Owner = (Form)owner;
                form.StartPosition = FormStartPosition.CenterParent;
            }
            else
            {
                form.StartPosition = FormStartPosition.CenterScreen;
            }
            form.TopMost = true;
            form.ShowDialog();
        }

        /// <summary>
        /// Shows a dialog with specified error.
        /// </summary>
        /// <param name="owner">The owner of the dialog.</param>
        /// <param name="componentname">The name of the control which failed.</param>
        /// <param name="message">The error message.</param>
        public static void ShowErrorMessage(IWin32Window owner, string componentname, string message)
        {
            // Identical setup for a plain message without a value.
            Forms.ErrorForm form = new Forms.ErrorForm(componentname, message);
            if (owner != null)
            {
                form.Owner = (Form)owner;
                form.StartPosition = FormStartPosition.CenterParent;
            }
            else
            {
                form.StartPosition = FormStartPosition.CenterScreen;
            }
            form.TopMost = true;
            form.ShowDialog();
        }

        private void FloatieFormClosed(object sender, FormClosedEventArgs e)
        {
            if (_floatieForm != null)
            {
                // ShowFloatieForm set the owner to the floatie that opened the form.
                FloatieBase floatie = _floatieForm.Owner as FloatieBase;
                if (floatie != null)
                {
                    floatie.InOwnerDropDown = false;
                }

                // The form is disposed here, so callers that only Close it do not dispose it
                // themselves.
                _floatieForm.Dispose();
                _floatieForm = null;

                // do not fire AfterHideFloatieForm immediately if
                // the form is deactivated, as it would cause "Selection page
                // move error" exception when attempting to display the floatie menu
                // by single mouse click
                if (!_floatieDeactivated)
                {
                    OnAfterHideFloatieForm();
                }

                // The flag covers a single close only, so the next close raises
                // AfterHideFloatieForm again unless the form is deactivated anew.
                _floatieDeactivated = false;
            }
        }

        /// <summary>
        /// Must be called before the form closes to suppress that close's AfterHideFloatieForm.
        /// </summary>
        internal void FloatieFormDeactivated()
        {
            _floatieDeactivated = true;
        }

        /// <summary>
        /// Custom accessors over a private delegate let the raise methods test for subscribers and
        /// invoke the delegate directly.
        /// </summary>
        internal event EventHandler BeforeShowFloatieForm
        {
            add { _beforeShowFloatieForm += value; }
            remove { _beforeShowFloatieForm -= value; }
        }

        private void OnBeforeShowFloatieForm()
        {
            // Help on the main floatie is hidden while a form is shown, and OnAfterHideFloatieForm
            // turns it back on.
            _floatieFormShown = true;
            if (_mainFloatie != null)
            {
                _mainFloatie.ShowHelp = false;
            }

            if (_beforeShowFloatieForm != null)
            {
                _beforeShowFloatieForm(this, EventArgs.Empty);
            }

            if (_statusAdorner != null)
                _statusAdorner.Invalidate();
        }

        internal event EventHandler AfterHideFloatieForm
        {
            add { _afterHideFloatieForm += value; }
            remove { _afterHideFloatieForm -= value; }
        }

        /// <summary>
        /// Mirrors OnBeforeShowFloatieForm: it clears the flag, raises the event, restores help,
        /// then repaints the status glyph.
        /// </summary>
        internal void OnAfterHideFloatieForm()
        {
            _floatieFormShown = false;
            if (_afterHideFloatieForm != null)
            {
                _afterHideFloatieForm(this, EventArgs.Empty);
            }

            if (_mainFloatie != null)
            {
                _mainFloatie.ShowHelp = true;
            }

            if (_statusAdorner != null)
                _statusAdorner.Invalidate();
        }

        #endregion

        #region Floatie form closing/invalidate

        /// <summary>
        /// Closes floatie form.
        /// </summary>
        internal void CloseFloatieForm()
        {
            // Close already runs FloatieFormClosed, which disposes and clears the field; the
            // assignment below also clears it if that handler did not run.
            if (_floatieForm != null)
            {
                _floatieForm.Close();
                _floatieForm = null;
            }
        }

        /// <summary>
        /// Closes the floatie drop-down menu.
        /// </summary>
        internal void CloseMainFloatie()
        {
            // For a normal ControlDesigner the menu will be closed when OLECMDID_HIDETOOLBARS command
            // is processed. In our case the command is not processed (because there is no actual menu),
            // so we do this manually here.
            if (_mainFloatie != null)
                _mainFloatie.IsOpen = false;
        }

        /// <summary>
        /// Floatie UI is closed when a drag starts so nothing stays at the control's old position.
        /// The floatie is only hidden here; the EndDrag handler rebuilds it.
        /// </summary>
        protected override void OnMouseDragBegin(int x, int y)
        {
            if (_floatieForm != null)
                _floatieForm.Close();

            if (_mainFloatie != null)
                _mainFloatie.Hide();

            base.OnMouseDragBegin(x, y);
        }

        /// <summary>
        /// Runs after any drag reported by the behavior service, not only drags of this control,
        /// and rebuilds glyphs and floatie from scratch.
        /// </summary>
        private void BehaviorService_EndDrag(object sender, BehaviorDragDropEventArgs e)
        {
            ClearAdorners();
            InitializeAdorners();
            // Repaints again after ClearAdorners' own invalidation, so the newly added glyphs are
            // drawn.
            BehaviorService.Invalidate();
        }

        protected override void OnMouseEnter()
        {
            _mouseOver = true;
            if (EnableUI && _statusAdorner != null)
            {
                // Relies on the status adorner holding a single StatusGlyph, as InitializeAdorners
                // adds. _mouseOver is already true, so for a site named calendar1 the text is
                // calendar1, a dash, then the component's full type name.
                StatusGlyph statusGlyph = (StatusGlyph)_statusAdorner.Glyphs[0];
                statusGlyph.Text = ((IFloatieService)this).SelectedElementName + " - " + Component.GetType().FullName;
                _statusAdorner.Invalidate();
            }

            base.OnMouseEnter();
        }

        protected override void OnMouseLeave()
        {
            // Only repaints; the text set on entry is left as is.
            _mouseOver = false;
            if (EnableUI && _statusAdorner != null)
            {
                _statusAdorner.Invalidate();
            }

            base.OnMouseLeave();
        }
        #endregion
    }
}
