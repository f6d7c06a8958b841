using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using C1.Win.CalviNix.Localization;

namespace C1.Win.CalviNix
{
    /// <summary>
    /// <para>Represents a manager to customize behavior of docking features.  Multiple instances and groups of instances of this component can be used to configure behavior of C1DockingTab within hosting form and nested forms.</para>
    /// </summary>
    [System.ComponentModel.LicenseProvider()]
    [System.ComponentModel.Designer(typeof(C1.Win.CalviNix.Design.GeneralDesigner))]
    [System.ComponentModel.ToolboxItem(true)]
    [System.Drawing.ToolboxBitmap(typeof(C1DockingManager), "C1DockingManager.png")]
    [C1.Win.CalviNix.Localization.C1Description("C1DockingManager", "Supports customized docking behavior of associated C1DockingTab or C1DockingTabPage " + "control.")]
    public class C1DockingManager : System.ComponentModel.Component, System.ComponentModel.ISupportInitialize
    {

        /// <summary>
        /// The <see cref="ParentContainer"/> backing field.
        /// </summary>
        private ContainerControl _parentContainer;

        /// <summary>
        /// Holds the resizing mode and the form that size changes are applied to. Created in
        /// Initialize, so both constructors must call Initialize before ParentContainer or
        /// ResizingMode is touched.
        /// </summary>
        private Resizer.Resizer manager;

        /// <summary>
        /// Initializes an instance of a <see cref="C1DockingManager"/>.
        /// </summary>
        public C1DockingManager()
        {
            // Only the parameterless constructor checks the license; the container constructor
            // goes straight to Initialize.
            LicenseGuard.ValidateLicense(typeof(C1DockingManager), this);
            Initialize();
        }

        /// <summary>
        /// Inizializes with associated container.
        /// </summary>
        /// <param name="container">Container.</param>
        public C1DockingManager(IContainer container)
        {
            // Adding to the container first ties this component's disposal to the container, so
            // Dispose later removes it from the shared registry.
            container.Add(this);
            Initialize();
        }

        private void Initialize()
        {
            // Every instance joins the process-wide registry, which is what lets docking code find
            // managers by container. Dispose must remove it again or the registry keeps it alive.
            this.Registry.Add(this);

            // Matches the DefaultValue(true) attribute; if the two differ, the designer serializes
            // the wrong value.
            this.AllowFloat = true;

            this.manager = new Resizer.Resizer();
            this.FloatingWindowOptions = new Docking.FloatingWindowOptions();
        }

        /// <summary>
        /// Gets or sets the <see cref="System.Windows.Forms.ContainerControl"/> that contains managed C1DockingTab or C1DockingTabPage.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public ContainerControl ParentContainer
        {
            get { return _parentContainer; }
            set
            {
                // The layout's form is only updated when the container really changes. A
                // ContainerControl that is not a Form sets it to null.
                if (value != _parentContainer)
                {
                    Form form = value as Form;
                    this.manager.Form = form;
                }

                // Assigned even when unchanged, so setting the same value twice is harmless.
                _parentContainer = value;
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="C1DockingManager" />and optionally releases the managed resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Registry.Remove(this);
                // Clearing ParentContainer before the explicit null below keeps
                // GetManagersForContainer from matching a disposed manager during teardown.
                this.ParentContainer = null;
                this.manager.Form = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Signals the object that initialization is starting.
        /// </summary>
        public void BeginInit() { }

        /// <summary>
        /// Signals the object that initialization is complete.
        /// </summary>
        public void EndInit() { this.SetSite(); }

        /// <summary>
        /// Falls back to the designer's root form when no container was set. An explicit
        /// ParentContainer always wins, and at runtime without a site nothing happens.
        /// </summary>
        void SetSite()
        {
            if (this.ParentContainer != null)
                return;

            if (this.Site != null)
            {
                IDesignerHost host = this.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
                if (host != null)
                {
                    // A root that is a UserControl or another non-Form component is ignored,
                    // leaving ParentContainer null.
                    if (host.RootComponent is Form)
                    {
                        ParentContainer = (Form)host.RootComponent;
                    }
                }
            }
        }

        /// <summary>
        /// Represents the site of the <see cref="C1.Win.CalviNix.C1DockingManager"/>.
        /// </summary>
        public override System.ComponentModel.ISite Site
        {
            get
            {
                return base.Site;
            }
            set
            {
                base.Site = value;
                // Runs again on every site change because the designer host is only reachable once
                // a site exists; EndInit covers the case where the site was set first.
                this.SetSite();
            }
        }

        /// <summary>
        /// Always returns the same singleton, so every manager in the process shares one list.
        /// </summary>
        internal DockingManagerRegistry Registry
        {
            get
            {
                return DockingManagerRegistry.Instance;
            }
        }

        /// <summary>
        /// Specifies whether C1DockingTab can be moved in and out of the managed container.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DockingManager.AllowFloat", "Indicates whether to allow floating.")]
        [System.ComponentModel.DefaultValue(true)]
        public bool AllowFloat
        {
            get;
            set;
        }

        /// <summary>
        /// Whether and how to adjust the control size while it is being resized.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DockingManager.ResizingMode", "Defines the form resizing mode.")]
        [System.ComponentModel.DefaultValue(C1.Win.CalviNix.ResizingMode.Default)]
        public ResizingMode ResizingMode
        {
            // Stored in the layout rather than here, so ApplySize sees the current value without
            // it being passed in. DragSizingMode, by contrast, is passed on each call.
            get
            {
                return this.manager.ResizingMode;
            }
            set
            {
                this.manager.ResizingMode = value;
            }
        }

        /// <summary>
        /// Whether and how to adjust the control size after dragging.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DockingManager.DragSizingMode", "Determines whether and how to adjust the control sizes after dragging.")]
        [System.ComponentModel.DefaultValue(C1.Win.CalviNix.ResizingMode.Default)]
        public ResizingMode DragSizingMode { get; set; }

        /// <summary>
        /// Specifies options for floating windows.
        /// </summary>
        [C1Description("C1DockingManager.FloatingWindowOptions", "Floating windows options.")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public Docking.FloatingWindowOptions FloatingWindowOptions { get; private set; }

        /// <summary>
        /// Gets whether the <see cref="FloatingWindowOptions"/> should be serialized.
        /// </summary>
        /// <returns>A boolean value indicating whether the <see cref="FloatingWindowOptions"/> should be serialized.</returns>
        protected bool ShouldSerializeFloatingWindowOptions() { return !this.FloatingWindowOptions.IsDefault(); }

        /// <summary>
        /// Resets the <see cref="FloatingWindowOptions"/> property.
        /// </summary>
        protected void ResetFloatingWindowOptions() { this.FloatingWindowOptions.ResetDefaults(); }

        /// <summary>
        /// Occurs when C1DockingTab or C1DockingTabPage changed state to floating.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DockingManager.FloatingWindowCreated", "Notifies that a C1DockingTab or a C1DockingTabPage changed state to floating.")]
        public event FloatingWindowCreatedEventHandler FloatingWindowCreated;

        /// <summary>
        /// Called when <see cref="FloatingWindowCreated"/> event happens.
        /// </summary>
        /// <param name="e">An <see cref="FloatingWindowCreatedEventArgs"/> event arguments.</param>
        protected internal virtual void OnFloatingWindowCreated(FloatingWindowCreatedEventArgs e)
        {
            if (FloatingWindowCreated != null)
                FloatingWindowCreated(this, e);
        }

        /// <summary>
        /// Occurs when C1DockingTab or C1DockingTabPage changing state to floating.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DockingManager.Floating", "Notifies that a C1DockingTab or a C1DockingTabPage is changing state to floating.")]
        public event FloatingEventHandler Floating;

        /// <summary>
        /// Called when <see cref="Floating"/> event happens.
        /// </summary>
        /// <param name="e"><see cref="FloatingEventArgs"/> event arguments.</param>
        protected internal virtual void OnFloating(FloatingEventArgs e)
        {
            if (Floating != null)
                Floating(this, e);
        }

        /// <summary>
        /// Occurs during a docking operation and enables the source to determine whether
        /// it can be dropped into the target place.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DockingManager.QueryAllowDrop", "Occurs during a docking operation and enables the source to determine whether it can be dropped into the target place.")]
        public event AllowDropTargetEventHandler QueryAllowDrop;

        /// <summary>
        /// Raises <see cref="QueryAllowDrop"/> event.
        /// </summary>
        /// <param name="e">An <see cref="AllowDropEventArgs"/> event data.</param>
        protected internal virtual void OnQueryAllowDrop(AllowDropEventArgs e)
        {
            if (QueryAllowDrop != null)
                QueryAllowDrop(this, e);
        }

        /// <summary>
        /// Occurs during a docking operation and enables the source to determine which
        /// docking anchors should be disabled.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DockingManager.QueryEnabledAnchors", "Occurs during a docking operation and enables the source to determine docking anchors that should be disabled.")]
        public event DockingAnchorsEventHandler QueryEnabledAnchors;

        /// <summary>
        /// Raises <see cref="QueryEnabledAnchors"/> event.
        /// </summary>
        /// <param name="e">An <see cref="DockingAnchorsEventArgs"/> event data.</param>
        protected internal virtual void OnQueryEnabledAnchors(DockingAnchorsEventArgs e)
        {
            if (QueryEnabledAnchors != null)
                QueryEnabledAnchors(this, e);
        }

        /// <summary>
        /// Occurs after a page has been closed.
        /// </summary>
        [C1Description("C1DockingManager.TabPageClosed", "Occurs after a page has been closed.")]
        public event TabPageEventHandler TabPageClosed;

        /// <summary>
        /// Raises <see cref="TabPageClosed"/> event.
        /// </summary>
        /// <param name="e">An <see cref="TabPageEventArgs"/> that contains event data.</param>
        protected internal virtual void OnTabPageClosed(TabPageEventArgs e)
        {
            if (TabPageClosed != null)
                TabPageClosed(this, e);
        }

        /// <summary>
        /// Occurs when the currently selected page is about to be closed by the user. Allows to cancel closing the page.
        /// Check the page which is closed by cancelEventArg.TabPage
        /// </summary>
        [C1Description("C1DockingManager.TabPageClosing", "Occurs when the currently selected page is about to be closed by the user. Allows to cancel closing the page.")]
        public event TabPageCancelEventHandler TabPageClosing;

        /// <summary>
        /// Raises <see cref="TabPageClosing"/> event.
        /// </summary>
        /// <param name="e">An <see cref="TabPageCancelEventArgs"/> event data.</param>
        protected internal virtual bool OnTabPageClosing(TabPageCancelEventArgs e)
        {
            if (TabPageClosing != null)
                TabPageClosing(this, e);

            // Returns the flag as left by all handlers; it stays false when no one subscribed.
            return e.Cancel;
        }

        /// <summary>
        /// Occurs when the tab is moved by the user.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DockingManager.TabPageMoved", "Occurs when the tab is moved by the user")]
        public event TabPageMovedEventHandler TabPageMoved;

        /// <summary>
        /// Raises <see cref="TabPageMoved"/> event.
        /// </summary>
        /// <param name="e">An <see cref="TabPageMovedEventArgs"/> event data.</param>
        protected internal virtual void OnTabPageMoved(TabPageMovedEventArgs e)
        {
            TabPageMoved?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when the user starts to drag a C1DockingTab or a C1DockingTabPage.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DockingManager.Dragging", "Occurs when the user starts to drag a C1DockingTab or a C1DockingTabPage.")]
        public event FloatingEventHandler Dragging;

        /// <summary>
        /// Called when <see cref="Dragging"/> event happens.
        /// </summary>
        /// <param name="e"><see cref="FloatingEventArgs"/> event arguments.</param>
        protected internal virtual void OnDragging(FloatingEventArgs e)
        {
            if (Dragging != null)
                Dragging(this, e);
        }

        /// <summary>
        /// Occurs when the user starts to resize a C1DockingTab or a CalviNixDock using the splitter.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DockingManager.Resizing", "Occurs when the user starts to resize a C1DockingTab or a CalviNixDock using the splitter.")]
        public event ResizingEventHandler Resizing;

        /// <summary>
        /// Called when <see cref="Resizing"/> event happens.
        /// </summary>
        /// <param name="e"><see cref="ResizingEventArgs"/> event arguments.</param>
        protected internal virtual void OnResizing(ResizingEventArgs e)
        {
            if (Resizing != null)
                Resizing(this, e);
        }

        /// <summary>
        /// Occurs when the user releases the splitter after resizing a C1DockingTab or a CalviNixDock.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DockingManager.Resize", "Occurs when the user releases the splitter after resizing a C1DockingTab or a CalviNixDock.")]
        public event ResizeEventHandler Resize;

        /// <summary>
        /// Called when <see cref="Resize"/> event happens.
        /// </summary>
        /// <param name="e"><see cref="ResizeEventArgs"/> event arguments.</param>
        protected internal virtual void OnResize(ResizeEventArgs e)
        {
            if (Resize != null)
                Resize(this, e);
        }

        /// <summary>
        /// Occurs after C1DockingTab or C1DockingTabPage is dragged.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DockingManager.Dragged", "Occurs after C1DockingTab or C1DockingTabPage is dragged.")]
        public event EventHandler<DraggedEventArgs> Dragged;

        /// <summary>
        /// Called when <see cref="Dragged"/> event happens.
        /// </summary>
        /// <param name="e"><see cref="DraggedEventArgs"/> event arguments.</param>
        protected internal virtual void OnDragged(DraggedEventArgs e)
        {
            if (Dragged != null)
                Dragged(this, e);
            
            // Reads the tab's parent after the handlers have run, so a handler that moves the tab
            // changes which dock is used.
            var targetDock = e.DockingTab.Parent as CalviNixDock;
            var needApplySourceSize = OnApplySourceSize(targetDock, e);
            // targetDock cannot be null here because OnApplySourceSize returns false for null.
            if(needApplySourceSize)
            this.manager.ApplySize(e.DockingTab.Size, DragSizingMode, targetDock.Dock);
        }

        /// <summary>
        /// Decides whether the dragged tab's size should be pushed to the layout. This is true only
        /// when the tab landed in an auto-created dock and came from a dock that is either not
        /// auto-created or sits on the other axis. For example, Left to Top returns true, while
        /// Left to Right returns false.
        /// </summary>
        private bool OnApplySourceSize(CalviNixDock targetDock, DraggedEventArgs e)
        {
            // Without both docks there is nothing to compare, so no size is applied.
            if (targetDock == null || e.SourceDock == null)
                return false;

            if (!targetDock.AutoCreated)
                return false;

            if(!e.SourceDock.AutoCreated)
                return true;

            // The same side means the size already fits the target.
            if(targetDock.Dock == e.SourceDock.Dock)
                return false;

            switch (targetDock.Dock)
            {
                case System.Windows.Forms.DockStyle.Left:
                case System.Windows.Forms.DockStyle.Right:
                    return e.SourceDock.Dock != System.Windows.Forms.DockStyle.Left
                        && e.SourceDock.Dock != System.Windows.Forms.DockStyle.Right;

                case System.Windows.Forms.DockStyle.Top:
                case System.Windows.Forms.DockStyle.Bottom:
                    return e.SourceDock.Dock != System.Windows.Forms.DockStyle.Top
                        && e.SourceDock.Dock != System.Windows.Forms.DockStyle.Bottom;
            }

            // Reached for Fill or None, where no edge size applies.
            return false;
        }
    }
}
