/*
 * Design-time support for the GaldaZoPanel control. ServiceHolder resolves the designer services
 * from the panel's site and keeps the shared editing state: the hovered component, the selected
 * input components, the drag flags and the resize hot-spot lists. ToolTipEditor opens a
 * ToolTipEditorForm inside a designer transaction. It hands the form the panel and the descriptor
 * context through properties that are set only while the dialog is open. FlagsUITypeEditor and
 * GenericExpandableConverter handle property editing and display. PropertyGridSite is a minimal
 * ISite that forwards service requests, and PropertyGridWithContextMenu adds Reset and Description
 * commands to a PropertyGrid.
 */
namespace C1.Win.GaldaZoPanel.Design
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using System.Windows.Forms.Design.Behavior;
    using C1.Win.GaldaZoPanel;
    using SD = System.Drawing.Design;
    using SW = System.Windows.Forms;
    using System.Drawing.Design;
    using C1.Win.GaldaZoPanel.Localization;
    using C1.Win.GaldaZoPanel.Design.Adorners;
    using System.ComponentModel.Design.Serialization;
    using System.ComponentModel.Design;
    using System.ComponentModel;
    using System.Globalization;
    using System.Reflection;
    using System.ComponentModel.Design;
    using System.Drawing.Design;
    using System.Linq;
    using C1.Win.Design;

    /// <summary>
    /// Bundles the design-time services taken from the panel's site with the mutable editing state.
    /// Instances are built only through CreateInstance, which returns null unless every required
    /// service resolved.
    /// </summary>
    internal class ServiceHolder
    {
        #region Fields

        private GaldaZoPanel _inputPanel;
        private GaldaZoPanelDesigner _designer;
        private IDesignerHost _designerHost;
        private IComponentChangeService _changeService;
        private ISelectionService _selectionService;
        private IMenuCommandService _menuService;
        private BehaviorService _behaviorService;
        private IDesignerSerializationService _serializationService;
        private IEventBindingService _eventBindingService;
        private DesignerActionUIService _actionUIService;

        /// <summary>
        /// The input component currently under the mouse. It is only stored here and is assigned
        /// through the Hovering property.
        /// </summary>
        private InputComponent _hovering;
        /// <summary>
        /// The currently selected input components. IsSelected and CanBeDragged compare its entries
        /// by reference.
        /// </summary>
        private List<InputComponent> _selection;
        private bool _checkForDragAndDrop;
        private bool _dragMode;

        /// <summary>
        /// Rectangles registered through AddHotSpot and hit-tested by HotSpotsContain. There is one
        /// list per resize direction.
        /// </summary>
        private List<ResizingHotSpot> _rightHotSpots;
        private List<ResizingHotSpot> _bottomHotSpots;
        private List<ResizingHotSpot> _cornerHotSpots;

        /// <summary>
        /// A plain integer that is stored and returned through HotSpotType; nothing in this class
        /// reads or interprets it.
        /// </summary>
        private int _hotSpotType;

        #endregion

        #region Initialization

        /// <summary>
        /// Any service the site does not provide is stored as null. CreateInstance checks every
        /// service except DesignerEventService, so that one can still be null on a holder that was
        /// returned.
        /// </summary>
        private ServiceHolder(ISite site)
        {
            _designerHost = (IDesignerHost)site.GetService(typeof(IDesignerHost));
            _changeService = (IComponentChangeService)site.GetService(typeof(IComponentChangeService));
            _selectionService = (ISelectionService)site.GetService(typeof(ISelectionService));
            _menuService = (IMenuCommandService)site.GetService(typeof(IMenuCommandService));
            _behaviorService = (BehaviorService)site.GetService(typeof(BehaviorService));
            _serializationService = (IDesignerSerializationService)site.GetService(typeof(IDesignerSerializationService));
            _eventBindingService = (IEventBindingService)site.GetService(typeof(IEventBindingService));
            _actionUIService = (DesignerActionUIService)site.GetService(typeof(DesignerActionUIService));

            this.DesignerEventService = (IDesignerEventService)site.GetService(typeof(IDesignerEventService));

            _selection = new List<InputComponent>();
            _rightHotSpots = new List<ResizingHotSpot>();
            _bottomHotSpots = new List<ResizingHotSpot>();
            _cornerHotSpots = new List<ResizingHotSpot>();
        }

        /// <summary>
        /// Returns null when the panel has no site or when any required service is missing, so
        /// every caller must handle a null holder.
        /// </summary>
        internal static ServiceHolder CreateInstance(GaldaZoPanel inputPanel, GaldaZoPanelDesigner designer)
        {
            ISite site = ((Component)inputPanel).Site;
            if (site == null)
            {
                return null;
            }

            ServiceHolder holder = new ServiceHolder(site);

            if (holder.MenuService == null
                || holder.DesignerHost == null
                || holder.ChangeService == null
                || holder.SelectionService == null
                || holder.BehaviorService == null
                || holder.SerializationService == null
                || holder.EventBindingService == null
                || holder.ActionUIService == null
                )
            {
                return null;
            }

            // The panel and designer are attached only after validation succeeds, so a holder that
            // fails the checks is dropped without them.
            holder._inputPanel = inputPanel;
            holder._designer = designer;
            return holder;
        }

        #endregion

        #region Public Properties

        internal GaldaZoPanel InputPanel
        {
            get { return _inputPanel; }
        }

        internal GaldaZoPanelDesigner Designer
        {
            get { return _designer; }
        }

        internal IDesignerEventService DesignerEventService
        {
            get;
            private set;
        }

        internal IDesignerHost DesignerHost
        {
            get { return _designerHost; }
        }

        internal IComponentChangeService ChangeService
        {
            get { return _changeService; }
        }

        internal ISelectionService SelectionService
        {
            get { return _selectionService; }
        }

        internal IMenuCommandService MenuService
        {
            get { return _menuService; }
        }

        internal BehaviorService BehaviorService
        {
            get { return _behaviorService; }
        }

        internal IDesignerSerializationService SerializationService
        {
            get { return _serializationService; }
        }

        internal IEventBindingService EventBindingService
        {
            get { return _eventBindingService; }
        }

        internal DesignerActionUIService ActionUIService
        {
            get { return _actionUIService; }
        }

        internal InputComponent Hovering
        {
            get { return _hovering; }
            set { _hovering = value; }
        }

        internal List<InputComponent> Selection
        {
            get { return _selection; }
        }

        internal bool CheckForDragAndDrop
        {
            get { return _checkForDragAndDrop; }
            set { _checkForDragAndDrop = value; }
        }

        internal bool DragMode
        {
            get { return _dragMode; }
            set { _dragMode = value; }
        }

        internal bool OuterDragMode 
        { 
            get; 
            set; 
        }

        /// <summary>
        /// Recomputed on every read, so the offset reflects the panel's current position relative
        /// to the adorner window.
        /// </summary>
        internal Point ControlToAdornerOffset
        {
            get { return _behaviorService.ControlToAdornerWindow(_inputPanel); }
        }

        internal List<ResizingHotSpot> RightHotSpots
        {
            get { return _rightHotSpots; }
        }

        internal List<ResizingHotSpot> BottomHotSpots
        {
            get { return _bottomHotSpots; }
        }

        internal List<ResizingHotSpot> CornerHotSpots
        {
            get { return _cornerHotSpots; }
        }

        internal int HotSpotType
        {
            get { return _hotSpotType; }
            set { _hotSpotType = value; }
        }

        #endregion

        #region Hot Spots

        /// <summary>
        /// Stores the rectangle exactly as given. HotSpotsContain compares points against it
        /// directly, so callers must use one coordinate space for registration and hit testing.
        /// </summary>
        internal void AddHotSpot(List<ResizingHotSpot> hotSpots, InputComponent component, Rectangle rect)
        {
            hotSpots.Add(new ResizingHotSpot(component, rect));
        }

        /// <summary>
        /// Scans linearly and stops at the first hot spot containing the point. An empty list
        /// returns false.
        /// </summary>
        internal bool HotSpotsContain(List<ResizingHotSpot> hotSpots, Point pt)
        {
            bool contains = false;
            for (int i = 0; i < hotSpots.Count; i++)
            {
                if (hotSpots[i].Contains(pt))
                {
                    contains = true;
                    break;
                }
            }

            return contains;
        }

        /// <summary>
        /// On a hit, writes the owner of the first matching hot spot into component. On a miss,
        /// component keeps whatever the caller passed in. Example: if spots A and B both contain
        /// the point and A was added first, A's owner is returned.
        /// </summary>
        internal bool HotSpotsContain(List<ResizingHotSpot> hotSpots, Point pt, ref InputComponent component)
        {
            bool contains = false;
            for (int i = 0; i < hotSpots.Count; i++)
            {
                if (hotSpots[i].Contains(pt))
                {
                    contains = true;
                    component = hotSpots[i].Owner;
                    break;
                }
            }

            return contains;
        }

        #endregion

        #region Service Methods

        /// <summary>
        /// Raises the ComponentChanging notification. If the change service throws
        /// InvalidOperationException, the designer shows the message and false is returned, so the
        /// caller should abandon the edit and skip Changed. Other exception types propagate.
        /// </summary>
        internal bool Changing(Component component, PropertyDescriptor pd)
        {
            try
            {
                _changeService.OnComponentChanging(component, pd);
            }
            catch (InvalidOperationException ex)
            {
                _designer.DisplayExceptionMessage(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Passes null for both the old and new values, so listeners learn only which property of
        /// which component changed.
        /// </summary>
        internal void Changed(Component component, PropertyDescriptor pd)
        {
            _changeService.OnComponentChanged(component, pd, null, null);
        }

        /// <summary>
        /// Takes the element's bounds in panel coordinates, shifts them into adorner-window
        /// coordinates, then enlarges them so pixels just outside the element are repainted too.
        /// Example: if Zoom(2) returns 2, the rectangle grows by 5 on every side, 10 in width and
        /// height.
        /// </summary>
        internal void InvalidateInputComponent(InputComponent component)
        {
            Rectangle rect = _inputPanel.GetBounds(component.XInputElement);
            Point pt = _behaviorService.ControlToAdornerWindow(_inputPanel);
            rect.Offset(pt.X, pt.Y);
            int inflate = 3 + _inputPanel.Zoom(2);
            rect.Inflate(inflate, inflate);

            _behaviorService.Invalidate(rect);
        }

        internal bool IsSelected(InputComponent component)
        {
            bool selected = false;
            for (int i = 0; i < _selection.Count; i++)
            {
                if (_selection[i] == component)
                {
                    selected = true;
                    break;
                }
            }

            return selected;
        }

        /// <summary>
        /// Returns false at once if any selected component is neither a direct child of a
        /// GaldaZoPanel nor hosted in a layout panel, so one such item blocks dragging the whole
        /// selection. Otherwise returns true only when component is itself in the selection. An
        /// empty selection gives false.
        /// </summary>
        internal bool CanBeDragged(InputComponent component)
        {
            bool selected = false;
            for (int i = 0; i < _selection.Count; i++)
            {
                InputComponent comp = _selection[i];
                if (!(comp.Parent is GaldaZoPanel) && !comp.XInputElement.IsHostedInLayoutPanel)
                {
                    return false;
                }
                if (comp == component)
                {
                    selected = true;
                }
            }

            return selected;
        }

        internal bool InDebugMode()
        {
            return InDebugMode(_designerHost);
        }

        /// <summary>
        /// Reaches the EnvDTE automation model purely through reflection, loading the assembly via
        /// ITypeResolutionService without a compile-time reference. It returns false whenever the
        /// service, the assembly, a type, the project item service or the Debugger getter cannot be
        /// found.
        /// </summary>
        internal static bool InDebugMode(IDesignerHost dh)
        {
            ITypeResolutionService ts = dh.GetService(typeof(ITypeResolutionService)) as ITypeResolutionService;
            if (ts == null)
            {
                return false;
            }

            AssemblyName dte = new AssemblyName();
            dte.Name = "EnvDTE"; // used by Visual Studio;

            Assembly env = ts.GetAssembly(dte, false);
            if (env == null)
            {
                return false;
            }

            Type pr = env.GetType("EnvDTE.ProjectItem", false, false);
            Type pj = env.GetType("EnvDTE.Project", false, false);
            Type d = env.GetType("EnvDTE._DTE", false, false);
            // The _DTE type is replaced by DTE when it is absent or declares no members, because
            // get_Debugger is looked up on whichever type ends up in d.
            if (d == null || d.GetTypeInfo().DeclaredMembers.Count() == 0)
            {
                d = env.GetType("EnvDTE.DTE", false, false);
            }
            Type db = env.GetType("EnvDTE.Debugger", false, false);
            Type dm = env.GetType("EnvDTE.dbgDebugMode", false, false);
            if (pr == null || pj == null || d == null || db == null || dm == null)
            {
                return false;
            }

            // The ProjectItem of the current design document is requested from the designer host,
            // using the reflected type as the service key.
            object ps = dh.GetService(pr);
            if (ps == null)
            {
                return false;
            }
            // Walks ProjectItem to ContainingProject to DTE to Debugger to CurrentMode through the
            // getters' method names.
            object pj1 = pr.GetMethod("get_ContainingProject").Invoke(ps, null);
            object d2 = pj.GetMethod("get_DTE").Invoke(pj1, null);
            MethodInfo gd = d.GetMethod("get_Debugger");
            if (gd == null)
            {
                return false;
            }
            object db2 = gd.Invoke(d2, null);
            object dm1 = db.GetMethod("get_CurrentMode").Invoke(db2, null);
            // Only the mode whose name is dbgDesignMode counts as not debugging. Any other name,
            // or a null name for an undefined value, yields true.
            string mn = Enum.GetName(dm, dm1);
            if (mn == "dbgDesignMode")
            {
                return false;
            }

            return true;
        }

        #endregion

        #region ResizingHotSpot

        /// <summary>
        /// Pairs a hit-test rectangle with the input component it resizes. Both are fixed at
        /// construction.
        /// </summary>
        internal class ResizingHotSpot
        {
            private InputComponent _owner;
            private Rectangle _rect;

            #region Initialization

            internal ResizingHotSpot(InputComponent owner, Rectangle rect)
            {
                _owner = owner;
                _rect = rect;
            }

            #endregion

            #region Public Properties

            internal InputComponent Owner
            {
                get { return _owner; }
            }

            internal Rectangle Rect
            {
                get { return _rect; }
            }

            #endregion

            #region Public methods

            internal bool Contains(Point pt)
            {
                return _rect.Contains(pt);
            }

            #endregion
        }

        #endregion
    }

    /// <summary>
    /// Modal property editor for tooltip values of an InputComponent. It shows a ToolTipEditorForm
    /// and, when a designer host exists, wraps the edit in a designer transaction.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class ToolTipEditor : System.Drawing.Design.UITypeEditor
    {
        #region Fields

        /// <summary>
        /// These fields are set only while a dialog is open. The ToolTipEditorForm constructor
        /// reads them through Context and InputPanel, so they must be assigned before the form is
        /// created, and they are cleared afterwards.
        /// </summary>
        ITypeDescriptorContext _context;
        GaldaZoPanel _inputPanel;

        #endregion

        #region Public Properties

        internal ITypeDescriptorContext Context
        {
            get { return _context; }
        }

        internal GaldaZoPanel InputPanel
        {
            get { return _inputPanel; }
        }

        #endregion

        #region UITypeEditor

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// Returns the original value unchanged when the context or provider is missing, when the
        /// instance is not an InputComponent attached to a panel, when there is no editor service,
        /// when the checkout is canceled, or when the dialog is not confirmed with OK.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context == null || provider == null)
            {
                return value;
            }

            InputComponent comp = context.Instance as InputComponent;
            if (comp == null || comp.InputPanel == null)
            {
                return value;
            }


            string propertyName = context.PropertyDescriptor.Name;
            string title = String.Format(DesignStrings.Misc.XEditor, propertyName);
            IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(
                typeof(IWindowsFormsEditorService));
            IDesignerHost host = (IDesignerHost)provider.GetService(typeof(IDesignerHost));
            // When the provider offers no designer host, the component's own site is tried next.
            if (host == null && comp.Site != null)
            {
                host = (IDesignerHost)comp.Site.GetService(typeof(IDesignerHost));
            }
            // With an editor service but no host, the dialog runs without a transaction or debug
            // check, and the value is replaced only on OK.
            if (host == null && edSvc != null)
            {
                _inputPanel = comp.InputPanel;
                _context = context;

                using (ToolTipEditorForm frm = new ToolTipEditorForm(this))
                {
                    frm.Text = title;
                    frm.EditValue = value;             
                    if (edSvc.ShowDialog(frm) == System.Windows.Forms.DialogResult.OK)
                    {
                        value = frm.EditValue;
                    }
                    // EditValue is cleared before the using block disposes the form.
                    frm.EditValue = null;
                }

                _inputPanel = null;
                _context = null;

                return value;
            }

            if (edSvc == null)
            {
                return value;
            }

            // While a debug session is detected, the property is reported as frozen and left
            // unchanged.
            if (DesignUtil.InDebugMode(host))
            {
                MessageBox.Show(String.Format(DesignStrings.Misc.PropertyFrozen, propertyName), title);
                return value;
            }

            DesignerTransaction transaction = null;
            try
            {
                // The transaction groups every change made through the dialog into one designer
                // operation. Its description combines the component's site name and the property
                // name.
                transaction = host.CreateTransaction(String.Format(DesignStrings.Misc.ModifyXY, comp.Site.Name, propertyName));
            }
            catch (CheckoutException coEx)
            {
                // A canceled checkout leaves the value untouched. Any other checkout failure is
                // rethrown.
                if (coEx == CheckoutException.Canceled)
                {
                    return value;
                }
                throw coEx;
            }

            ToolTipEditorForm frm1 = null;
            try
            {

                _inputPanel = comp.InputPanel;
                _context = context;

                frm1 = new ToolTipEditorForm(this);
                frm1.Text = title;
                frm1.EditValue = value;
                if (edSvc.ShowDialog(frm1) == System.Windows.Forms.DialogResult.OK)
                {
                    value = frm1.EditValue;
                    transaction.Commit();
                    // The reference is nulled after Commit so the finally block does not cancel
                    // it. If the dialog is dismissed without OK or throws, the finally block
                    // cancels the transaction and the changes it grouped.
                    transaction = null;
                }
            }
            finally
            {
                if (frm1 != null)
                {
                    frm1.EditValue = null;
                    frm1.Dispose();
                }

                _inputPanel = null;
                _context = null;

                if (transaction != null)
                {
                    transaction.Cancel();
                }
            }

            return value;
        }
        #endregion UITypeEditor
    }

    /// <summary>
    /// Tooltip editing form bound to the panel's effective tooltip. It depends on the
    /// ToolTipEditor's InputPanel and Context being set before construction.
    /// </summary>
    internal class ToolTipEditorForm : C1.Win.C1SuperTooltip.Design.TooltipBaseEditorForm
    {
        #region Fields

        private ToolTipEditor _toolTipEditor;
        private byte[] _storedSettings;

        #endregion

        #region Constructor

        internal ToolTipEditorForm( ToolTipEditor toolTipEditor)
        {
            _toolTipEditor = toolTipEditor;
            // Images is taken from OwnerTip before InitializeTooltipForm runs, so the form starts
            // with the tooltip's existing image list.
            OwnerTip = _toolTipEditor.InputPanel.EffectiveTooltip;
            Context = _toolTipEditor.Context;

            Images = OwnerTip.Images;
            InitializeTooltipForm();
        }

        #endregion Constructor

        #region Overriden

        /// <summary>
        /// Returns null when the user picks nothing, or when the entry has an empty key or no
        /// image. If an image with the same key already exists, that entry is returned instead of
        /// adding a duplicate. New entries go into the panel's ToolTipSettings when the tooltip is
        /// not external, and into the external tooltip's Images otherwise.
        /// </summary>
        public override C1.Win.SuperTooltip.ImageEntry GetNewImage()
        {
            C1.Win.SuperTooltip.ImageEntry entry = C1.Win.C1SuperTooltip.ImageEntry.NewEntry();
            if(entry != null)
            {
                if (String.IsNullOrEmpty(entry.Key) || entry.Image == null)
                {
                    entry = null;
                }
                else if (!_toolTipEditor.InputPanel.IsExternalTooltip)
                {
                    ToolTipSettings toolTipSettings = _toolTipEditor.InputPanel.ToolTipSettings;
                    int index = toolTipSettings.Images.IndexOf(entry.Key);
                    if (index >= 0)
                    {
                        entry = toolTipSettings.Images[index];
                    }
                    else
                    {
                        // When a change service is available, the addition is bracketed by
                        // Changing and Changed notifications on the Images property, so the
                        // designer sees the collection change. Without one, the image is added
                        // with no notification.
                        IComponentChangeService changeSvc = (IComponentChangeService)Context.GetService(
                            typeof(IComponentChangeService));
                        if (changeSvc == null)
                        {
                            toolTipSettings.Images.Add(entry);
                        }
                        else
                        {
                            PropertyDescriptorCollection propDescs = TypeDescriptor.GetProperties(toolTipSettings);
                            PropertyDescriptor descriptor = propDescs.Find("Images", false);

                            changeSvc.OnComponentChanging(toolTipSettings, descriptor);
                            toolTipSettings.Images.Add(entry);
                            changeSvc.OnComponentChanged(toolTipSettings, descriptor, null, null);
                        }
                    }
                }
                else
                {
                    C1.Win.SuperTooltip.C1SuperTooltipBase tip = OwnerTip;
                    int index = tip.Images.IndexOf(entry.Key);
                    if (index >= 0)
                    {
                        entry = tip.Images[index];
                    }
                    else
                    {
                        IComponentChangeService changeSvc = (IComponentChangeService)Context.GetService(
                            typeof(IComponentChangeService));
                        if (changeSvc == null)
                        {
                            tip.Images.Add(entry);
                        }
                        else
                        {
                            PropertyDescriptorCollection propDescs = TypeDescriptor.GetProperties(tip);
                            PropertyDescriptor descriptor = propDescs.Find("Images", false);

                            changeSvc.OnComponentChanging(tip, descriptor);
                            tip.Images.Add(entry);
                            changeSvc.OnComponentChanged(tip, descriptor, null, null);
                        }
                    }                    
                }
            }

            return entry;
        }

        /// <summary>
        /// Captures the panel's current tooltip settings as XML bytes in memory.
        /// LoadTooltipSettings restores from that snapshot, so this method must run first.
        /// </summary>
        protected override void SaveTooltipSettings()
        {
            MemoryStream stream = new MemoryStream();
            System.Xml.XmlWriter xw = System.Xml.XmlWriter.Create(stream);
            _toolTipEditor.InputPanel.ToolTipSettings.Save(xw);
            xw.Close();
            _storedSettings = stream.ToArray();
            stream.Dispose();
        }

        protected override void LoadTooltipSettings()
        {
            // Expects the snapshot's root element to be named toolTipSettings. XmlResolver is set
            // to null so external resources referenced by the XML are not resolved. If no snapshot
            // was saved, _storedSettings is null and the MemoryStream constructor throws
            // ArgumentNullException.
            MemoryStream stream = new MemoryStream(_storedSettings);
            System.Xml.XmlDocument xdoc = new System.Xml.XmlDocument();
            xdoc.XmlResolver = null;
            xdoc.Load(stream);
            System.Xml.XmlNode nd = xdoc.SelectSingleNode("toolTipSettings");
            _toolTipEditor.InputPanel.ToolTipSettings.Load(nd);
            stream.Dispose();
        }


        #endregion Overriden
    }

    /// <summary>
    /// Drop-down editor for flags enums. It shows one checkbox per single-bit value and converts
    /// the checked names back into a combined value.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class FlagsUITypeEditor : UITypeEditor
    {
        private IWindowsFormsEditorService _edSvc = null;
        private CheckedListBox _listBox = null;
        private bool _cancel;

        /// <summary>
        /// A single list box is created per editor instance and is cleared and refilled on every
        /// EditValue call.
        /// </summary>
        public FlagsUITypeEditor()
        {
            _listBox = new CheckedListBox();
            _listBox.BorderStyle = BorderStyle.None;
            _listBox.CheckOnClick = true;
            _listBox.Width = 140;
            _listBox.IntegralHeight = true;
            _listBox.ThreeDCheckBoxes = false;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// The casts to int require the property's enum, and the current value, to be int-based.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
        {
            _edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            if (_edSvc == null) return value;

            _listBox.Items.Clear();
            foreach (object flag in Enum.GetValues(ctx.PropertyDescriptor.PropertyType))
            {
               
                // The zero value is skipped because it has no bits to check.
                int i = (int)flag;
                if (i != 0)
                {
                    // An item is checked when every bit of the flag is also set in the current
                    // value.
                    CheckState checkState = (((int)value & i) == i) ? CheckState.Checked : CheckState.Unchecked;
                    // Check if i is a power-of-two (just one bit is set)
                    // and add it to the list box if true
                    while ((i & 1) == 0) i >>= 1;
                    // Only single-bit values reach the list. Example: 4 shifts to 2 and then to 1,
                    // so it is added, while 3 stops at 3 and is skipped as a combination.
                    if (i == 1)
                    {
                        _listBox.Items.Add(flag, checkState);
                    }
                }
            }

            // Allows 16 pixels per item, so the drop-down height follows the number of single-bit
            // flags.
            _listBox.Height = _listBox.Items.Count * 16;
            _cancel = false;
            _edSvc.DropDownControl(_listBox);
            if (!_cancel)
            {
                StringBuilder sb = new StringBuilder();
                foreach (object checkedItem in _listBox.CheckedItems)
                {
                    if (sb.Length > 0) sb.Append(", ");
                    sb.Append(checkedItem.ToString());
                }
                // Checked names are joined as "A, C" for the converter. With nothing checked, "0"
                // is passed so the converter produces the enum's zero value.
                string newVal = sb.Length > 0 ? sb.ToString() : "0";
                value = ctx.PropertyDescriptor.Converter.ConvertFrom(newVal);
            }
            return value;
        }
    }

    /// <summary>
    /// Expandable converter that refuses string input and displays a value as its type name without
    /// the namespace.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class GenericExpandableConverter : ExpandableObjectConverter
    {
        #region ** overrides

        /// <summary>
        /// Override of CanConvertFrom, conversion from a string is not supported.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType != typeof(String) && base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Override of ConvertTo, that does magic if we're converting to a string
        /// or performs the base converter.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == null)
                throw new ArgumentNullException("destinationType");

            if (destinationType.Equals(typeof(String)) && value != null)
            {
                // if we're converting to string, remove the namespace and leave the class name.
                string str = value.GetType().ToString();
                // Cuts at the last dot. Example: "A.B.Foo" becomes "Foo", the nested type
                // "A.B+Inner" becomes "B+Inner", and a name with no dot is returned whole.
                int pos = str.LastIndexOf('.');
                if (pos != -1) { return str.Substring(pos + 1); }
                return str;
            }

            // else let the base class worry about it
            return base.ConvertTo(context, culture, value, destinationType);
        }

        #endregion
    }

    /// <summary>
    /// Minimal site that exposes a component together with the services of a wrapped provider. It
    /// reports no container, no name and not being in design mode.
    /// </summary>
    internal class PropertyGridSite : ISite, IServiceProvider
    {
        private IComponent _component;
        private IServiceProvider _sp;
        private bool _inGetService;

        internal PropertyGridSite(IServiceProvider sp, IComponent component)
        {
            _component = component;
            _sp = sp;
        }

        // 
        // IServiceProvider interface
        //

        public object GetService(Type t)
        {
            // While a lookup is in progress, a nested request returns null instead of calling the
            // provider again. A null provider always yields null.
            object o = null;
            // prevent recursive call on GetService (it can happen with F1 help)
            if (!_inGetService && _sp != null)
            {
                try
                {
                    _inGetService = true;
                    o = _sp.GetService(t);
                }
                finally
                {
                    _inGetService = false;
                }
            }
            return o;
        }

        // 
        // ISite interface
        //

        public IComponent Component { get { return _component; } }

        public IContainer Container { get { return null; } }

        public bool DesignMode { get { return false; } }

        /// <summary>
        /// The setter discards the assigned name, so Name always reads as null.
        /// </summary>
        public string Name { get { return null; } set { } }
    }

    /// <summary>
    /// PropertyGrid whose context menu offers Reset for the selected property and a Description
    /// item that toggles the help pane.
    /// </summary>
    internal class PropertyGridWithContextMenu : PropertyGrid
    {
        private ToolStripMenuItem _resetMenuItem;
        private ToolStripMenuItem _descriptionMenuItem;

        public PropertyGridWithContextMenu()
        {
            ContextMenuStrip = CreateMenuStrip();
        }

        private ContextMenuStrip CreateMenuStrip()
        {
            ContextMenuStrip menu = new ContextMenuStrip();

            ToolStripSeparator separator = new ToolStripSeparator();

            _resetMenuItem = new ToolStripMenuItem();
            _descriptionMenuItem = new ToolStripMenuItem();

            menu.Items.AddRange(new ToolStripItem[] { _resetMenuItem, separator, _descriptionMenuItem });

            _resetMenuItem.Text = DesignStrings.Misc.Reset;
            _descriptionMenuItem.Text = DesignStrings.Misc.Description;

            menu.Opening += new System.ComponentModel.CancelEventHandler(contextMenu_Opening);
            _resetMenuItem.Click += new EventHandler(resetMenuItem_Click);
            _descriptionMenuItem.Click += new EventHandler(descriptionMenuItem_Click);
            return menu;
        }

        /// <summary>
        /// Reset is enabled only for property rows. For a row under the root or a category,
        /// CanResetValue is checked against the single selected object, or against the whole
        /// SelectedObjects array when several are selected. For a nested property row, it is
        /// checked against the parent row's value. The Description check mark mirrors HelpVisible.
        /// </summary>
        private void PrepareMenu()
        {
            bool itemEnabled = false;
            SW.GridItem item = SelectedGridItem;
            if (item != null && item.GridItemType == SW.GridItemType.Property)
            {
                SW.GridItem parent = item.Parent;
                PropertyDescriptor descriptor = item.PropertyDescriptor;

                if (parent.GridItemType == SW.GridItemType.Root ||
                    parent.GridItemType == SW.GridItemType.Category)
                {
                    object[] objects = SelectedObjects;
                    if (objects.Length == 1) itemEnabled = descriptor.CanResetValue(objects[0]);
                    else itemEnabled = descriptor.CanResetValue(objects);
                }
                else if (parent.GridItemType == SW.GridItemType.Property)
                {
                    itemEnabled = descriptor.CanResetValue(parent.Value);
                }
            }
            _resetMenuItem.Enabled = itemEnabled;
            _descriptionMenuItem.Checked = HelpVisible;
        }

        /// <summary>
        /// The menu state is recomputed each time the menu opens, so it follows the current
        /// selection.
        /// </summary>
        private void contextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            PrepareMenu();
        }

        /// <summary>
        /// Picks the reset target the same way PrepareMenu does, resets the property, then raises
        /// the grid's PropertyValueChanged event with the old value.
        /// </summary>
        private void resetMenuItem_Click(object sender, EventArgs e)
        {
            SW.GridItem item = SelectedGridItem;
            if (item != null && item.GridItemType == SW.GridItemType.Property)
            {
                SW.GridItem parent = item.Parent;
                PropertyDescriptor descriptor = item.PropertyDescriptor;

                object objToReset = null;
                if (parent.GridItemType == SW.GridItemType.Root ||
                    parent.GridItemType == SW.GridItemType.Category)
                {
                    object[] objects = SelectedObjects;
                    if (objects.Length == 1) objToReset = objects[0];
                    else objToReset = objects;
                }
                else if (parent.GridItemType == SW.GridItemType.Property)
                {
                    objToReset = parent.Value;
                }

                if (objToReset != null)
                {
                    // The change service comes from the grid's own Site. When the grid is not
                    // sited, the reset happens without Changing or Changed notifications.
                    IComponentChangeService changeService = null;
                    if (Site != null)
                    {
                        changeService = (IComponentChangeService)Site.GetService(typeof(IComponentChangeService));
                    }

                    if (changeService != null)
                    {
                        changeService.OnComponentChanging(objToReset, descriptor);
                    }

                    // The old value is read before the reset so that both ComponentChanged and
                    // PropertyValueChanged receive it.
                    object oldValue = descriptor.GetValue(objToReset);
                    descriptor.ResetValue(objToReset);

                    if (changeService != null)
                    {
                        changeService.OnComponentChanged(objToReset, descriptor, oldValue, descriptor.GetValue(objToReset));
                    }

                    OnPropertyValueChanged(new PropertyValueChangedEventArgs(item, oldValue));
                }

                // The grid is refreshed even when no reset target was found.
                Refresh();
            }
        }

        private void descriptionMenuItem_Click(object sender, EventArgs e)
        {
            // Each click flips HelpVisible. PrepareMenu syncs the check mark the next time the
            // menu opens.
            HelpVisible = !HelpVisible;
        }
    }
}
