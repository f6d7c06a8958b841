/*
 * Hosts a set of input components inside one scrollable Windows Forms panel. A single root
 * element, XInputPanel, draws the content, and a BindingManager supplies the data binding. Most
 * property setters either forward to the root element or mark it dirty, and ReapplyTheme pushes
 * the visual style, tooltip defaults and right-to-left flag down to it. ReapplyTheme does nothing
 * while BeginUpdate, initialization or disposal suppresses updates. Load and Save read and write
 * the panel and its components as an inputPanel XML element, and ThemeChanged maps theme keys onto
 * an InputStyle through UpdateInputStyle. Mouse, focus, wheel, mnemonic and context-menu input is
 * hit-tested to the owning InputComponent and passed to it.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml;
using C1.Win.SuperTooltip;
using C1.Win.C1Themes.Shared;
using C1.Framework;
using C1.Win.GaldaZoPanel.Localization;
using C1.Util.Win;
using C1.Util.Licensing;

namespace C1.Win.GaldaZoPanel
{
    /// <summary>
    /// Represents a control that hosts a set of <see cref="InputComponent"/> components and
    /// supports automatic binding, layout, and styling.
    /// </summary>
    [LicenseProvider()]
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(GaldaZoPanel), "GaldaZoPanel.png")]
    [C1Description("GaldaZoPanel", "Represents a control that hosts a set of InputComponent components and supports automatic binding, layout, and styling.")]
    [ComplexBindingProperties("DataSource", "DataMember")]
    [Designer(typeof(Design.GaldaZoPanelDesigner))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    public class GaldaZoPanel : GaldaZoPanelBase, ISupportInitialize, IInputComponent, IC1ThemeControl
    {
        /// <summary>
        /// Root drawing element, created in Initialize and assigned as the host's Element. Most
        /// appearance properties read and write their values through it, and Dispose releases it
        /// only after the base control has been disposed.
        /// </summary>
        private XInputPanel _xInputPanel;

        /// <summary>
        /// Holds only the top-level components. Nested components live inside container components
        /// and are reached through each component's own GetComponents collection.
        /// </summary>
        private InputComponentCollection _items;
        /// <summary>
        /// Counts nested BeginUpdate calls. Any value above zero suppresses painting and
        /// ReapplyTheme through UpdatingSuppressed.
        /// </summary>
        private int _updating;
        /// <summary>
        /// Holds the data source and data member. The DataSource and DataMember properties and
        /// SetDataBinding all go through it.
        /// </summary>
        private BindingManager _dataManager;

        /// <summary>
        /// The panel's own padding, kept apart from base.Padding, which Initialize empties. The new
        /// Padding property hides the base one, and AdjustSize adds this value to the content size.
        /// </summary>
        private Padding _padding;
        private Size _childSpacing;
        private int _groupIndent;
        private ToolTipSettings _toolTipSettings;
        /// <summary>
        /// Component that received the last left mouse-down while supporting mouse events. While it
        /// is set, it receives every mouse move and up, whatever component is under the pointer,
        /// until a left button goes up.
        /// </summary>
        private InputComponent _captureComponent;
        /// <summary>
        /// Component the pointer was last over. It is used to pair each MouseLeave with the
        /// following MouseEnter.
        /// </summary>
        private InputComponent _mouseComponent;
        private ImageList _imageList;
        private bool _mouseWheelEdit;
        /// <summary>
        /// _initializing covers construction and the ISupportInitialize window. _finalizing is set
        /// at the start of Dispose and is never cleared, so input handlers ignore events once
        /// teardown has begun.
        /// </summary>
        private bool _initializing, _finalizing;
        /// <summary>
        /// True only while the Cursor or Site setters or a parent cursor change run.
        /// OnCursorChanged raises CursorChanged only in those windows.
        /// </summary>
        private bool _cursorChanging;
        private bool _readOnly;
        /// <summary>
        /// Set when focus leaves the control while an element is focused and an active form still
        /// exists. OnGotFocus clears it.
        /// </summary>
        private bool _pendingFocus;
        /// <summary>
        /// Marks cached style data as stale after a style, font or zoom change. Other code reads it
        /// through StyleSetNeedsRefresh.
        /// </summary>
        private bool _styleSetNeedsRefresh;
        /// <summary>
        /// True only when ThemeChanged created the current InputStyle. DetachInputStyle disposes
        /// the style only in that case, so the panel never disposes a shared or caller-supplied
        /// style.
        /// </summary>
        private bool _ownsInputStyle;
        /// <summary>
        /// Lets SetSizeInternal change Size without SetBoundsCore recomputing it through
        /// AdjustSize.
        /// </summary>
        private bool _setSizeInternal;
        internal XInputElement NotValidatedElement;

        /// <summary>
        /// Visual style that falls back to an ambient value when none is set explicitly.
        /// VisualStyle.System is the initial value.
        /// </summary>
        AmbientProperty<VisualStyle> _ambVisualStyle;
        private InputStyle _inputStyle;

        /// <summary>
        /// State segments appended after an element prefix when theme keys are built, as in a
        /// button prefix followed by the Hot segment and the value name Background.
        /// </summary>
        private const string sDefault = "Default\\",
            sInactive = "Inactive\\",
            sDisabled = "Disabled\\",
            sHot = "Hot\\",
            sHotPressed = "HotPressed\\",
            sPressed = "Pressed\\",
            sHotToggled = "HotToggled\\";
        /// <summary>
        /// Element prefixes used for theme lookup in UpdateInputStyle. Each ends in a backslash, so
        /// a state segment or a value name can be appended directly.
        /// </summary>
        private const string sRoot = "GaldaZoPanel\\",
            sMainPalette = "GaldaZoPanel\\Palette\\",
            sContent = "GaldaZoPanel\\Content\\",
            sElements = "GaldaZoPanel\\Elements\\",
            sGroupHeader = "GaldaZoPanel\\Elements\\GroupHeader\\",
            sButtons = "GaldaZoPanel\\Elements\\Buttons\\",
            sCheckBox = "GaldaZoPanel\\Elements\\CheckBox\\",
            sCheckBoxBox = "GaldaZoPanel\\Elements\\CheckBox\\Box\\",
            sCheckMark = "GaldaZoPanel\\Elements\\CheckBox\\Mark\\",
            sEditBox = "GaldaZoPanel\\Elements\\EditBox\\",
            sProgressBar = "GaldaZoPanel\\Elements\\ProgressBar\\",
            sTrackBar = "GaldaZoPanel\\Elements\\TrackBar\\",
            sElemMisc = "GaldaZoPanel\\Elements\\Miscellaneous\\",
            sDropDowns = "GaldaZoPanel\\DropDowns\\",
            sMenuHeader = "GaldaZoPanel\\DropDowns\\MenuHeader\\",
            sMenuItems = "GaldaZoPanel\\DropDowns\\MenuItems\\",
            sMenuCheck = "GaldaZoPanel\\DropDowns\\MenuCheck\\",
            sSubmenuArrow = "GaldaZoPanel\\DropDowns\\SubmenuArrow\\",
            sButtonBox = "GaldaZoPanel\\DropDowns\\ButtonBox\\",
            sCalendar = "GaldaZoPanel\\DropDowns\\Calendar\\",
            sCalendarHeader = "GaldaZoPanel\\DropDowns\\Calendar\\Header\\",
            sDropMisc = "GaldaZoPanel\\DropDowns\\Miscellaneous\\",
            sScrollBars = "GaldaZoPanel\\ScrollBars\\",
            sSB_Buttons = "GaldaZoPanel\\ScrollBars\\Buttons\\",
            sSB_Thumb = "GaldaZoPanel\\ScrollBars\\Thumb\\",
            sTooltips = "GaldaZoPanel\\Tooltips\\",
            sTooltipStyle = "GaldaZoPanel\\Tooltips\\TooltipStyle\\";

        /// <summary>
        /// Frame drawn around elements that fail validation. Load and Save treat the theme's
        /// default color and a thickness of 2 as the defaults.
        /// </summary>
        internal Color _errorFrameColor = InputTheme.ErrorFrameDefaultColor;
        internal int _errorFrameThickness = 2;
        /// <summary>
        /// Font scale used when style fonts are resolved for tooltips. Only UpdateFontZoom changes
        /// it.
        /// </summary>
        private float _fontZoomFactor = 1.0f;
        /// <summary>
        /// Layout scale used by Zoom and Unzoom. ScaleControl and DesignScaleFactor keep it at or
        /// above 1.
        /// </summary>
        private float _zoomFactor = 1.0f;


        #region Constructors and Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="GaldaZoPanel"/> class.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GaldaZoPanel()
        {
            // Validation through ProviderInfo runs before Initialize creates any of the panel's
            // state.
            ProviderInfo.Validate(typeof(GaldaZoPanel), this);
            Initialize();
        }

        /// <summary>
        /// Initializes new component instance resolving license via client build key.
        /// </summary>
        /// <param name="runtimeKey">Client build key.</param>
        /// <remarks>
        /// Initializes new component instance resolving license via client build key. Required to support on client
        /// machine licensing for components distributed with Microsoft Reporting Services.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public GaldaZoPanel(string runtimeKey)
        {
            // Passes the assembly that called this constructor, together with the key, to the
            // validation, then initializes as the default constructor does.
            ProviderInfo.Validate(typeof(GaldaZoPanel), this, System.Reflection.Assembly.GetCallingAssembly(), runtimeKey);
            Initialize();
        }

        private void Initialize()
        {
            // _initializing stays true for the whole method, so setters such as ReadOnly skip
            // their updates and ReapplyTheme returns early.
            _initializing = true;

            // The root element, the item collection and the binding manager are created before any
            // property below is set, because those setters forward to them.
            _xInputPanel = new XInputPanel(this);
            Element = _xInputPanel;
            _items = new InputComponentCollection(this);
            _dataManager = new BindingManager(this);

            SetStyle(ControlStyles.Opaque, true); // speed up paint a bit because we draw the background anyway

            _ambVisualStyle = new AmbientProperty<VisualStyle>(this, "VisualStyle", VisualStyle.System);

            _styleSetNeedsRefresh = true;
            // The control's own padding is kept empty, and the panel padding is held in _padding
            // instead.
            base.Padding = Padding.Empty;
            _padding = InputConst.PanelDefaultPadding;
            _childSpacing = new Size(4, 2);
            _groupIndent = 8;

            _mouseWheelEdit = true;
            // base.ScrollBars is switched off. The ScrollBars property of this class forwards to
            // the root element instead.
            base.ScrollBars = ScrollBars.None;
            AutoSizeElement = AutoSizeElement.Width | AutoSizeElement.Height;

            ShowToolTips = true;
            // Tooltip settings wrap the inner tooltip and start from the current panel font.
            // ResubscribeTooltip later moves the LinkClicked handler if the tooltip is replaced.
            _toolTipSettings = new ToolTipSettings(InnerTooltip, Font);
            InnerTooltip.LinkClicked += ToolTip_LinkClicked;

            BorderStyle = BorderStyle.None;
            HandleElementFocus = true;

            _initializing = false;
        }

        /// <summary>
        /// Moves the link handler when the effective tooltip is replaced, so clicks on the new
        /// tooltip reach ToolTip_LinkClicked and the old tooltip no longer calls back.
        /// </summary>
        protected override void ResubscribeTooltip(C1SuperTooltipBase oldTooltip, C1SuperTooltipBase newTooltip)
        {
            oldTooltip.LinkClicked -= ToolTip_LinkClicked;
            newTooltip.LinkClicked += ToolTip_LinkClicked;
        }

        /// <summary>
        /// _finalizing is set before the items are cleared, so mouse, wheel and ambient-style
        /// handlers that fire during teardown return early. The root element is disposed only after
        /// base.Dispose. The input style is detached last, which disposes it only if ThemeChanged
        /// created it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _finalizing = true;
                _items.Clear(true);
            }

            base.Dispose(disposing);

            if (disposing)
            {
                if (_xInputPanel != null)
                {
                    _xInputPanel.Dispose();
                    _xInputPanel = null;
                }

                DetachInputStyle();
            }
        }

        void ISupportInitialize.BeginInit()
        {
            // Suspends setter side effects while a designer or InitializeComponent assigns
            // properties in bulk.
            _initializing = true;
        }

        void ISupportInitialize.EndInit()
        {
            // The flag is cleared first because ReapplyTheme returns early while initializing.
            // Culture and read-only state are then pushed to every item, which makes up for a
            // ReadOnly value whose setter skipped UpdateReadOnly during initialization.
            _initializing = false;
            _items.UpdateCultureInfo();
            _items.UpdateReadOnly();
            ReapplyTheme();
        }
        #endregion

        #region IInputComponent Members

        bool IInputComponent.Initializing
        {
            // Reports true during both initialization and disposal, as the internal Initializing
            // property does.
            get { return Initializing; }
        }

        InputComponentCollection IInputComponent.GetComponents()
        {
            return _items;
        }
        ElementList IInputComponent.GetElements()
        {
            // Returns the children of the inner panel, not the direct children of the root
            // element.
            return _xInputPanel.InnerPanel.Children;
        }

        NewItemType[] IInputComponent.GetEditorNewItemTypes()
        {
            // Item types offered by the collection editor. Index 0, InputGroupHeader, is the
            // default that GetDefaultNewTypeIndex reports.
            return new NewItemType[] {
                NewItemType.InputGroupHeader,
                NewItemType.InputButton,
                NewItemType.InputCheckBox,
                NewItemType.InputComboBox,
                NewItemType.InputDataNavigator,
                NewItemType.InputDatePicker,
                NewItemType.InputImage,
                NewItemType.InputLabel,
                NewItemType.InputHtmlLabel,
                NewItemType.InputMaskedTextBox,
                NewItemType.InputMenu,
                NewItemType.InputNumericBox,
                NewItemType.InputProgressBar,
                NewItemType.InputRadioButton,
                NewItemType.InputSeparator,
                NewItemType.InputSplitButton,
                NewItemType.InputTextBox,
                NewItemType.InputTimePicker,
                NewItemType.InputTrackBar,
                NewItemType.InputControlHost,
                NewItemType.InputFlowPanel,
                NewItemType.InputGridPanel,
            };
        }

        int IInputComponent.GetDefaultNewTypeIndex()
        {
            return 0;
        }

        string IInputComponent.GetEditorCaption()
        {
            return DesignStrings.Misc.PanelCollectionEditor;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initialize an panel from an XML file.
        /// </summary>
        /// <param name="fileName">The name of the XML file.</param>
        public void Load(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities that the file
            // refers to.
            doc.XmlResolver = null;
            doc.Load(fileName);
            Load(doc);
        }

        /// <summary>
        /// Initialize an panel from an XML stream.
        /// </summary>
        /// <param name="stream">The XML stream.</param>
        public void Load(System.IO.Stream stream)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(stream);
            Load(doc);
        }

        /// <summary>
        /// Initialize an panel from an XML document.
        /// </summary>
        /// <param name="doc">The XML document.</param>
        public void Load(XmlDocument doc)
        {
            // The root must be an element named inputPanel. Without one, an XmlException is thrown
            // before any state changes.
            XmlNode xPanel = doc.SelectSingleNode("inputPanel");
            if (xPanel == null)
                throw new XmlException(Strings.NoInputPanelInXML);

            // The caught exception is kept so that EndUpdate still runs before the exception is
            // rethrown.
            Exception error = null;
            System.ComponentModel.Design.DesignerTransaction transaction = null;

            // Suspends painting and theme updates for the whole load, so EndUpdate repaints and
            // reapplies the theme only once at the end.
            BeginUpdate();

            // When the panel is sited in a designer, the load is wrapped in a transaction. The
            // transaction commits as one step, or is cancelled if any step throws.
            ISite containerSite = this.Site;
            if (containerSite != null)
            {
                System.ComponentModel.Design.IDesignerHost host = (System.ComponentModel.Design.IDesignerHost)
                    containerSite.GetService(typeof(System.ComponentModel.Design.IDesignerHost));
                if (host != null)
                {
                    transaction = host.CreateTransaction(
                        string.Format(DesignStrings.Misc.LoadXFromXML, containerSite.Name));
                }
            }
            try
            {
                // At design time, items are removed through the component change service so the
                // designer sees the removal. Otherwise the collection is cleared directly.
                if (DesignMode)
                    PurgeItemsAtDesignTime(true);
                else
                    _items.Clear(true);

                // Each attribute either sets its property or resets it, so values from an earlier
                // load or from code do not survive a reload. The style name must match a
                // VisualStyle member; an unknown name throws and cancels the load.
                string s = XmlUtil.Read(xPanel, "visualStyle", string.Empty);
                if (s.Length > 0)
                    this.VisualStyle = (VisualStyle)Enum.Parse(typeof(VisualStyle), s);
                else
                    ResetVisualStyle();

                // Font strings go through the Font type converter with the invariant culture, the
                // same format that Save writes.
                s = XmlUtil.Read(xPanel, "font", string.Empty);
                if (s.Length > 0)
                {
                    TypeConverter conv = TypeDescriptor.GetConverter(typeof(Font));
                    this.Font = (Font)conv.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, s);
                }
                else
                    ResetFont();

                s = XmlUtil.Read(xPanel, "cursor", string.Empty);
                if (s.Length > 0)
                {
                    TypeConverter conv = TypeDescriptor.GetConverter(typeof(Cursor));
                    this.Cursor = (Cursor)conv.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, s);
                }
                else
                    ResetCursor();

                // The hexadecimal form that Save writes takes priority over the decimal form. For
                // example, "FF336699" parses with AllowHexSpecifier to the signed value of
                // 0xFF336699, which gives an opaque color with alpha 255.
                s = XmlUtil.Read(xPanel, "backColor0x", string.Empty);
                if (s.Length > 0)
                    this.BackColor = Color.FromArgb(int.Parse(s, System.Globalization.NumberStyles.AllowHexSpecifier));
                else
                {
                    s = XmlUtil.Read(xPanel, "backColor", string.Empty);
                    if (s.Length > 0)
                        this.BackColor = Color.FromArgb(int.Parse(s));
                    else
                        ResetBackColor();
                }

                s = XmlUtil.Read(xPanel, "foreColor0x", string.Empty);
                if (s.Length > 0)
                    this.ForeColor = Color.FromArgb(int.Parse(s, System.Globalization.NumberStyles.AllowHexSpecifier));
                else
                {
                    s = XmlUtil.Read(xPanel, "foreColor", string.Empty);
                    if (s.Length > 0)
                        this.ForeColor = Color.FromArgb(int.Parse(s));
                    else
                        ResetForeColor();
                }

                this.BackgroundImage = XmlUtil.ReadImage(xPanel, "backgroundImage");

                // Tile is the default here and in Save, which writes the attribute only for other
                // layouts.
                s = XmlUtil.Read(xPanel, "backgroundImageLayout", string.Empty);
                if (s.Length > 0)
                    this.BackgroundImageLayout = (ImageLayout)Enum.Parse(typeof(ImageLayout), s);
                else
                    this.BackgroundImageLayout = ImageLayout.Tile;

                // The border color starts from the theme default. A hexadecimal attribute replaces
                // it, or else a decimal borderColor attribute does.
                this.BorderThickness = XmlUtil.Read(xPanel, "borderThickness", 0);
                int ic = InputTheme.BorderDefaultColor.ToArgb();
                s = XmlUtil.Read(xPanel, "borderColor0x", string.Empty);
                if (s.Length > 0)
                    ic = int.Parse(s, System.Globalization.NumberStyles.AllowHexSpecifier);
                else
                    ic = XmlUtil.Read(xPanel, "borderColor", ic);
                BorderColor = Color.FromArgb(ic);

                // The default thickness of 2 matches the field initializer and the value that Save
                // compares against.
                ic = 2;
                this.ErrorFrameThickness = XmlUtil.Read(xPanel, "errorFrameThickness", ic);
                ic = InputTheme.ErrorFrameDefaultColor.ToArgb();
                s = XmlUtil.Read(xPanel, "errorFrameColor0x", string.Empty);
                if (s.Length > 0)
                    ic = int.Parse(s, System.Globalization.NumberStyles.AllowHexSpecifier);
                else
                    ic = XmlUtil.Read(xPanel, "errorFrameColor", ic);
                ErrorFrameColor = Color.FromArgb(ic);

                // Spacing is parsed with the Size converter and the invariant culture. The default
                // "4, 2" matches the value set in Initialize and the DefaultValue attribute.
                TypeConverter c = TypeDescriptor.GetConverter(typeof(Size));
                s = XmlUtil.Read(xPanel, "childSpacing", "4, 2");
                ChildSpacing = (Size)c.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, s);

                ic = 8;
                this.GroupIndent = XmlUtil.Read(xPanel, "groupIndent", ic);

                // A missing padding attribute restores InputConst.PanelDefaultPadding through
                // ResetPadding. Its PaddingChanged handler cannot reapply the theme until
                // EndUpdate.
                s = XmlUtil.Read(xPanel, "padding", string.Empty);
                if (s.Length > 0)
                {
                    TypeConverter conv = TypeDescriptor.GetConverter(typeof(Padding));
                    Padding = (Padding)conv.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, s);
                }
                else
                    this.ResetPadding();

                ForceScrollBars = XmlUtil.Read(xPanel, "forceScrollBars", false);
                SmoothScrolling = XmlUtil.Read(xPanel, "smoothScrolling", false);
                MouseWheelEdit = XmlUtil.Read(xPanel, "mouseWheelEdit", true);

                // Only element children are processed. A toolTipSettings element configures the
                // tooltip, and every other element becomes a component.
                foreach (XmlNode xNode in xPanel.ChildNodes)
                {
                    if (xNode.NodeType == XmlNodeType.Element)
                    {
                        if (xNode.Name == "toolTipSettings")
                            _toolTipSettings.Load(xNode);
                        else
                        {
                            // The component is added to the collection before its Load call, so it
                            // is already attached to this panel while it reads its attributes and
                            // nested children.
                            InputComponent newComp = InputComponent.Create(xNode, this);
                            _items.Add(newComp);
                            newComp.Load(xNode); // populates components within containers too
                        }
                    }
                }

                // ReadOnly is applied after the components exist, so UpdateReadOnly, which runs
                // when the value changes, reaches the newly loaded items.
                ReadOnly = XmlUtil.Read(xPanel, "readOnly", false);

                // Raises ItemDeserialized for every loaded component, including nested ones, and
                // then InputPanelDeserialized once for the panel.
                CollectionDeserialized(_items);
                OnInputPanelDeserialized(EventArgs.Empty);

                if (transaction != null)
                    transaction.Commit();
            }
            catch (Exception ex)
            {
                // On failure the designer transaction is cancelled, which lets the designer
                // discard the changes recorded so far.
                error = ex;
                if (transaction != null)
                    transaction.Cancel();
            }

            // EndUpdate runs whether or not an exception was caught, so a failed load never leaves
            // painting suspended.
            EndUpdate();

            if (error != null)
                throw error;

            // Runs after the repaint, so components that must be disabled when there is no data
            // are disabled at once.
            UpdateEnabledAfterShow();
        }

        /// <summary>
        /// Walks the tree depth first, and each component's nested components raise
        /// ItemDeserialized before the component itself. For a group holding two text boxes, the
        /// two boxes are reported first, then the group. A null collection from a component without
        /// children ends the recursion.
        /// </summary>
        private void CollectionDeserialized(InputComponentCollection cc)
        {
            if (cc != null)
            {
                for (int i = 0; i < cc.Count; i++)
                {
                    InputComponent ic = cc[i];
                    CollectionDeserialized(ic.GetComponents());
                    OnItemDeserialized(new ItemDeserializedEventArgs(ic));
                }
            }
        }

        /// <summary>
        /// Save a panel to a file, using UTF-8 encoding.
        /// </summary>
        /// <param name="fileName">The file name and path to save to.</param>
        public void Save(string fileName)
        {
            // UTF-8 is the default encoding for file output.
            Save(fileName, Encoding.UTF8);
        }

        /// <summary>
        /// Save a panel to a file, using given encoding.
        /// </summary>
        /// <param name="fileName">The file name and path to save to.</param>
        /// <param name="encoding">The character encoding.</param>
        public void Save(string fileName, Encoding encoding)
        {
            // The writer is closed in finally, so the file is released even if a component's Save
            // throws.
            XmlWriter writer = null;
            try
            {
                XmlWriterSettings s = new XmlWriterSettings();
                s.Encoding = encoding;
                s.Indent = true;
                writer = XmlWriter.Create(fileName, s);
                Save(writer);
                writer.Flush();
            }
            finally
            {
                if (writer != null)
                    writer.Close();
            }
        }

        /// <summary>
        /// Save a panel to a stream, using UTF-8 encoding.
        /// </summary>
        /// <param name="stream">The stream to save to.</param>
        public void Save(System.IO.Stream stream)
        {
            // UTF-8 is the default encoding for stream output.
            Save(stream, Encoding.UTF8);
        }

        /// <summary>
        /// Save a panel to a stream, using given encoding.
        /// </summary>
        /// <param name="stream">The stream to save to.</param>
        /// <param name="encoding">The character encoding.</param>
        public void Save(System.IO.Stream stream, Encoding encoding)
        {
            // CloseOutput is left at its default of false, so closing the writer flushes it but
            // leaves the caller's stream open.
            XmlWriter writer = null;
            try
            {
                XmlWriterSettings s = new XmlWriterSettings();
                s.Encoding = encoding;
                s.Indent = true;
                writer = XmlWriter.Create(stream, s);
                Save(writer);
                writer.Flush();
            }
            finally
            {
                if (writer != null)
                    writer.Close();
            }
        }

        /// <summary>
        /// Writes one inputPanel element with attributes only for non-default values, followed by
        /// the tooltip settings and then every top-level component. Load reads the same names back
        /// with the same defaults. The caller owns the writer, so nothing is flushed or closed
        /// here.
        /// </summary>
        public void Save(XmlWriter writer)
        {
            writer.WriteStartElement("inputPanel");

            if (ShouldSerializeVisualStyle())
                writer.WriteAttributeString("visualStyle", this.VisualStyle.ToString());
            // ShouldSerializeFont is found by reflection on the runtime type with non-public
            // instance binding. If the lookup returns nothing, the font attribute is not written.
            System.Reflection.MethodInfo mi = this.GetType().GetMethod("ShouldSerializeFont", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            string s;
            if (mi != null && (bool)mi.Invoke(this, null))
            {
                s = TypeDescriptor.GetConverter(typeof(Font)).ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, this.Font);
                writer.WriteAttributeString("font", s);
            }
            mi = this.GetType().GetMethod("ShouldSerializeCursor", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (mi != null && (bool)mi.Invoke(this, null))
            {
                s = TypeDescriptor.GetConverter(typeof(Cursor)).ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, this.Cursor);
                writer.WriteAttributeString("cursor", s);
            }
            // Colors are written only in the eight-digit hexadecimal form, for example FFFF0000
            // for opaque red. Load also accepts a decimal form. An empty color is not written, so
            // Load resets it.
            if (ShouldSerializeBackColor())
                writer.WriteAttributeString("backColor0x", this.BackColor.ToArgb().ToString("X8"));
            if (ShouldSerializeForeColor())
                writer.WriteAttributeString("foreColor0x", this.ForeColor.ToArgb().ToString("X8"));
            if (this.BackgroundImage != null)
                XmlUtil.WriteImage(writer, "backgroundImage", this.BackgroundImage);
            if (this.BackgroundImageLayout != ImageLayout.Tile)
                writer.WriteAttributeString("backgroundImageLayout", this.BackgroundImageLayout.ToString());
            // Each Write call is given the same default that Load passes to XmlUtil.Read, which
            // keeps the two methods in step.
            XmlUtil.Write(writer, "borderThickness", BorderThickness, 0);
            if (BorderColor != InputTheme.BorderDefaultColor)
                writer.WriteAttributeString("borderColor0x", BorderColor.ToArgb().ToString("X8"));
            int ic = 2;
            XmlUtil.Write(writer, "errorFrameThickness", ErrorFrameThickness, ic);
            if (ErrorFrameColor != InputTheme.ErrorFrameDefaultColor)
                writer.WriteAttributeString("errorFrameColor0x", ErrorFrameColor.ToArgb().ToString("X8"));


            // Spacing is formatted with the invariant culture, so the string reads back the same
            // on any machine.
            s = TypeDescriptor.GetConverter(typeof(Size)).ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, ChildSpacing);
            XmlUtil.Write(writer, "childSpacing", s, "4, 2");
            ic = 8;
            XmlUtil.Write(writer, "groupIndent", GroupIndent, ic);
            if (ShouldSerializePadding())
            {
                s = TypeDescriptor.GetConverter(typeof(Padding)).ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, Padding);
                writer.WriteAttributeString("padding", s);
            }

            XmlUtil.Write(writer, "forceScrollBars", ForceScrollBars, false);
            XmlUtil.Write(writer, "smoothScrolling", SmoothScrolling, false);
            XmlUtil.Write(writer, "mouseWheelEdit", MouseWheelEdit, true);
            // readOnly is written before the child elements, but Load applies it only after the
            // children have been created.
            XmlUtil.Write(writer, "readOnly", ReadOnly, false);

            // Tooltip settings come before the components, but Load accepts a toolTipSettings
            // element in any position among the children.
            _toolTipSettings.Save(writer);

            foreach (InputComponent i in _items)
                i.Save(writer);

            writer.WriteEndElement();
        }
        #endregion

        #region Properties

        [C1Category("Behavior")]
        [C1Description("GaldaZoPanel.AutoSize", "Indicates whether the size of the control automatically adjusts.")]
        [DefaultValue(false)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public override bool AutoSize
        {
            get { return base.AutoSize; }
            set
            {
                // Switching AutoSize on resizes the panel immediately to its laid-out content.
                // Switching it off keeps the current size. The event is raised only when the value
                // really changes.
                if (base.AutoSize != value)
                {
                    base.AutoSize = value;
                    if (value)
                        this.Size = AdjustSize(this.Size.Width, this.Size.Height);
                    this.OnAutoSizeChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets which scroll bars should appear on the GaldaZoPanel.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("GaldaZoPanel.ScrollBars", "Gets or sets which scroll bars should appear on the GaldaZoPanel.")]
        public new ScrollBars ScrollBars
        {
            // Forwards to the root element. Initialize set base.ScrollBars to None, so only the
            // element's own scroll bars appear.
            get { return XInputPanel.ScrollBars; }
            set { XInputPanel.ScrollBars = value; }
        }

        /// <summary>
        /// The visual style of the input panel control.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("GaldaZoPanel.VisualStyle", "The visual style of the input panel control.")]
        public VisualStyle VisualStyle
        {
            get
            {
                // Returns the explicitly set style, or the ambient value when none is set.
                return _ambVisualStyle.GetValue();
            }
            set
            {
                // Stores the value and copies it to the root element at once, even while updates
                // are suppressed.
                _ambVisualStyle.SetValue(value);
                RefreshVisualStyle();
            }
        }

        /// <summary>
        /// Indicating whether the theme applies to the InputControlHost.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("GaldaZoPanel.IsThemedControlHost", "Indicating whether the theme applies to the InputControlHost.")]
        [DefaultValue(true)]
        public bool IsThemedControlHost { get; set; } = true;

        protected bool ShouldSerializeVisualStyle()
        {
            return _ambVisualStyle.ShouldSerializeValue();
        }

        public void ResetVisualStyle()
        {
            // Clears the explicit value so the ambient value applies again, then syncs the root
            // element.
            _ambVisualStyle.ResetValue();
            RefreshVisualStyle();
        }

        protected void OnAmbientChangedVisualStyle()
        {
            // Handles an ambient VisualStyle change. The change is ignored once disposal has
            // started.
            if (!_finalizing)
                RefreshVisualStyle();
        }

        /// <summary>
        /// Style information for the whole panel.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public InputStyle InputStyle
        {
            get
            {
                // On the first read, falls back to InputStyle.Instance and subscribes to its
                // StyleChanged event. OwnsInputStyle stays false, so the panel never disposes this
                // style.
                if (_inputStyle == null)
                {
                    _inputStyle = InputStyle.Instance;
                    _inputStyle.StyleChanged += InputStyleChanged;
                }
                return _inputStyle;
            }
            set
            {
                // A new value first detaches the old style, which unsubscribes it and disposes it
                // only if the panel owns it. With null, no subscription remains, and the next read
                // falls back to InputStyle.Instance again. The change handler then runs once
                // immediately.
                if (_inputStyle != value)
                {
                    DetachInputStyle();
                    _inputStyle = value;

                    if (value != null)
                        _inputStyle.StyleChanged += InputStyleChanged;

                    InputStyleChanged(this, EventArgs.Empty);
                }
            }
        }

        void InputStyleChanged(object sender, EventArgs e)
        {
            // Always marks the style set as stale. The element is marked dirty and the theme
            // reapplied only when the root element reports CustomStyle.
            _styleSetNeedsRefresh = true;
            if (_xInputPanel.CustomStyle)
            {
                InputUtil.SetElementDirty(_xInputPanel);
                ReapplyTheme();
            }
        }


        /// <summary>
        /// The background color of the panel.
        /// </summary>
        public override Color BackColor
        {
            // The color is stored on the root element. Color.Empty means no explicit color, and
            // ResetBackColor assigns that value.
            get { return _xInputPanel.BackColor; }
            set { _xInputPanel.BackColor = value; }
        }

        protected bool ShouldSerializeBackColor()
        {
            // Empty means unset, so only an explicitly set color is serialized.
            return !this.BackColor.IsEmpty;
        }

        public override void ResetBackColor()
        {
            this.BackColor = Color.Empty;
        }

        /// <summary>
        /// The fore color used to display text in the panel.
        /// </summary>
        public override Color ForeColor
        {
            get { return _xInputPanel.ForeColor; }
            // Stored on the root element like BackColor, with Color.Empty meaning unset.
            set { _xInputPanel.ForeColor = value; }
        }

        protected bool ShouldSerializeForeColor()
        {
            return !this.ForeColor.IsEmpty;
        }

        public override void ResetForeColor()
        {
            this.ForeColor = Color.Empty;
        }

        /// <summary>
        /// The background image displayed in the panel.
        /// </summary>
        public override Image BackgroundImage
        {
            // Stored on the root element, so changes are raised through
            // RaiseBackgroundImageChanged rather than the base setter.
            get { return _xInputPanel.BackgroundImage; }
            set { _xInputPanel.BackgroundImage = value; }
        }

        /// <summary>
        /// Represents the background image layout as defined in the <see cref="ImageLayout"/> enumeration.
        /// </summary>
        public override ImageLayout BackgroundImageLayout
        {
            get { return _xInputPanel.BackgroundImageLayout; }
            set { _xInputPanel.BackgroundImageLayout = value; }
        }

        /// <summary>
        /// The thickness of the border.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("GaldaZoPanel.BorderThickness", "The thickness of the border.")]
        [DefaultValue(0)]
        [Localizable(true)]
        public int BorderThickness
        {
            // Read and written on the root element. Load and Save treat 0 as the default.
            get { return _xInputPanel.BorderThickness; }
            set { _xInputPanel.BorderThickness = value; }
        }

        /// <summary>
        /// The color of the border.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("GaldaZoPanel.BorderColor", "The color of the border.")]
        public Color BorderColor
        {
            get { return _xInputPanel.BorderColor; }
            set { _xInputPanel.BorderColor = value; }
        }

        protected bool ShouldSerializeBorderColor()
        {
            // Compared against the theme default color, which Load also uses when no border color
            // attribute is present.
            return this.BorderColor != InputTheme.BorderDefaultColor;
        }

        protected void ResetBorderColor()
        {
            this.BorderColor = InputTheme.BorderDefaultColor;
        }

        /// <summary>
        /// The frame thickness for invalid input visual alert.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("GaldaZoPanel.ErrorFrameThickness", "The frame thickness for invalid input visual alert.")]
        [DefaultValue(2)]
        [Localizable(true)]
        public int ErrorFrameThickness
        {
            get { return _errorFrameThickness; }
            // Marks the root element dirty only when the value actually changes, so repeated equal
            // assignments cause no relayout.
            set { if (_errorFrameThickness != value) { _errorFrameThickness = value; _xInputPanel.SetDirty(); } }
        }

        /// <summary>
        /// The color that is used for invalid input visual alert.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("GaldaZoPanel.ErrorFrameColor", "The color that is used for invalid input visual alert.")]
        public Color ErrorFrameColor
        {
            get { return _errorFrameColor; }
            set { if (_errorFrameColor != value) { _errorFrameColor = value; _xInputPanel.SetDirty(); } }
        }

        protected bool ShouldSerializeErrorFrameColor()
        {
            return this.ErrorFrameColor != InputTheme.ErrorFrameDefaultColor;
        }

        protected void ResetErrorFrameColor()
        {
            this.ErrorFrameColor = InputTheme.ErrorFrameDefaultColor;
        }

        /// <summary>
        /// The <see cref="ImageList"/> to get the images to display on the input panel.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("GaldaZoPanel.ImageList", "The ImageList to get the images to display on the input panel.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(null)]
        public ImageList ImageList
        {
            get { return _imageList; }
            set
            {
                if (_imageList != value)
                {
                    // Both delegates wrap the same methods as the ones added earlier, so the
                    // removals below detach those earlier handlers.
                    EventHandler handleCreated = ImageListRecreateHandle;
                    EventHandler disposed = DetachImageList;

                    if (_imageList != null)
                    {
                        _imageList.RecreateHandle -= handleCreated;
                        _imageList.Disposed -= disposed;
                    }

                    _imageList = value;

                    // RecreateHandle reapplies the theme so images are drawn from the new handle.
                    // Disposed detaches the list and clears the reference, so the panel does not
                    // keep a disposed list.
                    if (value != null)
                    {
                        value.RecreateHandle += handleCreated;
                        value.Disposed += disposed;
                    }

                    // A change of list reapplies the theme so elements pick up images from the new
                    // list.
                    ReapplyTheme();
                }
            }
        }

        /// <summary>
        /// The spacing between <see cref="InputComponent"/>s.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("GaldaZoPanel.ChildSpacing", "The spacing between input components.")]
        [DefaultValue(typeof(Size), "4, 2")]
        [Localizable(true)]
        public Size ChildSpacing
        {
            get { return _childSpacing; }
            set
            {
                // A spacing change reapplies the whole theme, while a GroupIndent change only
                // marks the root element dirty.
                if (value != this.ChildSpacing)
                {
                    _childSpacing = value;
                    ReapplyTheme();
                }
            }
        }

        /// <summary>
        /// The indentation before input components within a group.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("GaldaZoPanel.GroupIndent", "The indentation before input components within a group.")]
        [DefaultValue(8)]
        [Localizable(true)]
        public int GroupIndent
        {
            get { return _groupIndent; }
            set
            {
                if (value != _groupIndent)
                {
                    _groupIndent = value;
                    _xInputPanel.SetDirty();
                }
            }
        }

        /// <summary>
        /// The interior spacing of the input panel.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("GaldaZoPanel.Padding", "The interiour spacing of the input panel.")]
        [Localizable(true)]
        public new Padding Padding
        {
            get { return _padding; }
            set
            {
                // Raises PaddingChanged only when the value differs. The override of
                // OnPaddingChanged reapplies the theme.
                if (_padding != value)
                {
                    _padding = value;
                    this.OnPaddingChanged(EventArgs.Empty);
                }
            }
        }

        protected bool ShouldSerializePadding()
        {
            // Compared against InputConst.PanelDefaultPadding, the same value that Initialize and
            // ResetPadding use.
            return this.Padding != InputConst.PanelDefaultPadding;
        }

        protected void ResetPadding()
        {
            this.Padding = InputConst.PanelDefaultPadding;
        }
        /// <summary>
        /// Indicates whether the scrollbars should remain visible even if they are not needed.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("GaldaZoPanel.ForceScrollBars", "Indicates whether the scrollbars should remain visible even if they are not needed.")]
        [DefaultValue(false)]
        public bool ForceScrollBars
        {
            get { return _xInputPanel.ForceScrollBars; }
            set { _xInputPanel.ForceScrollBars = value; }
        }

        /// <summary>
        /// Indicates whether to scroll the panel smoothly.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("GaldaZoPanel.SmoothScrolling", "Indicates whether to scroll the panel smoothly.")]
        [DefaultValue(false)]
        public bool SmoothScrolling
        {
            // Forwards to the scrollable panel inside the root element, not to the control.
            get { return _xInputPanel.ScrollablePanel.SmoothScrolling; }
            set { _xInputPanel.ScrollablePanel.SmoothScrolling = value; }
        }

        /// <summary>
        /// Gets or sets the current position of the scrollbars.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Point ScrollPosition
        {
            // Reads and writes the scroll offset of the inner scrollable panel.
            get { return _xInputPanel.ScrollablePanel.ScrollPosition; }
            set { _xInputPanel.ScrollablePanel.ScrollPosition = value; }
        }
        /// <summary>
        /// Gets a <see cref="Point"/> containing the negative location of the lower
        /// right scroll position of a scrolling control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Point ScrollLimits
        {
            get
            {
                // Returns the negated maxima of the two scroll bars. For maxima of 300
                // horizontally and 500 vertically, the result is (-300, -500).
                return new Point(
                    -_xInputPanel.ScrollBarHorizontal.Maximum, -_xInputPanel.ScrollBarVertical.Maximum);
            }
        }

        /// <summary>
        /// Indicates whether a user can change data values in the input components using the mouse wheel.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("GaldaZoPanel.MouseWheelEdit", "Indicates whether a user can change data values in the input components using the mouse wheel.")]
        [DefaultValue(true)]
        public bool MouseWheelEdit
        {
            get { return _mouseWheelEdit; }
            // Read by OnMouseWheel. When false, the wheel always scrolls the panel instead of
            // editing a component.
            set { _mouseWheelEdit = value; }
        }

        /// <summary>
        /// Indicates whether the panel operates in the read-only mode.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("GaldaZoPanel.ReadOnly", "Indicates whether the panel operates in the read-only mode.")]
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get { return _readOnly; }
            set
            {
                // The new value reaches the items only outside initialization. EndInit and Load
                // apply it to the items afterwards.
                if (_readOnly != value)
                {
                    _readOnly = value;
                    if (!_initializing)
                        _items.UpdateReadOnly();
                }
            }
        }

        /// <summary>
        /// Properties of the built-in tooltip.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("GaldaZoPanel.ToolTipSettings", "Properties of the built-in tooltip.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ToolTipSettings ToolTipSettings
        {
            get { return _toolTipSettings; }
        }

        protected bool ShouldSerializeToolTipSettings()
        {
            // Serialized only when InputUtil.ShouldSerializeObject reports non-default content.
            return InputUtil.ShouldSerializeObject(_toolTipSettings);
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Advanced)]
        public new System.Drawing.Text.TextRenderingHint TextRenderingHint 
        {
            get
            {
                return base.TextRenderingHint;
            }
            set
            {
                base.TextRenderingHint = value;
            }
        }


        /// <summary>
        /// Collection of <see cref="InputComponent"/>s on this panel.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("GaldaZoPanel.Items", "Collection of input components on this panel.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public InputComponentCollection Items
        {
            get { return _items; }
        }

        protected bool ShouldSerializeItems()
        {
            // An empty collection is not serialized.
            return _items.Count > 0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(1.0f), Browsable(false)]
        public float DesignScaleFactor
        {
            get { return _zoomFactor; }
            // Only values from 1 up to, but not including, 10.1 are stored; other values are
            // ignored. It shares _zoomFactor with ScaleControl, so it sets the same scale that
            // Zoom uses.
            set { if (value >= 1f && value < 10.1f) _zoomFactor = value; }
        }

        /// <summary>
        /// The focused InputComponent within the panel.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public InputComponent FocusedComponent
        {
            get
            {
                // Climbs from the focused element through its parents to the nearest
                // XInputElement, so focus on an inner part still maps to the owning component.
                // Returns null when focus is outside the control or no ancestor is an
                // XInputElement.
                if (ContainsFocus)
                {
                    for (Element e = FocusedElement; e != null; e = e.Parent)
                    {
                        XInputElement xie = e as XInputElement;
                        if (xie != null)
                            return xie.InputComponent;
                    }
                }
                return null;
            }
        }

        #region Internal, inherited from Control

        protected override Size DefaultSize
        {
            // 240 by 150 pixels before any scaling is applied.
            get { return new Size(240, 150); }
        }

        public override Cursor Cursor
        {
            get { return base.Cursor; }
            set
            {
                // The flag lets OnCursorChanged pass on the change raised by this assignment.
                _cursorChanging = true;
                base.Cursor = value;
                _cursorChanging = false;
            }
        }


        public override ISite Site
        {
            get { return base.Site; }
            set
            {
                // The flag is also held while the site changes, so any cursor change raised during
                // that call passes through OnCursorChanged.
                _cursorChanging = true;
                base.Site = value;
                _cursorChanging = false;
            }
        }

        #endregion
        #endregion

        #region DataBinding

        /// <summary>
        /// The specific list in a data source object that the panel should display.
        /// </summary>
        [C1Category("Data")]
        [C1Description("GaldaZoPanel.DataMember", "The specific list in a DataSource object that the panel should display.")]
        [DefaultValue("")]
        [Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(UITypeEditor))]
        public string DataMember
        {
            get { return _dataManager.DataMember; }
            // Forwards to the binding manager, which owns the binding state.
            set { _dataManager.DataMember = value; }
        }

        /// <summary>
        /// The data source object for the panel.
        /// </summary>
        [C1Category("Data")]
        [C1Description("GaldaZoPanel.DataSource", "The data source object for the panel.")]
        [DefaultValue(null)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [AttributeProvider(typeof(IListSource))]
        public object DataSource
        {
            get { return _dataManager.DataSource; }
            // Forwards to the binding manager. Use SetDataBinding to set the source and member in
            // one call, optionally populating components.
            set { _dataManager.DataSource = value; }
        }

        #endregion

        #region P/Invoke optimization

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BorderStyle BorderStyle
        {
            get { return base.BorderStyle; }
            // The setter discards every value, so the base border style keeps what it already has.
            // The panel's visible border comes from BorderThickness and BorderColor.
            set { }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Size ScrollSize
        {
            get
            {
                return base.ScrollSize;
            }
            set
            {
                // The value reaches the base only after the window handle exists; assignments made
                // earlier are dropped.
                if (IsHandleCreated)
                    base.ScrollSize = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool ScrollTrack
        {
            get
            {
                return base.ScrollTrack;
            }
            // Assignments are ignored, so the getter always returns the base value.
            set
            {
            }
        }

        [Bindable(false)]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Occurs after the user clicks a hyperlink in the tooltip.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("GaldaZoPanel.ToolTipLinkClicked", "Occurs after the user clicks a hyperlink in the tooltip.")]
        public event ToolTipLinkClickedEventHandler ToolTipLinkClicked;

        /// <summary>
        /// Raises the <see cref="ToolTipLinkClicked"/> event.
        /// </summary>
        protected virtual void OnToolTipLinkClicked(ToolTipLinkClickedEventArgs e)
        {
            // Raised from ToolTip_LinkClicked after tooltip clicks have been handled.
            if (ToolTipLinkClicked != null)
                ToolTipLinkClicked(this, e);
        }

        /// <summary>
        /// Occurs before an InputControlHost starts loading from XML.
        /// </summary>
        [C1Category("Serialization")]
        [C1Description("GaldaZoPanel.ControlHostFromXmlNode", "Occurs before an InputControlHost starts loading from XML.")]
        public event EventHandler<ControlHostFromXmlNodeEventArgs>
            ControlHostFromXmlNode;

        /// <summary>
        /// Member raising the <see cref="ControlHostFromXmlNode"/> event.  
        /// </summary>
            protected internal virtual void OnControlHostFromXmlNode(
            ControlHostFromXmlNodeEventArgs e)
        {
            // The handler is copied to a local first, so an unsubscribe between the null test and
            // the call cannot make the call fail.
            var handler = ControlHostFromXmlNode;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Occurs when the GaldaZoPanel control is loaded from XML.
        /// </summary>
        [C1Category("Serialization")]
        [C1Description("GaldaZoPanel.InputPanelDeserialized", "Occurs when the GaldaZoPanel control is loaded from XML.")]
        public event EventHandler<EventArgs>
            InputPanelDeserialized;

        /// <summary>
        /// Member raising the <see cref="InputPanelDeserialized"/> event.  
        /// </summary>
        protected virtual void OnInputPanelDeserialized(EventArgs e)
        {
            var handler = InputPanelDeserialized;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Occurs when an InputComponent is loaded from XML.
        /// </summary>
        [C1Category("Serialization")]
        [C1Description("GaldaZoPanel.ItemDeserialized", "Occurs when an InputComponent is loaded from XML.")]
        public event EventHandler<ItemDeserializedEventArgs>
            ItemDeserialized;

        /// <summary>
        /// Member raising the <see cref="ItemDeserialized"/> event.  
        /// </summary>
        protected virtual void OnItemDeserialized(ItemDeserializedEventArgs e)
        {
            var handler = ItemDeserialized;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Occurs after layout is completed.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler LayoutCompleted;

        internal void OnLayoutCompleted()
        {
            if (LayoutCompleted != null)
                LayoutCompleted(this, EventArgs.Empty);
        }

        #endregion

        #region Event handling overrides
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new event ControlEventHandler ControlAdded
        {
            // Add and remove are empty, so handlers are never stored and this event never notifies
            // anyone.
            add { }
            remove { }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new event ControlEventHandler ControlRemoved
        {
            add { }
            remove { }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Prevent the panel from updating until EndUpdate is called.
        /// </summary>
        public void BeginUpdate()
        {
            // Only the outermost call suspends redraw; nested calls just raise the count. For
            // example, two BeginUpdate calls leave the count at 2.
            if (_updating > 0)
                _updating++;
            else
            {
                _updating = 1;
                // WM_SETREDRAW with wParam 0 stops the window from redrawing. Without a handle
                // only the counter applies, and painting is still gated by UpdatingSuppressed.
                if (IsHandleCreated)
                    Win32.SendMessage(Handle, Win32.WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);
            }
        }

        /// <summary>
        /// Resume painting the input panel after painting is suspended by BeginUpdate.
        /// </summary>
        public void EndUpdate()
        {
            // Only the call that takes the count from 1 to 0 re-enables redraw, invalidates the
            // control and its children, and reapplies the theme. Continuing the example, the first
            // EndUpdate lowers 2 to 1 without repainting, and the second repaints. A call when the
            // count is already 0 does nothing.
            if (_updating > 1)
                _updating--;
            else if (_updating != 0)
            {
                _updating = 0;
                if (IsHandleCreated)
                {
                    Win32.SendMessage(Handle, Win32.WM_SETREDRAW, new IntPtr(1), IntPtr.Zero);
                    Invalidate(true);
                }
                // Runs even without a handle, because ReapplyTheme was skipped while the count was
                // above zero.
                ReapplyTheme();
            }
        }

        /// <summary>
        /// Set the data source, dataMember information on this InputPanel, and updates binding of InputComponents.
        /// </summary>
        /// <param name="dataSource">Sets the panel's <see cref="DataSource"/>. Ignored if null.</param>
        /// <param name="dataMember">Sets the panel's <see cref="DataMember"/>. String.Empty or null for no data member.</param>
        /// <param name="populate">If true, the panel is populated with bound components after binding.</param>
        public void SetDataBinding(object dataSource, string dataMember, bool populate)
        {
            // A null member becomes an empty string before it reaches the binding manager. With
            // populate true, the manager fills the panel with bound components; otherwise it only
            // sets the binding.
            if (dataMember == null)
                dataMember = string.Empty;

            if (populate)
                _dataManager.PopulateWithBoundComponents(dataSource, dataMember);
            else
                _dataManager.SetDataBindingDirect(dataSource, dataMember);
        }

        /// <summary>
        /// Gets a value indicating whether the host control uses an external tooltip.
        /// </summary>
        internal bool IsExternalTooltip
        {
            // The tooltip is external when SuperTooltip is assigned. EffectiveTooltip is used in
            // both cases.
            get { return SuperTooltip != null; }
        }

        internal C1SuperTooltipBase GetTooltipInstance()
        {
            return EffectiveTooltip;
        }

        public void SetToolTip(Control control, string text)
        {
            // For the panel itself, the text is stored on the root element rather than in the base
            // tooltip table.
            if (control == this)
                _xInputPanel.ToolTipText = text;
            else
                base.SetToolTip(control, text);
        }

        public string GetToolTip(Control control)
        {
            // Mirrors SetToolTip: the panel's own text is read from the root element.
            if (control == this)
                return _xInputPanel.ToolTipText;
            else
                return base.GetToolTip(control);
        }

        public void ShowToolTip(string text, Control control, Point pt)
        {
            // Shows the text at once on whichever tooltip is effective, internal or external.
            EffectiveTooltip.Show(text, control, pt);
        }

        public void ShowToolTip(string text, Control control, Point pt, int duration)
        {
            EffectiveTooltip.Show(text, control, pt, duration);
        }

        public void ShowToolTip(string text, Control control, int x, int y)
        {
            EffectiveTooltip.Show(text, control, x, y);
        }

        public void ShowToolTip(string text, Control control, int x, int y, int duration)
        {
            EffectiveTooltip.Show(text, control, x, y, duration);
        }

        public void ShowToolTip(InputComponent inputComponent, Point pt)
        {
            // Passes -1 as the duration when the caller gives none.
            ShowToolTip(inputComponent, pt, -1);
        }

        public void ShowToolTip(InputComponent inputComponent, Point pt, int duration)
        {
            // Uses the component's own panel and requires its element to be visible and hosted by
            // that panel; otherwise nothing is shown. The text falls back from error text to
            // tooltip text to the ellipsis tooltip, so a validation error takes the place of the
            // regular tooltip.
            if (inputComponent != null)
            {
                GaldaZoPanel panel = inputComponent.InputPanel;
                if (panel != null)
                {
                    XInputElement el = inputComponent.XInputElement;
                    if (el.IsVisible && el.HostControl == panel)
                    {
                        string s = el.ErrorText;
                        if (s.Length == 0)
                            s = el.ToolTipText;
                        if (s.Length == 0)
                            s = el.EllipsisToolTip;
                        EffectiveTooltip.Show(s, panel, pt, duration);
                    }
                }
            }
        }

        public void ShowToolTip(InputComponent inputComponent, int x, int y)
        {
            ShowToolTip(inputComponent, new Point(x, y), -1);
        }

        public void ShowToolTip(InputComponent inputComponent, int x, int y, int duration)
        {
            ShowToolTip(inputComponent, new Point(x, y), duration);
        }

        public InputComponent GetItemAt(Point point)
        {
            // Passes true for ignoreEnabled, so disabled components are found as well, unlike the
            // mouse dispatch, which passes false.
            return GetInputComponent(point, PointToScreen(point), true);
        }

        public void ScrollIntoView(InputComponent inputComponent)
        {
            // Does nothing for a null component, a component without a panel, or an element that
            // is hidden or hosted elsewhere. Scrolling goes through the component's own panel.
            if (inputComponent != null)
            {
                GaldaZoPanel panel = inputComponent.InputPanel;
                if (panel != null)
                {
                    XInputElement el = inputComponent.XInputElement;
                    if (el.IsVisible && el.HostControl == panel)
                    {
                        panel.XInputPanel.ScrollablePanel.ScrollIntoView(el);
                        // Processes pending window messages so the scrolled content is painted
                        // before the method returns. Other queued input and event handlers may
                        // also run during this call.
                        Application.DoEvents();
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ScrollIntoView(Point pt)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ScrollIntoView(Rectangle r)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Rectangle GetItemRectangle(InputComponent inputComponent)
        {
            // Same result as GetItemBounds with the component alone.
            return GetItemBounds(inputComponent);
        }

        /// <summary>
        /// Gets the bounds of the specified input item. In design mode, the rectangle is in panel coordinates.
        /// </summary>
        /// <param name="inputComponent">The input item to get the bounds for.</param>
        /// <returns>The item bounds relative to the client area of the control, or an empty rectangle.</returns>
        public Rectangle GetItemBounds(InputComponent inputComponent)
        {
            // Empty for a null component, a component without a panel, or an element that is
            // hidden or hosted by another control. GetBounds is called on the component's panel,
            // which may differ from this one.
            Rectangle r = Rectangle.Empty;
            if (inputComponent != null)
            {
                var panel = inputComponent.InputPanel;
                if (panel != null)
                {
                    var el = inputComponent.XInputElement;
                    if (el.IsVisible && el.HostControl == panel)
                        r = panel.GetBounds(el);
                }
            }
            return r;
        }

        /// <summary>
        /// Gets the bounds of the specified element type of the input item.
        /// In design mode, the rectangle is in panel coordinates.
        /// </summary>
        /// <param name="inputComponent">The input item to get the bounds for.</param>
        /// <param name="elementType">The element of the item to get the bounds for.</param>
        /// <returns>The element bounds relative to the client area of the control, or an empty rectangle.</returns>
        public Rectangle GetItemBounds(InputComponent inputComponent, InputElementType elementType)
        {
            Rectangle r = Rectangle.Empty;
            if (inputComponent != null)
            {
                var panel = inputComponent.InputPanel;
                if (panel != null)
                {
                    Element el = inputComponent.XInputElement;
                    if (el.IsVisible && el.HostControl == panel)
                    {
                        // Any other element type keeps the component's root element.
                        if (elementType == InputElementType.ContentElement)
                            el = ((XInputElement)el).ContentElement;
                        else if (elementType == InputElementType.ToolTippedElement)
                            el = ((XInputElement)el).ToolTippedElement;
                        r = panel.GetBounds(el);
                    }
                }
            }
            return r;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetScrollPanelWidth()
        {
            // Width of the inner scrollable panel, which can differ from the control's width.
            return XInputPanel.ScrollablePanel.Width;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void UpdateFontZoom(float fontZoomFactor, bool reapplyTheme = true)
        {
            // Font caches are cleared only if a style has already been created, so this does not
            // trigger the lazy InputStyle getter. Callers making several changes can pass false
            // and reapply the theme once afterwards.
            if (_fontZoomFactor != fontZoomFactor)
            {
                _fontZoomFactor = fontZoomFactor;
                if (_inputStyle != null)
                    _inputStyle.FontSet.ClearCache();
                StyleSetNeedsRefresh = true;
                if(reapplyTheme)
                    ReapplyTheme();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public InputComponent GetCapturedComponent()
        {
            // Maps the element holding mouse capture to the component of its nearest XInputElement
            // ancestor. Returns null when no element holds capture or no such ancestor exists.
            Element el = CapturedElement;
            if (el != null)
            {
                XInputElement xie = (XInputElement)el.GetParentOfType(typeof(XInputElement));
                if (xie != null)
                    return xie.InputComponent;
            }
            return null;
        }

        #endregion

        #region Control overrides

        #region Overridden Properties
        protected override bool ScaleChildren
        {
            // Child controls are not scaled by the base; ScaleControl records the scale in the
            // panel's own zoom factor instead.
            get { return false; }
        }

        #endregion overridden properties
        
        #region Overridden Methods

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // Unless the call comes from SetSizeInternal, every bounds change, including a move,
            // recomputes the size through AdjustSize. With AutoSize on, this replaces the
            // requested width and height with the content size.
            if (!_setSizeInternal)
            {
                Size sz = AdjustSize(width, height);
                width = sz.Width;
                height = sz.Height;
            }
            base.SetBoundsCore(x, y, width, height, specified);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // The panel font is the base for style fonts, so the cached fonts are dropped and the
            // style set is marked stale.
            if (_inputStyle != null)
                _inputStyle.FontSet.ClearCache();
            StyleSetNeedsRefresh = true;

            ReapplyTheme();
        }

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            // Combines the two axis factors by their mean. For a scale of 1.5 by 1.5 from 1.0, the
            // zoom becomes 1.5. Results below 1 are clamped to 1.
            float oldZoom = _zoomFactor;
            _zoomFactor *= (factor.Width + factor.Height) / 2;
            if (_zoomFactor < 1f)
                _zoomFactor = 1f;
            else
            {
                // Snaps to a multiple of 0.25 only when already within 0.00001 of it. This removes
                // float drift such as 1.2500001 but leaves 1.3 unchanged.
                float z = (float)Math.Round(_zoomFactor * 4) * 0.25f;
                if (Math.Abs(z - _zoomFactor) < 0.00001)
                    _zoomFactor = z;
            }

            base.ScaleControl(factor, specified);

            // Only a real change rescales. A maximum tooltip width of 200 with a delta of 1.5
            // becomes (int)(300 + 0.5) = 300, and a width of 0 stays 0. The style set is then
            // rebuilt and the theme reapplied.
            float zoomFactorDelta = _zoomFactor / oldZoom;
            if (Math.Abs(zoomFactorDelta - 1) > 0.00001)
            {
                int mw = _toolTipSettings.MaximumWidth;
                if (mw > 0)
                    _toolTipSettings.MaximumWidth = (int)(mw * zoomFactorDelta + 0.5f);
                StyleSetNeedsRefresh = true;
                ReapplyTheme();
            }
        }

        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);
            // ReapplyTheme copies the new Rtl value to the root element.
            ReapplyTheme();
        }

        protected override void OnBindingContextChanged(EventArgs e)
        {
            base.OnBindingContextChanged(e);

            // Ignored during initialization, after disposal, or when there is no binding context.
            if (_initializing || this.IsDisposed)
                return;

            if (BindingContext == null)
                return;

            // Components that already have their own binding context are skipped, so only those
            // relying on the panel's context are notified.
            foreach (InputComponent ic in _items)
            {
                if (ic.BindingContextInner == null)
                    ic.OnBindingContextChanged();
            }
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            // A set, partly transparent BackColor turns off the Opaque style set in Initialize, so
            // the background painted by the base can show through.
            if (ShouldPaintStandardBackground())
                SetStyle(ControlStyles.Opaque, false);
                
            base.OnBackColorChanged(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            // The element's enabled state is updated before base raises EnabledChanged, so
            // handlers already see it.
            _xInputPanel.Enabled = Enabled;
            base.OnEnabledChanged(e);
            ReapplyTheme();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Showing the panel rechecks which components must be disabled when there is no data.
            UpdateEnabledAfterShow();
        }

        protected override void OnCursorChanged(EventArgs e)
        {
            // Cursor changes are passed on only while _cursorChanging is set by the Cursor or Site
            // setters or by OnParentCursorChanged; all others are swallowed.
            if (_cursorChanging)
                base.OnCursorChanged(e);
        }

        protected override void OnParentCursorChanged(EventArgs e)
        {
            // Sets the flag so that a cursor change inherited from the parent still raises
            // CursorChanged.
            _cursorChanging = true;
            base.OnParentCursorChanged(e);
            _cursorChanging = false;
        }

        protected override void OnPaddingChanged(EventArgs e)
        {
            base.OnPaddingChanged(e);
            // Layout uses the panel padding, so a change reapplies the theme.
            ReapplyTheme();
        }

        /// <summary>
        /// Fires the MouseWheel event.
        /// </summary>
        /// <param name="e">Event parameters</param>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // While a popup form is open, the wheel does nothing here, not even scroll the panel.
            if (!_finalizing && BasePopupForm.TopForm == null)
            {
                XInputElement xie = FocusedElement as XInputElement;
                // The wheel edits a value only when MouseWheelEdit is on and the focused element
                // is a component's XInputElement.
                if (_mouseWheelEdit && xie != null)
                {
                    bool focused = Focused;
                    if (!focused)
                    {
                        // If the panel itself lacks focus, a focused control hosted inside that
                        // component still counts.
                        var focusedControl = xie.InputComponent.ContainedControl;
                        focused = focusedControl != null && focusedControl.Focused;
                    }
                    if (focused && xie.HandleMouseWheel(e))
                    {
                        // Marking the event handled keeps the wheel message from also being passed
                        // on and scrolling a parent.
                        HandledMouseEventArgs hmea = e as HandledMouseEventArgs;
                        if (hmea != null)
                            hmea.Handled = true;
                        return;
                    }
                }
                // Otherwise the base scrolls the panel.
                base.OnMouseWheel(e);
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            if (!_finalizing)
            {
                // Hit-tests the current cursor position, so entering the panel directly over a
                // component raises that component's MouseEnter.
                RaiseEnterLeaveEvents(GetInputComponent());
                base.OnMouseEnter(e);
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            if (!_finalizing)
            {
                RaiseEnterLeaveEvents(GetInputComponent());
                base.OnMouseLeave(e);
            }
        }

        protected override bool IsMouseInsideXView()
        {
            // True when the window under the cursor is the tooltip window, or is this control or
            // one of its descendants.
            IntPtr hw = Win32.WindowFromPoint(new Win32.POINT(Control.MousePosition));
            if (hw != IntPtr.Zero && EffectiveTooltip.IsTooltipWindow(Control.FromHandle(hw)))
                return true;
            
            IntPtr handle = Handle;
            // Climbs the parent chain until it reaches this handle or runs out. Reaching zero
            // means the cursor is over an unrelated window.
            while (hw != IntPtr.Zero && hw != handle)
                hw = Win32.GetParent(hw);

            return hw != IntPtr.Zero;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (!_finalizing)
                HandleMouseDown(GetInputComponent(), e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!_finalizing)
                HandleMouseMove(GetInputComponent(), e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Returns before anything else once the control is disposed.
            if (this.IsDisposed)
                return;
            base.OnMouseUp(e);
            if (!_finalizing)
                HandleMouseUp(GetInputComponent(), e);
        }

        protected override void OnClick(EventArgs e)
        {
            // Releases mouse capture before click handlers run.
            Win32.ReleaseCapture();
            base.OnClick(e);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            // Releases capture, then lets the component under the cursor handle the double click
            // if it supports one.
            Win32.ReleaseCapture();
            base.OnDoubleClick(e);
            if (!_finalizing)
                HandleDoubleClick(GetInputComponent());
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);

            if (_finalizing)
                return;

            // With an element focused, the focus loss is only marked as pending. Only when no form
            // of the application is active is the element told at once and repainted.
            if (this.FocusedElement != null)
            {
                _pendingFocus = true;
                if (Form.ActiveForm == null)
                {
                    _pendingFocus = false;
                    this.FocusedElement.OnLostFocus(e);
                    // Checked again because the element's OnLostFocus may clear FocusedElement.
                    if (FocusedElement != null)
                        this.Invalidate(this.FocusedElement);
                }
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            // With no focused element nothing can be pending, so the flag is cleared before base
            // handling. It is cleared again afterwards, so PendingFocus can be true during
            // base.OnGotFocus only while an element kept focus.
            if (this.FocusedElement == null)
                _pendingFocus = false;

            base.OnGotFocus(e);
            _pendingFocus = false;
        }

        public override bool IsInputKey(Control ctl, Keys keyData)
        {
            // While a popup form is open, Tab and Shift+Tab count as input keys, so they reach the
            // panel instead of moving focus to another control.
            if (keyData == Keys.Tab || keyData == (Keys.Shift | Keys.Tab))
            {
                if (BasePopupForm.TopForm != null)
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            // The unchecked cast keeps the low 32 bits, so a sign-extended -1 on 64-bit becomes
            // 0xFFFFFFFF, the keyboard marker tested in HandleContextMenu. When a component marks
            // the request handled, the message does not reach the base.
            if (m.Msg == Win32.WM_CONTEXTMENU && HandleContextMenu(unchecked((uint)m.LParam.ToInt64())))
                return;
            base.WndProc(ref m);
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // The standard background is painted only for a partly transparent BackColor;
            // otherwise the root element paints the whole area.
            if (!UpdatingSuppressed && ShouldPaintStandardBackground())
                    base.OnPaintBackground(pevent);
        }
        
        protected override void OnPaint(PaintEventArgs e)
        {
            // Nothing is drawn while updates are suppressed. EndUpdate invalidates the control
            // afterwards.
            if (UpdatingSuppressed)
                return;

            // Resyncs the root element's visual style before drawing if it differs from the
            // effective value, for example after the ambient value changed.
            if (_xInputPanel.VisualStyle != VisualStyle)
                RefreshVisualStyle();

            base.OnPaint(e);

            // Without a border, a dashed outline marks the panel's extent on the design surface
            // only.
            if (BorderThickness == 0 && DesignMode)
                ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Dashed);
        }

        protected override bool ProcessMnemonic(char charCode)
        {
            Control c = this;
            // Mnemonics are ignored when this control or any ancestor is disabled or hidden.
            while (c != null)
            {
                if (!c.Enabled || !c.Visible)
                    return false;
                c = c.Parent;
            }

            // Only direct children of the content element are scanned. The first visible, enabled
            // element that wants the character handles it, and its result is returned without
            // trying later elements.
            ElementList list = _xInputPanel.ContentElement.Children;
            foreach (object o in list)
            {
                XInputElement xie = o as XInputElement;
                if (xie != null && xie.Visible && xie.Enabled)
                {
                    if (xie.WantsMnemonic(charCode))
                        return xie.ProcessMnemonic(charCode);
                }
            }
            return false;
        }

        #endregion

        #region Private methods
        void ImageListRecreateHandle(object sender, EventArgs e)
        {
            // A recreated list handle invalidates images already taken from it, so the theme is
            // reapplied.
            ReapplyTheme();
        }

        void DetachImageList(object sender, EventArgs e)
        {
            // Runs when the list is disposed. It removes both handlers and forgets the list, so
            // ImageList then returns null.
            if (_imageList != null)
            {
                _imageList.RecreateHandle -= ImageListRecreateHandle;
                _imageList.Disposed -= DetachImageList;
                _imageList = null;
            }
        }

        void ToolTip_LinkClicked(object sender, C1SuperLabelLinkClickedEventArgs e)
        {
            // A tooltip in tracking mode is hidden, and its form is restored. WM_NCACTIVATE with
            // wParam 1 redraws the caption as active if another window is active, focus goes to
            // the form when it can take focus, and a form with AllowTransparency is repainted.
            C1SuperTooltipBase tip = sender as C1SuperTooltipBase;
            if (tip != null && tip.TrackingMode)
            {
                tip.Hide();
                Form f = FindForm();
                if (f != null)
                {
                    if (f != Form.ActiveForm)
                        Win32.SendMessage(f.Handle, Win32.WM_NCACTIVATE, new IntPtr(1), IntPtr.Zero);
                    if (f.CanFocus)
                        f.Focus();
                    if (f.AllowTransparency)
                        f.Invalidate();
                }
            }

            // The public event is raised for every link click, with the button, link target and
            // target name copied from the label event.
            OnToolTipLinkClicked(new ToolTipLinkClickedEventArgs(e.Button, e.HRef, e.Target));
        }

        private Size AdjustSize(int width, int height)
        {
            // Works only with AutoSize on, a handle and a root element; otherwise the requested
            // size is returned unchanged.
            if (AutoSize && 
                IsHandleCreated &&
                XInputPanel != null)
            {
                // Content is marked dirty and laid out with a temporary Graphics, so the bounds
                // read below reflect the current items.
                XInputPanel.ContentElement.SetDirty(true);
                Size sz;
                using (Graphics g = base.CreateGraphics())
                {
                    XInputPanel.Layout(g);
                }
                sz = this.XInputPanel.ContentElement.Bounds.Size;
                // Adds the style margins, the style padding and the panel Padding to the content
                // size. For content 200 wide with margins of 2, style padding of 4 and Padding of
                // 6 across, the width becomes 212.
                sz.Width += XInputPanel.Style.Margins.Width
                    + XInputPanel.Style.Padding.Width
                    + this.Padding.Size.Width;
                sz.Height += XInputPanel.Style.Margins.Height
                    + XInputPanel.Style.Padding.Height
                    + this.Padding.Size.Height;
                width = sz.Width;
                height = sz.Height;
            }
            return new Size(width, height);
        }

        private bool ShouldPaintStandardBackground()
        {
            var bc = this.BackColor;
            // True only for a set, partly transparent color. Color.Empty or any color with alpha
            // 255 returns false.
            return !bc.IsEmpty && bc.A < 255;
        }
        #endregion

        #endregion

        #region Internal members

        internal void SetSizeInternal(Size size)
        {
            // The flag makes SetBoundsCore accept this size as given, without AutoSize adjustment.
            _setSizeInternal = true;
            this.Size = size;
            _setSizeInternal = false;
        }

        internal bool Initializing
        {
            // True during construction, between BeginInit and EndInit, and from the start of
            // Dispose onward.
            get { return _initializing || _finalizing; }
        }

        internal bool UpdatingSuppressed
        {
            // Combines the BeginUpdate count with the initialization and disposal flags. Painting,
            // background painting and ReapplyTheme all check it.
            get { return _updating > 0 || _initializing || _finalizing; }
        }

        internal bool InDesignMode
        {
            get { return this.DesignMode; }
        }

        internal XInputPanel XInputPanel
        {
            get { return _xInputPanel; }
        }

        internal bool PendingFocus
        {
            get { return _pendingFocus; }
        }

        internal bool Rtl
        {
            get { return this.RightToLeft == System.Windows.Forms.RightToLeft.Yes; }
        }

        internal bool CustomStyle
        {
            get { return _xInputPanel.CustomStyle; }
        }

        internal XStyleSet XStyleSet
        {
            get { return _xInputPanel.XStyleSet; }
        }

        internal InputTheme.StyleSet ThemeStyleSet
        {
            get { return _xInputPanel.ThemeStyleSet; }
        }

        private bool OwnsInputStyle
        {
            get { return _ownsInputStyle; }
            set { _ownsInputStyle = value; }
        }

        private void DetachInputStyle()
        {
            // Unsubscribes from StyleChanged in every case, but disposes the style only when the
            // panel owns it, then forgets it so the getter can fall back again.
            if (_inputStyle != null)
            {
                _inputStyle.StyleChanged -= InputStyleChanged;
                if (OwnsInputStyle)
                {
                    OwnsInputStyle = false;
                    _inputStyle.Dispose();
                }
                _inputStyle = null;
            }
        }

        internal bool StyleSetNeedsRefresh
        {
            get { return _styleSetNeedsRefresh; }
            set { _styleSetNeedsRefresh = value; }
        }

        internal float FontZoomFactor
        {
            get { return _fontZoomFactor; }
        }

        internal int Zoom(int n)
        {
            // Scales by _zoomFactor and truncates after adding 0.4995 away from zero. At 1.5,
            // Zoom(3) gives (int)4.9995 = 4 and Zoom(-3) gives -4. At 1.75, Zoom(1) gives 2. Exact
            // halves round toward zero, and zero stays zero.
            return (int)(_zoomFactor * n + (n > 0 ? 0.4995f : -0.4995f));
        }

        internal int Unzoom(int n)
        {
            // Inverse scaling with the same rounding. At 1.5, Unzoom(6) gives 4 and Unzoom(4)
            // gives (int)3.166 = 3.
            return (int)(n / _zoomFactor + (n > 0 ? 0.4995f : -0.4995f));
        }

        internal Size ZoomSize(int width, int height)
        {
            // Zooms width and height separately, each with Zoom's rounding.
            return new Size(Zoom(width), Zoom(height));
        }

        internal Size ZoomSize(Size size)
        {
            return new Size(Zoom(size.Width), Zoom(size.Height));
        }

        internal Thickness ZoomThick(int width)
        {
            // Builds a Thickness from zoomed values. The one-, two- and four-argument forms map to
            // the matching Thickness constructors.
            return new Thickness(Zoom(width));
        }

        internal Thickness ZoomThick(int leftRight, int topBottom)
        {
            return new Thickness(Zoom(leftRight), Zoom(topBottom));
        }

        internal Thickness ZoomThick(int left, int top, int right, int bottom)
        {
            return new Thickness(Zoom(left), Zoom(top), Zoom(right), Zoom(bottom));
        }

        private void RefreshVisualStyle()
        {
            // Copies the effective style, whether explicit or ambient, to the root element.
            _xInputPanel.VisualStyle = this.VisualStyle;
        }

        private void UpdateToolTipSettings()
        {
            ToolTipSettings ts = _toolTipSettings;
            // For built-in styles, only the gradient is chosen, from the style family; Office 2007
            // and 2010 Black and Windows7 share the Vista gradient. The font follows the unzoomed
            // panel font, and every other default is reset.
            if (this.VisualStyle != VisualStyle.Custom)
            {
                switch (this.VisualStyle)
                {
                    case VisualStyle.Office2007Black:
                    case VisualStyle.Office2010Black:
                    case VisualStyle.Windows7:
                        ts.DefaultGradient = ToolTipGradient.Vista;
                        break;
                    case VisualStyle.Office2007Blue:
                    case VisualStyle.Office2010Blue:
                        ts.DefaultGradient = ToolTipGradient.Blue;
                        break;
                    case VisualStyle.Office2007Silver:
                    case VisualStyle.Office2010Silver:
                        ts.DefaultGradient = ToolTipGradient.Silver;
                        break;
                    default:
                        ts.DefaultGradient = ToolTipGradient.None;
                        break;
                }
                ts.DefaultFont = Font;
                ts.ResetDefaultBackColor();
                ts.ResetDefaultForeColor();
                ts.ResetDefaultBorderColor();
                ts.ResetDefaultBorder();
                ts.ResetDefaultShadow();
                ts.ResetDefaultRoundedCorners();
                ts.ResetDefaultUseFading();
                return;
            }

            // With a custom style, every default comes from the InputStyle sets. The font is
            // resolved with the font zoom factor, and the background color is made opaque.
            InputStyle rs = this.InputStyle;
            ts.DefaultGradient = (ToolTipGradient)rs.ConstSet[StyleConst.TooltipGradient];
            ts.DefaultFont = rs.FontSet[StyleFont.Tooltip].GetFont(Font, _fontZoomFactor);
            ts.DefaultBackColor = InputUtil.MakeOpaque(rs.ColorSet[StyleColor.TooltipBackground]);
            ts.DefaultForeColor = rs.ColorSet[StyleColor.TooltipText];
            ts.DefaultBorderColor = rs.ColorSet[StyleColor.TooltipBorder];
            ts.DefaultBorder = rs.FlagSet[StyleFlag.TooltipBorder];
            ts.DefaultShadow = rs.FlagSet[StyleFlag.TooltipShadow];
            ts.DefaultRoundedCorners = rs.FlagSet[StyleFlag.TooltipRoundedCorners];
            ts.DefaultUseFading = rs.FlagSet[StyleFlag.TooltipUseFading];
        }

        /// <summary>
        /// These four let other classes in the assembly raise the protected change events, because
        /// the properties they describe are stored on the root element.
        /// </summary>
        internal void RaiseBackgroundImageChanged()
        {
            this.OnBackgroundImageChanged(EventArgs.Empty);
        }

        internal void RaiseBackgroundImageLayoutChanged()
        {
            this.OnBackgroundImageLayoutChanged(EventArgs.Empty);
        }

        internal void RaiseBackColorChanged()
        {
            this.OnBackColorChanged(EventArgs.Empty);
        }

        internal void RaiseForeColorChanged()
        {
            this.OnForeColorChanged(EventArgs.Empty);
        }

        internal void UpdateEnabledAfterShow()
        {
            // Skipped while the panel is hidden or in design mode. OnVisibleChanged and the end of
            // Load call it again.
            if (Visible && !DesignMode)
            {
                foreach (InputComponent ic in _items)
                    ic.EnforceComponentsToDisableOnNoData();
            }
        }

        internal bool PurgeItemsAtDesignTime(bool selectPanel)
        {
            // Removes all items in a way the designer can record. The return value tells whether
            // components without a site were left in place.
            ISite site = this.Site;
            System.ComponentModel.Design.IComponentChangeService cs = null;
            System.ComponentModel.Design.ISelectionService ss = null;
            bool anyWithoutSite = false;

            // ISelectionService and IComponentChangeService must only be requested at designtime
            if (site != null)
            {
                cs = (System.ComponentModel.Design.IComponentChangeService)
                    site.GetService(typeof(System.ComponentModel.Design.IComponentChangeService));
                ss = (System.ComponentModel.Design.ISelectionService)
                    site.GetService(typeof(System.ComponentModel.Design.ISelectionService));
            }

            // Without a site or either service, the items are cleared directly and false is
            // returned.
            if (cs == null || ss == null)
            {
                _items.Clear(true);
                return false;
            }

            // Selecting the panel first means no component that is about to be removed stays
            // selected.
            if (selectPanel)
                ss.SetSelectedComponents(new IComponent[] { this });

            // Sited components clear their own nested collections through the change service. Any
            // component without a site is noted.
            foreach (InputComponent ic in _items)
            {
                if (ic.Site != null)
                    ic.ClearCollectionOnDesignSurface(cs);
                else
                    anyWithoutSite = true;
            }

            System.ComponentModel.PropertyDescriptor pdChildren =
                TypeDescriptor.GetProperties(this)["Items"];

            // OnComponentChanging and OnComponentChanged around the removal let the designer
            // record the change to Items.
            cs.OnComponentChanging(this, pdChildren);
            if (anyWithoutSite)
            {
                // When unsited components exist, only the sited ones are removed and disposed. The
                // loop walks backwards so RemoveAt does not shift indices not yet visited, and
                // unsited components stay in the collection.
                for (int i = _items.Count - 1; i >= 0; i--)
                {
                    InputComponent ic = _items[i];
                    if (ic.Site != null)
                    {
                        _items.RemoveAt(i);
                        ic.Dispose();
                    }
                }
            }
            else
                _items.Clear(true);
            cs.OnComponentChanged(this, pdChildren, null, null);

            return anyWithoutSite;
        }

        internal void ReapplyTheme()
        {
            // Nothing happens while updates are suppressed. EndInit, EndUpdate and the various
            // setters call it again once suppression ends.
            if (UpdatingSuppressed)
                return;

            // Visual style, tooltip defaults and RTL are refreshed before ApplyTheme, so the
            // element applies its theme with current values.
            if (_xInputPanel.VisualStyle != VisualStyle)
                RefreshVisualStyle();

            UpdateToolTipSettings();
            _xInputPanel.RightToLeft = Rtl;
            _xInputPanel.ApplyTheme();
        }

        private bool HandleContextMenu(uint xy)
        {
            InputComponent ic = null;
            // Splits lParam into signed 16-bit screen coordinates, so positions on monitors left
            // of or above the primary one come out negative. For example, 0xFFEC0032 gives x 50
            // and y -20.
            int x = (short)(xy & 0xFFFF);
            int y = (short)(xy >> 16);
            // 0xFFFFFFFF marks a keyboard-invoked menu. The focused component is used, and x and y
            // are both -1, which the overload below turns into the centre of that component.
            if (xy == 0xFFFFFFFF)
            {
                XInputElement xie = FocusedElement as XInputElement;
                if (xie != null)
                {
                    ic = xie.InputComponent;
                }
            }
            else
            {
                Point pt = new Point(x, y);
                // Disabled components are not hit, so they get no context menu event.
                ic = GetInputComponent(PointToClient(pt), pt, false);
            }

            return ic != null && HandleContextMenu(ic, x, y);
        }

        internal bool HandleContextMenu(InputComponent ic, int x, int y)
        {
            // For keyboard requests, the point becomes the centre of the component's content
            // element in screen coordinates. A rectangle at (100, 50) of size 80 by 20 gives (140,
            // 60).
            if (x == -1 && y == -1)
            {
                Rectangle focusedRect = this.RectangleToScreen(GetBounds(ic.XInputElement.ContentElement));
                x = focusedRect.Width / 2 + focusedRect.X;
                y = focusedRect.Height / 2 + focusedRect.Y;
            }

            // Any tooltip is hidden before components are asked, so it does not cover the menu.
            EffectiveTooltip.Hide();

            ContextMenuShowingEventArgs cmse = new ContextMenuShowingEventArgs(x, y);
            ic.RaiseContextMenuShowing(cmse);
            // True only when a ContextMenuShowing handler set Handled, which makes WndProc skip
            // the default handling.
            return cmse.Handled;
        }


        internal void HandleMouseMove(InputComponent ic, MouseEventArgs e)
        {
            // While a component holds capture, moves go only to it and enter and leave tracking is
            // frozen, so dragging off a component raises no MouseLeave until the button is
            // released.
            if (_captureComponent != null)
                _captureComponent.RaiseMouseMove(e);
            else
            {
                RaiseEnterLeaveEvents(ic);
                if (ic != null && ic.SupportMouseEvents)
                    ic.RaiseMouseMove(e);
            }
        }

        internal void HandleMouseDown(InputComponent ic, MouseEventArgs e)
        {
            if (_captureComponent != null)
            {
                // A non-left press during capture is forwarded to the captured component and keeps
                // the capture.
                if (e.Button != MouseButtons.Left)
                {
                    _captureComponent.RaiseMouseDown(e);
                    return;
                }
                // A second left press while capture is still held first sends a synthetic left up
                // to the captured component and ends its capture, so it is not left waiting for a
                // release.
                _captureComponent.RaiseMouseUp(
                    new MouseEventArgs(MouseButtons.Left, 1, e.X, e.Y, e.Delta));
                _captureComponent = null;
            }
            RaiseEnterLeaveEvents(ic);
            if (ic != null && ic.SupportMouseEvents)
            {
                // Only a left press on a component that supports mouse events starts capture.
                if (e.Button == MouseButtons.Left)
                    _captureComponent = ic;

                ic.RaiseMouseDown(e);
            }
        }

        internal void HandleMouseUp(InputComponent ic, MouseEventArgs e)
        {
            // The captured component receives the up for any button, but only a left up releases
            // capture. Without capture, the component under the pointer gets the up if it supports
            // mouse events.
            if (_captureComponent != null)
            {
                _captureComponent.RaiseMouseUp(e);
                if (e.Button == MouseButtons.Left)
                    _captureComponent = null;
            }
            else if (ic != null && ic.SupportMouseEvents)
                ic.RaiseMouseUp(e);
            // Enter and leave are updated last, so a release outside the captured component
            // produces its MouseLeave and the new component's MouseEnter.
            RaiseEnterLeaveEvents(ic);
        }

        internal void HandleDoubleClick(InputComponent ic)
        {
            // Components without double-click support receive nothing.
            if (ic != null && ic.SupportDoubleClick)
                ic.RaiseDoubleClick(true);
        }


        private void RaiseEnterLeaveEvents(InputComponent ic)
        {
            // Nothing happens when the pointer stays over the same component, or stays over none.
            // On a change, the old component gets MouseLeave before the new one gets MouseEnter,
            // each only if it supports mouse events.
            if (ic != _mouseComponent)
            {
                if (_mouseComponent != null && _mouseComponent.SupportMouseEvents)
                    _mouseComponent.RaiseMouseLeave(EventArgs.Empty);
                _mouseComponent = ic;
                if (ic != null && ic.SupportMouseEvents)
                    ic.RaiseMouseEnter(EventArgs.Empty);
            }
        }

        private InputComponent GetInputComponent()
        {
            // Uses the current cursor position instead of event coordinates, and disabled
            // components give null.
            Point pt = MousePosition;
            return GetInputComponent(PointToClient(pt), pt, false);
        }

        private InputComponent GetInputComponent(Point clientPoint, Point screenPoint, bool ignoreEnabled)
        {
            // Hit-tests in client coordinates first. The screen point is used only by the fallback
            // below.
            Element el = HitTest(clientPoint);

            if (el == null)
            {
                // this is needed only when a partially visible root element
                // is between this control's handle and the window being hit by the mouse
                // so HitTest fails, even when the element is actually under the mouse position.

                IntPtr hw = Win32.WindowFromPoint(new Win32.POINT(screenPoint));
                if (hw != IntPtr.Zero)
                {
                    // Climbs from the window under the point until its parent is this control,
                    // leaving hw as the direct child window of this control that contains the
                    // point.
                    IntPtr handle = Win32.GetParent(hw);
                    IntPtr h2c = Handle; 
                    while (handle != IntPtr.Zero && handle != h2c)
                    {
                        hw = handle;
                        handle = Win32.GetParent(handle);
                    }

                    if (handle == h2c)
                    {
                        Control c = Control.FromHandle(hw);
                        if (c != null)
                        {
                            // That child control's Tag is taken as its element, and only an
                            // element hosted by this control is accepted.
                            el = c.Tag as Element;
                            if (el != null && el.HostControl != this)
                                el = null;
                        }
                    }
                }
            }

            // A hit on an inner part is mapped to the nearest XInputElement ancestor.
            if (el != null && !(el is XInputElement))
                el = el.GetParentOfType(typeof(XInputElement)) as XInputElement;

            XInputElement xitem = el as XInputElement;
            // A disabled component counts as no hit unless ignoreEnabled is true.
            if (xitem == null || (!ignoreEnabled && !xitem.IsEnabled))
                return null;

            return xitem.InputComponent;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object newTheme)
        {
            C1ThemeProxy tp = null;
            // A non-null theme is read through the theme proxy. Its VisualStyle key, defaulting to
            // Custom when absent, decides the path.
            if (newTheme != null)
            {
                tp = new C1ThemeProxy(newTheme);
                var vs = tp.GetEnum<VisualStyle>("GaldaZoPanel\\VisualStyle", VisualStyle.Custom);
                if (vs != VisualStyle)
                    VisualStyle = vs;
                // For any built-in style the method returns here, leaving the InputStyle, the
                // background image and hosted controls unchanged.
                if (vs != VisualStyle.Custom)
                    return;
            }

            InputStyle rs = _inputStyle;
            bool wasReplacement = false;
            // A style the panel owns is refreshed in place. A shared or caller-supplied style is
            // never changed; a fresh InputStyle is built instead and assigned below.
            if (rs == null || !OwnsInputStyle)
            {
                rs = new InputStyle();
                wasReplacement = true;
            }

            Image img = null;

            // With no theme, the style is refreshed to the default palette, and the background
            // image is cleared below.
            if (tp == null)
                // theme == null
                rs.Refresh(InputStyle.DefaultThemeColor, InputStyle.DefaultThemeLightness, false);
            else
            {
                UpdateInputStyle(rs, tp);
                string pnbi = "GaldaZoPanel\\Content\\BackgroundImage";
                // The background image comes from the theme only when it defines one; otherwise
                // img stays null and any previous image is removed.
                if (tp.HasValue(pnbi))
                    img = tp.GetImage(pnbi);
            }

            if (wasReplacement)
            {
                // The style is assigned first and ownership set afterwards, because the setter's
                // DetachInputStyle runs on the old style, and only the new style must end up
                // marked as owned.
                this.InputStyle = rs;
                OwnsInputStyle = true;
            }

            this.BackgroundImage = img;

            if (IsThemedControlHost)
            {
                // Every top-level component is visited, and ApplyTheme recurses into layout
                // panels. Hosted controls receive the raw theme object, including null.
                foreach (InputComponent c in Items)
                {
                    ApplyTheme(c, newTheme);
                }
            }
        }

        private void ApplyTheme(InputComponent component, object newTheme)
        {
            // Layout panels are walked recursively, so controls hosted at any depth are reached.
            var icp = component as InputLayoutPanelBase;
            if (icp != null)
            {
                foreach (InputComponent c in icp.Items)
                {
                    ApplyTheme(c, newTheme);
                }
            }
            var ich = component as InputControlHost;
            if (ich != null)
            {
                // A hosted control is themed only if its type has a public instance method named
                // ThemeChanged, which is invoked by reflection with the theme as its single
                // argument.
                var mi = ich.Control?.GetType()
                    .GetMethod("ThemeChanged", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
                mi?.Invoke(ich.Control, new object[] { newTheme });
            }
        }

        internal static void UpdateInputStyle(InputStyle rs, C1ThemeProxy tp)
        {
            // Palette color and lightness default to Blue and LightGray when the theme lacks them.
            // Refresh rebuilds the base style from them, and each Load call below overrides one
            // entry only if the theme has its key, so missing keys keep the palette value.
            ThemeColor col = tp.GetEnum<ThemeColor>("GaldaZoPanel\\Palette\\ThemeColor", ThemeColor.Blue);
            ThemeLightness lght = tp.GetEnum<ThemeLightness>("GaldaZoPanel\\Palette\\ThemeLightness", ThemeLightness.LightGray);
            // BeginUpdate and EndUpdate bracket the many changes. EndUpdate sits in finally, so it
            // also runs if a theme lookup throws.
            rs.BeginUpdate();
            try
            {
                rs.Refresh(col, lght, false);

                #region Colors, brushes and metrics
                // Keys are built as prefix, optional state segment and value name. For example,
                // sButtons + sHot + "Background" reads the key ending in
                // Elements\Buttons\Hot\Background.
                LoadBackground(tp, rs, StyleBrush.Panel, sContent + sDefault + "Background");
                LoadColor(tp, rs, StyleColor.Text, sContent + sDefault + "TextColor");
                LoadColor(tp, rs, StyleColor.DisabledText, sContent + sDisabled + "TextColor");

                LoadBackground(tp, rs, StyleBrush.GroupHeader, sGroupHeader + sDefault + "Background");
                LoadColor(tp, rs, StyleColor.HeaderText, sGroupHeader + sDefault + "TextColor");
                LoadColor(tp, rs, StyleColor.HeaderGlyph, sGroupHeader + sDefault + "GlyphColor");
                LoadColor(tp, rs, StyleColor.HeaderDisabledText, sGroupHeader + sDisabled + "TextColor");
                LoadColor(tp, rs, StyleColor.HeaderGlyphDisabled, sGroupHeader + sDisabled + "GlyphColor");
                LoadGlyph(tp, rs, StyleGlyph.CollapseGroup, sGroupHeader + "CollapseGroupGlyph");
                LoadGlyph(tp, rs, StyleGlyph.ExpandGroup, sGroupHeader + "ExpandGroupGlyph");
                LoadFont(tp, rs, StyleFont.HeaderText, sGroupHeader + "Font");
                LoadBool(tp, rs, StyleFlag.HeaderTextFontPadding, sGroupHeader + "FontPadding");

                LoadBackground(tp, rs, StyleBrush.Button, sButtons + sDefault + "Background");
                LoadColor(tp, rs, StyleColor.ButtonText, sButtons + sDefault + "TextColor");
                LoadColor(tp, rs, StyleColor.ButtonBorder, sButtons + sDefault + "BorderColor");
                LoadColor(tp, rs, StyleColor.DropDownArrow, sButtons + sDefault + "ArrowColor");
                LoadBackground(tp, rs, StyleBrush.ButtonDisabled, sButtons + sDisabled + "Background");
                LoadColor(tp, rs, StyleColor.ButtonDisabledText, sButtons + sDisabled + "TextColor");
                LoadColor(tp, rs, StyleColor.ButtonDisabledBorder, sButtons + sDisabled + "BorderColor");
                LoadColor(tp, rs, StyleColor.DropDownArrowDisabled, sButtons + sDisabled + "ArrowColor");
                LoadBackground(tp, rs, StyleBrush.ButtonHot, sButtons + sHot + "Background");
                LoadColor(tp, rs, StyleColor.ButtonHotText, sButtons + sHot + "TextColor");
                LoadColor(tp, rs, StyleColor.ButtonHotBorder, sButtons + sHot + "BorderColor");
                LoadColor(tp, rs, StyleColor.DropDownArrowHot, sButtons + sHot + "ArrowColor");
                LoadBackground(tp, rs, StyleBrush.ButtonPressed, sButtons + sHotPressed + "Background");
                LoadColor(tp, rs, StyleColor.ButtonPressedText, sButtons + sHotPressed + "TextColor");
                LoadColor(tp, rs, StyleColor.ButtonPressedBorder, sButtons + sHotPressed + "BorderColor");
                LoadColor(tp, rs, StyleColor.DropDownArrowPressed, sButtons + sHotPressed + "ArrowColor");
                LoadBackground(tp, rs, StyleBrush.ButtonToggled, sButtons + sPressed + "Background");
                LoadColor(tp, rs, StyleColor.ButtonToggledText, sButtons + sPressed + "TextColor");

                // Check box keys are split between the Box path for the square and the Mark path
                // for the glyph.
                LoadBackground(tp, rs, StyleBrush.CheckBox, sCheckBoxBox + sDefault + "Background");
                LoadBackground(tp, rs, StyleBrush.CheckBoxDisabled, sCheckBoxBox + sDisabled + "Background");
                LoadInt(tp, rs, StyleConst.CheckBoxSize, sCheckBoxBox + "Size");
                LoadColor(tp, rs, StyleColor.CheckMark, sCheckMark + sDefault + "GlyphColor");
                LoadColor(tp, rs, StyleColor.CheckMarkDisabled, sCheckMark + sDisabled + "GlyphColor");
                LoadColor(tp, rs, StyleColor.CheckMarkHot, sCheckMark + sHot + "GlyphColor");
                LoadColor(tp, rs, StyleColor.CheckMarkPressed, sCheckMark + sHotPressed + "GlyphColor");
                LoadGlyph(tp, rs, StyleGlyph.CheckMark, sCheckMark + "CheckMarkGlyph");
                LoadGlyph(tp, rs, StyleGlyph.IndeterminateMark, sCheckMark + "IndeterminateGlyph");

                // Edit box backgrounds are stored as colors, so only a solid theme brush is used,
                // made opaque. A gradient brush leaves the palette color.
                LoadColorFromBackground(tp, rs, StyleColor.BoxBackground, sEditBox + sDefault + "Background");
                LoadColor(tp, rs, StyleColor.BoxText, sEditBox + sDefault + "TextColor");
                LoadColor(tp, rs, StyleColor.BoxBorder, sEditBox + sDefault + "BorderColor");
                LoadColorFromBackground(tp, rs, StyleColor.BoxDisabledBackground, sEditBox + sDisabled + "Background");
                LoadColor(tp, rs, StyleColor.BoxDisabledText, sEditBox + sDisabled + "TextColor");
                LoadColor(tp, rs, StyleColor.BoxDisabledBorder, sEditBox + sDisabled + "BorderColor");
                LoadColor(tp, rs, StyleColor.BoxHotBorder, sEditBox + sHot + "BorderColor");

                LoadBackground(tp, rs, StyleBrush.ProgressBar, sProgressBar + sDefault + "Background");
                LoadColor(tp, rs, StyleColor.ProgressBarBorder, sProgressBar + sDefault + "BorderColor");
                LoadBackground(tp, rs, StyleBrush.ProgressBarDisabled, sProgressBar + sDisabled + "Background");
                LoadColor(tp, rs, StyleColor.ProgressBarDisabledBorder, sProgressBar + sDisabled + "BorderColor");
                LoadInt(tp, rs, StyleConst.ProgressBarPadding, sProgressBar + "Padding");

                LoadColor(tp, rs, StyleColor.TrackBarSlider, sTrackBar + sDefault + "SliderColor");
                LoadColor(tp, rs, StyleColor.TrackBarGlyph, sTrackBar + sDefault + "GlyphColor");
                LoadColor(tp, rs, StyleColor.TrackBarSliderDisabled, sTrackBar + sDisabled + "SliderColor");
                LoadColor(tp, rs, StyleColor.TrackBarGlyphDisabled, sTrackBar + sDisabled + "GlyphColor");
                LoadColor(tp, rs, StyleColor.TrackBarGlyphHot, sTrackBar + sHot + "GlyphColor");
                LoadColor(tp, rs, StyleColor.TrackBarGlyphPressed, sTrackBar + sHotPressed + "GlyphColor");
                LoadGlyph(tp, rs, StyleGlyph.MinusButton, sTrackBar + "MinusGlyph");
                LoadGlyph(tp, rs, StyleGlyph.PlusButton, sTrackBar + "PlusGlyph");
                LoadInt(tp, rs, StyleConst.TrackBarThumbWidth, sTrackBar + "ThumbWidth");
                LoadInt(tp, rs, StyleConst.TrackBarThumbHeight, sTrackBar + "ThumbHeight");
                LoadInt(tp, rs, StyleConst.TrackBarTickWidth, sTrackBar + "TickWidth");
                LoadInt(tp, rs, StyleConst.TrackBarTickHeight, sTrackBar + "TickHeight");

                LoadColor(tp, rs, StyleColor.ItemSeparator, sElemMisc + "SeparatorColor");
                LoadInt(tp, rs, StyleConst.NavigatorSeparatorWidth, sElemMisc + "NavigatorSeparatorWidth");
                LoadInt(tp, rs, StyleConst.RadioBoxSize, sElemMisc + "RadioBoxSize");
                LoadInt(tp, rs, StyleConst.RadioMarkSize, sElemMisc + "RadioMarkSize");
                LoadGlyph(tp, rs, StyleGlyph.SmallArrowUp, sElemMisc + "ArrowUpGlyph");
                LoadGlyph(tp, rs, StyleGlyph.SmallArrowDown, sElemMisc + "ArrowDownGlyph");
                LoadFont(tp, rs, StyleFont.Text, sElements + "Font");
                LoadBool(tp, rs, StyleFlag.TextFontPadding, sElements + "FontPadding");

                LoadColorFromBackground(tp, rs, StyleColor.DropDownBackground, sDropDowns + "Background");
                LoadColor(tp, rs, StyleColor.DropDownBorder, sDropDowns + "BorderColor");

                LoadBackground(tp, rs, StyleBrush.MenuHeader, sMenuHeader + "Background");
                LoadColor(tp, rs, StyleColor.MenuHeaderText, sMenuHeader + "TextColor");
                LoadFont(tp, rs, StyleFont.MenuHeader, sMenuHeader + "Font");
                LoadBool(tp, rs, StyleFlag.MenuHeaderFontPadding, sMenuHeader + "FontPadding");

                LoadColor(tp, rs, StyleColor.MenuText, sMenuItems + sDefault + "TextColor");
                LoadColor(tp, rs, StyleColor.MenuDisabledText, sMenuItems + sDisabled + "TextColor");
                LoadBackground(tp, rs, StyleBrush.MenuHot, sMenuItems + sHot + "Background");
                LoadColor(tp, rs, StyleColor.MenuHotText, sMenuItems + sHot + "TextColor");
                LoadBackground(tp, rs, StyleBrush.MenuPressed, sMenuItems + sPressed + "Background");
                LoadColor(tp, rs, StyleColor.MenuPressedText, sMenuItems + sPressed + "TextColor");

                LoadBackground(tp, rs, StyleBrush.MenuCheckBox, sMenuCheck + "Background");
                LoadColor(tp, rs, StyleColor.MenuCheckBoxBorder, sMenuCheck + "BorderColor");
                LoadColor(tp, rs, StyleColor.MenuCheckMark, sMenuCheck + "GlyphColor");
                LoadGlyph(tp, rs, StyleGlyph.MenuCheckMark, sMenuCheck + "CheckMarkGlyph");

                LoadColor(tp, rs, StyleColor.SubmenuArrow, sSubmenuArrow + sDefault + "GlyphColor");
                LoadColor(tp, rs, StyleColor.DisabledSubmenuArrow, sSubmenuArrow + sDisabled + "GlyphColor");
                LoadColor(tp, rs, StyleColor.HotSubmenuArrow, sSubmenuArrow + sHot + "GlyphColor");
                LoadColor(tp, rs, StyleColor.PressedSubmenuArrow, sSubmenuArrow + sPressed + "GlyphColor");
                LoadGlyph(tp, rs, StyleGlyph.SubmenuArrow, sSubmenuArrow + "Glyph");

                LoadColor(tp, rs, StyleColor.ButtonBoxBorder, sButtonBox + sDefault + "BorderColor");
                LoadColor(tp, rs, StyleColor.StackScrollArrow, sButtonBox + sDefault + "GlyphColor");
                LoadColor(tp, rs, StyleColor.ButtonBoxHotBorder, sButtonBox + sHot + "BorderColor");
                LoadColor(tp, rs, StyleColor.StackScrollHotArrow, sButtonBox + sHot + "GlyphColor");
                LoadInt(tp, rs, StyleConst.StackScrollButtonHeight, sButtonBox + "StackScrollHeight");

                LoadBackground(tp, rs, StyleBrush.CalendarHeader, sCalendarHeader + sDefault + "Background");
                LoadColor(tp, rs, StyleColor.CalendarHeaderText, sCalendarHeader + sDefault + "TextColor");
                LoadColor(tp, rs, StyleColor.CalendarArrowGlyph, sCalendarHeader + sDefault + "GlyphColor");
                LoadColor(tp, rs, StyleColor.CalendarArrowGlyphHot, sCalendarHeader + sHot + "GlyphColor");
                LoadColor(tp, rs, StyleColor.CalendarArrowGlyphPressed, sCalendarHeader + sHotPressed + "GlyphColor");
                LoadGlyph(tp, rs, StyleGlyph.PrevMonthArrow, sCalendarHeader + "PrevMonthGlyph");
                LoadGlyph(tp, rs, StyleGlyph.NextMonthArrow, sCalendarHeader + "NextMonthGlyph");
                LoadGlyph(tp, rs, StyleGlyph.PrevYearArrow, sCalendarHeader + "PrevYearGlyph");
                LoadGlyph(tp, rs, StyleGlyph.NextYearArrow, sCalendarHeader + "NextYearGlyph");

                LoadColor(tp, rs, StyleColor.CalendarText, sCalendar + sDefault + "TextColor");
                LoadColor(tp, rs, StyleColor.CalendarTextInactive, sCalendar + sInactive + "TextColor");
                LoadBackground(tp, rs, StyleBrush.CalendarHotDay, sCalendar + sHot + "Background");
                LoadBackground(tp, rs, StyleBrush.CalendarPressedDay, sCalendar + sHotPressed + "Background");
                LoadBackground(tp, rs, StyleBrush.CalendarToggledDay, sCalendar + sPressed + "Background");
                LoadColor(tp, rs, StyleColor.CalendarHotToggledBorder, sCalendar + sHotToggled + "BorderColor");
                LoadColor(tp, rs, StyleColor.DayTodayBorder, sCalendar + "TodayBorderColor");
                LoadGlyph(tp, rs, StyleGlyph.CalendarDropDown, sCalendar + "DropDownGlyph");
                LoadColor(tp, rs, StyleColor.MenuSeparator, sDropMisc + "SeparatorColor");
                LoadInt(tp, rs, StyleConst.MenuSeparatorLeftPadding, sDropMisc + "SeparatorLeftPadding");
                LoadColor(tp, rs, StyleColor.MenuResizeGripper, sDropMisc + "ResizeGripperColor");
                LoadGlyph(tp, rs, StyleGlyph.PopupResizeGripper, sDropMisc + "ResizeGripperGlyph");
                LoadInt(tp, rs, StyleConst.GripPanelHeight, sDropMisc + "GripPanelHeight");

                LoadBackground(tp, rs, StyleBrush.ScrollBarTrack, sScrollBars + "TrackBackground");
                LoadBackground(tp, rs, StyleBrush.ScrollBarButton, sSB_Buttons + sDefault + "Background");
                LoadColor(tp, rs, StyleColor.ScrollBarButtonBorder, sSB_Buttons + sDefault + "BorderColor");
                LoadColor(tp, rs, StyleColor.ScrollBarArrow, sSB_Buttons + sDefault + "ArrowColor");
                LoadBackground(tp, rs, StyleBrush.ScrollBarButtonHot, sSB_Buttons + sHot + "Background");
                LoadColor(tp, rs, StyleColor.ScrollBarButtonHotBorder, sSB_Buttons + sHot + "BorderColor");
                LoadBackground(tp, rs, StyleBrush.ScrollBarButtonPressed, sSB_Buttons + sHotPressed + "Background");
                LoadColor(tp, rs, StyleColor.ScrollBarButtonPressedBorder, sSB_Buttons + sHotPressed + "BorderColor");
                LoadBackground(tp, rs, StyleBrush.ScrollBarButtonDisabled, sSB_Buttons + sDisabled + "Background");
                LoadColor(tp, rs, StyleColor.ScrollBarButtonDisabledBorder, sSB_Buttons + sDisabled + "BorderColor");
                LoadColor(tp, rs, StyleColor.ScrollBarArrowDisabled, sSB_Buttons + sDisabled + "ArrowColor");
                LoadGlyph(tp, rs, StyleGlyph.ArrowUp, sSB_Buttons + "ArrowUpGlyph");
                LoadGlyph(tp, rs, StyleGlyph.ArrowDown, sSB_Buttons + "ArrowDownGlyph");
                LoadGlyph(tp, rs, StyleGlyph.ArrowLeft, sSB_Buttons + "ArrowLeftGlyph");
                LoadGlyph(tp, rs, StyleGlyph.ArrowRight, sSB_Buttons + "ArrowRightGlyph");

                LoadBackground(tp, rs, StyleBrush.ScrollBarThumb, sSB_Thumb + sDefault + "Background");
                LoadColor(tp, rs, StyleColor.ScrollBarThumbBorder, sSB_Thumb + sDefault + "BorderColor");
                LoadBackground(tp, rs, StyleBrush.ScrollBarThumbHot, sSB_Thumb + sHot + "Background");
                LoadColor(tp, rs, StyleColor.ScrollBarThumbHotBorder, sSB_Thumb + sHot + "BorderColor");
                LoadBackground(tp, rs, StyleBrush.ScrollBarThumbPressed, sSB_Thumb + sHotPressed + "Background");
                LoadColor(tp, rs, StyleColor.ScrollBarThumbPressedBorder, sSB_Thumb + sHotPressed + "BorderColor");

                LoadFont(tp, rs, StyleFont.Tooltip, sTooltipStyle + "Font");
                LoadColorFromBackground(tp, rs, StyleColor.TooltipBackground, sTooltipStyle + "Background");
                LoadColor(tp, rs, StyleColor.TooltipText, sTooltipStyle + "ForeColor");
                LoadColor(tp, rs, StyleColor.TooltipBorder, sTooltipStyle + "BorderColor");
                // The gradient is always assigned, and falls back to None when the key is missing,
                // unlike the other entries, which keep their palette value.
                rs.ConstSet[StyleConst.TooltipGradient] =
                    (int)tp.GetEnum<ToolTipGradient>(sTooltips + "BackgroundGradient", ToolTipGradient.None);
                LoadBool(tp, rs, StyleFlag.TooltipShadow, sTooltips + "Shadow");
                LoadBool(tp, rs, StyleFlag.TooltipBorder, sTooltips + "Border");
                LoadBool(tp, rs, StyleFlag.TooltipRoundedCorners, sTooltips + "RoundedCorners");
                LoadBool(tp, rs, StyleFlag.TooltipUseFading, sTooltips + "UseFading");
                #endregion
            }
            finally
            {
                rs.EndUpdate();
            }
        }

        private static void LoadFont(C1ThemeProxy tp, InputStyle rs, StyleFont styleFont, string path)
        {
            // Sets only the SpecificFont of the entry. A missing key leaves the entry as Refresh
            // set it.
            if (tp.HasValue(path))
                rs.FontSet[styleFont].SpecificFont = tp.GetFont(path);
        }
        private static void LoadColor(C1ThemeProxy tp, InputStyle rs, StyleColor styleColor, string path)
        {
            if (tp.HasValue(path))
                rs.ColorSet[styleColor] = tp.GetColor(path);
        }
        /// <summary>
        /// Only a solid brush is accepted, and its color is made opaque through
        /// InputUtil.MakeOpaque. Other brush kinds, or a null brush, leave the color unchanged.
        /// </summary>
        private static void LoadColorFromBackground(C1ThemeProxy tp, InputStyle rs, StyleColor styleColor, string path)
        {
            if (tp.HasValue(path))
            {
                ThemeSolidBrush brush = ThemeBrushHelper.CreateThemeBrush(tp, path) as ThemeSolidBrush;
                if (brush != null)
                    rs.ColorSet[styleColor] = InputUtil.MakeOpaque(brush.Color);
            }
        }
        /// <summary>
        /// Any brush kind is accepted and stored as a theme brush. A null result from the brush
        /// helper leaves the entry unchanged.
        /// </summary>
        private static void LoadBackground(C1ThemeProxy tp, InputStyle rs, StyleBrush styleBrush, string path)
        {
            if (tp.HasValue(path))
            {
                var br = ThemeBrushHelper.CreateThemeBrush(tp, path);
                if (br != null)
                    rs.BrushSet.SetThemeBrush(styleBrush, br);
            }
        }
        private static void LoadInt(C1ThemeProxy tp, InputStyle rs, StyleConst styleConst, string path)
        {
            // Integer metrics, such as sizes and paddings, replace the palette value only when the
            // key exists.
            if (tp.HasValue(path))
                rs.ConstSet[styleConst] = tp.GetInt(path);
        }
        private static void LoadBool(C1ThemeProxy tp, InputStyle rs, StyleFlag styleFlag, string path)
        {
            if (tp.HasValue(path))
                rs.FlagSet[styleFlag] = tp.GetBool(path);
        }
        private static void LoadGlyph(C1ThemeProxy tp, InputStyle rs, StyleGlyph styleGlyph, string path)
        {
            // Replaces the glyph image for the entry only when the key exists, passing false as
            // the third argument of GlyphSet.Update.
            if (tp.HasValue(path))
                rs.GlyphSet.Update(styleGlyph, tp.GetImage(path), false);
        }

        #endregion

        #region IInputComponent Members


        IContainer IInputComponent.Container
        {
            // Exposes the container that holds this panel, which is null when the panel is not
            // sited.
            get { return this.Container; }
        }

        #endregion
    }
}
