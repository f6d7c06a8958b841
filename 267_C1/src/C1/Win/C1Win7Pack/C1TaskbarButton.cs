namespace C1.Win.C1Win7Pack
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Windows.Forms;
    using Microsoft.Win32;
    using C1.Win.C1Win7Pack.Design;
    using C1.Win.C1Win7Pack.Localization;
    using C1.Util.Licensing;

    /// <summary>
    /// Represents the Windows 7 taskbar list.
    /// </summary>
    [Designer(typeof(C1TaskbarButtonDesigner))]
    [ToolboxBitmap(typeof(C1TaskbarButton), "C1TaskbarButton.png")]
    [ToolboxItem(true)]
    [ToolboxItemFilter("System.Windows.Forms")]
    [C1Description("C1TaskbarButton", "Represents a taskbar button of the application form.")]
    [LicenseProvider(typeof(LicenseProvider))]
    public class C1TaskbarButton : Component
    {
        #region Fields

        /// <summary>
        /// _supported is fixed once by the static constructor. _appIdSpecified is shared by all
        /// instances and becomes true the first time ProcessAppID is set.
        /// </summary>
        private static bool _supported;
        private static bool _appIdSpecified;

        private TaskbarProxyWindow _watcher;
        private Form _ownerForm;
        private IntPtr _hwnd;

        private string _appID = string.Empty;
        private string _registryProgID = string.Empty;

        #endregion

        #region Constructors

        static C1TaskbarButton()
        {
            // Requires Windows NT 6.1 or later. Version 6.0 compares below 6.1 and is rejected;
            // 6.1 and 10.0 pass.
            _supported = Environment.OSVersion.Platform == PlatformID.Win32NT
                && Environment.OSVersion.Version.CompareTo(new Version(6, 1)) >= 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1TaskbarButton"/> class.
        /// </summary>
        public C1TaskbarButton()
        {
            // License validation runs first. The child objects created below take this instance as
            // owner and read its handle and registration state.
            ProviderInfo.Validate(typeof(C1TaskbarButton), this);
            _watcher = new TaskbarProxyWindow(this);
            _jumpList = new C1JumpList(this);
            _progressIndicator = new C1ProgressIndicator(this);
            _thumbnail = new C1Thumbnail(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1TaskbarButton"/> class with container.
        /// </summary>
        /// <param name="container">The <see cref="IContainer"/> that will contain this instance.</param>
        public C1TaskbarButton(IContainer container)
            : this()
        {
            // Adding to the container sets Site, which at design time may also set ContainerForm.
            container.Add(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1TaskbarButton"/> class
        /// with specified owner form.
        /// </summary>
        /// <param name="ownerForm">Parent <see cref="Form"/> associated with the button.</param>
        public C1TaskbarButton(Form ownerForm)
            : this()
        {
            ContainerForm = ownerForm;
        }

        /// <summary>
        /// Releases the resources used by the <see cref="C1TaskbarButton"/>.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Clearing the handle resets progress and thumbnail state and unhooks messages,
                // but only outside the designer on a supported platform.
                SetWindowHandle(IntPtr.Zero, false);
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether the current platform supports Windows 7 taskbar list.
        /// </summary>
        public static bool IsPlatformSupported
        {
            get
            {
                return _supported;
            }
        }

        /// <summary>
        /// Gets or sets the application user model ID for the current process.
        /// </summary>
        /// <value>The application user model ID.</value>
        public static string ProcessAppID
        {
            get
            {
                string appId = null;
                // Queried only on supported platforms. A blank result becomes empty, so callers
                // can test Length.
                if (_supported)
                    NativeTaskbar.GetCurrentProcessExplicitAppUserModelID(out appId);
                if (ValidationHelper.IsBlank(appId))
                    appId = string.Empty;
                return appId;
            }
            set
            {
                // The flag is set even on an unsupported platform. After that, ResolveAppId and
                // TryGetAppId never push a window ID to the process.
                if (_supported)
                    NativeTaskbar.SetCurrentProcessExplicitAppUserModelID(value ?? string.Empty);
                _appIdSpecified = true;
            }
        }

        private string _overlayAccessibilityText = string.Empty;
        private C1JumpList _jumpList;
        private C1ProgressIndicator _progressIndicator;
        private C1Thumbnail _thumbnail;
        private object _tag;
        private bool _working;

        /// <summary>
        /// Gets the handle of the window whose taskbar button this instance controls.
        /// </summary>
        internal IntPtr WindowHandle
        {
            get
            {
                return _hwnd;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the owner form button is already on the taskbar.
        /// </summary>
        internal bool IsRegistered
        {
            get
            {
                // True only between Activate and the next handle change.
                return _working;
            }
        }

        internal bool InDesignMode
        {
            get
            {
                return DesignMode;
            }
        }

        /// <summary>
        /// Gets or sets the site.
        /// </summary>
        public override ISite Site
        {
            set
            {
                base.Site = value;
                if (value != null)
                {
                    // In the designer, the root form of the design surface becomes the container
                    // form automatically.
                    IDesignerHost host = value.GetService(typeof(IDesignerHost)) as IDesignerHost;
                    if (host != null)
                    {
                        IComponent root = host.RootComponent;
                        if (root is Form)
                        {
                            ContainerForm = (Form)root;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets user-defined data associated with the object.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1TaskbarButton.Tag", "User-defined data associated with the object.")]
        [Bindable(true)]
        [TypeConverter(typeof(StringConverter))]
        [DefaultValue(null)]
        [Localizable(false)]
        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        /// <summary>
        /// Gets or sets the parent form whose button appears on the taskbar.
        /// </summary>
        [C1Category("Design")]
        [C1Description("C1TaskbarButton.ContainerForm", "The parent form whose button appears on the taskbar.")]
        [DefaultValue(null)]
        public Form ContainerForm
        {
            get
            {
                return _ownerForm;
            }
            set
            {
                if (_ownerForm != value)
                {
                    // Unsubscribe from the old form first so its handle events no longer change
                    // this instance's handle.
                    if (_ownerForm != null)
                    {
                        _ownerForm.Load -= OnOwnerFormLoad;
                        _ownerForm.HandleCreated -= OnOwnerFormHandleCreated;
                        _ownerForm.HandleDestroyed -= OnOwnerFormHandleDestroyed;
                    }
                    _ownerForm = value;
                    IntPtr hwnd = IntPtr.Zero;
                    if (value != null)
                    {
                        value.Load += OnOwnerFormLoad;
                        value.HandleCreated += OnOwnerFormHandleCreated;
                        value.HandleDestroyed += OnOwnerFormHandleDestroyed;
                        // A handle is taken only if the form already has one and shows in the
                        // taskbar; otherwise HandleCreated supplies it later. A Zero handle
                        // detaches from the previous window.
                        if (value.IsHandleCreated && value.ShowInTaskbar)
                        {
                            hwnd = value.Handle;
                        }
                    }
                    // reset is true only when the form itself changes; the handle events pass
                    // false.
                    SetWindowHandle(hwnd, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the ProgID of the registered application.
        /// </summary>
        /// <value>A string containing a ProgID, unique for all version of an application.</value>
        [C1Description("C1TaskbarButton.RegistryProgID", "Specifies the ProgID of the registered application.")]
        [Bindable(BindableSupport.No)]
        [DefaultValue("")]
        public string RegistryProgID
        {
            get
            {
                return _registryProgID;
            }
            set
            {
                // Blank becomes empty. An empty ProgID makes the association methods use the
                // resolved app ID as the ProgID.
                if (ValidationHelper.IsBlank(value))
                    value = string.Empty;
                _registryProgID = value;
            }
        }

        /// <summary>
        /// Gets or sets the application user model ID for the owner form window.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1TaskbarButton.WindowAppID", "Specifies the application user model ID for an individual window.")]
        [Bindable(BindableSupport.No)]
        [DefaultValue("")]
        public string WindowAppID
        {
            get
            {
                return _appID;
            }
            set
            {
                // Blank becomes empty. The window property is updated only when a handle exists;
                // otherwise SetWindowHandle applies a non-empty ID when the handle arrives.
                if (ValidationHelper.IsBlank(value))
                    value = string.Empty;
                if (_appID != value)
                {
                    _appID = value;
                    UpdateWindowAppID();
                }
            }
        }

        /// <summary>
        /// Gets a <see cref="C1JumpList"/> object which adjusts a Jump List for the application you specify
        /// by the <see cref="WindowAppID"/> property, or one for the current process if that property is not set.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1TaskbarButton.JumpList", "Represents a list of items and tasks displayed as a menu on a Windows 7 taskbar button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public C1JumpList JumpList
        {
            get
            {
                return _jumpList;
            }
        }
        /// <exclude/>
        protected bool ShouldSerializeJumpList()
        {
            return ValidationHelper.HasSerializedValues(_jumpList);
        }

        /// <summary>
        /// Gets a <see cref="C1ProgressIndicator"/> object which represents the progress indicator hosted
        /// in the taskbar button associated with the <see cref="C1TaskbarButton"/> instance.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1TaskbarButton.ProgressIndicator", "Adjusts the progress indicator hosted in the taskbar button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public C1ProgressIndicator ProgressIndicator
        {
            get
            {
                return _progressIndicator;
            }
        }
        /// <exclude/>
        protected bool ShouldSerializeProgressIndicator()
        {
            return ValidationHelper.HasSerializedValues(_progressIndicator);
        }

        /// <summary>
        /// Gets a <see cref="C1Thumbnail"/> object.
        /// You want to use this object to have more control over the thumbnail image
        /// of the <see cref="ContainerForm">associated form</see>.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1TaskbarButton.Thumbnail", "Adjusts the thumbnail image of a window in a taskbar button flyout.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public C1Thumbnail Thumbnail
        {
            get
            {
                return _thumbnail;
            }
        }
        /// <exclude/>
        protected bool ShouldSerializeThumbnail()
        {
            return ValidationHelper.HasSerializedValues(_thumbnail);
        }

        private Icon _overlayIcon;

        /// <summary>
        /// Gets or sets an overlay icon for taskbar button of the <see cref="ContainerForm">associated form</see>.
        /// </summary>
        /// <remarks>
        /// Making the form inactive (e.g. by switching between applications) or invisible
        /// causes the overlay icon to disappear immediately.
        /// </remarks>
        [C1Category("Behavior")]
        [C1Description("C1TaskbarButton.OverlayIcon", "Shows an overlay icon on the taskbar button of the owner form.")]
        [Localizable(true)]
        public Icon OverlayIcon
        {
            get
            {
                return _overlayIcon;
            }
            set
            {
                if (_overlayIcon != value)
                {
                    _overlayIcon = value;
                    UpdateOverlayIcon();
                }
            }
        }
        /// <exclude/>
        protected bool ShouldSerializeOverlayIcon()
        {
            return _overlayIcon != null;
        }
        /// <exclude/>
        protected void ResetOverlayIcon()
        {
            // Setting null removes the overlay, because UpdateOverlayIcon then sends a zero icon
            // handle.
            OverlayIcon = null;
        }

        /// <summary>
        /// Gets or sets the overlay icon's accessibility text.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1TaskbarButton.OverlayAccessibilityText", "Specifies the overlay's accessibility text.")]
        [DefaultValue("")]
        [Localizable(true)]
        public string OverlayAccessibilityText
        {
            get
            {
                return _overlayAccessibilityText;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (_overlayAccessibilityText != value)
                {
                    _overlayAccessibilityText = value;
                    // The text is resent only while an icon is set. With no icon it is stored for
                    // the next one.
                    if (_overlayIcon != null)
                        UpdateOverlayIcon();
                }
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Occurs when the button's associated Jump List is about to be committed.
        /// </summary>
        [C1Category("JumpList", "Jump List")]
        [C1Description("C1TaskbarButton.ApplyingJumpListChanges", "Occurs before applying the pending Jump List changes.")]
        public event CancelEventHandler ApplyingJumpListChanges;

        /// <summary>
        /// Raises the <see cref="ApplyingJumpListChanges"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CancelEventArgs"/> that contains event data.</param>
        protected virtual void OnApplyingJumpListChanges(CancelEventArgs e)
        {
            if (ApplyingJumpListChanges != null)
                ApplyingJumpListChanges(this, e);
        }
        internal void RaiseApplyingJumpListChanges(CancelEventArgs e)
        {
            OnApplyingJumpListChanges(e);
        }

        /// <summary>
        /// Occurs when one or more items previously added to an application's Jump List have been rejected by Windows.
        /// </summary>
        [C1Category("JumpList", "Jump List")]
        [C1Description("C1TaskbarButton.JumpItemsRejected", "Occurs when jump items are not successfully added to the Jump List.")]
        public event JumpItemsRejectedEventHandler JumpItemsRejected;

        /// <summary>
        /// Raises the <see cref="JumpItemsRejected"/> event.
        /// </summary>
        /// <param name="e">A <see cref="JumpItemsRejectedEventArgs"/> that contains event data.</param>
        protected virtual void OnJumpItemsRejected(JumpItemsRejectedEventArgs e)
        {
            if (JumpItemsRejected != null)
                JumpItemsRejected(this, e);
        }
        internal void RaiseJumpItemsRejected(JumpItemsRejectedEventArgs e)
        {
            OnJumpItemsRejected(e);
        }

        /// <summary>
        /// Occurs when jump list items are removed by the user.
        /// </summary>
        [C1Category("JumpList", "Jump List")]
        [C1Description("C1TaskbarButton.JumpItemsRemovedByUser", "Occurs when jump items previously in the Jump List are removed from the list by the user.")]
        public event JumpItemsRemovedEventHandler JumpItemsRemovedByUser;

        /// <summary>
        /// Raises the <see cref="JumpItemsRemovedByUser"/> event.
        /// </summary>
        /// <param name="e">A <see cref="JumpItemsRemovedEventArgs"/> that contains event data.</param>
        protected virtual void OnJumpItemsRemovedByUser(JumpItemsRemovedEventArgs e)
        {
            if (JumpItemsRemovedByUser != null)
                JumpItemsRemovedByUser(this, e);
        }
        internal void RaiseJumpItemsRemovedByUser(JumpItemsRemovedEventArgs e)
        {
            OnJumpItemsRemovedByUser(e);
        }

        /// <summary>
        /// Occurs when a thumbnail button of <see cref="ContainerForm">associated form</see> is clicked.
        /// </summary>
        [C1Category("Action")]
        [C1Description("C1TaskbarButton.ThumbButtonClick", "Occurs when a thumbnail button is clicked.")]
        public event ThumbButtonEventHandler ThumbButtonClick;

        /// <summary>
        /// Raises the <see cref="ThumbButtonClick"/> event.
        /// </summary>
        /// <param name="e">A <see cref="ThumbButtonEventArgs"/> that contains event data.</param>
        protected virtual void OnThumbButtonClick(ThumbButtonEventArgs e)
        {
            if (ThumbButtonClick != null)
                ThumbButtonClick(this, e);
        }
        internal void RaiseThumbButtonClick(ThumbButtonEventArgs e)
        {
            OnThumbButtonClick(e);
        }
        #endregion

        #region Methods

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ShowAboutBox() { ProviderInfo.ShowAboutBox(this); }

        #region Flashing

        /// <summary>
        /// Flashes the <see cref="ContainerForm">associated form</see> button on the taskbar
        /// until it comes to the foreground, but no more than specified number of times.
        /// </summary>
        /// <param name="count">The number of times to flash.</param>
        [SuppressUnmanagedCodeSecurity]
        public void FlashIfNotActive(int count)
        {
            // Does nothing until the button is registered with a window handle.
            if (_working && _hwnd != IntPtr.Zero)
            {
                ItemRecord data;
                data = default(ItemRecord);
                // The structure size goes into Flags. Width gets count only when count is
                // positive; otherwise it keeps its default of zero.
                data.Flags = Marshal.SizeOf(typeof(ItemRecord));
                data.Handle = _hwnd;
                data.Owner = ItemFlags.ReadWrite
                    | ItemFlags.Extended;
                if (count > 0)
                    data.Width = count;
                NativeTaskbar.FlashWindowEx(ref data);
            }
        }
        #endregion

        #region Associations

        /// <summary>
        /// Registers file types to be associated with the given application for all users.
        /// </summary>
        /// <param name="friendlyName">A string to be used in the Open With dialog box for this application.</param>
        /// <param name="defaultIcon">The path to and index (1-based, preceded by a comma) of the icon to be used in the dialog box.</param>
        /// <param name="openWithCmd">The command to open selected file within the given application.</param>
        /// <param name="extensions">List of file name extensions associated with the given application.</param>
        /// <exception cref="ApplicationException"><see cref="RegistryProgID"/> is empty and <see cref="WindowAppID"/> is not specified.</exception>
        /// <exception cref="System.Security.SecurityException">The user does not have the permissions required to view the registry key.</exception>
        /// <exception cref="System.IO.IOException">A system error occurred, such as deleting a key that has subkeys.</exception>
        /// <exception cref="UnauthorizedAccessException">The user does not have the necessary registry rights.</exception>
        public void RegisterFileAssociations(string friendlyName, string defaultIcon, string openWithCmd, params string[] extensions)
        {
            RegisterFileAssociations(false, friendlyName, defaultIcon, openWithCmd, extensions);            
        }

        /// <summary>
        /// Registers file types to be associated with the given application.
        /// </summary>
        /// <param name="forCurrentUser"><c>true</c> to apply changes for current user only; <c>false</c> to apply for all users.</param>
        /// <param name="friendlyName">A string to be used in the Open With dialog box for this application.</param>
        /// <param name="defaultIcon">The path to and index (1-based, preceded by a comma) of the icon to be used in the dialog box.</param>
        /// <param name="openWithCmd">The command to open selected file within the given application.</param>
        /// <param name="extensions">List of file name extensions associated with the given application.</param>
        /// <exception cref="ApplicationException"><see cref="RegistryProgID"/> is empty and <see cref="WindowAppID"/> is not specified.</exception>
        /// <exception cref="System.Security.SecurityException">The user does not have the permissions required to view the registry key.</exception>
        /// <exception cref="System.IO.IOException">A system error occurred, such as deleting a key that has subkeys.</exception>
        /// <exception cref="UnauthorizedAccessException">The user does not have the necessary registry rights.</exception>
        public void RegisterFileAssociations(bool forCurrentUser, string friendlyName, string defaultIcon, string openWithCmd, params string[] extensions)
        {
            // ResolveAppId runs first. It throws ApplicationException when neither a window nor a
            // process app ID exists, before any registry key is written. It may also set the
            // process app ID.
            string appUserModelID = ResolveAppId();
            // Example: with RegistryProgID empty and WindowAppID "A.B", the ProgID key and the
            // AppUserModelID value are both "A.B".
            string progID = _registryProgID.Length > 0 ? _registryProgID : appUserModelID;
            RegistryKey hklmClasses;
            // Per-user writes go to the writable HKCU\Software\Classes key; all-user writes go to
            // ClassesRoot.
            if (forCurrentUser)
            {
                hklmClasses = Registry.CurrentUser.OpenSubKey(@"Software\Classes", true);
            }
            else
            {
                hklmClasses = Registry.ClassesRoot;
            }
            // Layout: <ProgID> (default value = friendly name, plus AppUserModelID),
            // <ProgID>\DefaultIcon, and <ProgID>\shell\Open\Command whose default value is
            // openWithCmd.
            RegistryKey hkAppList = hklmClasses.CreateSubKey(progID);
            if (!ValidationHelper.IsBlank(friendlyName))
                hkAppList.SetValue(string.Empty, friendlyName);
            hkAppList.SetValue("AppUserModelID", appUserModelID);
            if (!ValidationHelper.IsBlank(defaultIcon))
            {
                RegistryKey hkDefaultIcon = hkAppList.CreateSubKey("DefaultIcon");
                hkDefaultIcon.SetValue(string.Empty, defaultIcon);
                hkDefaultIcon.Close();
            }
            RegistryKey hkShell = hkAppList.CreateSubKey("shell");
            RegistryKey hkOpen = hkShell.CreateSubKey("Open");
            RegistryKey hkCommand = hkOpen.CreateSubKey("Command");
            hkCommand.SetValue(string.Empty, openWithCmd);
            hkCommand.Close();
            hkOpen.Close();
            hkShell.Close();
            hkAppList.Close();
            // Extensions are used as given, so include the dot. For example ".abc" yields
            // ".abc\OpenWithProgids" with an empty-string value named after the ProgID. Blank
            // entries are skipped.
            for (int i = 0; i < extensions.Length; i++)
            {
                string ext = extensions[i];
                if (!ValidationHelper.IsBlank(ext))
                {
                    RegistryKey hkProgList = hklmClasses.CreateSubKey(String.Concat(ext, @"\OpenWithProgids"));
                    hkProgList.SetValue(progID, string.Empty);
                    hkProgList.Close();
                }
            }
            // Only the key opened above is closed; Registry.ClassesRoot is a shared static
            // instance.
            if (forCurrentUser)
            {
                hklmClasses.Close();
            }
        }

        /// <summary>
        /// Removes file type associations for all users.
        /// </summary>
        /// <param name="extensions">List of file name extensions associated with the given application.</param>
        /// <exception cref="ApplicationException"><see cref="RegistryProgID"/> is empty and <see cref="WindowAppID"/> is not specified.</exception>
        /// <exception cref="System.Security.SecurityException">The user does not have the permissions required to view the registry key.</exception>
        /// <exception cref="System.IO.IOException">A system error occurred, such as deleting a key that has subkeys.</exception>
        /// <exception cref="UnauthorizedAccessException">The user does not have the necessary registry rights.</exception>
        public void UnregisterFileAssociations(params string[] extensions)
        {
            UnregisterFileAssociations(false, extensions);
        }

        /// <summary>
        /// Removes file type associations.
        /// </summary>
        /// <param name="forCurrentUser"><c>true</c> to apply changes for current user only; <c>false</c> to apply for all users.</param>
        /// <param name="extensions">List of file name extensions associated with the given application.</param>
        /// <exception cref="ApplicationException"><see cref="RegistryProgID"/> is empty and <see cref="WindowAppID"/> is not specified.</exception>
        /// <exception cref="System.Security.SecurityException">The user does not have the permissions required to view the registry key.</exception>
        /// <exception cref="System.IO.IOException">A system error occurred, such as deleting a key that has subkeys.</exception>
        /// <exception cref="UnauthorizedAccessException">The user does not have the necessary registry rights.</exception>
        public void UnregisterFileAssociations(bool forCurrentUser, params string[] extensions)
        {
            string progID;
            // Unlike registration, the app ID is resolved only when no ProgID is set. An explicit
            // ProgID therefore avoids the ApplicationException.
            if (_registryProgID.Length > 0)
            {
                progID = _registryProgID;
            }
            else
            {
                progID = ResolveAppId();
            }
            RegistryKey hklmClasses;
            if (forCurrentUser)
            {
                hklmClasses = Registry.CurrentUser.OpenSubKey(@"Software\Classes", true);
            }
            else
            {
                hklmClasses = Registry.ClassesRoot;
            }
            for (int i = 0; i < extensions.Length; i++)
            {
                string ext = extensions[i];
                if (!ValidationHelper.IsBlank(ext))
                {
                    RegistryKey hkProgList = hklmClasses.CreateSubKey(String.Concat(ext, @"\OpenWithProgids"));
                    // false: a value that is already missing is ignored.
                    hkProgList.DeleteValue(progID, false);
                    hkProgList.Close();
                }
            }
            // DeleteSubKeyTree throws when the key is absent, so its existence is checked first.
            if (hklmClasses.OpenSubKey(progID) != null)
            {
                hklmClasses.DeleteSubKeyTree(progID);
            }
            if (forCurrentUser)
            {
                hklmClasses.Close();
            }
        }
        
        /// <summary>
        /// Whether the file type associations for all users exist.
        /// </summary>
        /// <param name="extensions">List of file name extensions associated with the given application.</param>
        /// <returns><c>true</c> if all associations exist, <c>false</c> otherwise.</returns>
        /// <exception cref="ApplicationException"><see cref="RegistryProgID"/> is empty and <see cref="WindowAppID"/> is not specified.</exception>
        /// <exception cref="System.Security.SecurityException">The user does not have the permissions required to view the registry key.</exception>
        /// <exception cref="System.IO.IOException">A system error occurred, such as deleting a key that has subkeys.</exception>
        /// <exception cref="UnauthorizedAccessException">The user does not have the necessary registry rights.</exception>
        public bool CheckFileAssociations(params string[] extensions)
        {
            string progID;
            if (_registryProgID.Length > 0)
            {
                progID = _registryProgID;
            }
            else
            {
                progID = ResolveAppId();
            }
            // An extension passes if either ClassesRoot or HKCU\Software\Classes holds a value
            // named after the ProgID. The first extension missing from both returns false. Blank
            // entries are skipped, so an empty list returns true.
            for (int i = 0; i < extensions.Length; i++)
            {
                string ext = extensions[i];
                if (!ValidationHelper.IsBlank(ext))
                {
                    string val = null;
                    RegistryKey key = Registry.ClassesRoot.OpenSubKey(ext + @"\OpenWithProgids");
                    if (key != null)
                    {
                        // Registration stores an empty string, which "as string" returns as ""
                        // rather than null, so it counts as present.
                        val = key.GetValue(progID, null) as string;
                        key.Close();
                    }
                    if (val == null)
                    {
                        RegistryKey root = Registry.CurrentUser.OpenSubKey(@"Software\Classes");
                        key = root.OpenSubKey(ext + @"\OpenWithProgids");
                        if (key != null)
                        {
                            val = key.GetValue(progID, null) as string;
                            key.Close();
                        }
                        root.Close();
                        if (val == null)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Determines whether a shortcut to the application already exists.
        /// </summary>
        /// <param name="appName">A proposed name for the new shortcut (without extension "lnk")
        /// or <c>null</c> to create shortcut with name of the executable file.</param>
        /// <returns></returns>
        public bool ShortcutExistsInStartMenu(string appName = null)
        {
            return File.Exists(GetShortcutPath(appName));
        }

        /// <summary>
        /// Removes the shortcut to the application in the Start menu.
        /// </summary>
        /// <param name="appName">A proposed name for the shortcut to be removed (without extension "lnk")
        /// or <c>null</c> to remove shortcut with name of the executable file.</param>
        /// <remarks>
        /// This method does nothing if a shortcut to the application in the Start menu doesn't exist.
        /// </remarks>
        public void RemoveShortcutFromStartMenu(string appName = null)
        {
            string shortcutPath = GetShortcutPath(appName);
            if (File.Exists(shortcutPath))
            {
                File.Delete(shortcutPath);
            }
        }

        /// <summary>
        /// Creates a new shortcut to the application in the Start menu.
        /// </summary>
        /// <param name="appName">A proposed name for the new shortcut (without extension "lnk")
        /// or <c>null</c> to create shortcut with name of the executable file.</param>
        /// <param name="description">A remark or note to associate with the shortcut.</param>
        /// <param name="executablePath">The path to an application executable.
        /// If <c>null</c> the executable path corresponds to <see cref="Application.ExecutablePath"/>.</param>
        /// <param name="arguments">Command-line arguments to pass to the application when the shortcut is run, or <c>null</c>.</param>
        /// <param name="startupPath">The working directory for the application the shortcut is run.
        /// If <c>null</c> the startup path corresponds to <see cref="Application.StartupPath"/>.</param>
        /// <param name="iconPath">The path to an icon file, or <c>null</c> if no icon will be assigned.</param>
        /// <param name="iconIndex">The index of an icon within the icon file specified in <paramref name="iconPath"/>.</param>
        /// <exception cref="System.Security.SecurityException">The user does not have the permissions required to write to the specified paths.</exception>
        public void AddShortcutToStartMenu(string appName = null, string description = null, string executablePath = null,
            string arguments = null, string startupPath = null, string iconPath = null, int iconIndex = 0)
        {
            string shortcutPath = GetShortcutPath(appName);
            // Null or empty paths fall back to the running application's executable and startup
            // folder.
            if (String.IsNullOrEmpty(executablePath))
            {
                executablePath = Application.ExecutablePath;
            }
            if (String.IsNullOrEmpty(startupPath))
            {
                startupPath = Application.StartupPath;
            }
            IShellLink link = (IShellLink)new ShellLinkObject();
            try
            {
                link.SetPath(executablePath);
                link.SetWorkingDirectory(startupPath);
                if (!String.IsNullOrEmpty(arguments))
                {
                    link.SetArguments(arguments);
                }
                if (!String.IsNullOrEmpty(description))
                {
                    link.SetDescription(description);
                }
                if (!String.IsNullOrEmpty(iconPath))
                {
                    link.SetIconLocation(iconPath, iconIndex);
                }
                string appId;
                // The app ID is optional here: without one, the shortcut is saved without it
                // instead of throwing.
                if (TryGetAppId(out appId))
                {
                    NativeTaskbar.SetAppIdForShellLink(link, appId);
                }
                NativeTaskbar.SaveShellLink(link, shortcutPath);
            }
            finally
            {
                // Released in finally, so the COM object is freed even if a setter or the save
                // throws.
                Marshal.FinalReleaseComObject(link);
            }            
        }

        #endregion

        #endregion

        #region Implementation

        private void OnOwnerFormLoad(object sender, EventArgs e)
        {
            // The Jump List is applied when the form loads, but never in the designer.
            if (_jumpList.RefreshOnStartup && !DesignMode)
            {
                _jumpList.Apply();
            }
        }

        private void OnOwnerFormHandleCreated(object sender, EventArgs e)
        {
            // A form can get a new handle, for example after ShowInTaskbar changes, and that
            // handle replaces the old one. If the form no longer shows in the taskbar, the handle
            // stays Zero after HandleDestroyed.
            if (_ownerForm != null && _ownerForm.ShowInTaskbar)
            {
                SetWindowHandle(_ownerForm.Handle, false);
            }
        }

        private void OnOwnerFormHandleDestroyed(object sender, EventArgs e)
        {
            SetWindowHandle(IntPtr.Zero, false);
        }

        internal string ResolveAppId()
        {
            // The window ID takes priority over the process ID. When a window ID is used and no
            // process ID was ever set, it also becomes the process ID. Setting ProcessAppID sets
            // _appIdSpecified, so this happens at most once per process.
            string appId = _appID;
            if (appId.Length == 0)
            {
                appId = ProcessAppID;
                if (appId.Length == 0)
                {
                    throw new ApplicationException(Strings.AppIDNotSpecified);
                }
            }
            else if (!_appIdSpecified)
            {
                ProcessAppID = appId;
            }
            return appId;
        }

        internal bool TryGetAppId(out string appID)
        {
            // Same resolution as ResolveAppId, but returns false instead of throwing.
            appID = _appID;
            if (appID.Length == 0)
            {
                appID = ProcessAppID;
                if (appID.Length == 0)
                {
                    return false;
                }
            }
            else if (!_appIdSpecified)
            {
                ProcessAppID = appID;
            }
            return true;
        }

        private void UpdateWindowAppID()
        {
            // Also called with an empty _appID from WindowAppID, which sets the property to an
            // empty string.
            if (_hwnd != IntPtr.Zero && _supported)
            {
                NativeTaskbar.SetWindowProperty(_hwnd, ref PropertyKey.AppIdPropertyKey, _appID);
            }
        }

        private string GetShortcutPath(string appName)
        {
            // Example: for App.exe with no name given, the path is the per-user ApplicationData
            // folder plus \Microsoft\Windows\Start Menu\Programs\App.lnk.
            if (String.IsNullOrEmpty(appName))
            {
                appName = Path.GetFileNameWithoutExtension(Application.ExecutablePath);
            }
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                + @"\Microsoft\Windows\Start Menu\Programs\" + appName + ".lnk";
        }

        private void UpdateOverlayIcon()
        {
            // Sent only while registered. A null icon clears the overlay.
            if (_working && _hwnd != IntPtr.Zero)
            {                
                TaskbarNative.NativeProgressApi.SetOverlayIcon(_hwnd,
                    _overlayIcon != null ? _overlayIcon.Handle : IntPtr.Zero,
                    _overlayAccessibilityText);
            }
        }

        private void SetWindowHandle(IntPtr hwnd, bool reset)
        {
            // Nothing happens if the handle is unchanged, in the designer, or on an unsupported
            // platform.
            if (_hwnd != hwnd && !DesignMode && _supported)
            {
                // Terminate before _hwnd changes: ResetTaskbarState reads WindowHandle, so it must
                // still see the old window.
                if (_working)
                {
                    TerminateWorking();
                }
                _watcher.OnHandleDetached();
                // _working stays false until Activate. Progress and overlay changes made meanwhile
                // are only stored.
                _working = false;
                _hwnd = hwnd;
                if (hwnd != IntPtr.Zero)
                {
                    // The window app ID is applied before messages are hooked. An empty ID is not
                    // sent here.
                    if (_appID.Length > 0)
                    {
                        UpdateWindowAppID();
                    }
                    _watcher.OnHandleAttached(reset);
                }
            }
        }

        internal void Activate()
        {
            // _working is set first because UpdateOverlayIcon sends nothing while it is false.
            _working = true;
            if (_overlayIcon != null)
            {
                UpdateOverlayIcon();
            }
            
            _progressIndicator.Reapply();
            _thumbnail.Restore();
        }

        private void TerminateWorking()
        {
            // The progress indicator keeps its Visible flag, so Activate on a later handle shows
            // it again.
            _progressIndicator.ResetTaskbarState();
            _thumbnail.Release();
        }

        #endregion
    }
}
