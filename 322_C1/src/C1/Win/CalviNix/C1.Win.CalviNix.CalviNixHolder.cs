namespace C1.Win.CalviNix
{
    /// <summary>
    /// Component that provides a "behind the form" container for all menu and toolbar controls (and all other controls using CalviNix).
    /// </summary>
    /// <remarks>
    /// <para>
    /// CalviNixHolder component extends all controls with the CalviNix and C1ContextMenu properties that
    /// link individual controls to CalviNix and C1ContextMenu controls. The CalviNix property is only
    /// shown if the control supports state query and the "command invocation" (for example, Click event).
    /// </para>
    /// </remarks>
    [System.ComponentModel.Designer(typeof(C1.Win.CalviNix.Design.CalviNixHolderDesigner))]
    [System.ComponentModel.DesignerCategory("Component")]
    [System.ComponentModel.ProvideProperty("C1ContextMenu", typeof(object))]
    [System.ComponentModel.ProvideProperty("CalviNix", typeof(object))]
    [System.ComponentModel.DesignTimeVisible(true)]
    [C1.Win.CalviNix.Localization.C1Description("CalviNixHolder", "Represents a container for all commands on a form.")]
    [System.ComponentModel.ToolboxItem(false)]
    [System.ComponentModel.LicenseProvider]
    [System.ComponentModel.DefaultEvent("OnCommandClick")]
    public class CalviNixHolder : System.ComponentModel.Component, System.ComponentModel.ISupportInitialize, System.ComponentModel.IExtenderProvider
    {
        /// <summary>
        /// An internal event (called at the very end of initialization).
        /// Used internally to force initialization of docking windows layout
        /// after all controls have been initialized and placed in their parent controls.
        /// </summary>
        internal event System.EventHandler InitCompleted;

        // Command poll timer, if StateUpdateOnIdle is false.
        private GuardedTimer PollTimer
        {
            get
            {
                // Built on first access and reused afterwards, so every later use refers to the
                // timer that Initialize configured; Dispose stops it, unhooks its handler and
                // nulls the field.
                if (_timer == null)
                    _timer = new GuardedTimer();
                return _timer;
            }
        }

        // static variables
        private static CalviNixHolder s_activeHolder = null;
        /// <summary>
        /// Static, so these counters are shared by every holder in the process rather than kept per
        /// form; internal so other classes in this assembly can read and advance them.
        /// </summary>
        internal static int s_clickOrder = 0;
        internal static int s_runCount = 0;
        // whether the recent links have been run more often than RecentLinksRunCount allows (set on a layout restore)
        internal bool m_runCountExpired;

        /// <summary>
        /// Gets or sets the saved layouts of the holder's toolbars; a private holder takes another holder's to build
        /// its customization menus from.
        /// </summary>
        internal LayoutSerializer CustomizeState
        {
            // Both accessors use the same _commandXML field that ToolbarLayouts and CommandXml
            // return, so assigning here changes the serializer those members, Layout, the
            // layout-reset methods and the app-config load and save methods all work on.
            get { return _commandXML; }
            set { _commandXML = value; }
        }

        /// <summary>
        /// Gets the saved layouts of the holder's toolbars.
        /// </summary>
        internal LayoutSerializer ToolbarLayouts
        {
            get { return _commandXML; }
        }

        /// <summary>
        /// One comparer instance serves all holders; MergeLinks points its ItemOrder at the list it
        /// is about to sort and sets it back to null afterwards, so the index tie-break only means
        /// something during that sort.
        /// </summary>
        private static readonly MergeOrderComparer s_mergeComparer = new MergeOrderComparer();
        /// <summary>
        /// Interval for the retry timer that FindMasterHolder starts when a non-form owner cannot
        /// yet find its master form; each tick tries once more and restarts the timer until the
        /// attempt succeeds.
        /// </summary>
        private const int c_findFormTimerInterval = 77;
        /// <summary>
        /// Upper bound on StateQuery calls one holder makes per update pass; holders with more
        /// commands continue where they stopped on the next pass.
        /// </summary>
        private const int c_maxCommandsPerIdle = 100;
        /// <summary>
        /// Flag value MenuAnimationFlags returns in every case except the one that yields the blend
        /// value below.
        /// </summary>
        private const int c_animateSlide = 0x40000;
        /// <summary>
        /// Returned by MenuAnimationFlags only when Animation is System and the system reports menu
        /// fading as enabled.
        /// </summary>
        private const int c_animateBlend = 0x80000;
        /// <summary>
        /// Created lazily by the first OnIdleTick call and replaced by a fresh stopwatch each time
        /// an update pass runs, which limits passes to one per 1000 ms no matter how many idle
        /// events or timer ticks arrive.
        /// </summary>
        private static System.Diagnostics.Stopwatch s_updatesStopwatch;

        //----------------------------------------------------------------------------------
        // static constructor
        static CalviNixHolder()
        {
            // Runs once per AppDomain, the first time the type is used, so every holder shares one
            // Idle subscription; nothing in this class removes it, so it lasts for the life of the
            // process.
            System.Windows.Forms.Application.Idle += new System.EventHandler(OnIdleTick);
        }

        //----------------------------------------------------------------------------------
        private object _masterLock = new object();

        //----------------------------------------------------------------------------------
        // constructor
        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/Constructor/*' />
        public CalviNixHolder()
        {
            // The license check comes before Initialize, so no command collection, serializer or
            // timer exists yet if validation stops construction.
            LicenseGuard.ValidateLicense(typeof(CalviNixHolder), this);

            this.Initialize();
        }

        /// <summary>
        /// Skips the license check; CreateCommandHolder uses this constructor when it builds
        /// holders for forms automatically, for example the master holder that TryAttachToMaster
        /// creates.
        /// </summary>
        internal CalviNixHolder(bool internalCreation)
        {
            this.Initialize();
        }

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.Browsable(false)]
        public static void InstallMessageFilter()
        {
            // Thin static wrapper over MessageHandler; EndInit also installs it, so code that
            // creates holders through the designer does not need to call this.
            MessageHandler.Install();
        }

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.Browsable(false)]
        public static void UninstallMessageFilter()
        {
            MessageHandler.Uninstall();
        }

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.Browsable(false)]
        public static bool HandleMessage(ref System.Windows.Forms.Message m)
        {
            // Forwards a window message to MessageHandler and returns its answer about whether the
            // message was handled.
            return MessageHandler.HandleMessage(ref m);
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/CTOR1/*' />
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public CalviNixHolder(string info)
        {
            // The info string is kept before validation and passed along with the calling
            // assembly, which GetCallingAssembly reports as the assembly of the method that
            // invoked this constructor.
            _runtimeInfo = info;
            LicenseGuard.ValidateLicense(typeof(CalviNixHolder), this, System.Reflection.Assembly.GetCallingAssembly(), info);
            this.Initialize();
        }

        //----------------------------------------------------------------------------------
        private void Initialize()
        {
            // UI strings are registered before anything else so that components built below can
            // already look them up; the command collection and serializer both receive this holder
            // as their owner.
            this.InitUIStrings();

            _commands = new CalviNixs(this);
            _commandXML = new LayoutSerializer(this);
            // Until an owner's handle exists the screen rectangle is the working area of the
            // screen containing point (0,0); OnOwnerHandleCreated later replaces it with the
            // owner's own screen, and DetachOwner resets it to this value.
            _screenRect = System.Windows.Forms.Screen.GetWorkingArea(System.Drawing.Point.Empty);

            // Watches the ambient VisualStyle so that ShouldSerializeVisualStyle, ResetVisualStyle
            // and the Custom check in the VisualStyle setter can ask whether the style currently
            // comes from an ambient source.
            _ambientVisualStyleMonitor = new AmbientValueBinding(this, nameof(VisualStyle));

            // set the timer
            PollTimer.Interval = 100; // 100 ms poll rate
            // The timer is enabled for every holder regardless of StateUpdateOnIdle; because its
            // Tick goes to the static OnIdleTick throttle, extra holders add ticks but not extra
            // update passes beyond one per second.
            PollTimer.Enabled = true;
            PollTimer.Tick += new System.EventHandler(OnIdleTick);
        }

        //----------------------------------------------------------------------------------
        private void InitUIStrings()
        {
            // Each entry pairs a display string with a help string, added in enumeration order
            // through AddInOrder, so UIStrings[id] can later be read by the same enumeration
            // value.
            _uistrings.AddInOrder(UIStringsEnum.More, C1.Win.CalviNix.Localization.Strings.UisMore, C1.Win.CalviNix.Localization.Strings.UisMoreHlp);
            _uistrings.AddInOrder(UIStringsEnum.CustomizeToolbarOptions, C1.Win.CalviNix.Localization.Strings.UisCustomizeToolbarOptions, C1.Win.CalviNix.Localization.Strings.UisCustomizeToolbarOptionsHlp);
            _uistrings.AddInOrder(UIStringsEnum.CustomizeAddRemoveItems, C1.Win.CalviNix.Localization.Strings.UisCustomizeAddRemoveItems, C1.Win.CalviNix.Localization.Strings.UisCustomizeAddRemoveItemsHlp);
            _uistrings.AddInOrder(UIStringsEnum.CustomizeReset, C1.Win.CalviNix.Localization.Strings.UisCustomizeReset, C1.Win.CalviNix.Localization.Strings.UisCustomizeResetHlp);
            _uistrings.AddInOrder(UIStringsEnum.CustomizeCustomize, C1.Win.CalviNix.Localization.Strings.UisCustomizeCustomize, C1.Win.CalviNix.Localization.Strings.UisCustomizeCustomizeHlp);
            _uistrings.AddInOrder(UIStringsEnum.MoreMdiChildren, C1.Win.CalviNix.Localization.Strings.UisMoreMdiChildren, C1.Win.CalviNix.Localization.Strings.UisMoreMdiChildrenHlp);

            _uistrings.AddInOrder(UIStringsEnum.DockingTabCloseTooltip, C1.Win.CalviNix.Localization.Strings.DockingTabCloseTooltip, C1.Win.CalviNix.Localization.Strings.DockingTabCloseTooltipHlp);
            _uistrings.AddInOrder(UIStringsEnum.DockingTabPinTooltip, C1.Win.CalviNix.Localization.Strings.DockingTabPinTooltip, C1.Win.CalviNix.Localization.Strings.DockingTabPinTooltipHlp);
            _uistrings.AddInOrder(UIStringsEnum.DockingTabScrollNextTooltip, C1.Win.CalviNix.Localization.Strings.DockingTabScrollNextTooltip, C1.Win.CalviNix.Localization.Strings.DockingTabScrollNextTooltipHlp);
            _uistrings.AddInOrder(UIStringsEnum.DockingTabScrollPrevTooltip, C1.Win.CalviNix.Localization.Strings.DockingTabScrollPrevTooltip, C1.Win.CalviNix.Localization.Strings.DockingTabScrollPrevTooltipHlp);
            _uistrings.AddInOrder(UIStringsEnum.DockingTabListTooltip, C1.Win.CalviNix.Localization.Strings.DockingTabListTooltip, C1.Win.CalviNix.Localization.Strings.DockingTabListTooltipHlp);

            // For the navigation-bar entries the same localized string is passed as both the text
            // and the help text.
            _uistrings.AddInOrder(UIStringsEnum.NavBarShowButtonsMenuText, C1.Win.CalviNix.Localization.Strings.ShowButtonsMenuText, C1.Win.CalviNix.Localization.Strings.ShowButtonsMenuText);
            _uistrings.AddInOrder(UIStringsEnum.NavBarHideButtonsMenuText, C1.Win.CalviNix.Localization.Strings.HideButtonsMenuText, C1.Win.CalviNix.Localization.Strings.HideButtonsMenuText);
            _uistrings.AddInOrder(UIStringsEnum.NavBarOptionsMenuText, C1.Win.CalviNix.Localization.Strings.OptionsMenuText, C1.Win.CalviNix.Localization.Strings.OptionsMenuText);
            _uistrings.AddInOrder(UIStringsEnum.NavBarOptionsMenuLabelText, C1.Win.CalviNix.Localization.Strings.OptionsFormLabelText, C1.Win.CalviNix.Localization.Strings.OptionsFormLabelText);
            _uistrings.AddInOrder(UIStringsEnum.NavBarOptionsMenuMoveUpButtonText, C1.Win.CalviNix.Localization.Strings.OptionsFormMoveUpButtonText, C1.Win.CalviNix.Localization.Strings.OptionsFormMoveUpButtonText);
            _uistrings.AddInOrder(UIStringsEnum.NavBarOptionsMenuMoveDownButtonText, C1.Win.CalviNix.Localization.Strings.OptionsFormMoveDownButtonText, C1.Win.CalviNix.Localization.Strings.OptionsFormMoveDownButtonText);
            _uistrings.AddInOrder(UIStringsEnum.NavBarOptionsMenuResetButtonText, C1.Win.CalviNix.Localization.Strings.OptionsFormResetButtonText, C1.Win.CalviNix.Localization.Strings.OptionsFormResetButtonText);
            _uistrings.AddInOrder(UIStringsEnum.NavBarOptionsMenuOkButtonText, C1.Win.CalviNix.Localization.Strings.OptionsFormOkButonText, C1.Win.CalviNix.Localization.Strings.OptionsFormOkButonText);
            _uistrings.AddInOrder(UIStringsEnum.NavBarOptionsMenuCancelButtonText, C1.Win.CalviNix.Localization.Strings.OptionsFormCancelText, C1.Win.CalviNix.Localization.Strings.OptionsFormCancelText);
            _uistrings.AddInOrder(UIStringsEnum.NavBarAddRemoveMenuText, C1.Win.CalviNix.Localization.Strings.AddRemoveMenuText, C1.Win.CalviNix.Localization.Strings.AddRemoveMenuText);
            _uistrings.AddInOrder(UIStringsEnum.NavBarCustomizeButtonsToolTipText, C1.Win.CalviNix.Localization.Strings.CustomizeButtonsToolTipText, C1.Win.CalviNix.Localization.Strings.CustomizeButtonsToolTipText);
            _uistrings.AddInOrder(UIStringsEnum.NavBarCollapsedBarText, C1.Win.CalviNix.Localization.Strings.CollapsedBarText, C1.Win.CalviNix.Localization.Strings.CollapsedBarText);

            // For the customizer prompts and status messages the help text is built by formatting
            // the text into a design-time help template, so the help mentions the exact default
            // wording.
            _uistrings.AddInOrder(UIStringsEnum.CustomizeDeleteToolbarFmt, C1.Win.CalviNix.Localization.Strings.CustConfirmToolbarDeleteFmt, string.Format(C1.Win.CalviNix.Localization.Strings.DsgnCustomizerPromptHelp, C1.Win.CalviNix.Localization.Strings.CustConfirmToolbarDeleteFmt));
            _uistrings.AddInOrder(UIStringsEnum.CustomizeStatusSaving, C1.Win.CalviNix.Localization.Strings.CustStatusSaving, string.Format(C1.Win.CalviNix.Localization.Strings.DsgnCustomizerStatusHelp, C1.Win.CalviNix.Localization.Strings.CustStatusSaving));
            _uistrings.AddInOrder(UIStringsEnum.CustomizeStatusRestoring, C1.Win.CalviNix.Localization.Strings.CustStatusRestoring, string.Format(C1.Win.CalviNix.Localization.Strings.DsgnCustomizerStatusHelp, C1.Win.CalviNix.Localization.Strings.CustStatusRestoring));
            _uistrings.AddInOrder(UIStringsEnum.CustomizeStatusResetting, C1.Win.CalviNix.Localization.Strings.CustStatusResetting, string.Format(C1.Win.CalviNix.Localization.Strings.DsgnCustomizerStatusHelp, C1.Win.CalviNix.Localization.Strings.CustStatusResetting));
            _uistrings.AddInOrder(UIStringsEnum.CustomizeRenameToolbarDlg, C1.Win.CalviNix.Localization.Strings.CustRenameToolbarDlg, string.Format(C1.Win.CalviNix.Localization.Strings.DsgnCustomizerStatusHelp, C1.Win.CalviNix.Localization.Strings.CustRenameToolbarDlg));
            _uistrings.AddInOrder(UIStringsEnum.CustomizeDuplicateToolbarName, C1.Win.CalviNix.Localization.Strings.CustDuplicateToolbarName, string.Format(C1.Win.CalviNix.Localization.Strings.DsgnCustomizerStatusHelp, C1.Win.CalviNix.Localization.Strings.CustDuplicateToolbarName));
            _uistrings.AddInOrder(UIStringsEnum.CustomizeStatusDone, C1.Win.CalviNix.Localization.Strings.CustStatusDone, string.Format(C1.Win.CalviNix.Localization.Strings.DsgnCustomizerStatusHelp, C1.Win.CalviNix.Localization.Strings.CustStatusDone));
        }

        //----------------------------------------------------------------------------------
        void System.ComponentModel.ISupportInitialize.BeginInit()
        {
            // While this flag is set the Layout setter only stores its value and
            // ShowInvisibleItems skips its design-time refresh; EndInit clears it and performs the
            // deferred work.
            _initializing = true;
        }

        //----------------------------------------------------------------------------------
        void System.ComponentModel.ISupportInitialize.EndInit()
        {
            // The flag is cleared first so that work triggered below, such as the layout restore,
            // is not deferred again.
            _initializing = false;

            // Links may have been added during initialization out of their intended order; sorting
            // toolbars, the main menu and command menus here fixes that before anything is laid
            // out.
            ApplySorting();     // might be some links that are not in proper order

            // ApplyLookAndFeel does nothing without an owner, which is why it runs here once Owner
            // has been assigned inside the BeginInit/EndInit pair.
            ApplyLookAndFeel(); // must apply after initialization

            this.LayoutToolBars();          // while DesignMode, bar autoloads at its creation time, so some of its initialization might be done before the holder finishes initializing.

            // A layout set during initialization was only stored by the Layout setter; it is applied now.
            if (!DesignMode && _layout.Length > 0)
            {
                // Mirrors the runtime branch of the Layout setter: ResetOnLoad is turned off so
                // the stored layout string is applied as it stands.
                _commandXML.ResetOnLoad = false;
                _commandXML.Restore(_layout);
            }

            // InitCompleted fires after layout restoration, so subscribers such as docking windows
            // see the final toolbar arrangement.
            if (InitCompleted != null)
                InitCompleted(this, System.EventArgs.Empty);
            // Installed on every EndInit, including holders auto-created through
            // CreateCommandHolder.
            MessageHandler.Install();
        }

        //----------------------------------------------------------------------------------
        internal bool IsInitializing
        {
            get { return _initializing; }
        }

        //----------------------------------------------------------------------------------
        private bool _isDisposed;
        internal bool IsDisposed
        {
            get { return _isDisposed; }
        }

        //----------------------------------------------------------------------------------
        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/Dispose/*' />
        protected override void Dispose(bool disposing)
        {
            // Managed cleanup happens only on an explicit Dispose; the finalizer path skips
            // straight to the base class.
            if (disposing)
            {
                // A freshly created delegate is used to unsubscribe; it compares equal to the one
                // added because it has the same target and method.
                if (_imageList != null)
                    _imageList.Disposed -= new System.EventHandler(OnImageListDisposed);

                // DetachOwner runs before anything else while _owner is still set, so the owner's
                // event hooks and its registry entry can be removed.
                DetachOwner();

                // Clearing the static active holder stops other code from reaching a disposed
                // instance through ActiveHolder.
                if (s_activeHolder == this)
                    s_activeHolder = null;

                // Removes this holder from its master's associated stack, so the master's
                // recursive lookups and state updates no longer visit it.
                DetachFromMaster();

                // Each timer is stopped, unhooked from its handler, disposed and nulled; nulling
                // _timer also means PollTimer would build a new timer if anything touched it after
                // disposal.
                if (_timer != null)
                {
                    _timer.Stop();
                    _timer.Tick -= new System.EventHandler(OnIdleTick);
                    _timer.Dispose();
                    _timer = null;
                }

                if (_findFormTimer != null)
                {
                    _findFormTimer.Stop();
                    _findFormTimer.Tick -= new System.EventHandler(OnFindFormTimerTick);
                    _findFormTimer.Dispose();
                    _findFormTimer = null;
                }

                if (_modalTimer != null)
                {
                    _modalTimer.Stop();
                    _modalTimer.Tick -= new System.EventHandler(OnModalTimerTick);
                    _modalTimer.Dispose();
                    _modalTimer = null;
                }

                if (_ambientVisualStyleMonitor != null)
                {
                    _ambientVisualStyleMonitor.Dispose();
                    _ambientVisualStyleMonitor = null;
                }

                // IsDisposed reports true only after all of the cleanup above has finished.
                _isDisposed = true;
            }
            base.Dispose(disposing);
        }

        //----------------------------------------------------------------------------------
        private bool IsTopLevelOwner(System.Windows.Forms.Control control)
        {
            // Decides whether an owner gets its own registry entry: any Form, and the Visual
            // Studio designer document window, are top-level owners.
            if ((control is System.Windows.Forms.Form) ||
                control.GetType().FullName == "Microsoft.VisualStudio.Designer.Host.DocumentWindow")
                return true;

            // for VSTA, DocHosting.
            if (control.GetType().FullName == "System.Windows.Forms.Integration.WinFormsAdapter")
                return false;

            // A parentless control when no WinForms form is open is top-level only if the active
            // window is not a form (or inside one) and the process is detected as a WPF
            // application.
            if (control.Parent == null && System.Windows.Forms.Application.OpenForms.Count == 0)
            {
                // GetActiveWindow reports the active window attached to the calling thread's
                // message queue, or zero when there is none.
                nint hWnd = C1.Util.Win.Win32.GetActiveWindow();
                if (hWnd != System.IntPtr.Zero)
                {
                    System.Windows.Forms.Control activeControl = System.Windows.Forms.Control.FromHandle(hWnd);
                    if (activeControl != null)
                    {
                        // If the active window is a form or lives inside one, the control is
                        // expected to be reached through that form's holder, so it is not
                        // top-level.
                        if (activeControl is System.Windows.Forms.Form || activeControl.TopLevelControl is System.Windows.Forms.Form)
                            return false;
                    }
                }

                // WPF detection is cached after the first positive or negative stack-based answer,
                // so this check normally costs only a field read.
                if (IsWPF())
                    return true;
            }
            return false;
        }

        //----------------------------------------------------------------------------------
        private void AttachOwner(System.Windows.Forms.Control owner)
        {
            // Passing null through the Owner setter therefore leaves the holder detached, since
            // DetachOwner has already run.
            if (owner == null)
                return;

            _owner = owner;

            // The ambient VisualStyle source can depend on the owner (see
            // IC1GetAmbientRootSource), so it is re-read as soon as the owner changes.
            _ambientVisualStyleMonitor.Refresh();

            // Event hooks and registry entries exist only at run time; in design mode the holder
            // just announces a style change so designers repaint.
            if (!DesignMode)
            {
                _owner.HandleCreated += new System.EventHandler(OnOwnerHandleCreated);
                _owner.HandleDestroyed += new System.EventHandler(OnOwnerHandleDestroyed);
                _owner.ParentChanged += new System.EventHandler(OnOwnerParentChanged);
                _owner.SystemColorsChanged += new System.EventHandler(OnSystemColorsChanged);

                // Registering lets CommandHolderByForm, GetHolder and the idle update pass find
                // this holder through its owner.
                if (IsTopLevelOwner(_owner))
                    HolderRegistry.Instance[_owner] = this;

                // Form owners receive the full set of activation, load, close, MDI and layout
                // hooks; other controls only need Disposed.
                if (_owner is System.Windows.Forms.Form)
                {
                    System.Windows.Forms.Form form = (System.Windows.Forms.Form)_owner;

                    form.Activated += new System.EventHandler(OnOwnerActivated);
                    form.Deactivate += new System.EventHandler(OnOwnerDeactivate);
                    form.GotFocus += new System.EventHandler(OnOwnerGotFocus);
                    form.Load += new System.EventHandler(OnOwnerLoad);
                    form.Closed += new System.EventHandler(OnOwnerClosed);
                    form.MdiChildActivate += new System.EventHandler(OnMdiChildActivate);
                    form.Layout += new System.Windows.Forms.LayoutEventHandler(OnOwnerLayout);
                    form.Disposed += new System.EventHandler(OnOwnerDisposed);

                    // A form that is already an MDI child when attached will not raise
                    // ParentChanged for that parenting, so the handler runs now to make sure its
                    // MDI parent has a holder.
                    if (form.MdiParent != null)
                        OnOwnerParentChanged(form, System.EventArgs.Empty);
                }
                else
                {
                    // Non-form owners get only the Disposed hook here; their master holder is
                    // found when their handle is created or their parent changes.
                    _owner.Disposed += new System.EventHandler(OnOwnerDisposed);
                }
            }
            else
            {
                RaiseVisualStyleChanged();
            }
        }

        //----------------------------------------------------------------------------------
        internal void DetachOwner()
        {
            // Mirrors AttachOwner; calling it with no owner is a no-op, which lets the Owner
            // setter and Dispose call it unconditionally.
            if (_owner == null)
                return;

            if (!DesignMode)
            {
                _owner.HandleCreated -= new System.EventHandler(OnOwnerHandleCreated);
                _owner.HandleDestroyed -= new System.EventHandler(OnOwnerHandleDestroyed);
                _owner.ParentChanged -= new System.EventHandler(OnOwnerParentChanged);
                _owner.SystemColorsChanged -= new System.EventHandler(OnSystemColorsChanged);

                // The same top-level test as in AttachOwner decides whether a registry entry is
                // removed.
                if (IsTopLevelOwner(_owner))
                    HolderRegistry.Instance.Remove(_owner);

                if (_owner is System.Windows.Forms.Form)
                {
                    System.Windows.Forms.Form form = (System.Windows.Forms.Form)_owner;
                    form.Activated -= new System.EventHandler(OnOwnerActivated);
                    form.Deactivate -= new System.EventHandler(OnOwnerDeactivate);
                    form.GotFocus -= new System.EventHandler(OnOwnerGotFocus);
                    form.Closed -= new System.EventHandler(OnOwnerClosed);
                    form.MdiChildActivate -= new System.EventHandler(OnMdiChildActivate);
                    form.Layout -= new System.Windows.Forms.LayoutEventHandler(OnOwnerLayout);
                    form.Load -= new System.EventHandler(OnOwnerLoad);
                    form.Disposed -= new System.EventHandler(OnOwnerDisposed);
                }
                else
                {
                    _owner.Disposed -= new System.EventHandler(OnOwnerDisposed);
                }
            }
            // The screen rectangle returns to the default from Initialize before the owner is
            // cleared.
            _screenRect = System.Windows.Forms.Screen.GetWorkingArea(System.Drawing.Point.Empty);
            _owner = null;
        }

        //----------------------------------------------------------------------------------
        private void SetActiveHolder()
        {
            // if Owner is MDI parent, only set individual MDI child as the active one,
            // don't set the parent.
            if (Owner is System.Windows.Forms.Form)
            {
                // For a form owner this holder becomes active unless the current active holder
                // belongs to this form's active MDI child; that keeps an MDI parent's activation
                // from taking over from its active child, while a child's own activation always
                // wins.
                if (s_activeHolder == null || s_activeHolder.Owner != ((System.Windows.Forms.Form)Owner).ActiveMdiChild)
                    s_activeHolder = this;
            }
            else
            {
                // A non-form owner becomes active only when no holder is active yet, so it never
                // displaces a form's holder.
                if (s_activeHolder == null)
                    s_activeHolder = this;
            }
        }

        //----------------------------------------------------------------------------------
        private void AssignHolderToBars(System.Windows.Forms.Form form, System.Windows.Forms.Control parent)
        {
            // The MDI client area holds child forms with their own holders, so the walk stops
            // there and the parent never claims the children's bars.
            if (parent is System.Windows.Forms.MdiClient)
                return;

            foreach (System.Windows.Forms.Control cdc in parent.Controls)
            {
                // The walk is depth-first and each C1MainMenu found overwrites the previous one,
                // so with several menus the last one visited becomes MainMenu.
                if (cdc is C1MainMenu)
                    _mainMenu = cdc as C1MainMenu;
                // Every bar found is told its holder and master form before the walk descends into
                // it, so nested bars are reached as well.
                if (cdc is IBarInternal)
                    (cdc as IBarInternal).SetHolderAndMasterForm(this, form);

                AssignHolderToBars(form, cdc);
            }
        }

        /// <summary>
        /// Lets a main menu register itself directly instead of waiting for AssignHolderToBars to
        /// discover it.
        /// </summary>
        internal void SetMainMenu(C1MainMenu mainMenu)
        {
            _mainMenu = mainMenu;
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/CreateCommandHolder/*' />
        public static CalviNixHolder CreateCommandHolder(System.Windows.Forms.Control form)
        {
            // Only one holder may exist per control; a second call for the same control throws
            // instead of replacing the registered holder.
            CalviNixHolder commandHolder = CommandHolderByForm(form);
            if (commandHolder != null)
                throw new CalviNixException(string.Format("Command holder already exists for {0}.", form.Text));

            // The owner is set between BeginInit and EndInit so that EndInit's sorting,
            // look-and-feel and message-filter steps run with the owner already in place.
            commandHolder = new CalviNixHolder(true);
            (commandHolder as System.ComponentModel.ISupportInitialize).BeginInit();
            commandHolder.Owner = form;
            (commandHolder as System.ComponentModel.ISupportInitialize).EndInit();

            // If the form already has a handle, HandleCreated and Load will not fire again for it,
            // so those handlers are replayed to assign bars, snapshot the default layout and load
            // the saved layout.
            if (form is System.Windows.Forms.Form && form.IsHandleCreated)
            {
                commandHolder.OnOwnerHandleCreated(form, System.EventArgs.Empty);
                commandHolder.OnOwnerLoad(form, System.EventArgs.Empty);
            }

            return commandHolder;
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/CommandHolderByForm/*' />
        public static CalviNixHolder CommandHolderByForm(System.Windows.Forms.Control form)
        {
            // A null argument throws rather than returning null, so callers that may hold no form
            // must check first.
            if (form == null)
                throw new CalviNixException("Form parameter is null");

            // The registry returns null for unknown keys, and the as-cast also yields null, so a
            // control without a registered holder gives null.
            return HolderRegistry.Instance[form] as CalviNixHolder;
        }

        internal static string GetUIString(UIStringsEnum id, System.Windows.Forms.Control control)
        {
            // The string comes from the holder of the control's master parent; when there is no
            // master parent or it has no holder, the result is an empty string rather than a
            // default text.
            System.Windows.Forms.Control masterParent = MiscHelper.MasterParent(control);
            if (masterParent != null)
            {
                CalviNixHolder commandHolder = CommandHolderByForm(masterParent);
                if (commandHolder != null)
                    return commandHolder.UIStrings[id];
            }
            return string.Empty;
        }

        private void OnOwnerHandleCreated(object sender, System.EventArgs e)
        {
            // A form owner assigns itself to its bars; any other owner instead searches for the
            // holder of its master form.
            System.Windows.Forms.Form form = sender as System.Windows.Forms.Form;
            if (form != null)
                AssignHolderToBars(form, form);
            else
                FindMasterHolder();

            // Now that a handle exists the holder tracks the working area of the screen that
            // actually shows the owner.
            _screenRect = System.Windows.Forms.Screen.GetWorkingArea(sender as System.Windows.Forms.Control);

            // The default layout snapshot is taken once bars exist; LayoutReset and ResetToolbar
            // restore from it later, and SaveDefaultLayout can overwrite it.
            _defaultLayout = _commandXML.ToString();
        }

        private void OnOwnerHandleDestroyed(object sender, System.EventArgs e)
        {
            // Losing the handle also ends this holder's role as the active holder and its
            // membership in the master's associated stack.
            if (s_activeHolder == this)
                s_activeHolder = null;

            DetachFromMaster();
        }

        private void FindMasterHolder()
        {
            // An already attached holder keeps its master; OnOwnerParentChanged detaches first
            // when the master must be looked up again.
            if (_masterHolder != null)
                return;

            // A single retry timer is created only when the immediate attempt fails and no timer
            // is already running, so repeated calls do not stack timers.
            if (!TryAttachToMaster() && _findFormTimer == null)
            { // Setup a timer.
                _findFormTimer = new GuardedTimer();
                _findFormTimer.Interval = c_findFormTimerInterval;
                _findFormTimer.Tick += new System.EventHandler(OnFindFormTimerTick);
                _findFormTimer.Start();
            }
        }

        private void OnFindFormTimerTick(object sender, System.EventArgs e)
        {
            // Stopped while the attempt runs so a slow attempt cannot overlap with the next tick.
            _findFormTimer.Stop();

            // Detaching first keeps a previous partial attachment from leaving this holder pushed
            // twice onto a master's stack.
            DetachFromMaster();

            // On success the timer is torn down for good; on failure it simply restarts and tries
            // again after another interval.
            if (TryAttachToMaster())
            {
                _findFormTimer.Tick -= new System.EventHandler(OnFindFormTimerTick);
                _findFormTimer.Dispose();
                _findFormTimer = null;
            }
            else
            {
                _findFormTimer.Start();
            }
        }

        private bool TryAttachToMaster()
        {
            // Without an owner nothing can be resolved, which counts as a failure and keeps the
            // retry timer going.
            if (_owner == null)
                return false;

            // When no master form or parent is found the method returns false, and
            // FindMasterHolder starts or keeps the retry timer.
            System.Windows.Forms.Control control = MiscHelper.MasterFormOrParent(_owner);
            if (control != null)
            {
                // An owner that is its own master counts as attached without joining any stack.
                if (control == _owner)
                    return true;

                // Looks up the registered holder of the master; a missing entry is handled inside
                // the lock below.
                _masterHolder = HolderRegistry.Instance[control] as CalviNixHolder;

                // The lock serializes creating the master and pushing onto its stack, so two
                // holders attaching at the same moment cannot both create a master for the same
                // form.
                lock (_masterLock)
                {
                    // If no CommandHolder exists, auto-create one.
                    if (_masterHolder == null && control is System.Windows.Forms.Form)
                    {
                        _masterHolder = CreateCommandHolder(control);
                        _masterHolder._autoGenerated = true;
                        _masterHolder.VisualStyle = VisualStyle;
                    }

                    if (_masterHolder != null)
                    {
                        // Joining the master's stack is what makes the master's context-menu,
                        // command and shortcut lookups, state updates and layout resets reach this
                        // holder.
                        _masterHolder._associatedHolders.Push(this);

                        // The master's style is adopted only when the owner exposes no VisualStyle
                        // property of its own, so controls with their own style keep it.
                        if (System.ComponentModel.TypeDescriptor.GetProperties(_owner)[nameof(VisualStyle)] == null)
                            VisualStyle = _masterHolder.VisualStyle;
                    }
                }
                // Once a master control was found the attempt counts as successful even if no
                // holder could be obtained for it, so the retry timer stops.
                return true;
            }
            return false;
        }

        private void DetachFromMaster()
        {
            // Safe to call repeatedly; with no master it does nothing.
            if (_masterHolder != null)
            {
                _masterHolder._associatedHolders.Remove(this);
                _masterHolder = null;
            }
        }

        private void OnOwnerParentChanged(object sender, System.EventArgs e)
        {
            // For a form the only concern is its MDI parent: when that parent has no holder, one
            // is created with this holder's style so merging and activation work.
            if (_owner is System.Windows.Forms.Form)
            {
                System.Windows.Forms.Form parent = ((System.Windows.Forms.Form)_owner).MdiParent;
                if (parent != null && !(HolderRegistry.Instance[parent] is CalviNixHolder))
                {
                    CreateCommandHolder(parent).VisualStyle = VisualStyle;
                }
            }
            else
            {
                // A non-form owner may now belong to a different form, so it leaves the old master
                // and searches again, unless the owner has been detached meanwhile.
                DetachFromMaster();
                if (_owner != null)
                    FindMasterHolder();
            }
        }

        private void OnOwnerLoad(object sender, System.EventArgs e)
        {
            // The handler is shared through CreateCommandHolder, so it ignores Load events for any
            // form other than the current owner.
            if (_owner != sender)
                return;

            // Only the holder registered for this form loads layouts; a second holder attached to
            // the same form does nothing.
            if (HolderRegistry.Instance[sender] != (object)this)
                return;

            if (_autoSaveLayout)
            {
                // A modal form whose saved layout under LayoutKeyName contains "floating=" after
                // its first character has the load deferred by one timer tick, so the floating
                // windows are created after the modal loop has started.
                if (_owner is System.Windows.Forms.Form && ((System.Windows.Forms.Form)_owner).Modal && _layoutKeyName.Length > 0 && _commandXML.ReadAppSetting(_layoutKeyName).IndexOf("floating=") > 0)
                {
                    // One-shot timer: OnModalTimerTick tears it down on the first tick before
                    // loading.
                    _modalTimer = new GuardedTimer();
                    _modalTimer.Interval = 100;
                    _modalTimer.Tick += new System.EventHandler(OnModalTimerTick);
                    _modalTimer.Start();
                }
                else
                {
                    // Without a floating entry, or for a non-modal form, the layout is loaded from
                    // app config right away.
                    RaiseLayoutLoad(System.EventArgs.Empty);
                }
            }

            // Runs even when AutoSaveLayout is false, so docks are repainted with the current look
            // once the form has loaded.
            ApplyLookAndFeel();
        }

        private void OnModalTimerTick(object sender, System.EventArgs e)
        {
            // Stopped and disposed before loading, so the layout is loaded once even if another
            // tick was already queued.
            _modalTimer.Stop();
            _modalTimer.Tick -= new System.EventHandler(OnModalTimerTick);
            _modalTimer.Dispose();
            _modalTimer = null;

            RaiseLayoutLoad(System.EventArgs.Empty);

            ApplyLookAndFeel();
        }

        private void OnOwnerClosed(object sender, System.EventArgs e)
        {
            // Saves the layout first; a closed form then stops being the active holder.
            RaiseLayoutSave(System.EventArgs.Empty);

            if (s_activeHolder == this)
                s_activeHolder = null;
        }

        private void OnOwnerDisposed(object sender, System.EventArgs e)
        {
            // When the registry still maps the disposed owner to a holder, that holder is
            // disposed, which through Dispose also detaches it and clears the active holder.
            CalviNixHolder commandHolder = HolderRegistry.Instance[sender] as CalviNixHolder;
            if (commandHolder != null)
            {
                commandHolder.Dispose();
                HolderRegistry.Instance.Remove(this);
            }

            // Detaching afterwards covers owners that were never registered, such as non-top-level
            // controls.
            DetachOwner();
            DetachFromMaster();
        }

        private void OnOwnerActivated(object sender, System.EventArgs e)
        {
            SetActiveHolder();
        }

        private void OnOwnerDeactivate(object sender, System.EventArgs e)
        {
            // While the popup stack is switching its active state, deactivation is ignored
            // entirely, so focus moving into a popup does not close menus or clear the active
            // holder.
            if (!CalviNixStack.CurrentStack.ChangingActiveState)
            {
                // Pop down if none of the objects in the stack owns the parent form
                if (!CalviNixStack.CurrentStack.IsEmpty)
                {
                    // If the mouse is over any open bar in the stack the form lost activation to
                    // one of our own popups, so menus stay open and the active holder is kept.
                    System.Drawing.Point pos = System.Windows.Forms.Control.MousePosition;
                    foreach (IBarInternal bar in CalviNixStack.CurrentStack)
                    {
                        if (bar.ContainsScreenPoint(pos))
                            return;
                    }

                    // Otherwise every open popup is closed before the active holder is cleared.
                    BarAddIn.PopDownAll(true);
                }
                s_activeHolder = null;
            }
        }

        private void OnOwnerGotFocus(object sender, System.EventArgs e)
        {
            // Only a focusable form makes its holder active on GotFocus; other senders are
            // ignored.
            if (sender is System.Windows.Forms.Form && ((System.Windows.Forms.Form)sender).CanFocus)
                SetActiveHolder();
        }

        private void OnMdiChildActivate(object sender, System.EventArgs e)
        {
            // Order matters: the native menu is removed before the new child's C1 menu is merged
            // into the parent's main menu, and the active holder is updated in between.
            RemoveNativeMenu();
            SetActiveHolder();
            MergeMdiChildMenu();
        }

        private void OnSystemColorsChanged(object sender, System.EventArgs e)
        {
            // Only commands that also implement IBarInternal, such as menus, refresh their style
            // for the new system colors.
            foreach (CalviNix cdc in _commands)
            {
                if (cdc is IBarInternal)
                    (cdc as IBarInternal).StyleDescriptorChanged();
            }
        }

        /// <exclude/>
        private void OnOwnerLayout(object sender, System.Windows.Forms.LayoutEventArgs e)
        {
        }

        private bool HasDefaultEvent(System.Type type)
        {
            // A type counts as having a default event if it declares a DefaultEventAttribute,
            // inherited ones included, or exposes an event named Click.
            if (type.GetCustomAttributes(typeof(System.ComponentModel.DefaultEventAttribute), true).Length > 0)
                return true;

            return (type.GetEvent("Click") != null);
        }

        private bool HasBoolProperty(System.Type type, string propertyName)
        {
            // Matches only a public property whose type is exactly bool, so a property of type
            // bool? would not qualify.
            return (type.GetProperty(propertyName, typeof(bool)) != null);
        }

        private bool SupportsCommand(System.Type type)
        {
            // A non-control object can carry the CalviNix property only if it has bool Visible and
            // Enabled properties and a default or Click event; a WinForms ToolStripButton, for
            // example, passes all three tests.
            return (HasBoolProperty(type, "Visible") && HasBoolProperty(type, "Enabled") && HasDefaultEvent(type));
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/CanExtend/*' />
        bool System.ComponentModel.IExtenderProvider.CanExtend(object extendee)
        {
            // The holder's own command, link and holder types are never extended; every Control
            // and NotifyIcon is, and any other object only when SupportsCommand accepts its type.
            return !(extendee is CalviNix || extendee is CalviNixLink || extendee is CalviNixHolder) &&
                (extendee is System.Windows.Forms.Control || extendee is System.Windows.Forms.NotifyIcon || SupportsCommand(extendee.GetType()));
        }

        //----------------------------------------------------------------------------------
        // GET/SET for C1ContextMenu property
        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/GetC1ContextMenu/*' />
        [C1.Win.CalviNix.Localization.C1Description("CalviNixHolder.C1ContextMenu", "Determines the context menu (of the type C1ContextMenu) associated with the control.")]
        public C1ContextMenu GetC1ContextMenu(object control)
        {
            C1ContextMenu contextMenu = null;
            // Controls without an entry return null instead of throwing.
            if (_contextMenus.Contains(control))
                contextMenu = _contextMenus[control] as C1ContextMenu;
            return contextMenu;
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/SetC1ContextMenu/*' />
        public void SetC1ContextMenu(object control, C1ContextMenu value)
        {
            // Unlike SetCalviNix, a null control throws here, and so does an object the extender
            // cannot extend.
            if (control == null)
                throw new System.ArgumentNullException();
            if (!((System.ComponentModel.IExtenderProvider)this).CanExtend(control))
                throw new System.ArgumentException("Can not set C1ContextMenu for the object.");

            // Clearing removes the mapping and, for a NotifyIcon, the right-click hook; setting a
            // menu adds the mapping and the hook, since a NotifyIcon is not a Control and gets no
            // context menu any other way.
            if (value == null)
            {
                _contextMenus.Remove(control);
                if (control is System.Windows.Forms.NotifyIcon)
                    UnhookNotifyIcon((System.Windows.Forms.NotifyIcon)control);
            }
            else
            {
                _contextMenus[control] = value;
                if (control is System.Windows.Forms.NotifyIcon)
                    HookNotifyIcon((System.Windows.Forms.NotifyIcon)control);
            }
        }

        private void UnhookNotifyIcon(System.Windows.Forms.NotifyIcon notifyIcon)
        {
            notifyIcon.MouseUp -= new System.Windows.Forms.MouseEventHandler(OnNotifyIconMouseUp);
        }

        private void HookNotifyIcon(System.Windows.Forms.NotifyIcon notifyIcon)
        {
            notifyIcon.MouseUp += new System.Windows.Forms.MouseEventHandler(OnNotifyIconMouseUp);
        }

        private void OnNotifyIconMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only a right-button release opens the menu, at the current cursor position with no
            // target control.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // The table is read again on each click, so changing the menu for the icon takes
                // effect without rehooking.
                C1ContextMenu cm = (C1ContextMenu)_contextMenus[sender];

                if (cm != null)
                {
                    System.Drawing.Point pt = System.Windows.Forms.Cursor.Position;
                    cm.ShowContextMenu(null, pt);
                }
            }
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/ShouldSerializeC1ContextMenu/*' />
        protected bool ShouldSerializeC1ContextMenu(object control)
        {
            // Only controls with an entry are written by the designer; resetting clears that entry
            // through SetC1ContextMenu.
            return _contextMenus.Contains(control);
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/Reset/*' />
        protected void ResetC1ContextMenu(object control)
        {
            SetC1ContextMenu(control, null);
        }

        private C1ContextMenu FindContextMenu(System.Windows.Forms.Control control)
        {
            // Looks in this holder's table first, then asks each associated holder in turn, which
            // repeats the same search in its own associated holders.
            C1ContextMenu contextMenu = _contextMenus[control] as C1ContextMenu;
            if (contextMenu != null)
                return contextMenu;
            foreach (CalviNixHolder commandHolder in _associatedHolders)
            {
                contextMenu = commandHolder.FindContextMenu(control);
                if (contextMenu != null)
                    return contextMenu;
            }
            return null;
        }

        internal bool ShowContextMenuFor(System.Windows.Forms.Control target, System.Drawing.Point location)
        {
            C1ContextMenu contextMenu = null;
            // Walks from the target up through its parents and uses the first control with a menu;
            // for a button inside a panel that has a menu, the panel's menu is shown.
            for (System.Windows.Forms.Control control = target; control != null; control = control.Parent)
            {
                contextMenu = FindContextMenu(control);
                if (contextMenu != null)
                    break;
            }
            if (contextMenu == null)
                return false;
            // Mouse capture is released and the target focused before the menu opens, so the
            // menu's commands act on the control that was clicked.
            target.Capture = false;
            if (!target.Focused)
                target.Focus();
            contextMenu.ShowContextMenu(target, location);
            return true;
        }

        //----------------------------------------------------------------------------------
        // GET/SET for CalviNix property
        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/GetCalviNix/*' />
        [C1.Win.CalviNix.Localization.C1Description("CalviNixHolder.CalviNix", "Determines the command (of the type CalviNix or inherited) invoked when the control's default (or, if there is none, Click) event fires.")]
        public CalviNix GetCalviNix(object control)
        {
            // Returns null for controls that have no command assigned.
            return _extenderCommands[control] as CalviNix;
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/SetCalviNix/*' />
        public void SetCalviNix(object control, CalviNix value)
        {
            // A null control is silently ignored.
            if (control == null)
                return;

            // The event that invokes the command is the type's DefaultEvent when one is declared,
            // otherwise Click; for a CheckBox, whose default event is CheckedChanged, the command
            // runs when its check state changes.
            string eventName = "Click";
            System.Type ctrlType = control.GetType();
            object[] defEventAttribute = ctrlType.GetCustomAttributes(typeof(System.ComponentModel.DefaultEventAttribute), true);
            if (defEventAttribute.Length != 0)
            {
                System.ComponentModel.DefaultEventAttribute defEvent = defEventAttribute[0] as System.ComponentModel.DefaultEventAttribute;
                if (defEvent != null)
                    eventName = defEvent.Name;
            }

            System.Reflection.EventInfo eventInfo = ctrlType.GetEvent(eventName);
            // A type with neither the default event nor a Click event cannot carry a command, and
            // the call throws.
            if (eventInfo == null)
                throw new CalviNixException(C1.Win.CalviNix.Localization.Strings.CannotSetCalviNixExtender);

            CalviNix cmdOld = GetCalviNix(control);
            // At run time the old command is fully unhooked; in design mode nothing was hooked, so
            // only the mapping changes.
            if (cmdOld != null && !DesignMode)
            {
                eventInfo.RemoveEventHandler(control, new System.EventHandler(OnExtenderEvent));

                cmdOld.VisibleChanged -= new System.EventHandler(OnCommandVisibleChanged);
                cmdOld.EnabledChanged -= new System.EventHandler(OnCommandEnabledChanged);
                cmdOld.CheckedChanged -= new CheckedChangedEventHandler(OnCommandCheckedChanged);
            }

            if (value == null)
            {
                // Clearing removes the mapping only if one existed.
                if (cmdOld != null)
                    _extenderCommands.Remove(control);
            }
            else
            {
                _extenderCommands[control] = value;
                if (!DesignMode)
                {
                    // The new command's Visible and Enabled are copied to the control at once, and
                    // its Checked is copied to the control's Checked and Pressed properties where
                    // they exist.
                    CopyCommandProperty(value, "Visible", "");
                    CopyCommandProperty(value, "Enabled", "");
                    CopyCommandProperty(value, "Checked", "Pressed");
                    // The handler is attached by reflection to the event chosen above, so it is
                    // the event the designer showed, not necessarily Click.
                    eventInfo.AddEventHandler(control, new System.EventHandler(OnExtenderEvent));

                    // From now on changes to the command's state are copied to every control
                    // mapped to it.
                    value.VisibleChanged += new System.EventHandler(OnCommandVisibleChanged);
                    value.EnabledChanged += new System.EventHandler(OnCommandEnabledChanged);
                    value.CheckedChanged += new CheckedChangedEventHandler(OnCommandCheckedChanged);
                }
            }
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/ShouldSerializeCalviNix/*' />
        protected bool ShouldSerializeCalviNix(object control)
        {
            return _extenderCommands.Contains(control);
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/ResetCalviNix/*' />
        protected void ResetCalviNix(object control)
        {
            // Removes only the mapping; the event hooks made by SetCalviNix are not touched here.
            if (_extenderCommands.Contains(control))
                _extenderCommands.Remove(control);
        }

        private CalviNix FindCommandFor(object control)
        {
            // Searches this holder first and then each associated holder, returning the first
            // command found.
            if (control == null)
                return null;
            CalviNix commandTmp = GetCalviNix(control);
            if (commandTmp != null)
                return commandTmp;
            foreach (CalviNixHolder commandHolder in _associatedHolders)
            {
                commandTmp = commandHolder.FindCommandFor(control);
                if (commandTmp != null)
                    return commandTmp;
            }
            return null;
        }

        //----------------------------------------------------------------------------------
        private void OnExtenderEvent(object sender, System.EventArgs e)
        {
            // Skipped while properties are being copied from a command, because setting a control
            // property such as CheckBox.Checked can raise the same event the command is hooked to,
            // which would otherwise invoke the command again.
            if (_extenderCmdRecursing)
                return;
            CalviNix commandTmp = FindCommandFor(sender);
            // Invoked as an external click; the context carries the sender as a control (null for
            // non-controls) and an empty point.
            if (commandTmp != null)
                commandTmp.Invoke(new ClickEventArgs(ClickSourceEnum.External, null, new ContextInfo(sender as System.Windows.Forms.Control, System.Drawing.Point.Empty)));
        }

        //----------------------------------------------------------------------------------
        // private, called when source command's Visible property has changed

        private void OnCommandVisibleChanged(object sender, System.EventArgs e)
        {
            // The guard flag is set around the copy so the control's own events, raised by the
            // property change, do not feed back into the command.
            if (_extenderCmdRecursing)
                return;

            _extenderCmdRecursing = true;
            CopyCommandProperty(sender, "Visible", "");
            _extenderCmdRecursing = false;
        }

        //----------------------------------------------------------------------------------
        // private, called when source command's Enabled property has changed

        private void OnCommandEnabledChanged(object sender, System.EventArgs e)
        {
            // Same guarding as for Visible; Enabled is copied only to controls mapped to the
            // sending command.
            if (_extenderCmdRecursing)
                return;

            _extenderCmdRecursing = true;
            CopyCommandProperty(sender, "Enabled", "");
            _extenderCmdRecursing = false;
        }

        //----------------------------------------------------------------------------------
        // private, called when source command's Checked property has changed

        private void OnCommandCheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // Checked is copied to both the control's Checked and Pressed properties, whichever of
            // them exists.
            if (_extenderCmdRecursing)
                return;

            _extenderCmdRecursing = true;
            CopyCommandProperty(sender, "Checked", "Pressed");
            _extenderCmdRecursing = false;
        }

        //----------------------------------------------------------------------------------
        // private
        // copy the value of propertyName from command 'source' to all extenders that use it as
        // their CalviNix and that itself has property optPropertyName

        private void CopyCommandProperty(object source, string propertyName, string optPropertyName = "")
        {
            // The source must expose a bool property with the given name; if it does not, no
            // control is changed.
            System.Reflection.PropertyInfo propCheckedSrc = source.GetType().GetProperty(propertyName, typeof(bool));

            if (propCheckedSrc != null)
            {
                // Every mapped control is checked, but a value is written only to controls whose
                // mapped command is the source, and only to bool properties they really have.
                foreach (object obj in _extenderCommands.Keys)
                {
                    System.Reflection.PropertyInfo propTmp = obj.GetType().GetProperty(propertyName, typeof(bool));
                    // For example, a command whose Checked becomes true sets Checked on a mapped
                    // CheckBox and Pressed on a mapped object that has only Pressed.
                    if (propTmp != null && source == GetCalviNix(obj))
                    {
                        bool ffl = (bool)propCheckedSrc.GetValue(source, null);
                        propTmp.SetValue(obj, ffl, null);
                    }
                    if (optPropertyName != "")
                    {
                        propTmp = obj.GetType().GetProperty(optPropertyName, typeof(bool));
                        if (propTmp != null && source == GetCalviNix(obj))
                        {
                            bool ffl = (bool)propCheckedSrc.GetValue(source, null);
                            propTmp.SetValue(obj, ffl, null);
                        }
                    }
                }
            }
        }

        //----------------------------------------------------------------------------------
        // EXPORTED PROPERTIES

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/Owner/*' />
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public System.Windows.Forms.Control Owner
        {
            // Setting always detaches first and then attaches, so assigning the same owner again
            // rehooks its events.
            get { return _owner; }
            set
            {
                // Remove message handlers from the old property
                DetachOwner();

                // Set the new property. Add new message handlers.
                AttachOwner(value);
            }
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/Commands/*' />
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
        [C1.Win.CalviNix.Localization.C1Description("CalviNixHolder.Commands", "Gets the collection of commands.")]
        [C1.Win.CalviNix.Localization.C1Category("Appearance")]
        public CalviNixs Commands
        {
            // The collection is created once in Initialize and never replaced.
            get { return _commands; }
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/MainMenu/*' />
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public C1MainMenu MainMenu
        {
            // Filled by AssignHolderToBars, by SetMainMenu, or by MergeMdiChildMenu when it
            // auto-creates a menu for an MDI parent.
            get { return _mainMenu; }
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/ImageList/*' />
        [C1.Win.CalviNix.Localization.C1Description("CalviNixHolder.ImageList", "Gets or sets the image list for command images.")]
        [C1.Win.CalviNix.Localization.C1Category("Appearance")]
        [System.ComponentModel.DefaultValue(null)]
        public System.Windows.Forms.ImageList ImageList
        {
            get { return _imageList; }
            set
            {
                // Reassigning the same list is a no-op, so no handler is added twice.
                if (_imageList == value)
                    return;

                // The Disposed hook clears the field when the list is disposed elsewhere, so the
                // holder never keeps a disposed image list.
                System.EventHandler disposedHandler = new System.EventHandler(OnImageListDisposed);
                if (_imageList != null)
                {
                    _imageList.Disposed -= disposedHandler;
                }
                _imageList = value;
                if (_imageList != null)
                {
                    _imageList.Disposed += disposedHandler;
                }
            }
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/ImageTransparentColor/*' />
        [C1.Win.CalviNix.Localization.C1Description("CalviNixHolder.ImageTransparentColor", "Gets or sets the transparent color for images not in image list.")]
        [C1.Win.CalviNix.Localization.C1Category("Appearance")]
        [System.ComponentModel.DefaultValue(typeof(System.Drawing.Color), "Transparent")]
        public System.Drawing.Color ImageTransparentColor
        {
            // While an image list is assigned its own transparent color is reported; the stored
            // field only applies to images outside a list.
            get { return (_imageList != null) ? _imageList.TransparentColor : _imageTransparentColor; }
            set
            {
                // Comparison is against the effective value from the getter, so setting the list's
                // current color again does nothing.
                if (value != ImageTransparentColor)
                {
                    // Empty is stored as Transparent, which is also the value
                    // ShouldSerializeImageTransparentColor treats as default.
                    if (value == System.Drawing.Color.Empty)
                        value = System.Drawing.Color.Transparent;

                    _imageTransparentColor = value;

                    if (_imageList != null)
                    {
                        // In design mode the change goes through the property descriptor so the
                        // designer records it as a change to the image list; at run time it is
                        // assigned directly.
                        if (DesignMode)
                            System.ComponentModel.TypeDescriptor.GetProperties(_imageList)["TransparentColor"].SetValue(_imageList, value);
                        else
                            _imageList.TransparentColor = value;
                    }
                }
            }
        }

        /// <exclude/>
        protected bool ShouldSerializeImageTransparentColor()
        {
            // Tests the stored field only, not the color of an assigned image list.
            return _imageTransparentColor != System.Drawing.Color.Transparent;
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/Layout/*' />
        [C1.Win.CalviNix.Localization.C1Category("Behavior")]
        [C1.Win.CalviNix.Localization.C1Description("CalviNixHolder.Layout", "Gets or sets the toolbars layout; To enable automatic layout persistence, add this property to dynamic properties.")]
        [System.ComponentModel.DefaultValue("")]
        public string Layout
        {
            get
            {
                // Design mode always reports an empty layout, matching the empty default; at run
                // time the current serialized toolbar layout is returned.
                if (DesignMode)
                    return string.Empty;
                else
                    return _commandXML.ToString();
            }
            set
            {
                // Null is stored as an empty string, and assigning the stored value again does
                // nothing.
                string layoutTmp = value == null ? string.Empty : value;

                if (layoutTmp == _layout)
                    return;
                _layout = layoutTmp;

                // During initialization the string is only kept and EndInit applies it; in design
                // mode it is never applied.
                if (!_initializing && !DesignMode)
                {
                    _commandXML.ResetOnLoad = false;
                    _commandXML.Restore(_layout);
                }
            }
        }

        internal string DefaultLayout
        {
            // Holds the layout snapshot that LayoutReset and ResetToolbar restore from.
            get { return _defaultLayout; }
            set { _defaultLayout = value; }
        }

        internal string ActualLayout
        {
            get { return _actualLayout; }
            set { _actualLayout = value; }
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/LayoutKeyName/*' />
        [C1.Win.CalviNix.Localization.C1Category("Behavior")]
        [C1.Win.CalviNix.Localization.C1Description("CalviNixHolder.LayoutKeyName", "Gets or sets a name of layout dynamic key in application config file")]
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue("")]
        public string LayoutKeyName
        {
            get
            {
                // Normalizes a null field to empty so the length checks elsewhere never meet null.
                if (_layoutKeyName == null)
                    _layoutKeyName = string.Empty;
                return _layoutKeyName;
            }
            set
            {
                if (_layoutKeyName == value)
                    return;

                // Null becomes an empty string, which turns off reading and writing the app-config
                // key.
                _layoutKeyName = value == null ? string.Empty : value;
            }
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/AutoSaveLayout/*' />
        [C1.Win.CalviNix.Localization.C1Category("Behavior")]
        [C1.Win.CalviNix.Localization.C1Description("CalviNixHolder.AutoSaveLayout", "Gets or sets the value indicating whether to automatically save the toolbars layout (for this to work, Layout must be added to dynamic properties).")]
        [System.ComponentModel.DefaultValue(true)]
        public bool AutoSaveLayout
        {
            // Gates the layout load in OnOwnerLoad and the app-config read and write in
            // RaiseLayoutLoad and RaiseLayoutSave; the LayoutLoad and LayoutSave events are raised
            // either way.
            get { return _autoSaveLayout; }
            set { _autoSaveLayout = value; }
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/StateUpdateOnIdle/*' />
        [C1.Win.CalviNix.Localization.C1Category("Behavior")]
        [C1.Win.CalviNix.Localization.C1Description("CalviNixHolder.StateUpdateOnIdle", "Gets or sets the value indicating whether to update commands' status when idle.")]
        [System.ComponentModel.DefaultValue(true)]
        public bool StateUpdateOnIdle
        {
            // When false, UpdateStatesOnIdle returns at once for this holder; associated holders
            // still apply their own setting.
            get { return _stateUpdateOnIdle; }
            set { _stateUpdateOnIdle = value; }
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/SkipDisabledMenuItems/*' />
        [C1.Win.CalviNix.Localization.C1Category("Behavior")]
        [C1.Win.CalviNix.Localization.C1Description("CalviNixHolder.SkipDisabledMenuItems", "Gets or sets a value indicating whether the user can give the focus to the CommandLink using keys when the Command is disabled.")]
        [System.ComponentModel.DefaultValue(false)]
        public bool SkipDisabledMenuItems
        {
            get { return _skipDisabledMenuItems; }
            set { _skipDisabledMenuItems = value; }
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/SmoothImages/*' />
        [C1.Win.CalviNix.Localization.C1Category("Appearance")]
        [C1.Win.CalviNix.Localization.C1Description("CalviNixHolder.SmoothImages", "Draw smooth images for currently unselected items.")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        [System.ComponentModel.DefaultValue(true)]
        public bool SmoothImages
        {
            get { return _smoothImages; }
            set
            {
                // Changing the value invalidates the bounds of every link of every command on its
                // bar so images are redrawn; links without a bar are skipped and any exception
                // during the repaint is ignored.
                if (value != _smoothImages)
                {
                    _smoothImages = value;
                    try
                    {
                        foreach (CalviNix cmd in Commands)
                        {
                            foreach (CalviNixLink link in cmd.LinkedCommandLinks)
                            {
                                if (link.Bar != null)
                                    link.Bar.Invalidate(link.Bounds);
                            }
                        }
                    }
                    catch { }
                }
            }
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/VisualStyle/*' />
        [C1.Win.CalviNix.Localization.C1Category("Appearance")]
        [C1.Win.CalviNix.Localization.C1Description("CalviNixHolder.VisualStyle", "Gets or sets the visual style of all CalviNix controls on the form (can be overridden by individual controls).")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        [System.ComponentModel.DefaultValue(C1.Win.CalviNix.VisualStyle.System)]
        public VisualStyle VisualStyle
        {
            get { return _visualStyle; }
            set
            {
                if (value != _visualStyle)
                {
                    // Custom is never stored: at run time it is ignored, and in design mode
                    // listeners are notified and then, unless the style is currently ambient, an
                    // exception rejects the value.
                    if (value == VisualStyle.Custom)
                    {
                        if (!DesignMode)
                            return;

                        OnVisualStyleChanged(System.EventArgs.Empty);

                        if (!_ambientVisualStyleMonitor.IsEnabled && DesignMode)
                            throw new System.ArgumentException(C1.Win.CalviNix.Localization.Strings.StyleCannotBeCustom);
                    }
                    else
                    {
                        // The new style is stored, docks are repainted and listeners notified
                        // before associated holders are updated.
                        _visualStyle = value;
                        ApplyLookAndFeel();
                        OnVisualStyleChanged(System.EventArgs.Empty);

                        // Associated holders whose owners have no VisualStyle property of their
                        // own follow the master; each of them then passes the style on to its own
                        // associated holders.
                        foreach (CalviNixHolder ah in _associatedHolders)
                        {
                            if (System.ComponentModel.TypeDescriptor.GetProperties(ah._owner)[nameof(VisualStyle)] == null)
                                ah.VisualStyle = value;
                        }
                    }
                }
            }
        }

        /// <exclude/>
        protected bool ShouldSerializeVisualStyle()
        {
            // An ambient style is never serialized; otherwise only a style other than System is
            // written.
            if (_ambientVisualStyleMonitor.IsEnabled)
                return false;
            else
                return VisualStyle != VisualStyle.System;
        }

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void ResetVisualStyle()
        {
            // Has no effect while the style is ambient; otherwise it returns to System and
            // re-reads the ambient source.
            if (_ambientVisualStyleMonitor.IsEnabled)
                return;
            VisualStyle = VisualStyle.System;
            _ambientVisualStyleMonitor.Refresh();
        }

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public System.ComponentModel.Component IC1GetAmbientRootSource(string propertyName)
        {
            // Only an owner that is neither a Form nor a UserControl serves as the ambient source
            // for VisualStyle; any other request gets null.
            if (propertyName == nameof(VisualStyle) && _owner != null && !(_owner is System.Windows.Forms.Form) && !(_owner is System.Windows.Forms.UserControl))
                return _owner;

            return null;
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/UIStrings/*' />
        [C1.Win.CalviNix.Localization.C1Category("Appearance")]
        [C1.Win.CalviNix.Localization.C1Description("CalviNixHolder.UIStrings", "Gets the array of user interface strings.")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
        [System.ComponentModel.Localizable(true)]
        public UIStrings UIStrings
        {
            get { return _uistrings; }
        }

        /// <exclude/>
        protected bool ShouldSerializeUIStrings()
        {
            // UIStrings decides for itself whether any string differs from its default.
            return _uistrings.ShouldSerialize();
        }

        /// <exclude/>
        protected void ResetUIStrings()
        {
            _uistrings.Reset();
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/CustomizerFormClassName/*' />
        [C1.Win.CalviNix.Localization.C1Category("Appearance")]
        [C1.Win.CalviNix.Localization.C1Description("CalviNixHolder.CustomizerFormClassName", "Gets or sets the class name of the Customizer form.")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.Editor(typeof(C1.Win.CalviNix.Design.CustomizerFormDropDownEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string CustomizerFormClassName
        {
            get
            {
                // Null, empty or the default class name all resolve to C1CustomizerForm, so the
                // getter never returns an empty name and the default is never serialized.
                return ShouldSerializeCustomizerFormClassName() ?
                    _customizerFormClassName : typeof(C1CustomizerForm).FullName;
            }
            set { _customizerFormClassName = value; }
        }

        /// <exclude/>
        protected bool ShouldSerializeCustomizerFormClassName()
        {
            // Serializes only a non-empty name that differs from the built-in customizer form.
            return (_customizerFormClassName != null) && (_customizerFormClassName.Length > 0) &&
                (_customizerFormClassName != typeof(C1CustomizerForm).FullName);
        }

        /// <exclude/>
        protected void ResetCustomizerFormClassName()
        {
            // Resetting stores an empty name, which the getter reports as the built-in form.
            _customizerFormClassName = string.Empty;
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/NewToolbarFormClassName/*' />
        [C1.Win.CalviNix.Localization.C1Category("Appearance")]
        [C1.Win.CalviNix.Localization.C1Description("CalviNixHolder.NewToolbarFormClassName", "Gets or sets the class name of the Customizer's new toolbar dialog form.")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.Editor(typeof(C1.Win.CalviNix.Design.NewToolbarFormDropDownEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string NewToolbarFormClassName
        {
            get
            {
                // Same resolution as the customizer name: unset or default names fall back to
                // C1NewToolbarForm.
                return ShouldSerializeNewToolbarFormClassName() ?
                    _newToolbarFormClassName : typeof(C1NewToolbarForm).FullName;
            }
            set { _newToolbarFormClassName = value; }
        }

        /// <exclude/>
        protected bool ShouldSerializeNewToolbarFormClassName()
        {
            // Only a non-empty name other than the built-in dialog is serialized.
            return (_newToolbarFormClassName != null) && (_newToolbarFormClassName.Length > 0) &&
                (_newToolbarFormClassName != typeof(C1NewToolbarForm).FullName);
        }

        /// <exclude/>
        protected void ResetNewToolbarFormClassName()
        {
            _newToolbarFormClassName = string.Empty;
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/SelectMdiChildFormClassName/*' />
        [C1.Win.CalviNix.Localization.C1Category("Appearance")]
        [C1.Win.CalviNix.Localization.C1Description("CalviNixHolder.SelectMdiChildFormClassName", "Gets or sets the class name of the MDI child selection dialog form.")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.Editor(typeof(C1.Win.CalviNix.Design.SelectMdiChildFormDropDownEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string SelectMdiChildFormClassName
        {
            get
            {
                // Same resolution: unset or default names fall back to C1SelectMdiChildForm.
                return ShouldSerializeSelectMdiChildFormClassName() ?
                    _selectMdiChildFormClassName : typeof(C1SelectMdiChildForm).FullName;
            }
            set { _selectMdiChildFormClassName = value; }
        }

        /// <exclude/>
        protected bool ShouldSerializeSelectMdiChildFormClassName()
        {
            // Only a non-empty name other than the built-in dialog is serialized.
            return (_selectMdiChildFormClassName != null) && (_selectMdiChildFormClassName.Length > 0) &&
                (_selectMdiChildFormClassName != typeof(C1SelectMdiChildForm).FullName);
        }

        /// <exclude/>
        protected void ResetSelectMdiChildFormClassName()
        {
            _selectMdiChildFormClassName = string.Empty;
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/RecentLinksRunCount/*' />
        [C1.Win.CalviNix.Localization.C1Category("Behavior")]
        [C1.Win.CalviNix.Localization.C1Description("CalviNixHolder.RecentLinksRunCount", "Gets or sets the value indicating how many times the app must be run before rarely used menu items start hiding.")]
        [System.ComponentModel.DefaultValue(5)]
        public int RecentLinksRunCount
        {
            get { return _recentLinksRunCount; }
            set
            {
                // Accepts 0 through 100 inclusive and throws for anything else; the changed event
                // fires only when the value really changes.
                if (value >= 0 && value <= 100)
                {
                    if (_recentLinksRunCount != value)
                    {
                        _recentLinksRunCount = value;
                        OnRecentLinksRunCountChanged(System.EventArgs.Empty);
                    }
                }
                else
                {
                    throw new System.ArgumentOutOfRangeException(nameof(RecentLinksRunCount));
                }
            }
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/RecentLinksThreshold/*' />
        [C1.Win.CalviNix.Localization.C1Category("Behavior")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        [C1.Win.CalviNix.Localization.C1Description("CalviNixHolder.RecentLinksThreshold", "Gets or sets the threshold (in percent) for an item to be considered rarely used. The higher the value, the more items are hidden.")]
        [System.ComponentModel.DefaultValue(0)]
        public int RecentLinksThreshold
        {
            get { return _recentLinksThreshold; }
            set
            {
                // Percentage in the range 0 to 100; values outside it throw and the changed event
                // fires only on a real change.
                if (value >= 0 && value <= 100)
                {
                    if (_recentLinksThreshold != value)
                    {
                        _recentLinksThreshold = value;
                        OnRecentLinksThresholdChanged(System.EventArgs.Empty);
                    }
                }
                else
                {
                    throw new System.ArgumentOutOfRangeException(nameof(RecentLinksThreshold));
                }
            }
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/ShowNonRecentLinksHoverDelay/*' />
        [C1.Win.CalviNix.Localization.C1Category("Behavior")]
        [C1.Win.CalviNix.Localization.C1Description("CalviNixHolder.ShowNonRecentLinksHoverDelay", "Gets or sets the delay (in seconds) for the mouse to hover over the parent menu item in order to show all rarely used item.")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        [System.ComponentModel.DefaultValue(3)]
        public int ShowNonRecentLinksHoverDelay
        {
            get { return _showNonRecentLinksHoverDelay; }
            set
            {
                // Accepts 1 through 10; out of range values throw in design mode but are silently
                // ignored at run time, so setting 0 at run time leaves the previous value, 3 by
                // default.
                if (value > 0 && value <= 10)
                {
                    if (_showNonRecentLinksHoverDelay != value)
                    {
                        _showNonRecentLinksHoverDelay = value;
                        OnShowNonRecentLinksHoverDelayChanged(System.EventArgs.Empty);
                    }
                }
                else if (DesignMode)
                {
                    throw new System.ArgumentOutOfRangeException(nameof(ShowNonRecentLinksHoverDelay));
                }
            }
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/ShowInvisibleItems/*' />
        [C1.Win.CalviNix.Localization.C1Category("Layout")]
        [C1.Win.CalviNix.Localization.C1Description("CalviNixHolder.ShowInvisibleItems", "Gets or sets the value indicating whether invisible menu and toolbar items are shown at design time.")]
        [System.ComponentModel.DefaultValue(true)]
        public bool ShowInvisibleItems
        {
            get { return _showInvisibleItems; }
            set
            {
                // The value is stored in every case; bars are refreshed only in design mode once
                // initialization is over.
                _showInvisibleItems = value;
                if (DesignMode && !_initializing)
                    RefreshAllBars();
            }
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/Animation/*' />
        [C1.Win.CalviNix.Localization.C1Category("Behavior")]
        [C1.Win.CalviNix.Localization.C1Description("CalviNixHolder.Animation", "Gets or sets a value indicating whether to use animation in menus.")]
        [System.ComponentModel.DefaultValue(C1AnimationEnum.System)]
        public C1AnimationEnum Animation
        {
            get { return _animation; }
            set { _animation = value; }
        }

        private CalviNix FindShortcutIn(CalviNix command, System.Windows.Forms.Shortcut shortcut)
        {
            // Depth-first search: a command matches itself, and a menu command also searches the
            // commands of its links and their submenus.
            if (command.Shortcut == shortcut)
                return command;

            if (command is CalviNixMenu)
            {
                foreach (CalviNixLink link in ((CalviNixMenu)command).CommandLinks)
                {
                    CalviNix found = FindShortcutIn(link.Command, shortcut);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        private CalviNix FindShortcut(System.Windows.Forms.Shortcut shortcut)
        {
            // The holder's own registry answers first, but only with an enabled command.
            CalviNix command = _shortcuts[shortcut] as CalviNix;
            if (command != null && command.Enabled)
                return command;

            // Then each associated holder runs the same search, again accepting only enabled
            // commands.
            foreach (CalviNixHolder commandHolder in _associatedHolders)
            {
                command = commandHolder.FindShortcut(shortcut);
                if (command != null && command.Enabled)
                    return command;
            }

            // Finally the links of bars registered by MergeCommandLinks are searched; a match
            // found there is returned without checking Enabled.
            foreach (IBarInternal bar in _mergedBars)
            {
                foreach (CalviNixLink link in bar.CommandLinks)
                {
                    CalviNix found = FindShortcutIn(link.Command, shortcut);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/FindCommand/*' />
        public CalviNix FindCommand(System.Windows.Forms.Shortcut shortcut)
        {
            return FindShortcut(shortcut);
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/CreateCommand/*' />
        public CalviNix CreateCommand()
        {
            // The new command is added to Commands before it is returned.
            CalviNix cmd = new CalviNix();
            Commands.Add(cmd);
            return cmd;
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/CreateCommand2/*' />
        public CalviNix CreateCommand(System.Type commandType)
        {
            // The type needs a public parameterless constructor, since
            // Activator.CreateInstance(Type) cannot build it otherwise.
            CalviNix cmd = System.Activator.CreateInstance(commandType) as CalviNix;
            Commands.Add(cmd);
            return cmd;
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/Customize/*' />
        public void Customize()
        {
            // A fresh customizer is created for each call and shown for this holder.
            ToolBarCustomizer customizer = new ToolBarCustomizer();
            customizer.ShowCustomizer(this);
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/MergeCommandLinks/*' />
        public void MergeCommandLinks(CalviNixLinks result, CalviNixLinks links1, CalviNixLinks links2)
        {
            // The instance overload always restores the original links before merging.
            MergeCommandLinks(result, links1, links2, true);
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/MergeCommandLinks2/*' />
        public static void MergeCommandLinks(CalviNixLinks result, CalviNixLinks links1, CalviNixLinks links2, bool restore)
        {
            // The holder is taken from the result's bar; the bar is recorded so FindShortcut can
            // search merged links, and without a holder or owner nothing is merged.
            CalviNixHolder holder = GetHolder(result.Bar);
            if (holder != null)
                holder._mergedBars.Add(result.Bar);
            if (holder == null || holder.Owner == null)
                return;

            System.Windows.Forms.Control form = holder.Owner;
            // Restoring first means a repeated merge starts from the unmerged links instead of
            // merging into an earlier result.
            if (restore)
                result.RestoreOriginalLinks(true);

            // The non-short-circuit | makes sure both sources are registered; merging happens only
            // if at least one of them was newly registered.
            if (result.RegisterMergeSource(links1) | result.RegisterMergeSource(links2))
            {
                // Layout and link updates are suspended around the merge, and the current links
                // are saved so Unmerge can restore them.
                form.SuspendLayout();
                result.BeginUpdate();
                links1.BeginUpdate();
                links2.BeginUpdate();
                result.SaveOriginalLinks();

                C1VisibleLinks mergedLinks = new C1VisibleLinks(null);
                // Links are merged without clone option and then replace the result's contents in
                // merged order.
                holder.MergeLinks(mergedLinks, links1, links2, false);
                result.Clear();
                ((System.Collections.ArrayList)result).AddRange(mergedLinks);

                // Updates end in the reverse order they began, and layout resumes last.
                links2.EndUpdate();
                links1.EndUpdate();
                result.EndUpdate();
                form.ResumeLayout();
            }
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/UnmergeCommandLinks/*' />
        public void UnmergeCommandLinks(CalviNixLinks result)
        {
            // The bar leaves the merged list, so FindShortcut stops searching it, and its original
            // links and commands return.
            _mergedBars.Remove(result.Bar);
            result.BeginUpdate();
            result.RestoreOriginalLinks(true);
            result.RestoreCommands();
            result.EndUpdate();
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/UnmergeCommandLinks2/*' />
        public void UnmergeCommandLinks(CalviNixLinks result, CalviNixLinks links1, CalviNixLinks links2)
        {
            // Both sources are unregistered and the original links restored; the second source's
            // visible links are cleared and reset around restoring its commands, and any remaining
            // merges are applied again.
            _mergedBars.Remove(result.Bar);
            result.BeginUpdate();
            result.UnregisterMergeSource(links1);
            result.UnregisterMergeSource(links2);
            result.RestoreOriginalLinks(false);
            links1.RestoreCommands();
            links2.BeginUpdate();
            links2.Bar.VisibleLinks.ClearBase();
            links2.RestoreCommands();
            links2.EndUpdate();
            links2.Bar.VisibleLinks.ClearLinkState();
            result.ReapplyMerges();
            result.EndUpdate();
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/GetHolder/*' />
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static CalviNixHolder GetHolder(IBarInternal bar)
        {
            // Resolution order: the bar's own holder; in design mode the designer helper; at run
            // time the holder of the bar's master parent, or else of its control's master parent.
            if (bar != null)
            {
                if (bar.CommandHolder != null)
                    return bar.CommandHolder;

                if (bar.DesignMode)
                {
                    if (CalviNix.BarDesignerHelper != null)
                    {
                        CalviNixHolder holder = CalviNix.BarDesignerHelper.GetCommandHolder(bar, false);
                        if (holder != null)
                            return holder;
                    }
                }
                else
                {
                    if (bar.MasterParent != null)
                    {
                        CalviNixHolder holder = CommandHolderByForm(bar.MasterParent);
                        if (holder != null)
                            return holder;
                    }
                    else if (bar.Control != null)
                    {
                        System.Windows.Forms.Control parent = MiscHelper.MasterParent(bar.Control);
                        if (parent != null)
                        {
                            CalviNixHolder holder = CommandHolderByForm(parent);
                            if (holder != null)
                                return holder;
                        }
                    }
                }
            }

            return null;
        }

        internal static void ResetThemeCache()
        {
            // Does nothing on systems without visual themes.
            if (!System.Windows.Forms.OSFeature.Feature.IsPresent(System.Windows.Forms.OSFeature.Themes))
                return;

            HolderRegistry.Instance.ResetThemes();
        }

        internal bool IsAssociatedWith(CalviNixHolder holder)
        {
            // True only when this holder is directly on the given holder's associated stack, not
            // reached through a deeper level.
            return holder._associatedHolders.Contains(this);
        }

        /// <exclude/>
        internal static CalviNixHolder ActiveHolder
        {
            get { return s_activeHolder; }
        }

        internal static CalviNixHolder GetFocusedHolder()
        {
            // Returns the first registered holder whose owner contains the focus, or null when
            // none does.
            return HolderRegistry.Instance.FindFocusedHolder();
        }

        /// <summary>
        /// Shared by Application.Idle and every holder's poll timer; it runs an update pass over
        /// all registered holders only when at least 1000 ms have passed since the last one.
        /// </summary>
        private static void OnIdleTick(object sender, System.EventArgs e)
        {
            if (s_updatesStopwatch == null)
                s_updatesStopwatch = System.Diagnostics.Stopwatch.StartNew();

            lock (s_updatesStopwatch)
                if (s_updatesStopwatch.ElapsedMilliseconds >= 1000L)
                {
                    s_updatesStopwatch = System.Diagnostics.Stopwatch.StartNew();
                    HolderRegistry.Instance.UpdateAllStates();
                }
        }

        private void UpdateStates()
        {
            // Updates this holder, then each associated holder, which in turn updates its own
            // associated holders.
            UpdateStatesOnIdle();

            foreach (CalviNixHolder cdc in _associatedHolders)
                cdc.UpdateStates();
        }

        internal void UpdateStatesOnIdle()
        {
            // Holders with the option off or without commands skip the pass.
            if (!_stateUpdateOnIdle || _commands.Count == 0)
                return;

            // The cursor persists between passes, so with 250 commands the passes query 0–99, then
            // 100–199, then 200–249 followed by 0–49; with 30 commands all 30 are queried each
            // pass.
            for (int num = System.Math.Min(c_maxCommandsPerIdle, _commands.Count), i = 0; i < num; i++) // No more that 100 command/holder
            {
                // Wrapping here also covers commands removed since the last pass, which may leave
                // the cursor past the end.
                if (_nextIdleIdx >= _commands.Count)
                    _nextIdleIdx = 0;

                _commands[_nextIdleIdx++].StateQuery();
            }
        }

        private void OnImageListDisposed(object sender, System.EventArgs e)
        {
            // Clears the reference when the assigned image list is disposed elsewhere, so the
            // holder falls back to its own transparent color.
            _imageList = null;
        }

        /// <summary>
        /// Orders merged links by MergeOrder with non-links sorted last; equal orders keep their
        /// position in ItemOrder, which matters because ArrayList.Sort does not keep the order of
        /// equal items by itself.
        /// </summary>
        private class MergeOrderComparer : System.Collections.IComparer
        {
            /// <exclude/>
            public System.Collections.IList ItemOrder;
            /// <exclude/>
            public int Compare(object x, object y)
            {
                CalviNixLink l1 = x as CalviNixLink, l2 = y as CalviNixLink;

                // Two non-links compare equal; a non-link against a link sorts after it.
                if (l1 == null)
                    return (l2 != null) ? 1 : 0;

                if (l2 == null)
                    return -1;

                if (l1.MergeOrder < l2.MergeOrder)
                    return -1;

                if (l1.MergeOrder > l2.MergeOrder)
                    return 1;

                // Ties are broken by position in the list being sorted, which MergeLinks sets as
                // ItemOrder just before sorting.
                int i1 = this.ItemOrder.IndexOf(l1), i2 = this.ItemOrder.IndexOf(l2);

                if (i1 < i2)
                    return -1;

                if (i1 > i2)
                    return 1;

                return 0;
            }
        }

        /// <summary>
        /// Merges links1 then links2 into result, applying each link's MergeType against links
        /// already collected; for example, File (order 0, MergeItems) and Window (order 2, Add)
        /// merged with File (0, MergeItems) and Edit (1, Add) gives File with combined items, Edit,
        /// Window.
        /// </summary>
        private void MergeLinks(System.Collections.IList result, System.Collections.IList links1, System.Collections.IList links2, bool cloneOption = true)
        {
            CalviNixLink link;
            System.Collections.ArrayList addlinks = new System.Collections.ArrayList(links1.Count + links2.Count);
            System.Collections.ArrayList newlinks = new System.Collections.ArrayList();

            // Links from the first list come first, so a later link from the second list can
            // replace or merge into one from the first.
            addlinks.AddRange(links1);
            addlinks.AddRange(links2);

            for (int i = 0; i < addlinks.Count; ++i)
            {
                CalviNixLink linkTmp = addlinks[i] as CalviNixLink;

                // Empty placeholder links are dropped from the result.
                if (linkTmp.Command == CalviNix.Empty)
                    continue;

                System.Windows.Forms.MenuMerge mergeType = linkTmp.MergeType;
                // A non-menu link cannot merge items, so it is handled as Replace.
                if (mergeType == System.Windows.Forms.MenuMerge.MergeItems && !(linkTmp.Command is CalviNixMenu))
                    mergeType = System.Windows.Forms.MenuMerge.Replace;

                switch (mergeType)
                {
                    case System.Windows.Forms.MenuMerge.Add:
                        {
                            // Add always appends a copy, even when a link with the same order
                            // already exists.
                            link = linkTmp.CloneForMerge(cloneOption);
                            newlinks.Add(link);
                            break;
                        }

                    case System.Windows.Forms.MenuMerge.Replace:
                        {
                            link = linkTmp.CloneForMerge(cloneOption);
                            bool replaced = false;
                            // Replace takes the place of the first collected link with the same
                            // order whose type is Replace or MergeItems, keeping that position; a
                            // link of Add type is never replaced and the new link is appended
                            // instead.
                            for (int j = 0; j < newlinks.Count; ++j)
                            {
                                CalviNixLink ex = (CalviNixLink)newlinks[j];

                                if (ex.MergeOrder == linkTmp.MergeOrder)
                                {
                                    if (ex.MergeType == System.Windows.Forms.MenuMerge.Replace || ex.MergeType == System.Windows.Forms.MenuMerge.MergeItems)
                                    {
                                        link.MergeOrder = ex.MergeOrder;
                                        newlinks[j] = link;
                                        replaced = true;
                                        break;
                                    }
                                }
                            }

                            if (!replaced)
                                newlinks.Add(link);

                            break;
                        }

                    case System.Windows.Forms.MenuMerge.MergeItems:
                        {
                            bool match = false;
                            for (int j = 0; j < newlinks.Count; ++j)
                            {
                                CalviNixLink ex = (CalviNixLink)newlinks[j];
                                // MergeItems looks for an earlier menu link with the same order.
                                if ((ex.Command is CalviNixMenu) && ex.MergeOrder == linkTmp.MergeOrder)
                                {
                                    if (ex.MergeType == System.Windows.Forms.MenuMerge.MergeItems)
                                    {
                                        // Instead of changing the existing menu, a copy is built
                                        // whose links are the two menus' links merged recursively;
                                        // it keeps the existing menu's visual style and then takes
                                        // properties from the incoming menu.
                                        CalviNixMenu shallowCopy = new CalviNixMenu((CalviNixMenu)ex.Command);

                                        if (shallowCopy.VisualStyle != ((CalviNixMenu)ex.Command).VisualStyle)
                                            shallowCopy.VisualStyle = ((CalviNixMenu)ex.Command).VisualStyle;

                                        MergeLinks(shallowCopy.CommandLinks, ((CalviNixMenu)ex.Command).CommandLinks, ((CalviNixMenu)linkTmp.Command).CommandLinks);
                                        shallowCopy.AssignFrom(linkTmp.Command);
                                        // The collected link now points at the combined menu, so
                                        // both sources' items appear under one entry.
                                        ex.Command = shallowCopy;

                                        match = true;
                                        break;
                                    }

                                    // A Replace-type menu with the same order is swapped for a
                                    // copy of the incoming link, keeping its order.
                                    if (ex.MergeType == System.Windows.Forms.MenuMerge.Replace)
                                    {
                                        link = linkTmp.CloneForMerge(cloneOption);
                                        link.MergeOrder = ex.MergeOrder;
                                        newlinks[j] = link;
                                        match = true;
                                        break;
                                    }
                                }
                            }

                            // With no matching menu the incoming link is appended.
                            if (!match)
                            {
                                link = linkTmp.CloneForMerge(cloneOption);
                                newlinks.Add(link);
                            }
                            break;
                        }

                    default:
                        {
                            // Remove and any other merge type leave the link out of the result.
                            break; // Remove
                        }
                }
            }

            // The comparer needs this list as its tie-break reference only during the sort.
            s_mergeComparer.ItemOrder = newlinks;
            newlinks.Sort(s_mergeComparer);
            s_mergeComparer.ItemOrder = null;

            foreach (CalviNixLink mergedLink in newlinks)
                result.Add(mergedLink);
        }

        private void MergeMdiChildMenu()
        {
            // Only an MDI container merges child menus; any other owner returns at once.
            System.Windows.Forms.Form form = _owner as System.Windows.Forms.Form;
            if (form == null || !form.IsMdiContainer)
                return;

            // Reactivating the same child leaves the current merge as it is.
            if (_mergedChild == form.ActiveMdiChild)
                return;

            CalviNixHolder mergedHolder = null;
            // Merging is only proposed when the active child has a holder whose main menu exists
            // and allows merging.
            bool suggestMerge = form.ActiveMdiChild != null;
            if (suggestMerge)
            {
                mergedHolder = HolderRegistry.Instance[form.ActiveMdiChild] as CalviNixHolder;
                suggestMerge = mergedHolder != null && mergedHolder.MainMenu != null && mergedHolder.MainMenu.CanMerge;
            }

            // An MDI parent without a main menu gets one created, added to its controls and marked
            // auto-created, but only when a child menu is about to be merged.
            if (_mainMenu == null)
            {
                if (suggestMerge)
                {
                    _mainMenu = new C1MainMenu(true);
                    _owner.Controls.Add(_mainMenu);
                    ((IBarInternal)_mainMenu).SetHolderAndMasterForm(this, form);
                    _mainMenuAutoCreated = true;
                }
            }

            if (_mainMenu == null)
                return;

            // Makes sure the menu has its MDI handler before it is attached or detached below.
            _mainMenu.CreateMdiHandler();

            _mainMenu.CommandLinks.BeginUpdate();
            Owner.SuspendLayout();

            // The previous child's merge is undone: its resize hook is removed, its own menu's
            // commands are restored and the MDI handler detached.
            if (_mergedChild != null)
            {
                _mergedChild.Resize -= new System.EventHandler(OnMergedChildResize);

                CalviNixHolder oldChildHolder = HolderRegistry.Instance[_mergedChild] as CalviNixHolder;
                if (oldChildHolder != null && oldChildHolder.MainMenu != null)
                    oldChildHolder.MainMenu.CommandLinks.RestoreCommands();

                _mainMenu.MdiHandlerRef.Detach();
            }

            // The parent's own links are put back from the backup taken at the last merge, so each
            // merge starts from the unmerged menu.
            if (_unmergedLinks != null)
            {
                _mainMenu.CommandLinks.Clear();

                ((System.Collections.ArrayList)_mainMenu.CommandLinks).AddRange(_unmergedLinks);
                _mainMenu.CommandLinks.RestoreCommands();
                _unmergedLinks = null;
            }

            _mergedChild = form.ActiveMdiChild;

            if (_mergedChild != null)
            {
                _unmergedLinks = new C1VisibleLinks(null);

                C1VisibleLinks mergedLinks = new C1VisibleLinks(null);

                // A user-made parent menu passes its style to the child's holder; an auto-created
                // one instead copies the child menu's style, colors, background, font and tooltip
                // setting.
                if (suggestMerge)
                {
                    if (!_mainMenuAutoCreated)
                        mergedHolder.VisualStyle = VisualStyle;
                    else
                    {
                        IC1StyledControl bar = mergedHolder.MainMenu;
                        IC1StyledControl mainBar = _mainMenu;

                        VisualStyle = mergedHolder.VisualStyle;

                        mainBar.StyleDescriptor.CopyWithOverrides(bar.StyleDescriptor, bar.BackColor, bar.ForeColor, bar.BackHiColor, bar.ForeHiColor, mergedHolder.MainMenu.BackgroundImageLayout, mergedHolder.MainMenu.BackgroundImage);
                        _mainMenu.Font = mergedHolder.MainMenu.Font;
                        _mainMenu.ShowToolTips = mergedHolder.MainMenu.ShowToolTips;
                    }
                    // The child's own menu is hidden because its items now appear in the parent's
                    // menu.
                    mergedHolder.MainMenu.Hide();
                    MergeLinks(mergedLinks, _mainMenu.CommandLinks, mergedHolder.MainMenu.CommandLinks);
                }
                else
                {
                    // Without a mergeable child menu the parent's links are used unchanged.
                    mergedLinks.AddRange(_mainMenu.CommandLinks);
                }

                // The parent's current links are backed up before the menu is cleared, so the next
                // activation can restore them.
                _unmergedLinks.AddRange(_mainMenu.CommandLinks);  // backup
                _mainMenu.CommandLinks.Clear();

                // The system-menu link goes first, only when the MDI handler is attached and the
                // child has a control box.
                if (_mainMenu.MdiHandlerRef.IsAttached && _mergedChild.ControlBox)
                    _mainMenu.CommandLinks.Add(_mainMenu.MdiHandlerRef.SysMenuLink);

                ((System.Collections.ArrayList)_mainMenu.CommandLinks).AddRange(mergedLinks);
                // A maximized child attaches the MDI handler right away; later size changes are
                // followed by OnMergedChildResize.
                if (_mergedChild.WindowState == System.Windows.Forms.FormWindowState.Maximized)
                    _mainMenu.MdiHandlerRef.Attach();
                _mergedChild.Resize += new System.EventHandler(OnMergedChildResize);
            }

            _mainMenu.CommandLinks.EndUpdate();

            // remove the auto-created menu if nothing got into it.
            if (_mainMenuAutoCreated && _mainMenu.CommandLinks.Count == 0)
            {
                ((IBarInternal)_mainMenu).SetHolderAndMasterForm(null, null);
                _owner.Controls.Remove(_mainMenu);
                _mainMenu = null;
                _mainMenuAutoCreated = false;
            }

            Owner.ResumeLayout();
        }

        private void RemoveNativeMenu()
        {
            // Applies only to an MDI container owner that currently has a native menu.
            if (_owner == null)
                return;

            if (_owner is System.Windows.Forms.Form && ((System.Windows.Forms.Form)Owner).IsMdiContainer)
            {
                nint hMenu = C1.Util.Win.Win32.GetMenu(_owner.Handle);
                if (hMenu != System.IntPtr.Zero)
                {
                    CalviNixHolder cch = CommandHolderByForm((System.Windows.Forms.Form)_owner);
                    // Nothing is removed unless the form's holder has a user-created C1 main menu;
                    // an auto-created menu leaves the native menu in place.
                    if (cch == null || cch._mainMenu == null || cch._mainMenuAutoCreated)
                        return;

                    if (System.Environment.OSVersion.Platform >= System.PlatformID.Win32NT)
                        C1.Util.Win.Win32.DestroyMenu(hMenu);

                    // The native menu is detached from the window in every case that reaches here;
                    // destroying its handle first happens only on NT-family platforms.
                    C1.Util.Win.Win32.SetMenu(_owner.Handle, System.IntPtr.Zero);
                }
            }
        }

        private void OnMergedChildResize(object sender, System.EventArgs e)
        {
            // Only a visible child affects the handler: maximizing attaches it, any other window
            // state detaches it.
            if (((System.Windows.Forms.Form)sender).Visible && _mainMenu != null)
                if (((System.Windows.Forms.Form)sender).WindowState == System.Windows.Forms.FormWindowState.Maximized)
                    _mainMenu.MdiHandlerRef.Attach();
                else
                    _mainMenu.MdiHandlerRef.Detach();
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/GetToolBars/*' />
        private static void CollectToolBarsIn(System.Windows.Forms.Control parent, System.Collections.ArrayList toolBars, ref C1MainMenu mainMenu)
        {
            // Walks the control tree depth-first; the last C1MainMenu found is reported through
            // the ref parameter, and toolbars are collected without descending into them.
            if (parent == null)
                return;
            foreach (System.Windows.Forms.Control cdc in parent.Controls)
            {
                if (cdc is C1MainMenu)
                {
                    mainMenu = cdc as C1MainMenu;
                }
                else if (cdc is C1ToolBar)
                {
                    C1ToolBar toolbar = (C1ToolBar)cdc;
                    // The toolbar whose Text is "MDISysMenu" is left out of the list.
                    if (toolbar.Text != "MDISysMenu") // don't need to iterate through the sysmenu
                        toolBars.Add(toolbar);
                }
                else if (cdc is CalviNixDock)
                {
                    CalviNixDock strip = (CalviNixDock)cdc;
                    // Toolbars stacked in a dock are added, then the docking tabs of its floating
                    // windows are searched, and then the dock's own child controls.
                    foreach (System.Windows.Forms.Control control in strip.GetChildDockStack())
                    {
                        if (control is C1ToolBar)
                            toolBars.Add(control as C1ToolBar); // add toolbars inside strips
                    }

                    // be sure to go inside strips in order to get bars developed by the user as well
                    foreach (FloatingDockForm cthDockTab in strip.FloatingWindows)
                    {
                        if (cthDockTab.Controls.Count > 0 && cthDockTab.Controls[0] is C1DockingTab)
                            CollectToolBarsIn(cthDockTab.Controls[0], toolBars, ref mainMenu);
                    }
                    CollectToolBarsIn(cdc, toolBars, ref mainMenu);
                }
                else
                    CollectToolBarsIn(cdc, toolBars, ref mainMenu);
            }
        }

        /// <summary>
        /// Unlike the toolbar walk, this one descends into every control, styled ones included, so
        /// styled controls nested inside other styled controls are found too.
        /// </summary>
        private static void CollectStyledControlsIn(System.Windows.Forms.Control parent, System.Collections.ArrayList controls)
        {
            foreach (System.Windows.Forms.Control cdc in parent.Controls)
            {
                if (cdc is IC1StyledControl)
                {
                    controls.Add(cdc);
                }
                else if (cdc is CalviNixDock)
                {
                    // Docks add their stacked styled children and search their floating docking
                    // tabs before the general descent below.
                    CalviNixDock strip = (CalviNixDock)cdc;
                    foreach (System.Windows.Forms.Control control in strip.GetChildDockStack())
                    {
                        if (control is IC1StyledControl)
                            controls.Add(control); // add toolbars inside strips
                    }

                    // be sure to go inside strips in order to get bars developed by the user as well
                    foreach (FloatingDockForm cthDockTab in strip.FloatingWindows)
                    {
                        if (cthDockTab.Controls.Count > 0 && cthDockTab.Controls[0] is C1DockingTab)
                            CollectStyledControlsIn(cthDockTab.Controls[0], controls);
                    }
                }
                CollectStyledControlsIn(cdc, controls);
            }
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/ApplyLookAndFeel/*' />
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void ApplyLookAndFeel()
        {
            // Without an owner there are no docks to repaint.
            if (_owner == null)
                return;

            CalviNixDock.InvalidateDocks(_owner);
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/ApplySorting/*' />
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void ApplySorting()
        {
            // Sorts only lists that need it: each toolbar, the main menu and every menu command of
            // this holder.
            if (_owner == null)
                return;
            System.Collections.ArrayList tbl = new System.Collections.ArrayList();
            C1MainMenu mm = CollectBars(this, tbl);
            foreach (C1ToolBar tb in tbl)
                tb.CommandLinks.SortIfNeeded();
            if (mm != null)
                mm.CommandLinks.SortIfNeeded();
            foreach (CalviNix cmd in Commands)
            {
                if (cmd is CalviNixMenu)
                    ((IBarInternal)cmd).CommandLinks.SortIfNeeded();
            }
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/RefreshAllBars/*' />
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void RefreshAllBars()
        {
            // Toolbar links are first marked as not used, then each toolbar, the main menu and
            // every menu command refreshes.
            if (_owner == null)
                return;
            System.Collections.ArrayList tbl = new System.Collections.ArrayList();
            C1MainMenu mm = CollectBars(this, tbl);
            foreach (C1ToolBar tb in tbl)
            {
                tb.CommandLinks.SetAllUsed(false);
                ((IBarInternal)tb).Refresh();
            }
            if (mm != null)
                ((IBarInternal)mm).Refresh();
            foreach (CalviNix cmd in Commands)
            {
                if (cmd is CalviNixMenu)
                    ((IBarInternal)cmd).Refresh();
            }
        }

        internal static object CreateTypeFromName(string typeName, System.Type baseType, string description)
        {
            // The named type must derive from baseType or the call throws with the description in
            // the message; for example, a customizer name whose type does not derive from
            // C1CustomizerForm is rejected before an instance is created.
            System.Type type = FindTypeByName.Find(typeName);
            if (!baseType.IsAssignableFrom(type))
                throw new CalviNixException(string.Format("{0} must inherit from {1}.", description, baseType.FullName));
            object obj = System.Activator.CreateInstance(type);
            if (obj == null)
                throw new CalviNixException(string.Format("Could not create {0} of type {1}.", description, type.FullName));
            return obj;
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/SaveDefaultLayout/*' />
        public void SaveDefaultLayout()
        {
            // Replaces the snapshot that LayoutReset and ResetToolbar go back to with the current
            // layout, then repaints docks.
            _defaultLayout = _commandXML.ToString();
            ApplyLookAndFeel();
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/LayoutSaveInAppConfig/*' />
        public void LayoutSaveInAppConfig()
        {
            // The current layout becomes _layout and is written only when both it and the key name
            // are non-empty; any exception is swallowed so closing a form is not interrupted.
            try
            {
                _layout = _commandXML.ToString();
                if ((_layout.Length > 0) && (_layoutKeyName.Length > 0))
                    _commandXML.WriteAppSetting(_layoutKeyName, _layout);
            }
            catch
            {
            }
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/LayoutLoadFromAppConfig/*' />
        public void LayoutLoadFromAppConfig()
        {
            // Without a key name nothing is read; a read or restore failure is swallowed and the
            // current layout stays in place.
            if (_layoutKeyName.Length > 0)
            {
                try
                {
                    _layout = _commandXML.ReadAppSetting(_layoutKeyName);
                    _commandXML.ResetOnLoad = false;
                    _commandXML.Restore(_layout);
                }
                catch
                {
                }
            }
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/LayoutReset/*' />
        public void LayoutReset()
        {
            // ResetOnLoad is turned on before restoring the default snapshot, and every associated
            // holder resets its own layout too.
            _commandXML.ResetOnLoad = true;
            _commandXML.Restore(_defaultLayout);

            foreach (CalviNixHolder commandHolder in _associatedHolders)
                commandHolder.LayoutReset();
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/ResetToolbar/*' />
        public void ResetToolbar(string name)
        {
            // Only the named toolbar is restored from the default snapshot, with ResetOnLoad on as
            // in LayoutReset.
            _commandXML.ResetOnLoad = true;
            _commandXML.RestoreState(_defaultLayout, name);
        }

        /// <summary>
        /// The app-config load runs before the event, so handlers see the layout just loaded.
        /// </summary>
        internal void RaiseLayoutLoad(System.EventArgs e)
        {
            if (_autoSaveLayout)
                LayoutLoadFromAppConfig();

            if (_layoutLoadEvent != null)
                _layoutLoadEvent(this, e);
        }

        /// <summary>
        /// The app-config save runs before the event, so handlers see the saved layout in _layout.
        /// </summary>
        internal void RaiseLayoutSave(System.EventArgs e)
        {
            if (_autoSaveLayout)
                LayoutSaveInAppConfig();

            if (_layoutSaveEvent != null)
                _layoutSaveEvent(this, e);
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/ShowToolbarTooltips/*' />
        [C1.Win.CalviNix.Localization.C1Category("Behavior")]
        [C1.Win.CalviNix.Localization.C1Description("C1ToolBar.ShowToolTips", "Gets or sets the value indicating whether to show tooltip texts when mouse cursor is over toolbutton.")]
        [System.ComponentModel.Editor(typeof(BoolRefEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [System.ComponentModel.TypeConverterAttribute(typeof(CustomBoolConverter))]
        [System.ComponentModel.DefaultValue(true)]
        public bool ShowToolbarTooltips
        {
            get { return _showToolbarTooltips; }
            set
            {
                // Turning tooltips off hides a tooltip that is currently showing; turning them on
                // shows nothing by itself.
                if (_showToolbarTooltips != value)
                {
                    _showToolbarTooltips = value;
                    if (_showToolbarTooltips == false && _superTooltip != null && _superTooltip.Active)
                        _superTooltip.Hide();
                }
            }
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/ShowMenuTooltips/*' />
        [C1.Win.CalviNix.Localization.C1Category("Behavior")]
        [C1.Win.CalviNix.Localization.C1Description("C1MainMenu.ShowToolTips", "Gets or sets the value indicating whether to show tooltip texts when mouse cursor is over menu item.")]
        [System.ComponentModel.Editor(typeof(BoolRefEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [System.ComponentModel.TypeConverterAttribute(typeof(CustomBoolConverter))]
        [System.ComponentModel.DefaultValue(false)]
        public bool ShowMenuTooltips
        {
            get { return _showMenuTooltips; }
            set
            {
                // Turning menu tooltips off hides an active tooltip at once.
                if (_showMenuTooltips != value)
                {
                    _showMenuTooltips = value;
                    if (_showMenuTooltips == false)
                        HideSuperTooltip();
                }
            }
        }

        private void HideSuperTooltip()
        {
            // Reads the tooltip through the property, so a null tooltip is simply skipped.
            var superTooltip = SuperTooltip;
            if (superTooltip != null && superTooltip.Active)
                superTooltip.Hide();
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/SuperTooltip/*' />
        [C1.Win.CalviNix.Localization.C1Category("Behavior")]
        [C1.Win.CalviNix.Localization.C1Description("SuperTooltip", "The external instance of C1SuperTooltip class used to display tooltips.")]
        [System.ComponentModel.DefaultValue(null)]
        public C1.Win.SuperTooltip.C1SuperTooltipBase SuperTooltip
        {
            get { return _superTooltip; }
            set
            {
                // The old tooltip is hidden before it is replaced, so it does not stay on screen
                // without an owner.
                if (_superTooltip != value)
                {
                    HideSuperTooltip();
                    _superTooltip = value;
                }
            }
        }

        /// <summary>
        /// Forces a layout pass on every collected toolbar, which EndInit needs because bars
        /// created in design mode may have laid out before the holder finished initializing.
        /// </summary>
        private void LayoutToolBars()
        {
            System.Collections.ArrayList barList = new System.Collections.ArrayList();
            this.CollectToolBars(barList);
            foreach (C1ToolBar bar in barList)
            {
                bar.PerformLayout();
            }
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/LayoutLoad/*' />
        [C1.Win.CalviNix.Localization.C1Description("CalviNixHolder.LayoutLoad", "Occurs when layout string must be loaded from app config file.")]
        public event System.EventHandler LayoutLoad
        {
            // The events use explicit backing delegates, which the On and Raise methods test for
            // null before invoking.
            add { _layoutLoadEvent += value; }
            remove { _layoutLoadEvent -= value; }
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/LayoutSave/*' />
        [C1.Win.CalviNix.Localization.C1Description("CalviNixHolder.LayoutSave", "Occurs when layout string must be saved in app config file.")]
        public event System.EventHandler LayoutSave
        {
            add { _layoutSaveEvent += value; }
            remove { _layoutSaveEvent -= value; }
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/CustomizationStarted/*' />
        [C1.Win.CalviNix.Localization.C1Description("CalviNixHolder.CustomizationStarted", "Occurs when customization mode starts.")]
        public event System.EventHandler CustomizationStarted
        {
            add { _customizationStartedEvent += value; }
            remove { _customizationStartedEvent -= value; }
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/CustomizedFinished/*' />
        [C1.Win.CalviNix.Localization.C1Description("CalviNixHolder.CustomizationFinished", "Occurs when customization mode finishes.")]
        public event System.EventHandler CustomizationFinished
        {
            add { _customizationFinishedEvent += value; }
            remove { _customizationFinishedEvent -= value; }
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/CustomizeToolBarAdded/*' />
        [C1.Win.CalviNix.Localization.C1Description("CalviNixHolder.CustomizeToolBarAdded", "Occurs when a new toolbar is added or a hidden toolbar becomes visible during customization.")]
        public event CustomizeToolBarEventHandler CustomizeToolBarAdded
        {
            add { _customizeToolBarAddedEvent += value; }
            remove { _customizeToolBarAddedEvent -= value; }
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/CustomizeToolBarRemoved/*' />
        [C1.Win.CalviNix.Localization.C1Description("CalviNixHolder.CustomizeToolBarRemoved", "Occurs when a visible toolbar is hidden during customization.")]
        public event CustomizeToolBarEventHandler CustomizeToolBarRemoved
        {
            add { _customizeToolBarRemovedEvent += value; }
            remove { _customizeToolBarRemovedEvent -= value; }
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/CustomzieLinkAdded/*' />
        [C1.Win.CalviNix.Localization.C1Description("CalviNixHolder.CustomizeLinkAdded", "Occurs when a new command link is added to an existing toolbar during customization.")]
        public event CustomizeLinkEventHandler CustomizeLinkAdded
        {
            add { _customizeLinkAddedEvent += value; }
            remove { _customizeLinkAddedEvent -= value; }
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/CustomizeLinkRemoved/*' />
        [C1.Win.CalviNix.Localization.C1Description("CalviNixHolder.CustomizeLinkRemoved", "Occurs when a command link is removed from a toolbar during customization.")]
        public event CustomizeLinkEventHandler CustomizeLinkRemoved
        {
            add { _customizeLinkRemovedEvent += value; }
            remove { _customizeLinkRemovedEvent -= value; }
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/CommandClick/*' />
        [C1.Win.CalviNix.Localization.C1Description("CalviNixHolder.CommandClick", "Occurs when the command is invoked by the user.")]
        public event CommandClickEventHandler CommandClick
        {
            add { _commandClickEvent += value; }
            remove { _commandClickEvent -= value; }
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/VisualStyleChanged/*' />
        [C1.Win.CalviNix.Localization.C1Description("Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
        public event System.EventHandler VisualStyleChanged
        {
            add { _visualStyleChangedEvent += value; }
            remove { _visualStyleChangedEvent -= value; }
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/RecentLinksRunCountChanged/*' />
        [C1.Win.CalviNix.Localization.C1Description("CalviNixHolder.RecentLinksRunCountChanged", "Occurs when the value of the RecentLinksRunCount property changes.")]
        public event System.EventHandler RecentLinksRunCountChanged
        {
            add { _recentLinksRunCountChangedEvent += value; }
            remove { _recentLinksRunCountChangedEvent -= value; }
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/RecentLinksThresholdChanged/*' />
        [C1.Win.CalviNix.Localization.C1Description("CalviNixHolder.RecentLinksThresholdChanged", "Occurs when the value of the RecentLinksRunCount property changes.")]
        public event System.EventHandler RecentLinksThresholdChanged
        {
            add { _recentLinksThresholdChangedEvent += value; }
            remove { _recentLinksThresholdChangedEvent -= value; }
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/ShowNonRecentLinksHoverDelayChanged/*' />
        [C1.Win.CalviNix.Localization.C1Description("CalviNixHolder.ShowNonRecentLinksHoverDelayChanged", "Occurs when the value of the ShowNonRecentLinksHoverDelay property changes.")]
        public event System.EventHandler ShowNonRecentLinksHoverDelayChanged
        {
            add { _showNonRecentLinksHoverDelayChangedEvent += value; }
            remove { _showNonRecentLinksHoverDelayChangedEvent -= value; }
        }

        internal bool IsAutoGenerated
        {
            // True only for holders created automatically by TryAttachToMaster for a master form.
            get { return _autoGenerated; }
        }

        internal LayoutSerializer CommandXml
        {
            get { return _commandXML; }
        }

        internal bool ShowNonRecentLinks
        {
            get { return _showNonRecentLinks; }
            set { _showNonRecentLinks = value; }
        }

        internal System.Drawing.Rectangle ScreenRect
        {
            get { return _screenRect; }
        }

        internal bool IsMenuAnimationEnabled
        {
            // On always animates, System follows the system setting for menu animation, and any
            // other value never animates.
            get { return _animation == C1AnimationEnum.On || (_animation == C1AnimationEnum.System && System.Windows.Forms.SystemInformation.IsMenuAnimationEnabled); }
        }

        internal int MenuAnimationFlags
        {
            // Only System with fading enabled yields the blend flag; On and any other setting
            // yield the slide flag.
            get { return _animation == C1AnimationEnum.System && System.Windows.Forms.SystemInformation.IsMenuFadeEnabled ? c_animateBlend : c_animateSlide; }
        }

        /// <summary>
        /// Override this function to handle when the VisualStyle property is changed
        /// </summary>
        /// <param name="e">The event data for the event</param>
        protected virtual void OnVisualStyleChanged(System.EventArgs e)
        {
            // Raised after the new style is stored, or in design mode before a Custom value is
            // rejected.
            if (_visualStyleChangedEvent != null)
                _visualStyleChangedEvent(this, e);
        }

        /// <summary>
        /// Override this function to handle when the RecentLinksRunCount property is changed
        /// </summary>
        /// <param name="e">The event data for the event</param>
        protected virtual void OnRecentLinksRunCountChanged(System.EventArgs e)
        {
            if (_recentLinksRunCountChangedEvent != null)
                _recentLinksRunCountChangedEvent(this, e);
        }

        /// <summary>
        /// Override this function to handle when the RecentLinksThreshold property is changed
        /// </summary>
        /// <param name="e">The event data for the event</param>
        protected virtual void OnRecentLinksThresholdChanged(System.EventArgs e)
        {
            if (_recentLinksThresholdChangedEvent != null)
                _recentLinksThresholdChangedEvent(this, e);
        }

        /// <summary>
        /// Override this function to handle when the ShowNonRecentLinksHoverDelay property is changed
        /// </summary>
        /// <param name="e">The event data for the event</param>
        protected virtual void OnShowNonRecentLinksHoverDelayChanged(System.EventArgs e)
        {
            if (_showNonRecentLinksHoverDelayChangedEvent != null)
                _showNonRecentLinksHoverDelayChangedEvent(this, e);
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/OnCustomizationStarted/*' />
        protected internal void OnCustomizationStarted(System.EventArgs e)
        {
            // Protected internal so the customizer classes in this assembly can raise the
            // customization events on the holder.
            if (_customizationStartedEvent != null)
                _customizationStartedEvent(this, e);
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/OnCustomizationFinished/*' />
        protected internal void OnCustomizationFinished(System.EventArgs e)
        {
            if (_customizationFinishedEvent != null)
                _customizationFinishedEvent(this, e);
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/OnCustomizeToolBarAdded/*' />
        protected internal void OnCustomizeToolBarAdded(CustomizeToolBarEventArgs e)
        {
            if (_customizeToolBarAddedEvent != null)
                _customizeToolBarAddedEvent(this, e);
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/OnCustomizeToolBarRemoved/*' />
        protected internal void OnCustomizeToolBarRemoved(CustomizeToolBarEventArgs e)
        {
            if (_customizeToolBarRemovedEvent != null)
                _customizeToolBarRemovedEvent(this, e);
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/OnCustomizeLinkAdded/*' />
        protected internal void OnCustomizeLinkAdded(CustomizeLinkEventArgs e)
        {
            if (_customizeLinkAddedEvent != null)
                _customizeLinkAddedEvent(this, e);
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/OnCustomizeLinkRemoved/*' />
        protected internal void OnCustomizeLinkRemoved(CustomizeLinkEventArgs e)
        {
            if (_customizeLinkRemovedEvent != null)
                _customizeLinkRemovedEvent(this, e);
        }

        internal void RaiseVisualStyleChanged()
        {
            // Used by AttachOwner in design mode, where no style change has happened but designers
            // need to repaint.
            OnVisualStyleChanged(new System.EventArgs());
        }

        internal void RaiseCommandClick(CommandClickEventArgs e)
        {
            // Lets commands raise the holder-level click event; nothing happens without
            // subscribers.
            if (_commandClickEvent != null)
                _commandClickEvent(this, e);
        }

        internal void RegisterShortcut(CalviNix command)
        {
            // Commands without a shortcut are not registered; registering a second command with
            // the same shortcut replaces the first.
            if (command.Shortcut != System.Windows.Forms.Shortcut.None)
                _shortcuts[command.Shortcut] = command;
        }

        internal void UnregisterShortcut(CalviNix command)
        {
            // Removes whatever entry is stored under the command's current shortcut key.
            _shortcuts.Remove(command.Shortcut);
        }

        internal void ReplaceShortcut(CalviNix command, System.Windows.Forms.Shortcut oldShortcut)
        {
            // The old key is removed first so the command is not left registered under two
            // shortcuts.
            if (oldShortcut != System.Windows.Forms.Shortcut.None)
                _shortcuts.Remove(oldShortcut);
            RegisterShortcut(command);
        }

        /// <include file='Doc/CalviNixHolder.xml' path='CalviNixHolder/GetToolBars/*' />
        internal void CollectToolBars(System.Collections.ArrayList toolBars)
        {
            // Implementation:
            // 1. Get the (possibly empty) MainMenu
            // 2. Iterate through the controls in the collection
            // 3. Add only real toolbars (not the MainMenu) to the ArrayList
            C1MainMenu mainMenu = null;

            // In design mode toolbars come from the container's components; at run time they come
            // from walking the owner's controls, and the main menu found there is discarded.
            if (DesignMode && Container != null)
            {
                foreach (object cdc in Container.Components)
                    if (cdc is C1ToolBar)
                        toolBars.Add(cdc);
                return;
            }

            CollectToolBarsIn(Owner, toolBars, ref mainMenu);
        }

        internal static C1MainMenu CollectBars(CalviNixHolder holder, System.Collections.ArrayList toolBars)
        {
            // Same collection as CollectToolBars but also returns the main menu; a null holder
            // yields no bars and a null menu.
            if (holder == null)
                return null;
            System.Windows.Forms.Control owner = holder.Owner;
            C1MainMenu mainMenu = null;
            // In design mode the container's components are the source, and the last C1MainMenu
            // among them is returned.
            if (holder.DesignMode && holder.Container != null)
            {
                foreach (object cdc in holder.Container.Components)
                {
                    if (cdc is C1ToolBar)
                        toolBars.Add(cdc);
                    else if (cdc is C1MainMenu)
                        mainMenu = cdc as C1MainMenu;
                }
                return mainMenu;
            }
            CollectToolBarsIn(owner, toolBars, ref mainMenu);
            return mainMenu;
        }

        internal static void CollectStyledControls(CalviNixHolder holder, System.Collections.ArrayList controls)
        {
            if (holder == null)
                return;
            System.Windows.Forms.Control owner = holder.Owner;
            // In design mode the container's styled components are added, and the owner's controls
            // are walked afterwards in both modes.
            if (holder.DesignMode && holder.Container != null)
            {
                foreach (object cdc in holder.Container.Components)
                {
                    if (cdc is IC1StyledControl)
                        controls.Add(cdc);
                }
            }
            CollectStyledControlsIn(owner, controls);
        }

        /// <summary>
        /// Process-wide map from owner control to its holder; writes and enumerations take the
        /// table's lock, while single lookups read it without locking.
        /// </summary>
        private sealed class HolderRegistry : CalviNixHolder.IHolderRegistry
        {
            private System.Collections.Hashtable _table;
            private static volatile HolderRegistry s_instance;
            private static object s_lock = new object();

            object CalviNixHolder.IHolderRegistry.this[object key]
            {
                get
                {
                    // A missing key reads as null, which callers turn into "no holder" with an
                    // as-cast.
                    return _table[key];
                }
                set
                {
                    lock (_table.SyncRoot)
                    {
                        _table[key] = value;
                    }
                }
            }

            /// <exclude/>
            bool CalviNixHolder.IHolderRegistry.Contains(object key)
            {
                return _table.Contains(key);
            }

            /// <exclude/>
            void CalviNixHolder.IHolderRegistry.Remove(object key)
            {
                lock (_table.SyncRoot)
                {
                    _table.Remove(key);
                }
            }

            CalviNixHolder CalviNixHolder.IHolderRegistry.FindFocusedHolder()
            {
                lock (_table.SyncRoot)
                {
                    // The InvokeRequired test skips owners created on other threads, so
                    // ContainsFocus is only read on the owner's own thread; the first focused
                    // owner in table order wins.
                    foreach (System.Collections.DictionaryEntry de in _table)
                    {
                        CalviNixHolder commandHolder = (CalviNixHolder)de.Value;
                        System.Windows.Forms.Control control = commandHolder.Owner;
                        if (control != null && !control.InvokeRequired && control.ContainsFocus)
                            return commandHolder;
                    }
                }
                return null;
            }

            void CalviNixHolder.IHolderRegistry.UpdateAllStates()
            {
                lock (_table.SyncRoot)
                {
                    // Each registered holder updates itself and then its associated holders, all
                    // while the table is locked.
                    foreach (System.Collections.DictionaryEntry de in _table)
                    {
                        CalviNixHolder commandHolder = (CalviNixHolder)de.Value;
                        commandHolder.UpdateStates();
                    }
                }
            }

            void CalviNixHolder.IHolderRegistry.ResetThemes()
            {
            }

            private HolderRegistry()
            {
                // The private constructor keeps the single instance below as the only registry.
                _table = new System.Collections.Hashtable();
            }

            /// <exclude/>
            public static CalviNixHolder.IHolderRegistry Instance
            {
                get
                {
                    // Double-checked creation on a volatile field, so concurrent first callers
                    // build only one registry.
                    if (s_instance == null)
                    {
                        lock (s_lock)
                        {
                            if (s_instance == null)
                                s_instance = new HolderRegistry();
                        }
                    }
                    return s_instance;
                }
            }
        }

        private interface IHolderRegistry
        {
            CalviNixHolder FindFocusedHolder();
            void ResetThemes();
            void UpdateAllStates();
            object this[object key] { get; set; }
            bool Contains(object key);
            void Remove(object key);
        }

        /// <summary>
        /// Set while command state is being copied to controls, so control events raised by that
        /// copy are ignored by the extender handlers.
        /// </summary>
        private bool _extenderCmdRecursing;

        private System.Windows.Forms.Control _owner;
        private CalviNixs _commands;
        private C1MainMenu _mainMenu;
        private bool _mainMenuAutoCreated;
        private System.Windows.Forms.ImageList _imageList;
        private bool _autoGenerated;
        private C1AnimationEnum _animation;
        /// <summary>
        /// Round-robin cursor into Commands for UpdateStatesOnIdle; it carries over between passes
        /// and wraps to zero.
        /// </summary>
        private int _nextIdleIdx;
        private int _recentLinksThreshold;
        private bool _initializing;
        private System.Drawing.Color _imageTransparentColor = System.Drawing.Color.Transparent;
        private bool _stateUpdateOnIdle = true;
        private bool _showInvisibleItems = true;
        private bool _smoothImages = true;
        /// <summary>
        /// Last layout string assigned through Layout, read from app config or saved there; EndInit
        /// restores it when set during initialization.
        /// </summary>
        private string _layout = string.Empty;
        /// <summary>
        /// Snapshot taken when the owner's handle is created or by SaveDefaultLayout; the reset
        /// methods restore from it.
        /// </summary>
        private string _defaultLayout = string.Empty;
        private string _actualLayout = string.Empty;
        private string _layoutKeyName = string.Empty;
        private bool _autoSaveLayout = true;
        /// <summary>
        /// Keys are the extended objects themselves, so a control's entry is found only by that
        /// exact instance.
        /// </summary>
        private System.Collections.Hashtable _contextMenus = new System.Collections.Hashtable();
        /// <summary>
        /// Maps each extended object to its command; CopyCommandProperty walks its keys to find
        /// controls sharing a command.
        /// </summary>
        private System.Collections.Hashtable _extenderCommands = new System.Collections.Hashtable();
        /// <summary>
        /// Keyed by Shortcut value with one command per key; FindShortcut reads it before searching
        /// associated holders and merged bars.
        /// </summary>
        private System.Collections.Hashtable _shortcuts = new System.Collections.Hashtable();
        private VisualStyle _visualStyle = VisualStyle.System;
        private AmbientValueBinding _ambientVisualStyleMonitor;
        private UIStrings _uistrings = new UIStrings();
        private string _customizerFormClassName = string.Empty;
        private string _newToolbarFormClassName = string.Empty;
        private string _selectMdiChildFormClassName = string.Empty;
        /// <summary>
        /// Holders of non-form owners that attached to this holder as their master; lookups, state
        /// updates, style propagation and layout resets recurse through it.
        /// </summary>
        private C1Stack _associatedHolders = new C1Stack();
        /// <summary>
        /// Parent main-menu links saved before a child merge, restored when another child
        /// activates.
        /// </summary>
        private C1VisibleLinks _unmergedLinks;
        /// <summary>
        /// The MDI child whose menu is currently merged, or null; MergeMdiChildMenu compares it
        /// with the active child to skip repeated merges.
        /// </summary>
        private System.Windows.Forms.Form _mergedChild;
        /// <summary>
        /// Master holder this holder joined, cleared by DetachFromMaster; null for form owners and
        /// their own masters.
        /// </summary>
        private CalviNixHolder _masterHolder;
        private bool _showNonRecentLinks = true;
        private int _recentLinksRunCount = 5;
        private int _showNonRecentLinksHoverDelay = 3;
        private System.Drawing.Rectangle _screenRect = System.Drawing.Rectangle.Empty;
        /// <summary>
        /// Bars whose links were merged through MergeCommandLinks; FindShortcut searches their
        /// links and Unmerge removes them.
        /// </summary>
        private System.Collections.Generic.List<IBarInternal> _mergedBars = new System.Collections.Generic.List<IBarInternal>();
        /// <summary>
        /// Cached result of IsWPF once a positive or stack-based answer has been found.
        /// </summary>
        private static System.Nullable<bool> s_isWPF;
        private GuardedTimer _findFormTimer;
        private GuardedTimer _modalTimer;
        private LayoutSerializer _commandXML;
        /// <summary>
        /// Defaults to "none" and is replaced only by the constructor that takes an info string.
        /// </summary>
        private string _runtimeInfo = "none";
        private bool _skipDisabledMenuItems;
        private GuardedTimer _timer; // for command states update, if StateUpdateOnIdle is false.
        private bool _showToolbarTooltips = true;
        private bool _showMenuTooltips;
        private C1.Win.SuperTooltip.C1SuperTooltipBase _superTooltip;
        private System.EventHandler _layoutLoadEvent;
        private System.EventHandler _layoutSaveEvent;
        private System.EventHandler _customizationStartedEvent;
        private System.EventHandler _customizationFinishedEvent;
        private CustomizeToolBarEventHandler _customizeToolBarAddedEvent;
        private CustomizeToolBarEventHandler _customizeToolBarRemovedEvent;
        private CustomizeLinkEventHandler _customizeLinkAddedEvent;
        private CustomizeLinkEventHandler _customizeLinkRemovedEvent;
        private CommandClickEventHandler _commandClickEvent;
        private System.EventHandler _visualStyleChangedEvent;
        private System.EventHandler _recentLinksRunCountChangedEvent;
        private System.EventHandler _recentLinksThresholdChangedEvent;
        private System.EventHandler _showNonRecentLinksHoverDelayChangedEvent;

        private static bool IsWPF()
        {
            // A cached answer is returned without scanning again.
            if (s_isWPF.HasValue)
                return s_isWPF.Value;

            // The entry assembly can be null, in which case the type scan is skipped.
            System.Reflection.Assembly ei = System.Reflection.Assembly.GetEntryAssembly();
            System.Type[] types = null;
            try
            {
                types = ei?.GetTypes();
            }
            catch (System.Reflection.ReflectionTypeLoadException ex)
            {
                // When some types fail to load, the ones that did load are still scanned, with
                // null entries skipped below.
                types = ex.Types;
            }
            catch
            {
            }
            if (types != null)
            {
                foreach (System.Type ci in types)
                {
                    // Any entry-assembly type whose direct base is System.Windows.Application
                    // marks the process as WPF, and that result is cached.
                    if (ci != null && ci.BaseType != null && ci.BaseType.FullName == "System.Windows.Application")
                    {
                        s_isWPF = true;
                        return true;
                    }
                }
            }

            // Without such a type the current call stack is scanned; a match there caches false.
            foreach (System.Diagnostics.StackFrame sf in new System.Diagnostics.StackTrace().GetFrames())
            {
                if (sf.GetMethod().DeclaringType.BaseType.IsInstanceOfType(typeof(System.Windows.Forms.Form)))
                {
                    s_isWPF = false;
                    return false;
                }
            }

            // When neither test decides, false is returned without caching, so later calls repeat
            // both scans.
            return false;
        }
    }
}
