/*
 * Defines the appearance settings for the expression editor as a theme made of nested style
 * objects. ExpressionEditorTheme creates six sub-styles in its constructor, and those sub-styles
 * may in turn hold further styles, such as the Hot and Selected item states and the six syntax
 * token styles. Every property is read and written by name through the base class's GetProperty
 * and SetProperty, so one string key links a getter, its setter and its IsDefaultProperty or
 * ResetProperty call. Each property has a matching ShouldSerialize and Reset pair. The designer
 * uses the pair to decide what to write and how to restore defaults. The default values are
 * written twice, once in the constructors and once in the Reset methods.
 */
using System.ComponentModel;
using System.Reflection;
using SmartAssembly.Attributes;
using C1.Framework;
using C1.Win.ExpressionEditor.Localization;

namespace C1.Win.ExpressionEditor.UI
{
    /// <summary>
    /// Defines appearance for <see cref="C1.Win.ExpressionEditor.ExpressionEditor"/>.
    /// </summary>
    public class ExpressionEditorTheme : C1.Win.C1Themes.BaseTheme
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ExpressionEditorTheme"/> class.
        /// </summary>
        /// <param name="prototype">The object <see cref="ExpressionEditorTheme"/> whose property settings are used to initialize the new instance of the <see cref="ExpressionEditorTheme"/> class.</param>
        public ExpressionEditorTheme(ExpressionEditorTheme prototype) : this((EditorThemeProvider)prototype.ThemeProvider)
        {
            // Copy runs only after the chained constructor has built fresh default sub-styles, so
            // the prototype's settings overwrite objects that already exist. A null prototype
            // fails when its ThemeProvider is read, before either constructor body runs. A
            // provider that is not an EditorThemeProvider fails at the cast.
            Copy(prototype);
        }

        /// <summary>
        /// Passes the provider and a null second argument to the base theme, then fills every style
        /// slot, so a new theme never starts with an empty sub-style.
        /// </summary>
        internal ExpressionEditorTheme(EditorThemeProvider provider)
            : base(provider, null)
        {
            Root = "C1ExpressionEditor\\C1ExpressionEditorStyles";

            // The ShouldSerialize and Reset methods below dereference these sub-styles with no
            // null check, so each one must be created here before any of them is called.
            SyntaxStyles = new SyntaxStyles();
            Popup = new PopupStyle();
            PopupItem = new PopupItemStyle();
            Editor = new EditorStyle();
            ErrorBar = new ErrorBarStyle();
            Tooltip = new TooltipStyle();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets SyntaxStyle object contains colors that determine the highlighting of syntax.
        /// </summary>
        [C1Description("ExpressionEditorTheme.SyntaxStyle", "Gets or sets SyntaxStyle object contains colors that determine the highlighting of syntax.")]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public SyntaxStyles SyntaxStyles
        {
            // The key "SyntaxStyles" must match the setter's key exactly, or the getter reads a
            // slot the setter never writes, and the cast then fails or returns null.
            get { return (SyntaxStyles)GetProperty("SyntaxStyles"); }
            // Replaces the whole nested style object. In contrast, ResetSyntaxStyle keeps the
            // current object and only resets its contents.
            set { SetProperty(value, "SyntaxStyles"); }
        }

        /// <summary>
        /// The Windows Forms designer finds this method by its name: ShouldSerialize followed by
        /// the property name. It returns true as soon as anything inside the nested syntax styles
        /// differs from its default, so untouched themes add nothing to designer code.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeSyntaxStyles()
        {
            return !SyntaxStyles.IsDefault;
        }

        /// <summary>
        /// Resets the existing SyntaxStyles object in place instead of assigning a new one, so any
        /// reference already held to it stays connected to the theme.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetSyntaxStyle()
        {
            SyntaxStyles.Reset();
        }

        /// <summary>
        /// Gets popup element style.
        /// </summary>
        [C1Description("ExpressionEditorTheme.Popup", "Gets or sets style contains display attributes that determine the appearance of popup element on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PopupStyle Popup
        {
            // Same keyed-store pattern as SyntaxStyles. Content visibility makes the designer
            // write the popup's individual properties instead of creating a new PopupStyle object.
            get { return (PopupStyle)GetProperty("Popup"); }
            set { SetProperty(value, "Popup"); }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializePopup()
        {
            // IsDefault is asked of the popup style as a whole, so one changed value inside it is
            // enough for the designer to descend into Popup.
            return !Popup.IsDefault;
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetPopup()
        {
            // Restores the popup style's contents to their defaults without changing which object
            // the theme holds.
            Popup.Reset();
        }

        /// <summary>
        /// Gets popup item style.
        /// </summary>
        [C1Description("ExpressionEditorTheme.PopupItem", "Gets or sets style contains display attributes that determine the appearance of popup item element on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PopupItemStyle PopupItem
        {
            // Holds the item style, which in turn owns the Hot and Selected sub-styles, so this
            // one property covers three levels of item appearance.
            get { return (PopupItemStyle)GetProperty("PopupItem"); }
            set { SetProperty(value, "PopupItem"); }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializePopupItem()
        {
            // Returns true when the item style, including its Hot and Selected states, reports any
            // non-default value.
            return !PopupItem.IsDefault;
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetPopupItem()
        {
            PopupItem.Reset();
        }

        /// <summary>
        /// Gets operands editor element style.
        /// </summary>
        [C1Description("ExpressionEditorTheme.Operands", "Gets or sets style contains display attributes that determine the appearance of text editor element on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public EditorStyle Editor
        {
            // Style of the text editor area. EditorStyle adds nothing to BaseTextStyle, so its
            // defaults are the inherited black ForeColor and the other base values.
            get { return (EditorStyle)GetProperty("Editor"); }
            set { SetProperty(value, "Editor"); }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeEditor()
        {
            // Serialized only when the editor style's IsDefault reports false.
            return !Editor.IsDefault;
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetEditor()
        {
            Editor.Reset();
        }

        /// <summary>
        /// Gets error element style.
        /// </summary>
        [C1Description("ExpressionEditorTheme.Operands", "Gets or sets style contains display attributes that determine the appearance of error bar element on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ErrorBarStyle ErrorBar
        {
            // Like Editor, ErrorBarStyle is a plain BaseTextStyle with no members of its own.
            get { return (ErrorBarStyle)GetProperty("ErrorBar"); }
            set { SetProperty(value, "ErrorBar"); }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeErrorBar()
        {
            // Serialized only when the error bar style's IsDefault reports false.
            return !ErrorBar.IsDefault;
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetErrorBar()
        {
            ErrorBar.Reset();
        }

        /// <summary>
        /// Gets suggestion tooltip element style.
        /// </summary>
        [C1Description("ExpressionEditorTheme.Operands", "Gets or sets style contains display attributes that determine the appearance of tooltip on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TooltipStyle Tooltip
        {
            // The tooltip style hides its Margins from the designer, so only its other text-style
            // settings are persisted through this property.
            get { return (TooltipStyle)GetProperty("Tooltip"); }
            set { SetProperty(value, "Tooltip"); }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeTooltip()
        {
            // Serialized only when the tooltip style's IsDefault reports false.
            return !Tooltip.IsDefault;
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetTooltip()
        {
            Tooltip.Reset();
        }

        #endregion
    }

    /// <summary>
    /// Defines expression editor operand appearance.
    /// </summary>
    public class EditorStyle : BaseTextStyle { }

    /// <summary>
    /// Defines error bar element appearance.
    /// </summary>
    public class ErrorBarStyle : BaseTextStyle { }

    /// <summary>
    /// Defines tooltip element appearance.
    /// </summary>
    public class TooltipStyle : BaseTextStyle
    {
        #region Constructors

        /// <summary>
        /// Internal, so code outside this assembly cannot create a tooltip style directly. It gets
        /// its defaults, such as the black ForeColor, from BaseTextStyle's constructor.
        /// </summary>
        internal TooltipStyle() { }

        #endregion

        #region Public Properties

        /// <summary>
        /// Overridden only to attach the attributes: Browsable false removes Margins from the
        /// property grid, and Hidden stops the designer from writing it. Reads and writes still go
        /// straight to the base value.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Thickness Margins
        {
            get { return base.Margins; }
            set { base.Margins = value; }
        }

        #endregion
    }

    /// <summary>
    /// Defines popup item element appearance.
    /// </summary>
    public class PopupItemStyle : BasePopupItemStyle
    {
        #region Constructors

        /// <summary>
        /// Sets Padding, Margins and Border to Thickness.Empty, the same values their Reset methods
        /// restore, so a freshly created item style counts as default.
        /// </summary>
        internal PopupItemStyle()
        {
            Padding = Thickness.Empty;
            Margins = Thickness.Empty;
            Border = Thickness.Empty;

            // Hot and Selected are separate plain BasePopupItemStyle objects, one for each item
            // state. They are created here because ShouldSerializeHot, ResetHot and the Selected
            // pair use them without null checks.
            Hot = new BasePopupItemStyle();
            Selected = new BasePopupItemStyle();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets text font of element.
        /// </summary>
        [C1Description("Style.Font", "Gets or sets text font of element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual System.Drawing.Font Font
        {
            // Stored under the key "Font". No font is assigned in the constructor, so the value
            // before any set depends on the base property store.
            get { return (System.Drawing.Font)GetProperty("Font"); }
            set { SetProperty(value, "Font"); }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeFont()
        {
            // True once the stored Font differs from the store's default for that key.
            return !IsDefaultProperty("Font");
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetFont()
        {
            // Reset writes SystemFonts.DefaultFont explicitly, so after a reset the item font is
            // the system default font object.
            ResetProperty("Font", System.Drawing.SystemFonts.DefaultFont);
        }

        /// <summary>
        /// Gets or sets the thickness of the padding between the element edges and its content.
        /// </summary>
        [C1Description("Style.Padding", "Gets or sets the thickness of the padding between the element edges and its content.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Thickness Padding
        {
            // Thickness is stored and read through the same keyed store. The getter's cast fails
            // if anything other than a Thickness is stored under "Padding".
            get { return (Thickness)GetProperty("Padding"); }
            set { SetProperty(value, "Padding"); }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializePadding()
        {
            // The designer writes Padding only after it has been changed away from its default.
            return !IsDefaultProperty("Padding");
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetPadding()
        {
            // Thickness.Empty here must match the constructor's Padding assignment, or a reset
            // item would differ from a new one.
            ResetProperty("Padding", Thickness.Empty);
        }

        /// <summary>
        /// Gets or sets the thickness of the margins around the element.
        /// </summary>
        [C1Description("Style.Margins", "Gets or sets the thickness of the margins around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Thickness Margins
        {
            // Unlike TooltipStyle and PopupStyle, the item style keeps Margins visible and
            // serializable.
            get { return (Thickness)GetProperty("Margins"); }
            set { SetProperty(value, "Margins"); }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeMargins()
        {
            return !IsDefaultProperty("Margins");
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetMargins()
        {
            // Restores Thickness.Empty, the same value set in the constructor.
            ResetProperty("Margins", Thickness.Empty);
        }

        /// <summary>
        /// Gets or sets the thickness of the border around the element.
        /// </summary>
        [C1Description("Style.Border", "Gets or sets the thickness of the border around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Thickness Border
        {
            // Border thickness, stored under "Border".
            get { return (Thickness)GetProperty("Border"); }
            set { SetProperty(value, "Border"); }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeBorder()
        {
            return !IsDefaultProperty("Border");
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetBorder()
        {
            // Restores Thickness.Empty, the same value set in the constructor.
            ResetProperty("Border", Thickness.Empty);
        }

        #endregion

        #region Object Model

        /// <summary>
        /// Gets or sets the style to be used when item is hot.
        /// </summary>
        [C1Description("Style.Hot", "Gets or sets the style to be used when item is hot.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BasePopupItemStyle Hot
        {
            // Style applied to an item in its hot state. Content visibility makes the designer
            // write its inner values rather than a new object.
            get { return (BasePopupItemStyle)GetProperty("Hot"); }
            set { SetProperty(value, "Hot"); }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeHot()
        {
            // True when any value in the hot sub-style differs from its default.
            return !Hot.IsDefault;
        }


        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetHot()
        {
            // Resets the hot sub-style's contents in place.
            Hot.Reset();
        }

        /// <summary>
        /// Gets or sets the style to be used when item is selected.
        /// </summary>
        [C1Description("Style.Selected", "Gets or sets the style to be used when item is selected.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BasePopupItemStyle Selected
        {
            // Style applied to an item in its selected state, stored separately from Hot so the
            // two states can differ.
            get { return (BasePopupItemStyle)GetProperty("Selected"); }
            set { SetProperty(value, "Selected"); }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeSelected()
        {
            // True when any value in the selected sub-style differs from its default.
            return !Selected.IsDefault;
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetSelected()
        {
            // Resets the selected sub-style's contents in place.
            Selected.Reset();
        }

        #endregion
    }

    /// <summary>
    /// Defines popup item element appearance.
    /// </summary>
    public class BasePopupItemStyle : BaseItemStyle { }

    /// <summary>
    /// Defines popup element appearance.
    /// </summary>
    public class PopupStyle : BasePropStyle
    {
        #region Public Properties

        /// <summary>
        /// Same hiding pattern as TooltipStyle: the value still passes through to the base, but the
        /// property grid and designer code ignore Margins for the popup.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Thickness Margins
        {
            get { return base.Margins; }
            set { base.Margins = value; }
        }

        #endregion
    }
    /// <summary>
    /// Defines the text place styles.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class SyntaxStyles : C1.Win.C1Themes.BaseStyle
    {
        #region Constructors

        /// <summary>
        /// Builds the default syntax palette: a red error underline and six token styles, each
        /// starting as black text on an Empty background from SyntaxTextStyle's constructor.
        /// </summary>
        internal SyntaxStyles()
        {
            // Red must match the value in ResetUnderline, so that a reset underline counts as
            // default again.
            Underline = System.Drawing.Color.Red;
            Operator = new SyntaxTextStyle();
            Function = new SyntaxTextStyle();
            Constant = new SyntaxTextStyle();
            Integer = new SyntaxTextStyle();
            String = new SyntaxTextStyle();
            Field = new SyntaxTextStyle();
        }

        /// <summary>
        /// Copy StyleSyntax from prototype theme.
        /// </summary>
        /// <param name="prototype">The object <see cref="ExpressionEditorTheme"/> whose property settings are used to initialize the new instance of the <see cref="SyntaxStyles"/> class.</param>
        public SyntaxStyles(ExpressionEditorTheme prototype) : this()
        {
            // this() runs first, so all six token styles and the underline exist before Copy
            // overwrites them with the prototype's values.
            Copy(prototype);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets error underline color.
        /// </summary>
        [C1Description("SyntaxStyle.Underline", "Gets or sets error underline color.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public System.Drawing.Color Underline
        {
            // Stored under "Underline". The cast to Color requires that only Color values are ever
            // set under this key.
            get { return (System.Drawing.Color)GetProperty("Underline"); }
            set
            {
                SetProperty(value, "Underline");
            }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeUnderline()
        {
            // Red counts as default here, so a theme that keeps the red underline writes nothing
            // for it.
            return !IsDefaultProperty("Underline");
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetUnderline()
        {
            // Passes Color.Red explicitly, the same color set in the constructor.
            ResetProperty("Underline", System.Drawing.Color.Red);
        }

        /// <summary>
        /// Gets or sets operator style.
        /// </summary>
        [C1Description("SyntaxStyle.Operator", "Gets or sets operator style.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public SyntaxTextStyle Operator
        {
            // Unlike the theme's own sub-style properties, the token styles here are marked
            // Visible rather than Content.
            get { return (SyntaxTextStyle)GetProperty("Operator"); }
            set
            {
                SetProperty(value, "Operator");
            }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeOperator()
        {
            // Reports non-default as soon as the operator token's ForeColor or BackColor is no
            // longer at its default.
            return !Operator.IsDefault;
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetOperator()
        {
            // Returns the operator style to black on Empty in place.
            Operator.Reset();
        }

        /// <summary>
        /// Gets or sets function style.
        /// </summary>
        [C1Description("SyntaxStyle.Function", "Gets or sets function style.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public SyntaxTextStyle Function
        {
            // Token style for function names, following the same keyed pattern as Operator.
            get { return (SyntaxTextStyle)GetProperty("Function"); }
            set
            {
                SetProperty(value, "Function");
            }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeFunction()
        {
            // True when the function token's colors differ from their defaults.
            return !Function.IsDefault;
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetFunction()
        {
            Function.Reset();
        }

        /// <summary>
        /// Gets or sets constant style.
        /// </summary>
        [C1Description("SyntaxStyle.Constant", "Gets or sets constant style.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public SyntaxTextStyle Constant
        {
            // Token style for constants.
            get { return (SyntaxTextStyle)GetProperty("Constant"); }
            set
            {
                SetProperty(value, "Constant");
            }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeConstant()
        {
            // True when the constant token's colors differ from their defaults.
            return !Constant.IsDefault;
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetConstant()
        {
            Constant.Reset();
        }

        /// <summary>
        /// Gets or sets style of a numbers.
        /// </summary>
        [C1Description("SyntaxStyle.Integer", "Gets or sets style of a numbers.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public SyntaxTextStyle Integer
        {
            // Token style for numeric literals, kept under the key "Integer".
            get { return (SyntaxTextStyle)GetProperty("Integer"); }
            set
            {
                SetProperty(value, "Integer");
            }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeInteger()
        {
            // True when the numeric token's colors differ from their defaults.
            return !Integer.IsDefault;
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetInteger()
        {
            Integer.Reset();
        }

        /// <summary>
        /// Gets or sets string style.
        /// </summary>
        [C1Description("SyntaxStyle.String", "Gets or sets string style.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public SyntaxTextStyle String
        {
            // The property named String hides the System.String type name inside this class, so
            // code here that means the type has to write System.String or string.
            get { return (SyntaxTextStyle)GetProperty("String"); }
            set
            {
                SetProperty(value, "String");
            }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeString()
        {
            // String here refers to the property, not the type.
            return !String.IsDefault;
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetString()
        {
            String.Reset();
        }

        /// <summary>
        /// Gets or sets field style.
        /// </summary>
        [C1Description("SyntaxStyle.Field", "Gets or sets field style.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public SyntaxTextStyle Field
        {
            // Token style for field references.
            get { return (SyntaxTextStyle)GetProperty("Field"); }
            set
            {
                SetProperty(value, "Field");
            }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeField()
        {
            return !Field.IsDefault;
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetField()
        {
            // Restores the field token to black on Empty.
            Field.Reset();
        }
        #endregion
    }

    /// <summary>
    /// Defines style for buttons panel element.
    /// </summary>
    public class ButtonPanelStyle : BasePropStyle
    {
        #region Constructors

        /// <summary>
        /// Right alignment is the default, and ResetHorizontalAlignment restores the same value, so
        /// a new panel style counts as default.
        /// </summary>
        internal ButtonPanelStyle()
        {
            HorizontalAlignment = Alignment.Right;
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Applies element's style properties to C1.Framework.Style instance.
        /// </summary>
        public override bool ApplyToStyle(C1.Framework.Style dst)
        {
            // The base call runs first, so the spacing set next replaces anything the base wrote
            // to ChildSpacing.
            base.ApplyToStyle(dst);

            // Spacing between children is horizontal only: the size is 10 by 0 before
            // HighDpiHelper.Scale is applied, so the vertical gap stays zero.
            dst.ChildSpacing = C1.Win.ExpressionEditor.Util.HighDpiHelper.Scale(new System.Drawing.Size(10,0));
            // Returns true whatever the base call returned.
            return true;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets how elements should be aligned in the horizontal direction.
        /// </summary>
        [C1Description("Style.HorizontalAlignment", "Gets or sets how elements should be aligned in the horizontal direction.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Alignment HorizontalAlignment
        {
            // The cast requires an Alignment value to be stored under "HorizontalAlignment".
            get { return (Alignment)GetProperty("HorizontalAlignment"); }
            set { SetProperty(value, "HorizontalAlignment"); }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeHorizontalAlignment()
        {
            // Alignment.Right counts as default, so only other alignments are written by the
            // designer.
            return !IsDefaultProperty("HorizontalAlignment");
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetHorizontalAlignment()
        {
            // Alignment.Right here must stay equal to the value in the constructor.
            ResetProperty("HorizontalAlignment", Alignment.Right);
        }

        #endregion
    }

    /// <summary>
    /// Defines text place display attributes.
    /// </summary>
    public class SyntaxTextStyle : BaseStyle
    {
        #region Constructors

        /// <summary>
        /// New token styles start as black text on an Empty background. Assigning BackColor here
        /// also runs its setter, which clears any brush provider.
        /// </summary>
        internal SyntaxTextStyle()
        {
            ForeColor = System.Drawing.Color.Black;
            BackColor = System.Drawing.Color.Empty;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the <see cref="System.Drawing.Color"/> of element's text.
        /// </summary>
        [C1Description("Style.ForeColor", "Gets or sets the System.Drawing.Color used to paint the text.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public System.Drawing.Color ForeColor
        {
            // Stored under "ForeColor" in this style's own keyed store, separate from
            // BaseTextStyle's ForeColor because SyntaxTextStyle derives from BaseStyle instead.
            get { return (System.Drawing.Color)GetProperty("ForeColor"); }
            set { SetProperty(value, "ForeColor"); }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeForeColor()
        {
            // Black counts as default, so only recolored tokens are serialized.
            return !IsDefaultProperty("ForeColor");
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetForeColor()
        {
            // Black must match the constructor's ForeColor.
            ResetProperty("ForeColor", System.Drawing.Color.Black);
        }

        /// <summary>
        /// Gets or sets the <see cref="System.Drawing.Color"/> used to paint the background.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("Style.BackColor", "Gets or sets the System.Drawing.Color used to paint the background.")]
        public System.Drawing.Color BackColor
        {
            // A brush provider takes priority. While BackBrushProvider is non-null, its BackColor
            // is returned and the stored "BackColor" value is ignored.
            get { return BackBrushProvider != null ? BackBrushProvider.BackColor : (System.Drawing.Color)GetProperty("BackColor"); }
            set
            {
                // The provider is cleared first. Otherwise the getter would keep returning the
                // provider's color, and the value just stored would never be seen.
                BackBrushProvider = null;
                SetProperty(value, "BackColor");
            }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeBackColor()
        {
            // Checks only the stored value. While a brush provider is set, the getter can report a
            // color that this test never looks at.
            return !IsDefaultProperty("BackColor");
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetBackColor()
        {
            // Empty must match the constructor's BackColor, and it leaves the provider untouched.
            ResetProperty("BackColor", System.Drawing.Color.Empty);
        }

        /// <summary>
        /// Gets empty SyntaxTextStyle object.
        /// </summary>
        [C1Description("SyntaxTextStyle.Empty", "Gets empty SyntaxTextStyle object.")]
        [C1.Win.C1Themes.StyledPropertyCollection.ExcludeFromStyledPropertyAttribute]
        public static SyntaxTextStyle Empty { get; } = new SyntaxTextStyle() { ForeColor = System.Drawing.Color.Empty, BackColor = System.Drawing.Color.Empty };
        #endregion
    }


    /// <summary>
    /// Defines descriptions place display attributes.
    /// Overrides <see cref="BaseTextStyle"/>.
    /// </summary>
    public class DescriptionStyle : BaseTextStyle { }

    /// <summary>
    /// Defines base class of style elements with text place.
    /// </summary>
    public abstract class BaseTextStyle : BasePropStyle
    {
        #region Constructors

        /// <summary>
        /// Every text style derived from this class starts with black text. Font is not assigned
        /// here, so it keeps whatever default the base store gives until it is set or reset.
        /// </summary>
        internal BaseTextStyle()
        {
            ForeColor = System.Drawing.Color.Black;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets text font of element.
        /// </summary>
        [C1Description("Style.Font", "Gets or sets text font of element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual System.Drawing.Font Font
        {
            // Virtual, so subclasses can override it.
            get { return (System.Drawing.Font)GetProperty("Font"); }
            set { SetProperty(value, "Font"); }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeFont()
        {
            // True once the stored font is no longer the default for "Font".
            return !IsDefaultProperty("Font");
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetFont()
        {
            // Resets to SystemFonts.DefaultFont, the same default the item style's ResetFont uses.
            ResetProperty("Font", System.Drawing.SystemFonts.DefaultFont);
        }

        /// <summary>
        /// Gets or sets the <see cref="System.Drawing.Color"/> of element's text.
        /// </summary>
        [C1Description("Style.ForeColor", "Gets or sets the System.Drawing.Color used to paint the text.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual System.Drawing.Color ForeColor
        {
            // Virtual. TooltipStyle overrides only Margins and leaves ForeColor as declared here.
            get { return (System.Drawing.Color)GetProperty("ForeColor"); }
            set { SetProperty(value, "ForeColor"); }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeForeColor()
        {
            // Black counts as default for every text style.
            return !IsDefaultProperty("ForeColor");
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetForeColor()
        {
            // Restores black, matching the constructor above.
            ResetProperty("ForeColor", System.Drawing.Color.Black);
        }

        #endregion
    }
}
