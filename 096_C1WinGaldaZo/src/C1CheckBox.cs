/*
 * A WinForms check box that holds a single object Value, maps it to and from CheckState through a
 * TranslateValues table, and paints itself either through a visual-style renderer or, when a theme
 * supplies a Box subtree, with themed flat elements. Assigning Value pushes into CheckState
 * through SetCheckedState under the inValueChanged flag. OnCheckedChanged and OnCheckStateChanged
 * push the other way under inCheckedChange, so neither direction echoes back into the other.
 * DataSource and DataField rebuild one "Value" binding, and the DataBindings CollectionChanged
 * handler then records the source and member, hooks the binding manager's events and enables or
 * disables the control through CheckDisableOnNoData. ThemeChanged fills the shared _appearance and
 * _proxy state that OnPaint, GetCheckBounds and the mouse handlers read.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Util.Win;
using C1.Util.Localization;
using C1.Win.GaldaZo.Localization;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Collections.Generic;
using System.Security.Permissions;
using C1.Win.C1Themes;
using C1.Win.C1Themes.Shared;
using C1.Framework;

namespace C1.Win.GaldaZo {
    /// <summary>
    /// The control represents bool values by using a check box. 
    /// </summary>
    [ToolboxBitmap(typeof(C1CheckBox), "C1CheckBox.png"), ToolboxItem(true)]
    [Designer(typeof(Design.C1CheckBoxDesigner))]
    [LicenseProvider()]
    [DefaultBindingProperty("Value")]
    [DefaultProperty("Value")]
    public class C1CheckBox : CheckBox, ISupportInitialize, IC1ThemeControl, IC1ThemeControlEx, IC1ThemeControlEx2
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1CheckBox"/> control.
        /// </summary>
        public C1CheckBox()
        {
            // License validation runs before any style, renderer or binding setup.
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1CheckBox), this);
            // UserPaint together with AllPaintingInWmPaint routes all drawing through OnPaint,
            // which is what lets the themed flat path clip away the native box and draw its own.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            // The watcher's CanApply flag is consulted by ResetVisualStyle, the ShouldSerialize
            // methods and OnBackColorChanged before they touch VisualStyle.
            _visualStylePropertyMonitor = new AmbientPropertyWatcher(this, "VisualStyle");
            // The first renderer is for VisualStyle.System, and VisualStyleBaseStyle reads its
            // value from the renderer, so the base style starts at System, the same value
            // ResetVisualStyleBaseStyle restores.
            _visualStyleRenderer = (IVsrCheckBox)VisualStyleDescriptor.GetRenderer(this.GetType(), VisualStyle.System, null);
            // Subscribing here means bindings added by designer code and those built by
            // InternalSetDataBinding both reach OnValueDataBindingsChanged.
            this.DataBindings.CollectionChanged += new CollectionChangeEventHandler(OnValueDataBindingsChanged);
            UseVisualStyleBackColor = true;
        }

        /// <summary>
        /// Releases the resources used by the control.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The TranslateValues handler is detached whatever the value of disposing; the null
            // check is needed because the table is created lazily by its getter.
            if (_translateValues != null)
                _translateValues.Changed -= new EventHandler(OnTranslateValuesChanged);
            // The renderer and the ambient watcher are released only on an explicit dispose, not
            // on the finalizer path.
            if (disposing)
            {
                _visualStyleRenderer = null;
                if (_visualStylePropertyMonitor != null)
                    _visualStylePropertyMonitor.Dispose();
                _visualStylePropertyMonitor = null;
            }
            base.Dispose(disposing);
        }

        #region Theme helpers
        /// <summary>
        /// Override root for the colour, padding, background, font and border lookups in
        /// ThemeChanged; null falls back to DefaultCheckboxRootPath. The Box subtree is always read
        /// from DefaultCheckboxRootPath, whatever this holds.
        /// </summary>
        private string _rootPath = null;
        /// <summary>
        /// True only after a theme whose check box VisualStyle is Custom has been applied; it gates
        /// the flat painting path and the saving of FlatStyle, and is exposed through
        /// IC1ThemeControlEx.UseTheme.
        /// </summary>
        private bool _useTheme = false;
        private C1ThemeProxy _proxy = null;
        private ThemeDescriptor _descriptor = null;
        /// <summary>
        /// Read when Appearance is Button: OnPaint passes it to the button renderer and checks its
        /// Corners to decide whether the parent must be painted behind the control.
        /// </summary>
        private ThemeDescriptor _buttonDescr = null;

        /// <summary>
        /// Gets the default theme root path of the check box.
        /// </summary>
        protected internal string DefaultCheckboxRootPath
        {
            get
            {
                return "GaldaZo\\C1CheckBox\\";
            }
        }

        /// <summary>
        /// Gets the default theme root path of the button appearance.
        /// </summary>
        protected internal string DefaultButtonThemeRootPath
        {
            get
            {
                return "GaldaZo\\C1Button\\";
            }
        }

        internal string RootPath
        {
            get
            {
                if (_rootPath == null)
                    return DefaultCheckboxRootPath;
                else
                    return _rootPath;
            }
            set
            {
                _rootPath = value;
            }
        }

        /// <summary>
        /// Explicit implementation that forwards to RootPath, so theme code working through the
        /// interface changes the same lookup root as internal code.
        /// </summary>
        string IC1ThemeControlEx2.RootPath
        {
            get
            {
                return RootPath;
            }
            set
            {
                RootPath = value;
            }
        }

        /// <summary>
        /// Called when theme of the theme manager is changed.
        /// </summary>
        /// <param name="theme">New theme name.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object theme)
        {
            // The FlatStyle in use before any theme is saved only while no theme is active, so the
            // Flat value a theme forces later is never saved over it; removing the theme or
            // switching to a named style restores the saved value.
            if (!_useTheme && Appearance == Appearance.Normal && theme != null)
            {
                flatStyle = FlatStyle;
            }
            // A null theme drops the proxy and returns the control to Office2010Blue.
            if (theme == null)
            {
                _proxy = null;
                _useTheme = false;
                this.VisualStyle = VisualStyle.Office2010Blue;

                // Restore initial flat style
                if (Appearance == Appearance.Normal && flatStyle != FlatStyle)
                    this.FlatStyle = flatStyle;
            }
            else
            {
                // One call fetches the proxy plus descriptors for both the check box and the
                // button roots; _buttonDescr is later used for Button appearance.
                ThemeDescriptor.GetThemeProxyAndDescriptor(theme, DefaultCheckboxRootPath, DefaultButtonThemeRootPath, out _proxy, out _descriptor, out _buttonDescr);
                // When the theme does not name a style under the check box root, the default
                // Custom selects the branch that copies the theme's own colours, font and box
                // elements.
                VisualStyle vsCheckBox = _proxy.GetEnum<VisualStyle>(DefaultCheckboxRootPath + "VisualStyle", VisualStyle.Custom);
                if (vsCheckBox == VisualStyle.Custom)
                {
                    // The VisualStyle setter does nothing when the value is unchanged, so
                    // assigning Office2010Blue first makes the following Custom assignment always
                    // run the renderer's ResetProperties; the intermediate step also switches the
                    // renderer through VisualStyleBaseStyle.
                    this.VisualStyle = VisualStyle.Office2010Blue;
                    this.VisualStyle = VisualStyle.Custom;

                    // Each themed value replaces the current one only when the theme defines it;
                    // for Padding the current padding is passed as the fallback.
                    if (_proxy.HasValue(RootPath + "ForeColor"))
                        this.ForeColor = _proxy.GetColor(RootPath + "ForeColor");
                    this.Padding = _proxy.GetThickness(RootPath + "Padding", this.Padding);
                    // Only a solid background brush can become BackColor; the as-cast yields null
                    // for any other brush type and BackColor is then left unchanged. Setting
                    // BackColor here runs OnBackColorChanged, which clears UseVisualStyleBackColor
                    // until the call at the end of this method sets it back to true.
                    ThemeSolidBrush br = ThemeBrushHelper.CreateThemeBrush(_proxy, RootPath + "Background", (ThemeBrushBase)null) as ThemeSolidBrush;
                    if (br != null)
                        this.BackColor = br.Color;
                    if (_proxy.HasValue(RootPath + "Font"))
                        this.Font = _proxy.GetFont(RootPath + "Font");

                    // border
                    if (_proxy.HasValue(RootPath + "Border\\Color"))
                        BorderColor = _proxy.GetColor(RootPath + "Border\\Color");

                    // Padding.All is -1 when the four sides differ, so thickness (1,1,1,1) gives 1
                    // and FixedSingle, (1,0,1,0) gives -1 and also FixedSingle, and only an
                    // all-zero thickness or Button appearance gives None.
                    Padding borderThickness = _proxy.GetThickness(RootPath + "Border\\Thickness", new Padding());
                    if (borderThickness.All != 0 && Appearance == Appearance.Normal)
                        BorderStyle = BorderStyle.FixedSingle;
                    else
                        BorderStyle = BorderStyle.None;

                    // A non-empty Box subtree turns on the flat look. Size and corners must be
                    // read before InitializeCheckMarksElements, because every element is sized and
                    // rounded from them; an empty subtree turns the flat look off and leaves the
                    // native box.
                    if (!_proxy.IsTreeEmpty(DefaultCheckboxRootPath + "Box"))
                    {
                        _appearance.FlatLook = true;
                        _appearance.CheckBoxSize = _proxy.GetInt(DefaultCheckboxRootPath + "Box\\Size");
                        _appearance.Corners = _proxy.GetInt(DefaultCheckboxRootPath + "Box\\Corners");
                        InitializeCheckMarksElements();

                        // A glyph from the theme is preferred; otherwise the embedded bitmap is
                        // loaded as the fallback.
                        if (_proxy.HasValue(DefaultCheckboxRootPath + "Box\\CheckMarkGlyph"))
                            _appearance.CheckedGlyph = _proxy.GetImage(DefaultCheckboxRootPath + "Box\\CheckMarkGlyph");
                        else
                            _appearance.CheckedGlyph = GetImage(RESOURCE_BASE + "Check.bmp");
                        if (_proxy.HasValue(DefaultCheckboxRootPath + "Box\\IndeterminateGlyph"))
                            _appearance.IntermediateGlyph = _proxy.GetImage(DefaultCheckboxRootPath + "Box\\IndeterminateGlyph");
                        else
                            _appearance.IntermediateGlyph = GetImage(RESOURCE_BASE + "CheckIntermediate.bmp");
                        // White becomes transparent in bitmap glyphs, including theme-supplied
                        // ones; the is-test already excludes null, so the null check adds nothing.
                        if (_appearance.CheckedGlyph != null && _appearance.CheckedGlyph is System.Drawing.Bitmap)
                            ((System.Drawing.Bitmap)_appearance.CheckedGlyph).MakeTransparent(System.Drawing.Color.White);
                        if (_appearance.IntermediateGlyph != null && _appearance.IntermediateGlyph is System.Drawing.Bitmap)
                            ((System.Drawing.Bitmap)_appearance.IntermediateGlyph).MakeTransparent(System.Drawing.Color.White);
                    }
                    else
                        _appearance.FlatLook = false;
                    // OnPaint uses the flat path only when FlatStyle is Flat, so the theme forces
                    // Flat for Normal appearance after saving the earlier value.
                    _useTheme = true;
                    if (Appearance == Appearance.Normal && this.FlatStyle != FlatStyle.Flat)
                        this.FlatStyle = FlatStyle.Flat;
                }
                else
                {
                    // A theme that names a concrete style is rendered by that style's renderer
                    // instead of theme colours; dropping the proxy makes
                    // IC1ThemeControlEx.ThemeProxy return null.
                    _useTheme = false;
                    this.VisualStyle = vsCheckBox;
                    _proxy = null;
                    if (Appearance == Appearance.Normal && flatStyle != FlatStyle)
                        this.FlatStyle = flatStyle;
                }
            }
            // Every branch ends here: UseVisualStyleBackColor is forced true unless initializing,
            // PerformLayout runs OnLayout, which empties the cached check bounds so the next paint
            // recomputes them for the new box size, and Invalidate repaints.
            OnVisualStyleChanged(true);
            this.PerformLayout();
            this.Invalidate();
        }

        bool C1.Win.C1Themes.Shared.IC1ThemeControlEx.UseTheme
        {
            get
            {
                return _useTheme;
            }
        }

        /// <summary>
        /// Every property name is accepted; no property is protected from theme changes.
        /// </summary>
        bool C1.Win.C1Themes.Shared.IC1ThemeControlEx.CanChangeProperty(string property)
        {
            return true;
        }

        C1ThemeProxy IC1ThemeControlEx.ThemeProxy
        {
            get
            {
                return _proxy;
            }
        }

        /// <summary>
        /// Builds one square element of CheckBoxSize on each side, styled from the given theme
        /// path; for example a size of 13 gives a 13x13 element. Rounded corners are applied only
        /// when the theme's Corners value is positive.
        /// </summary>
        private Element InitializeCheckMarkElement(string rootPath)
        {
            Element e = new Element();
            e.Style = new Style();
            e.Size = new Size(_appearance.CheckBoxSize, _appearance.CheckBoxSize);
            C1FrameworkHelper.ApplyStyle(_proxy, e.Style, rootPath);
            if (_appearance.Corners > 0)
                e.Style.Corners = new Corners(_appearance.Corners);
            return e;
        }

        private void InitializeCheckMarksElements()
        {
            // Cleared first because Dictionary.Add throws on a duplicate key and ThemeChanged can
            // run many times.
            _appearance.CheckElements.Clear();

            // One element is added for each of the twelve CheckMarkBoxState values, so the indexer
            // in DrawFlatCheckBox finds an entry for every state CheckBoxState can return.
            _appearance.CheckElements.Add(CheckMarkBoxState.CheckedDefault, InitializeCheckMarkElement(DefaultCheckboxRootPath + "Box\\Checked\\Default"));
            _appearance.CheckElements.Add(CheckMarkBoxState.CheckedHot, InitializeCheckMarkElement(DefaultCheckboxRootPath + "Box\\Checked\\Hot"));
            _appearance.CheckElements.Add(CheckMarkBoxState.CheckedHotPressed, InitializeCheckMarkElement(DefaultCheckboxRootPath + "Box\\Checked\\HotPressed"));
            _appearance.CheckElements.Add(CheckMarkBoxState.CheckedDisabled, InitializeCheckMarkElement(DefaultCheckboxRootPath + "Box\\Checked\\Disabled"));

            _appearance.CheckElements.Add(CheckMarkBoxState.UncheckedDefault, InitializeCheckMarkElement(DefaultCheckboxRootPath + "Box\\Unchecked\\Default"));
            _appearance.CheckElements.Add(CheckMarkBoxState.UncheckedHot, InitializeCheckMarkElement(DefaultCheckboxRootPath + "Box\\Unchecked\\Hot"));
            _appearance.CheckElements.Add(CheckMarkBoxState.UncheckedHotPressed, InitializeCheckMarkElement(DefaultCheckboxRootPath + "Box\\Unchecked\\HotPressed"));
            _appearance.CheckElements.Add(CheckMarkBoxState.UncheckedDisabled, InitializeCheckMarkElement(DefaultCheckboxRootPath + "Box\\Unchecked\\Disabled"));

            _appearance.CheckElements.Add(CheckMarkBoxState.IntermediateDefault, InitializeCheckMarkElement(DefaultCheckboxRootPath + "Box\\Intermediate\\Default"));
            _appearance.CheckElements.Add(CheckMarkBoxState.IntermediateHot, InitializeCheckMarkElement(DefaultCheckboxRootPath + "Box\\Intermediate\\Hot"));
            _appearance.CheckElements.Add(CheckMarkBoxState.IntermediateHotPressed, InitializeCheckMarkElement(DefaultCheckboxRootPath + "Box\\Intermediate\\HotPressed"));
            _appearance.CheckElements.Add(CheckMarkBoxState.IntermediateDisabled, InitializeCheckMarkElement(DefaultCheckboxRootPath + "Box\\Intermediate\\Disabled"));
        }
        #endregion

        #region ** Properties
        /// <summary>
        /// Gets or sets the data source object to which the control is bound.
        /// </summary>
        /// <seealso cref="DataField"/>
        /// <seealso cref="DisableOnNoData"/>
        [
            C1Description("C1TextBox.DataSource", "The data source object to which the control is bound."),
            C1Category("Data"), RefreshProperties(RefreshProperties.Repaint),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
            DefaultValue(null), MergableProperty(false),
            TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design")
        ]
        public object DataSource {
            get {
                return _dataSource;
            }
            set {
                // Assigning an equal source does nothing. InternalSetDataBinding stores
                // _dataSource directly only when it builds no binding; when it does add a binding,
                // the CollectionChanged handler records the source and member.
                if (!object.Equals(value, _dataSource))
                {
                    try
                    {
                        this.InternalSetDataBinding(value, _dataMember);
                        // Clearing the source also clears the member, so a later source does not
                        // pick up the old field.
                        if (value == null)
                            _dataMember = "";
                    }
                    catch (Exception)
                    {
                        //Rollback
                        _dataSource = value;
                        // On failure the new source is still kept and the member is cleared.
                        _dataMember = "";
                    }
                }
            }
        }    

        /// <summary>
        /// Gets or sets the field of the data source object to which the control is bound.
        /// </summary>
        /// <seealso cref="DataSource"/>
        /// <seealso cref="DisableOnNoData"/>
        [
            C1Description("C1TextBox.DataField", "The field of the data source object to which the control is bound."),
            C1Category("Data"), 
            DefaultValue(""), MergableProperty(false),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
            Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(UITypeEditor))
        ]
        public string DataField {
            get {
                return _dataMember;
            }
            set {
                // Without a source only the member is stored; a later DataSource assignment passes
                // _dataMember, so setting DataField to "Active" and then DataSource to a table
                // binds Value to that table's Active field.
                if (_dataSource == null) {
                    _dataMember = value;
                    return;
                }

                // _dataMember itself is not written here; a successful rebind updates it through
                // OnValueDataBindingsChanged, and on failure the binding is rebuilt with the
                // previous member.
                string oldDataMember = _dataMember;
                try
                {
                    this.InternalSetDataBinding(_dataSource, value);
                }
                catch (Exception)
                {
                    this.InternalSetDataBinding(_dataSource, oldDataMember);
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of the <see cref="Value"/> property.
        /// </summary>
        /// <remarks>
        /// When the type changes, the current value is converted to the new type
        /// if possible.
        /// </remarks>
        [
            C1Description("C1CheckBox.DataType", "Type of the Value property."), 
            C1Category("Data"), DefaultValue(typeof(Boolean)),
            TypeConverter(typeof(Design.DataTypeConverter))
        ]
        public Type DataType {
            get {
                return _dataType;
            }
            set {
                if (value != _dataType)
                {
                    // If the new type is the type of the value last assigned to Value, that
                    // original is restored before conversion: Value 1 (int) becomes "1" under
                    // string, and switching back to int starts again from the stored 1.
                    if ( _valOrg != null && value.Equals(_valOrg.GetType()))
                        _val = _valOrg;

                    // Values for which Util.IsObjectDbNull holds are left as they are, and object
                    // as the target type keeps the current value; neither ValueChanged nor a
                    // CheckState update happens here.
                    if (!Util.IsObjectDbNull(_val) && !value.Equals(typeof(object)))
                        _val = Util.ChangeType(_val, value, System.Globalization.CultureInfo.InvariantCulture);

                    this._dataType = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the control should be disabled when it is bound
        /// to an empty data source, i.e. <see cref="CurrencyManager.Count"/> = 0.
        /// </summary>
        [
            C1Description("C1TextBox.DisableOnNoData", "Gets or sets whether the text box should be disabled when it is bound to an empty data source, i.e. CurrencyManager.Count = 0."),
            C1Category("Behavior"),
            DefaultValue(true)
        ]
        public bool DisableOnNoData
        {
            get
            {
                return  _disableOnNoData;
            }
            set
            {
                if(_disableOnNoData != value)
                {
                    _disableOnNoData = value;

                    // The new setting is applied at once only on a visible control at run time;
                    // otherwise it takes effect at the next binding event that calls
                    // CheckDisableOnNoData.
                    if(this.Visible && ! this.DesignMode)
                        CheckDisableOnNoData();
                }
            }
        }

        /// <summary>
        /// Gets or sets the actual value that is bound to this binding.
        /// </summary>
        [
            C1Category("Data"), C1Description("C1TextBox.Value", "The main bindable property of a GaldaZo control."), 
            RefreshProperties(RefreshProperties.Repaint),Localizable(true),
            Bindable(true), TypeConverter(typeof(Design.MultitypeValueConverter)),
            Editor(typeof(Design.MultitypeValueEditor), typeof(UITypeEditor)),
        ]
        public object Value
        {
            get { return _val; }
            set
            {
                // ValueChanged is raised only for a real change, and _valOrg keeps the assigned
                // value as the restore point used by DataType.
                if (!object.Equals(_val, value))
                {
                    _val = value;
                    _valOrg = value;
                    OnValueChanged(EventArgs.Empty);
                }

                // CheckState is resynchronised on every assignment, including unchanged ones,
                // except when the assignment itself came from a check state change; that keeps the
                // translation from feeding back into CheckState.
                if (!inCheckedChange)
                    SetCheckedState();
            }
        }

        /// <summary>
        /// Occurs when the <see cref="Value"/> property has changed.
        /// </summary>
        [C1Category("Property Changed"), C1Description("C1CheckBox.ValueChanged", "Occurs when the Value property has changed.")]
        public event EventHandler ValueChanged;

        /// <summary>
        /// Raises the <see cref="ValueChanged"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(this, e);
        }

        /// <summary>Raises the Event CheckStateChanged.</summary>
        /// <param name="e">A System.EventArgs containing the event data.</param>
        protected override void OnCheckStateChanged(EventArgs e)
        {
            // Base runs first, so CheckStateChanged subscribers still see the previous Value.
            base.OnCheckStateChanged(e);
            // Skipped while SetCheckedState is setting CheckState from Value, so a stored value
            // that merely maps to a state is not replaced by that state's translated value.
            if (!inValueChanged)
            {
                inCheckedChange = true;
                Value = TranslateValues.CheckStateToValue(CheckState, DataType);
                inCheckedChange = false;
            }
        }

        /// <summary>
        /// Represents translation table used to convert data-bound values 
        /// and C1CheckBox states.
        /// </summary>
        [MergableProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Data"), C1Description("C1CheckBox.TranslateValues", "Translates between string values and check box states.")]
        public TranslateValues TranslateValues
        {
            get
            {
                // Created on first access and subscribed once; any later change to the table
                // re-derives CheckState from the current Value.
                if (_translateValues == null)
                {
                    _translateValues = new TranslateValues();
                    _translateValues.Changed += new EventHandler(OnTranslateValuesChanged);
                }
                return _translateValues;
            }
        }
        #endregion

        #region ** Visual style support
        private VisualStyle _visualStyle;
        private IVsrCheckBox _visualStyleRenderer;
        private AmbientPropertyWatcher _visualStylePropertyMonitor;
        /// <summary>
        /// Set for the duration of a VisualStyle assignment; any nested VisualStyle assignment made
        /// while the renderer updates or resets properties is ignored.
        /// </summary>
        private bool _propertyAssignment = false;
        /// <summary>
        /// Between BeginInit and EndInit, OnVisualStyleChanged(bool) leaves UseVisualStyleBackColor
        /// unchanged.
        /// </summary>
        private bool _initializing = false;

        /// <summary>
        /// Defines the way control visual elements are rendered: native OS-visual styles are used or the values of the BorderColor, BorderWidth, etc. properties.
        /// </summary>
        /// <remarks>
        /// <para>Setting VisualStyle to the <see cref="VisualStyle.Custom"/> value resets the styled properties.</para>
        /// <para>Setting VisualStyle to another value also sets the <see cref="VisualStyleBaseStyle"/> property
        /// to the same value and applies the style's properties.</para>
        /// </remarks>
        [C1Category("Appearance"),
        C1Description("Common.VisualStyle", "Gets or sets the visual style of the control."),
        MergableProperty(true),
        RefreshProperties(RefreshProperties.Repaint)
        ]
        public VisualStyle VisualStyle
        {
            get
            {
                return _visualStyle;
            }
            set
            {
                // Re-assigning the current style, or any assignment made during another one, is a
                // no-op.
                if ( ! _propertyAssignment && this.VisualStyle != value)
                {
                    try
                    {
                        _propertyAssignment = true;

                        // _visualStyle is set before VisualStyleBaseStyle, so the base style
                        // setter's own event check compares equal values and VisualStyleChanged is
                        // raised once, by the call below.
                        _visualStyle = value;

                        // Custom keeps the current renderer and only resets its styled properties;
                        // any other value first switches the renderer through VisualStyleBaseStyle
                        // so that UpdateProperties applies the new style's values.
                        if (_visualStyle == VisualStyle.Custom)
                            _visualStyleRenderer.ResetProperties(this);
                        else
                        {
                            VisualStyleBaseStyle = value;
                            _visualStyleRenderer.UpdateProperties(this);
                            OnVisualStyleChanged(true);
                        }
                        OnVisualStyleChanged(EventArgs.Empty);
                    }
                    finally
                    {
                        // The flag is cleared in finally so a throwing renderer does not leave
                        // later assignments blocked.
                        _propertyAssignment = false;
                    }
                }
            }
        }

        /// <summary>
        /// Occurs when the <see cref="VisualStyle"/> property has changed.
        /// </summary>
        [C1Category("Property Changed"), C1Description("Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
        public event EventHandler VisualStyleChanged;

        /// <summary>
        /// Raises the <see cref="VisualStyleChanged"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnVisualStyleChanged(EventArgs e)
        {
            if (VisualStyleChanged != null)
                VisualStyleChanged(this, e);
        }

        /// <summary>
        /// Gets or sets the border style of the control.
        /// </summary>
        [DefaultValue(null)]
        public BorderStyle BorderStyle
        {
            get
            {
                return borderStyle;
            }
            set
            {
                if (borderStyle != value)
                {
                    // An explicit border style that the current style does not define switches the
                    // control to VisualStyle.Custom before it is stored.
                    if (_visualStyleRenderer.IsStyledProperty("BorderStyle")
                        && !_visualStyleRenderer.PropertyHasStyleValue(this, "BorderStyle", value))
                        VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                    borderStyle = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Serializes the BorderStyle property if its <see cref="VisualStyle"/> does not define one.
        /// </summary>
        /// <returns><b>true</b> if BorderStyle must be serialized, <b>false</b> otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeBorderStyle()
        {
            // A value the current style defines is not serialized; otherwise only a value other
            // than None is.
            if (_visualStyleRenderer.PropertyHasStyleValue(this, "BorderStyle", borderStyle))
                return false;
            return borderStyle != BorderStyle.None;
        }

        /// <summary>
        /// Resets the BorderStyle property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected void ResetBorderStyle()
        {
            borderStyle = BorderStyle.None;
        }

        /// <summary>
        /// Gets or sets the border color of the control.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Common.BorderColor", "Gets or sets the border color of the control.")]
        [MergableProperty(true), RefreshProperties(RefreshProperties.Repaint)]
        public Color BorderColor
        {
            get
            {
                // The stored colour is returned when a non-Custom style defines it or when it
                // differs from the default; otherwise the renderer's default is used, so a Custom
                // control still holding WindowFrame reports DefaultBorderColor.
                if (VisualStyle != VisualStyle.Custom && _visualStyleRenderer.PropertyHasStyleValue(this, "BorderColor", borderColor))
                    return borderColor;
                if (ShouldSerializeBorderColor()) 
                    return borderColor;
                return _visualStyleRenderer.DefaultBorderColor;
            }
            set
            {
                // Unlike BorderStyle there is no equality check, so assigning the current colour
                // still runs the style check and repaints.
                if (_visualStyleRenderer.IsStyledProperty("BorderColor")
                    && !_visualStyleRenderer.PropertyHasStyleValue(this, "BorderColor", value))
                    VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
                borderColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Serializes the BorderColor property if its <see cref="VisualStyle"/> does not define one.
        /// </summary>
        /// <returns><b>true</b> if BorderColor must be serialized, <b>false</b> otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeBorderColor()
        {
            // Same rule as ShouldSerializeBorderStyle, with SystemColors.WindowFrame as the
            // default.
            if (_visualStyleRenderer.PropertyHasStyleValue(this, "BorderColor", borderColor))
                return false;
            return borderColor != SystemColors.WindowFrame;
        }

        /// <summary>
        /// Resets the BorderColor property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected void ResetBorderColor()
        {
            borderColor = SystemColors.WindowFrame;
        }

        /// <summary>
        /// Resets the Visual Style property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void ResetVisualStyle()
        {
            // While the ambient VisualStyle can be applied, a reset does nothing; otherwise the
            // control goes to Custom and the watcher is refreshed.
            if (_visualStylePropertyMonitor.CanApply)
                return;
            this.VisualStyle = VisualStyle.Custom;
            _visualStylePropertyMonitor.Refresh();
        }

        /// <summary>
        /// Serializes the Visual Style property of the control if it is not ambient property.
        /// </summary>
        /// <returns><b>true</b> if the control is serialized, <b>false</b> otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool ShouldSerializeVisualStyle()
        {
            // An ambient style is not serialized, and Custom counts as the default.
            if (_visualStylePropertyMonitor.CanApply)
                return false;

            return this.VisualStyle != VisualStyle.Custom;
        }

        /// <summary>
        /// Gets or sets the visual style used by the renderer of the control.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never),
        RefreshProperties(RefreshProperties.Repaint), Browsable(false)]
        public VisualStyle VisualStyleBaseStyle
        {
            get
            {
                return _visualStyleRenderer.VisualStyle;
            }
            set
            {
                // The renderer is replaced only when the style actually changes;
                // VisualStyleChanged is raised whenever the new base style differs from
                // VisualStyle, such as Office2010Blue under a Custom VisualStyle.
                if (_visualStyleRenderer.VisualStyle != value)
                {
                    _visualStyleRenderer = (IVsrCheckBox)VisualStyleDescriptor.GetRenderer(this.GetType(), value, null);
                }
                if (_visualStyle != value)
                {
                    OnVisualStyleChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Resets the Visual Style Base Style property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void ResetVisualStyleBaseStyle()
        {
            // Like ResetVisualStyle, nothing is reset while the ambient style applies.
            if (_visualStylePropertyMonitor.CanApply)
                return;
            VisualStyleBaseStyle = VisualStyle.System;
        }

        /// <summary>
        /// Serializes the Visual Style Base Style property of the control if it is not ambient property.
        /// </summary>
        /// <returns><b>true</b> if the control is serialized, <b>false</b> otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool ShouldSerializeVisualStyleBaseStyle()
        {
            if (_visualStylePropertyMonitor.CanApply)
                return false;
            return (VisualStyleBaseStyle != VisualStyle.System);
        }

        /// <summary>
        /// For internal use.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new bool UseVisualStyleBackColor
        {
            // Re-declared only to hide the property from the designer and from IntelliSense; both
            // accessors forward to the base property.
            get
            {
                return base.UseVisualStyleBackColor;
            }
            set
            {
                base.UseVisualStyleBackColor = value;
            }
        }

        /// <summary> 
        /// For internal use.
        /// </summary>
        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            // A back colour the style does not define switches the control to Custom, unless the
            // ambient style watcher can apply.
            if (!_visualStylePropertyMonitor.CanApply
                && _visualStyleRenderer.IsStyledProperty("BackColor")
                && !_visualStyleRenderer.PropertyHasStyleValue(this, "BackColor", this.BackColor))
                VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
            // UseVisualStyleBackColor is then set to false, unless the control is initializing.
            OnVisualStyleChanged(false);
        }

        #endregion

        #region Unboundedly resizable

        /// <summary>
        /// Handles Layout event.
        /// </summary>
        /// <param name="levent"></param>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            // An empty rectangle marks the check bounds as stale; they can only be recomputed in
            // OnPaint, because GetCheckBounds needs PaintEventArgs.
            _checkBoxBounds = new Rectangle();
        }

        private void DrawParentBackground(PaintEventArgs e, Rectangle bounds)
        {
            if(this.Parent != null)
            {
                // The graphics are shifted by the control's offset so the parent paints itself,
                // background first, at this control's location; a control at (10,20) with clip
                // (0,0,50,16) asks the parent to paint (10,20,50,16). The container restores the
                // original transform.
                GraphicsContainer gs = e.Graphics.BeginContainer();
                e.Graphics.TranslateTransform(-this.Left, -this.Top);
                Rectangle newClip = e.ClipRectangle;
                newClip.Offset(this.Left, this.Top);
                PaintEventArgs relativeEA = new PaintEventArgs(e.Graphics, newClip);
                InvokePaintBackground(this.Parent, relativeEA);
                InvokePaint(this.Parent, relativeEA);
                e.Graphics.EndContainer(gs);
            }
        }

        private const string RESOURCE_BASE = "C1.Win.GaldaZo.Resources.";

        private Image GetImage(string resourceName)
        {
            Assembly myAssembly = Assembly.GetAssembly(typeof(C1CheckBox));
            // Reads an embedded bitmap from this assembly's manifest resources and turns white
            // transparent.
            Bitmap bmp = new Bitmap(myAssembly.GetManifestResourceStream(resourceName));
            if (bmp != null)
                bmp.MakeTransparent(Color.White);
            return bmp;
        }

        private Point GetCenteredPosition(Rectangle bounds, Size imageSize)
        {
            int x = 0;
            int y = 0;
            // Integer division centres the image: bounds (2,3,13,13) and a 9x9 image give x =
            // 2+6-4 = 4 and y = 3+6-4 = 5.
            x = (bounds.Left + bounds.Width / 2) - imageSize.Width / 2;
            y = (bounds.Top + bounds.Height / 2);
            y -= imageSize.Height / 2;
            return new Point(x, y);
        }

        private Image MakeColoredImage(Bitmap bmp, Color foreColor)
        {
            // Transparent means the glyph keeps its own colours and the same bitmap is returned.
            if (foreColor == Color.Transparent)
                return bmp;

            // Every call builds a new bitmap pixel by pixel: pixels that are exactly opaque black
            // take the element's fore colour, and all others, including transparent ones, are
            // copied unchanged.
            Bitmap newImage = new Bitmap(bmp.Width, bmp.Height);

            for (int i = 0; i < bmp.Width; ++i)
                for (int j = 0; j < bmp.Height; ++j)
                {
                    Color pixel = bmp.GetPixel(i, j);
                    if (pixel.ToArgb() == Color.Black.ToArgb())
                        newImage.SetPixel(i, j, foreColor);
                    else
                        newImage.SetPixel(i, j, pixel);
                }

            return newImage;
        }

        private void DrawFlatCheckBox(Graphics graph)
        {
            // The Dictionary indexer throws for a missing key, so this relies on
            // InitializeCheckMarksElements having added an element for every state.
            C1.Framework.Element e = _appearance.CheckElements[CheckBoxState];
            if (e != null)
                e.Render(graph, _checkBoxBounds);
            
            // An unchecked box is only the element; Checked draws the check glyph and
            // Indeterminate the intermediate glyph.
            if(this.CheckState != CheckState.Unchecked)
            {
                Image img = null;
                if(this.CheckState == CheckState.Checked)
                    img = _appearance.CheckedGlyph;
                else if(this.CheckState == CheckState.Indeterminate)
                    img = _appearance.IntermediateGlyph;

                // The glyph is recoloured with the current state's ForeColor, so each themed state
                // tints the mark its own way.
                if(img is Bitmap)
                    img = MakeColoredImage((Bitmap)img, e.Style.ForeColor);

                if(img != null)
                    graph.DrawImageUnscaled(img, GetCenteredPosition(_checkBoxBounds, img.Size));
            }
        }

        /// <summary>
        /// Default OnPaint event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Normal appearance paints the label and box; the else branch paints the button form.
            if (Appearance == Appearance.Normal)
            {
                // Bounds are computed lazily on the first paint after a layout; they stay empty if
                // GetCheckBounds cannot find the framework's layout data.
                if(_checkBoxBounds.IsEmpty)
                    _checkBoxBounds = GetCheckBounds(e);

                // The themed flat box is drawn only with an applied theme, a non-empty Box
                // subtree, known bounds and Flat style; any miss falls back to base painting.
                if (_useTheme && _appearance.FlatLook && !_checkBoxBounds.IsEmpty && this.FlatStyle == FlatStyle.Flat)
                {
                    // A transparent back colour is emulated by having the parent paint underneath.
                    if(this.BackColor != Color.Transparent)
                        e.Graphics.FillRectangle(new SolidBrush(this.BackColor), e.ClipRectangle);
                    else
                        DrawParentBackground(e, _checkBoxBounds);

                    // Base painting is clipped to exclude the box so the native box is not drawn;
                    // for boxes narrower than 13 a 20x20 square centred on the box is excluded as
                    // well, so bounds (0,2,10,10) also exclude (-5,-3,20,20).
                    Region clip = e.Graphics.Clip;
                    Region umbrella = new Region(e.ClipRectangle);
                    umbrella.Exclude(_checkBoxBounds);
                    if(_checkBoxBounds.Width < 13)
                        umbrella.Exclude(new Rectangle(_checkBoxBounds.Location.X + _checkBoxBounds.Width/2 - 10, _checkBoxBounds.Location.Y + _checkBoxBounds.Height/2 - 10, 20, 20));
                    e.Graphics.Clip = umbrella;
                    base.OnPaint(e);
                    // The clip is restored before the flat box is drawn on top of the base
                    // painting.
                    e.Graphics.Clip = clip;
                    DrawFlatCheckBox(e.Graphics);
                }
                else
                    base.OnPaint(e);

                // The border is drawn last, over the full client size, and only when the renderer
                // allows it and BorderStyle is not None.
                if(_visualStyleRenderer.CanDrawBorder(this))
                {
                    if(BorderStyle != BorderStyle.None)
                    {
                        Rectangle r = new Rectangle(0, 0, this.Bounds.Width, this.Bounds.Height);
                        _visualStyleRenderer.DrawBorder(this, e.Graphics, r);
                    }
                }
            }
            else
            {
                if(this.Parent != null)
                {
                    // For Button appearance the parent is painted behind the control when the back
                    // colour is transparent or the themed button has rounded corners, so areas the
                    // button does not cover show the parent.
                    if(this.BackColor == Color.Transparent || (_buttonDescr != null && _buttonDescr.Corners > 0))
                    {
                        GraphicsContainer gs = e.Graphics.BeginContainer();
                        e.Graphics.TranslateTransform(-this.Left, -this.Top);
                        Rectangle newClip = e.ClipRectangle;
                        newClip.Offset(this.Left, this.Top);
                        PaintEventArgs relativeEA = new PaintEventArgs(e.Graphics, newClip);
                        InvokePaintBackground(this.Parent, relativeEA);
                        InvokePaint(this.Parent, relativeEA);
                        e.Graphics.EndContainer(gs);
                    }
                }
            
                // Styled button drawing applies only to Standard flat style. With a theme, the
                // button renderer is built from _buttonDescr and given Checked; without one, the
                // check box renderer draws with a button renderer for the current base style and
                // the full CheckState.
                if(_visualStyleRenderer.StyledButtons && this.FlatStyle == FlatStyle.Standard)
                {
                    if (_useTheme)
                    {
                        IVsrButton rButton = (IVsrButton)VisualStyleDescriptor.GetRenderer(typeof(C1Button), VisualStyle.Office2010Blue, _buttonDescr);
                        rButton.DrawButton(e.Graphics, this, _isMouseOver, this.Checked);
                    }
                    else
                    {
                        IVsrButton rButton = (IVsrButton)VisualStyleDescriptor.GetRenderer(typeof(C1Button), this.VisualStyleBaseStyle, null);
                        _visualStyleRenderer.DrawButton(e.Graphics, this, _isMouseOver, CheckState, rButton);
                    }
                }
                else
                    base.OnPaint(e);
            }
        }

        /// <summary>Raises the Event CheckedChanged.</summary>
        /// <param name="e">A System.EventArgs containing the event data.</param>
        protected override void OnCheckedChanged(EventArgs e)
        {
            // Unlike OnCheckStateChanged, Value is updated before base runs, so CheckedChanged
            // subscribers already see the new Value.
            if (!inValueChanged)
            {
                inCheckedChange = true;
                // Writes the TranslateValues result. OnCheckStateChanged writes the same value for
                // the same change, so ValueChanged is raised once.
                Value = TranslateValues.CheckStateToValue(CheckState, DataType);
                inCheckedChange = false;
            }
            base.OnCheckedChanged(e);
        }

        /// <summary>Raises the MouseEnter event.</summary>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);

            // This flag only feeds the Button-appearance drawing in OnPaint.
            _isMouseOver = true;
            this.Invalidate();
        }

        /// <summary>Raises the MouseLeave event.</summary>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            _isMouseOver = false;
            // While the left button is still held after a press on the box, leaving the control
            // keeps the box's hot flag.
            if (!_isMouseDown)
                _isMouseDnCheckBox = false;

            this.Invalidate();
        }

        /// <summary>Raises the MouseDown event.</summary>
        /// <param name="mevent">A MouseEventArgs that contains the event data.</param>
        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            base.OnMouseDown(mevent);
            if (mevent.Button == MouseButtons.Left)
            {
                // Only a left press inside the box starts the pressed state; before the first
                // paint the bounds are empty and no press matches.
                if (_checkBoxBounds.Contains(mevent.Location))
                {
                    _isMouseDown = true;
                    _isMouseDnCheckBox = true;
                    this.Invalidate();
                }
            }
        }

        /// <summary>Raises the MouseUp event.</summary>
        /// <param name="mevent">A MouseEventArgs that contains the event data.</param>
        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            base.OnMouseUp(mevent);

            if(_isMouseDown)
            {
                _isMouseDown = false;
                // Releasing outside the box also clears the hot flag.
                if(!_checkBoxBounds.Contains(mevent.Location))
                    _isMouseDnCheckBox = false;
                this.Invalidate();
            }
        }

        /// <summary>Raises the MouseMove event.</summary>
        /// <param name="mevent">A MouseEventArgs that contains the event data.</param>
        protected override void OnMouseMove(MouseEventArgs mevent)
        {
            base.OnMouseMove(mevent);

            // The flag follows whether the pointer is over the box, and a repaint is requested
            // only when that changes.
            bool isMouseOverCheckBox = _checkBoxBounds.Contains(mevent.Location);

            if(isMouseOverCheckBox != _isMouseDnCheckBox)
            {
                _isMouseDnCheckBox = isMouseOverCheckBox;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Extra width, in pixels, added to the measured text for Button appearance.
        /// </summary>
        private const int CHKBOX_SIZE_EXTRA_PADDING = 8;
        /// <summary>
        /// Returns the ideal proposed size.
        /// </summary>
        /// <param name="proposedSize">ProposedSize.</param>
        /// <returns>Size.</returns>
        public override Size GetPreferredSize(Size proposedSize)
        {
            Size result = base.GetPreferredSize(proposedSize);
            // Only an auto-sized button with a non-System base style is widened: text measuring
            // 41.3 wide becomes 42 + 8 + Padding.Horizontal, for example 56 with 3-pixel side
            // padding, if that exceeds the base width.
            if (this.AutoSize && Appearance == Appearance.Button)
            {
                if (VisualStyleBaseStyle != VisualStyle.System)
                {
                    using (Graphics graph = this.CreateGraphics())
                    {
                        SizeF sizeF = graph.MeasureString(this.Text, this.Font);
                        result.Width = Math.Max(result.Width, (int)Math.Ceiling(sizeF.Width) + CHKBOX_SIZE_EXTRA_PADDING + Padding.Horizontal);
                    }
                }
            }
            return result;
        }
        #endregion

        #region Internal Private

        #region PaintCheckBox internal class

        private Rectangle GetCheckBounds(PaintEventArgs e)
        {
            // Asks ButtonBase's non-public layout adapter to lay the control out for this paint
            // and reads the check rectangle from the result. Each step is guarded, so any member
            // not found returns an empty rectangle, which keeps OnPaint on base painting and
            // retries on the next paint.
            Rectangle checkBounds = new Rectangle();

            // this next bit is not great but it works
            PropertyInfo adapterProperty = typeof(ButtonBase).GetProperty("Adapter", BindingFlags.NonPublic | BindingFlags.Instance);
            if(adapterProperty != null)
            {
                object adapterObject = adapterProperty.GetValue(this, null);
                if(adapterObject != null)
                {
                    Type adapterType = adapterObject.GetType();
                    MethodInfo layoutMethod = adapterType.GetMethod("Layout", BindingFlags.NonPublic | BindingFlags.Instance);
                    if(layoutMethod != null)
                    {
                        object invokeObject = layoutMethod.Invoke(adapterObject, new object[] {e});
                        if(invokeObject != null)
                        {
                            // A themed box size replaces the framework's checkSize before the
                            // inner Layout runs, so the returned bounds fit the themed box.
                            if(_appearance.CheckBoxSize != 0)
                            {
                                FieldInfo layoutCheckInfo = invokeObject.GetType().GetField("checkSize", BindingFlags.NonPublic | BindingFlags.Instance);
                                if(layoutCheckInfo != null)
                                    layoutCheckInfo.SetValue(invokeObject, _appearance.CheckBoxSize);
                            }
                            MethodInfo checkedLayoutMethod = invokeObject.GetType().GetMethod("Layout", BindingFlags.NonPublic | BindingFlags.Instance);
                            if(checkedLayoutMethod != null)
                            {
                                object checkedLayoutObj = checkedLayoutMethod.Invoke(invokeObject, null);
                                if(checkedLayoutObj != null)
                                {
                                    FieldInfo checkboundsInfo = checkedLayoutObj.GetType().GetField("checkBounds", BindingFlags.NonPublic | BindingFlags.Instance);
                                    if(checkboundsInfo != null)
                                    {
                                        object checkboundsObj = checkboundsInfo.GetValue(checkedLayoutObj);
                                        if(checkboundsObj is Rectangle)
                                            checkBounds = (Rectangle)checkboundsObj;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return checkBounds;
        }

        /// <summary>
        /// FlatCheckAppearance encapsulates custom button appearance information.
        /// </summary>
        internal class FlatCheckAppearance
        {
            /// <summary>
            /// Holds the themed box settings; they stay zero, false and null until ThemeChanged
            /// reads a Box subtree.
            /// </summary>
            public FlatCheckAppearance() {}

            internal int Corners
            {
                get
                {
                    return _corners;
                }
                set
                {
                    _corners = value;
                }
            }

            internal bool FlatLook
            {
                get
                {
                    return _flatLook;
                }
                set
                {
                    _flatLook = value;
                }
            }
            internal int CheckBoxSize
            {
                get
                {
                    return _checkBoxSize;
                }
                set
                {
                    _checkBoxSize = value;
                }
            }

            internal Image CheckedGlyph
            {
                get
                {
                    return _checkedGlyph;
                }
                set
                {
                    _checkedGlyph = value;
                }
            }

            internal Image IntermediateGlyph
            {
                get
                {
                    return _intermediateGlyph;
                }
                set
                {
                    _intermediateGlyph = value;
                }
            }

            /// <summary>
            /// Maps each box state to its themed element; filled by InitializeCheckMarksElements
            /// and read by DrawFlatCheckBox.
            /// </summary>
            internal Dictionary<CheckMarkBoxState, C1.Framework.Element> CheckElements = new Dictionary<CheckMarkBoxState, C1.Framework.Element>();
            
            private int _corners = 0;
            private bool _flatLook = false;
            private int _checkBoxSize = 0;
            private System.Drawing.Image _checkedGlyph = null;
            private System.Drawing.Image _intermediateGlyph = null;
        }
        #endregion

        #region Private members

        /// <summary>
        /// Keys of CheckElements: three check states, each with default, hot, pressed and disabled
        /// variants.
        /// </summary>
        internal enum CheckMarkBoxState
        {
            CheckedDefault = 0,
            CheckedHot,
            CheckedHotPressed,
            CheckedDisabled,
            UncheckedDefault,
            UncheckedHot,
            UncheckedHotPressed,
            UncheckedDisabled,
            IntermediateDefault,
            IntermediateHot,
            IntermediateHotPressed,
            IntermediateDisabled
        };

        /// <summary>
        /// Gets the state of the check mark box used to pick its themed element.
        /// </summary>
        private CheckMarkBoxState CheckBoxState
        {
            get
            {
                // Precedence in every group is disabled, then pressed, then hot, then default, so
                // a checked, enabled control with the button down is CheckedHotPressed even after
                // the pointer leaves the box. Indeterminate falls to the last group.
                if(CheckState == CheckState.Checked)
                {
                    if (!this.Enabled)
                        return CheckMarkBoxState.CheckedDisabled;
                    else if (_isMouseDown)
                        return CheckMarkBoxState.CheckedHotPressed;
                    else if (_isMouseDnCheckBox)
                        return CheckMarkBoxState.CheckedHot;
                    else
                        return CheckMarkBoxState.CheckedDefault;
                }
                else if(CheckState == CheckState.Unchecked)
                {
                    if(!this.Enabled)
                        return CheckMarkBoxState.UncheckedDisabled;
                    else if(_isMouseDown)
                        return CheckMarkBoxState.UncheckedHotPressed;
                    else if(_isMouseDnCheckBox)
                        return CheckMarkBoxState.UncheckedHot;
                    else
                        return CheckMarkBoxState.UncheckedDefault;
                }
                else
                {
                    if(!this.Enabled)
                        return CheckMarkBoxState.IntermediateDisabled;
                    else if(_isMouseDown)
                        return CheckMarkBoxState.IntermediateHotPressed;
                    else if(_isMouseDnCheckBox)
                        return CheckMarkBoxState.IntermediateHot;
                    else
                        return CheckMarkBoxState.IntermediateDefault;
                }
            }
        }
        
        #endregion

        #region Appearance members
        /// <summary>
        /// Written by ThemeChanged and read by OnPaint, DrawFlatCheckBox and GetCheckBounds.
        /// </summary>
        internal FlatCheckAppearance _appearance = new FlatCheckAppearance();
        private BorderStyle borderStyle = BorderStyle.None;

        private Color borderColor = SystemColors.WindowFrame;
        #endregion

        #region State members
        /// <summary>
        /// Empty means stale; OnLayout empties it and OnPaint refills it, and the mouse handlers
        /// hit-test against it.
        /// </summary>
        private Rectangle _checkBoxBounds = new Rectangle();
        private bool _isMouseDnCheckBox = false;
        private bool _isMouseDown = false;
        private bool _isMouseOver = false;
        #endregion

        #endregion

        #region Data binding support 
        private void InternalSetDataBinding(object source, string member)
        {
            // At most one Value binding exists: the old one is removed first, which raises
            // CollectionChanged and unhooks its manager's events.
            Binding existingValueBinding = this.DataBindings["Value"];

            if (existingValueBinding != null)
                this.DataBindings.Remove(existingValueBinding);

            // A binding is built only when the source is not null-like and the member is
            // non-empty; adding it raises CollectionChanged, which records _dataSource and
            // _dataMember. Otherwise only the source is stored here.
            if (!Util.IsObjectDbNull(source) && !Util.IsStringEmpty(member))
            {
                // Add new one
                this.DataBindings.Add(new Binding("Value", source, member));
                CheckDisableOnNoData();
            }
            else
            {
                _dataSource = source;
            }
        }

        private object _dataSource = null;
        private string _dataMember = "";

        private Type _dataType = typeof(bool);

        private object	_val = null;
        private object _valOrg = null;

        private TranslateValues	_translateValues = null;
        private bool inValueChanged = false;
        private bool inCheckedChange = false;

        private bool _disableOnNoData = true;
        private bool _isDisabled = false; // is true when the control was disabled because it is bound to no data

        /// <summary>
        /// FlatStyle saved before a theme forced Flat; ThemeChanged restores it.
        /// </summary>
        private FlatStyle flatStyle = FlatStyle.Standard;

        private BindingManagerBase CheckDisableOnNoData()
        {
            Binding b = DataBindings["Value"];

            if (b != null)
            {
                BindingManagerBase bmb = b.BindingManagerBase;

                if (bmb != null)
                {
                    bool currentlyEnabled = this.Enabled;

                    // The control is disabled for an empty list or no current position, at run
                    // time and only if it is currently enabled; it is re-enabled only if this
                    // method disabled it, so a control disabled elsewhere stays disabled. An empty
                    // list gives Count 0 and disables it; adding a row gives Count 1 and Position
                    // 0 and re-enables it.
                    if (_disableOnNoData && (bmb.Count == 0 || bmb.Position == -1) && !this.DesignMode)
                    {
                        if (currentlyEnabled)
                        {
                            _isDisabled = true;
                            this.Enabled = false;
                        }
                    }
                    else if (!currentlyEnabled && _isDisabled)
                    {
                        _isDisabled = false;
                        this.Enabled = true;
                    }

                    // The manager is returned so the caller can subscribe to it; null means no
                    // Value binding or no manager.
                    return bmb;
                }
            }

            return null;
        }

        private void ItemBindingChanged(object sender, EventArgs e)
        {
            CheckDisableOnNoData();
        }

        private void MemberBindingChanged(object sender, ItemChangedEventArgs e)
        {
            CheckDisableOnNoData();
        }

        private void ConnectToBindingManagerBase(BindingManagerBase bmb)
        {
            if (bmb is CurrencyManager)
            {
                CurrencyManager cm = (CurrencyManager)bmb;

                // Removing before adding keeps exactly one subscription when this runs for the
                // same manager again; removing a handler that is not attached does nothing. A
                // CurrencyManager is watched through ItemChanged, any other manager through
                // PositionChanged.
                cm.ItemChanged -= new ItemChangedEventHandler(MemberBindingChanged);
                cm.ItemChanged += new ItemChangedEventHandler(MemberBindingChanged);
            }
            else
            {
                bmb.PositionChanged -= new EventHandler(ItemBindingChanged);
                bmb.PositionChanged += new EventHandler(ItemBindingChanged);
            }
        }
        private void OnValueDataBindingsChanged(object o, CollectionChangeEventArgs e)
        {
            //first unsubscribe from _bmb's events
            if (e.Action == CollectionChangeAction.Remove)
            {
                // On removal the handlers are detached from the removed binding's manager,
                // mirroring ConnectToBindingManagerBase.
                if (e.Element is Binding && ((Binding)e.Element).BindingManagerBase != null)
                {
                   BindingManagerBase _bmb = ((Binding)e.Element).BindingManagerBase;
                   if (!this.DesignMode && _bmb != null)
                   {
                       if (_bmb is CurrencyManager)
                       {
                           ((CurrencyManager)_bmb).ItemChanged -= new ItemChangedEventHandler(MemberBindingChanged);
                       }
                       else
                       {
                           _bmb.PositionChanged -= new EventHandler(ItemBindingChanged);
                       }
                   }
                }
            }
           //then check is there a binding on "Value"
           Binding valueBinding  = this.DataBindings["Value"];
           // Changes to bindings of other properties are ignored, but a change with no element,
           // such as a refresh, is still processed.
           if (valueBinding != null)
           {
               //check is this binding changed
               if (!(e.Element == null) && !(e.Element.Equals(valueBinding)))
                   return;

               // The recorded source and member are taken from the live binding, so DataSource and
               // DataField report what is actually bound.
               _dataSource = valueBinding.DataSource;
               _dataMember = valueBinding.BindingMemberInfo.BindingMember;
               BindingManagerBase bmb = CheckDisableOnNoData();

               if (bmb != null && !this.DesignMode)
               {
                   ConnectToBindingManagerBase(bmb);
               }
           }
           else
               _dataMember = "";
        }

        private void OnTranslateValuesChanged(object sender, EventArgs e)
        {
            // Re-derives CheckState from the current Value with the changed table.
            SetCheckedState();
        }

        private void SetCheckedState()
        {
            // The flag stops OnCheckedChanged and OnCheckStateChanged from writing Value back;
            // finally clears it even when the translation throws. ThreeState is passed so the
            // translation knows whether Indeterminate is allowed.
            inValueChanged = true;
            try
            {
                CheckState = TranslateValues.ValueToCheckState(_val, this.ThreeState);
            }
            finally
            {
                inValueChanged = false;
            }
        }
        #endregion

        #region ISupportInitialize Members
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        void ISupportInitialize.BeginInit()
        {
            // BeginInit and EndInit only toggle the flag; nothing deferred is replayed on EndInit.
            _initializing = true;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        void ISupportInitialize.EndInit()
        {
            _initializing = false;
        }
        #endregion

        #region Visual Style Base Style helper methods
        private void OnVisualStyleChanged(bool forceUseVisualStyleBackColor)
        {
            // During initialization UseVisualStyleBackColor is left at whatever value
            // initialization assigns.
            if (!_initializing)
                UseVisualStyleBackColor = forceUseVisualStyleBackColor;
        }
        #endregion
    }
}
