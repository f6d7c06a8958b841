using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.CalviNix.Commands;
using C1.Win.Localization;
using C1.Win.CalviNix.Themes;
using System.ComponentModel.Design;
using System.Drawing.Design;
using C1.Win.CalviNix.Resizer;
using C1.Win.CalviNix.Docking;
using System.Drawing;

namespace C1.Win.CalviNix
{
	/// <summary>
    /// The C1DockingManager component allows to manage resizing, floating and
    /// binding of C1DockingTab or C1DockingTabPage controls.    
	/// </summary>
	[Designer("C1.Win.CalviNix.Design.GeneralDesigner, C1.Win.CalviNix.4.Design, Version=4.0.20211.495, Culture=neutral, PublicKeyToken=e808566f358766d8")]
	[LicenseProvider]
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(C1DockingManager), "C1DockingManager.png")]
	[C1Description(typeof(CommandStrings), "C1DockingManager", "Supports customized docking behavior of associated C1DockingTab or C1DockingTabPage control.")]
    public class C1DockingManager : Component, ISupportInitialize
    {
        private ContainerControl _parentContainer;
        private Resizer.Resizer _resizer;

        static C1DockingManager()
        {
            // Registers a descriptor provider for every type in the process, wrapping the provider
            // already in place for object so earlier lookups still chain through it. The static
            // constructor runs this once, before the first instance is created.
            TypeDescriptor.AddProvider(new DynamizentaToerProvider(TypeDescriptor.GetProvider(typeof(object))), typeof(object));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DockingManager"/> class.
        /// </summary>
        public C1DockingManager()
        {
            // Only the parameterless constructor runs this license check.
            ProviderInfo.Validate(typeof(C1DockingManager), this);
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DockingManager"/> class using the specified container.
        /// </summary>
        /// <param name="container">An <see cref="IContainer"/> that specifies a reference to the container to which the component belongs.</param>
        public C1DockingManager(IContainer container)
        {
            // Adding to the container gives this component a site, and the Site setter then tries
            // to resolve the parent container.
            container.Add(this);
            InitializeComponent();
        }

        /// <summary>
        /// Every instance joins the shared DockingManagers registry here, and Dispose removes it.
        /// Both constructors call this exactly once.
        /// </summary>
        private void InitializeComponent()
        {
            DockingManagers.Add(this);
            AllowFloat = true;
            _resizer = new Resizer.Resizer();
            FloatingWindowOptions = new FloatingWindowOptions();
        }

        /// <summary>
        /// This property is hidden from the property grid but still written by designer code
        /// generation, so the chosen container is restored at runtime.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public ContainerControl ParentContainer
        {
            get { return _parentContainer; }
            set
            {
                // The resizer is updated only when the container actually changes. A container
                // that isn't a Form sets the resizer's Form to null, which detaches it. The field
                // itself is always assigned.
                if (value != _parentContainer)
                {
                    var form = value as Form;
                    _resizer.Form = form;
                }
                _parentContainer = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unregister first so the shared registry never holds a disposed manager. Clearing
                // ParentContainer detaches the resizer only when a container was set. The explicit
                // reset below covers the case where it was already null.
                DockingManagers.Remove(this);
                ParentContainer = null;
                _resizer.Form = null;
            }

            base.Dispose(disposing);
        }

        #region ISupportInitialize implementation

        /// <summary>
        /// Nothing needs deferring when initialization begins. All of the setup work happens in
        /// EndInit.
        /// </summary>
        public void BeginInit()
        {
        }

        /// <summary>
        /// By the time EndInit runs, designer-serialized properties have been applied. An explicit
        /// ParentContainer set in code therefore survives, and the root form is only a fallback.
        /// </summary>
        public void EndInit()
        {
            SetUpParentContainer();
        }

        private void SetUpParentContainer()
        {
            // An existing container is never replaced, so repeated calls from Site and EndInit are
            // harmless.
            if (ParentContainer != null)
            {
                return;
            }
            // A designer host is only expected at design time. With no site, no host, or a root
            // component that isn't a Form, ParentContainer keeps its current value.
            if (Site != null)
            {
                var host = Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
                if (host != null && host.RootComponent is Form)
                {
                    ParentContainer = (Form)host.RootComponent;
                }
            }
        }
        #endregion

        public override ISite Site
        {
            get { return base.Site; }
            // Resolve the parent as soon as the component is sited. EndInit tries again later, and
            // the null check keeps that second call from doing anything if this one succeeded.
            set 
            {
                base.Site = value;
                SetUpParentContainer();
            }
        }

        internal DockingManagers DockingManagers
        {
            // All managers share a single process-wide registry instead of keeping per-instance
            // lists.
            get { return Win.CalviNix.DockingManagers.Instance; }
        }

        [C1Category(typeof(CommandStrings), "Behavior")]
        [C1Description(typeof(CommandStrings), "C1DockingManager.AllowFloat", "Indicates whether to allow floating.")]
        [DefaultValue(true)]
        public bool AllowFloat { get; set; }

        [C1Category(typeof(CommandStrings), "Behavior")]
        [C1Description(typeof(CommandStrings), "C1DockingManager.ResizingMode", "Defines the form resizing mode.")]
        [DefaultValue(ResizingMode.Default)]
        public ResizingMode ResizingMode
        {
            // This value lives only in the resizer, so it takes effect on whatever form the
            // resizer is attached to at the time.
            get { return _resizer.ResizingMode; }
            set { _resizer.ResizingMode = value; }
        }

        /// <summary>
        /// With Content serialization, the designer writes into the members of the existing options
        /// object. That is why the setter can stay private and the instance is created once in
        /// InitializeComponent.
        /// </summary>
        [C1Description(typeof(CommandStrings), "C1DockingManager.FloatingWindowOptions", "Floating windows options.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FloatingWindowOptions FloatingWindowOptions { get; private set; }

        /// <summary>
        /// The designer finds this method by name and calls it, so only options that differ from
        /// their defaults get persisted.
        /// </summary>
        protected bool ShouldSerializeFloatingWindowOptions()
        {
            return !FloatingWindowOptions.IsDefault();
        }

        /// <summary>
        /// The designer finds this method by name and uses it for "Reset". It resets the existing
        /// options object in place rather than replacing it.
        /// </summary>
        protected void ResetFloatingWindowOptions()
        {
            FloatingWindowOptions.Reset();
        }

        #region Events

        #region FloatingWindowCreated event

        /// <summary>
        /// Occurs when a C1DockingTab or a C1DockingTabPage is moved to floating state.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Behavior")]
        [C1Description(typeof(CommandStrings), "C1DockingManager.FloatingWindowCreated", "Notifies that a C1DockingTab or a C1DockingTabPage changed state to floating.")]
        public event FloatingWindowCreatedEventHandler FloatingWindowCreated;

        /// <summary>
        /// Raises the <see cref="FloatingWindowCreated"/> event.
        /// </summary>
        /// <param name="e">A <see cref="FloatingWindowCreatedEventArgs"/> that contains data related to the event.</param>
        protected internal virtual void OnFloatingWindowCreated(FloatingWindowCreatedEventArgs e)
        {
            if (FloatingWindowCreated != null)
                FloatingWindowCreated(this, e);
        }

        #endregion

        #region Floating event

        /// <summary>
        /// Occurs when a C1DockingTab or a C1DockingTabPage is changing state to floating.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Behavior")]
        [C1Description(typeof(CommandStrings), "C1DockingManager.Floating", "Notifies that a C1DockingTab or a C1DockingTabPage is changing state to floating.")]
        public event FloatingEventHandler Floating;

        /// <summary>
        /// Raises the <see cref="Floating"/> event.
        /// </summary>
        /// <param name="e">A <see cref="FloatingEventArgs"/> that contains data related to the event.</param>
        protected internal virtual void OnFloating(FloatingEventArgs e)
        {
            if (Floating != null)
                Floating(this, e);
        }

        #endregion

        #region QueryAllowDrop event

        /// <summary>
        /// Occurs during a docking operation and enables the source to determine
        /// whether it can be dropped into the target place.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Behavior")]
        [C1Description(typeof(CommandStrings), "C1DockingManager.QueryAllowDrop", "Occurs during a docking operation and enables the source to determine whether it can be dropped into the target place.")]
        public event AllowDropTargetEventHandler QueryAllowDrop;

        /// <summary>
        /// Raises the <see cref="QueryAllowDrop"/> event.
        /// </summary>
        /// <param name="e">A <see cref="AllowDropEventArgs"/> that contains data related to the event.</param>
        protected internal virtual void OnQueryAllowDrop(AllowDropEventArgs e)
        {
            if (QueryAllowDrop != null)
                QueryAllowDrop(this, e);
        }

        #endregion

        #region QueryEnabledAnchors event

        /// <summary>
        /// Occurs during a docking operation and enables the source to determine
        /// docking anchors that should be disabled.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Behavior")]
        [C1Description(typeof(CommandStrings), "C1DockingManager.QueryEnabledAnchors", "Occurs during a docking operation and enables the source to determine docking anchors that should be disabled.")]
        public event DockingAnchorsEventHandler QueryEnabledAnchors;

        /// <summary>
        /// Raises the <see cref="QueryEnabledAnchors"/> event.
        /// </summary>
        /// <param name="e">A <see cref="DockingAnchorsEventArgs"/> that contains data related to the event.</param>
        protected internal virtual void OnQueryEnabledAnchors(DockingAnchorsEventArgs e)
        {
            if (QueryEnabledAnchors != null)
                QueryEnabledAnchors(this, e);
        }

        #endregion

        #region TabPageClosed

        /// <summary>
        /// Occurs after a page has been closed.
        /// </summary>
        [C1Description(typeof(CommandStrings), "C1DockingTab.TabPageClosed", "Occurs after a page has been closed.")]
        public event TabPageEventHandler TabPageClosed;

        /// <summary>
        /// Raises the TabPageClosed event.
        /// </summary>
        /// <param name="e">A TabPageEventArgs that contains the event data.</param>
        protected internal virtual void OnTabPageClosed(TabPageEventArgs e)
        {
            if (TabPageClosed != null)
                TabPageClosed(this, e);
        }

        #endregion

        #region TabPageClosing

        /// <summary>
        /// Occurs when the currently selected page is about to be closed by
        /// the user. Allows to cancel closing the page.
        /// </summary>
        [C1Description(typeof(CommandStrings), "C1DockingTab.TabPageClosing", "Occurs when the currently selected page is about to be closed by the user. Allows to cancel closing the page.")]
        public event TabPageCancelEventHandler TabPageClosing;

        /// <summary>
        /// Raises the TabPageClosing event.
        /// </summary>
        /// <param name="e">A TabPageCancelEventArgs that contains the event data.</param>
        protected internal virtual bool OnTabPageClosing(TabPageCancelEventArgs e)
        {
            if (TabPageClosing != null)
                TabPageClosing(this, e);
            // The return value is the handler's verdict: true means closing is cancelled. With no
            // subscribers, it returns whatever Cancel the caller put in the arguments.
            return e.Cancel;
        }
        #endregion

        #region TabPageMoved

        /// <summary>
        /// Occurs when the tab is moved by the user
        /// </summary>
        [C1Category(typeof(CommandStrings), "Behavior")]
        [C1Description(typeof(CommandStrings), "C1DockingTab.TabPageMoved", "Occurs when the tab is moved by the user")]
        public event TabPageMovedEventHandler TabPageMoved;

        /// <summary>
        /// Raises the <see cref="TabPageMoved"/> event.
        /// </summary>
        /// <param name="e">A <see cref="TabPageMovedEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnTabPageMoved(TabPageMovedEventArgs e)
        {
            if (TabPageMoved != null)
                TabPageMoved(this, e);
        }

        #endregion

        #region Dragging event

        /// <summary>
        /// Occurs when the user starts to drag a C1DockingTab or a C1DockingTabPage.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Behavior")]
        [C1Description(typeof(CommandStrings), "C1DockingManager.Dragging", "Occurs when the user starts to drag a C1DockingTab or a C1DockingTabPage.")]
        public event FloatingEventHandler Dragging;
        
        /// <summary>
        /// Raises the <see cref="Dragging"/> event.
        /// </summary>
        /// <param name="e">An <see cref="FloatingEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnDragging(FloatingEventArgs e)
        {
            if (Dragging != null)
                Dragging(this, e);
        }

        #endregion

        #region Resizing event

        /// <summary>
        /// Occurs when the user starts to resize a C1DockingTab or a CalviNixDock using the splitter.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Behavior")]
        [C1Description(typeof(CommandStrings), "C1DockingManager.Resizing", "Occurs when the user starts to resize a C1DockingTab or a CalviNixDock using the splitter.")]
        public event ResizingEventHandler Resizing;

        /// <summary>
        /// Raises the <see cref="Resizing"/> event.
        /// </summary>
        /// <param name="e">A <see cref="ResizingEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnResizing(ResizingEventArgs e)
        {
            if (Resizing != null)
                Resizing(this, e);
        }

        #endregion

        #region Resize event

        /// <summary>
        /// Occurs when the user releases the splitter after resizing 
        /// a C1DockingTab or a CalviNixDock.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Behavior")]
        [C1Description(typeof(CommandStrings), "C1DockingManager.Resize", "Occurs when the user releases the splitter after resizing a C1DockingTab or a CalviNixDock.")]
        public event ResizeEventHandler Resize;

        /// <summary>
        /// Raises the <see cref="Resize"/> event.
        /// </summary>
        /// <param name="e">A <see cref="ResizeEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnResize(ResizeEventArgs e)
        {
            if (Resize != null)
                Resize(this, e);
        }

        #endregion

        #endregion
    }
}
