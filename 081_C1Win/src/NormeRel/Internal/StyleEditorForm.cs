/*
 * Runs a modal dialog that edits style attributes through property-editor controls spread over
 * Font, Background, Border, Box, Paragraph and Position tabs. The constructor builds the controls,
 * fills their drop-down choices, gives each an attribute name and registers it in
 * _stylePropertyEditorControls and _bindedProperties; SetMode then removes the tabs that do not
 * apply to the mode. Data comes in either as a style string through Style or from a
 * FormattingSupport object through BindData, which reads that object's properties by reflection.
 * Data goes out through the Style getter or, after OK, through WriteBindedData, which writes back
 * only the values that changed. Four-sided attributes (border style, width and color, padding,
 * margin) are grouped in DimensionGroup objects, and each group's Same for all checkbox decides
 * whether the top value goes out under the shorthand attribute. The _isDataReading flag mutes the
 * change handlers while values load; otherwise every edit refreshes the previews.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.NormeRel.UICustomization;

namespace C1.Win.NormeRel.Internal
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [C1.Win.Localization.EndUserLocalizeOptions]
    internal class StyleEditorForm : Form, IFormattingDialog
    {
        #region fields
        /// <summary>
        /// Object bound by BindData, whose public properties are read and written by reflection.
        /// While it is null, ReadBindedData and WriteBindedData return at once.
        /// </summary>
        private FormattingSupport _support;
        /// <summary>
        /// Current editor mode. SetMode stores it last, after it has adjusted the tab layout.
        /// </summary>
        private StyleEditorMode _mode;
        /// <summary>
        /// Set while controls are filled from a style string or from _support. During that load the
        /// change handlers skip preview refreshes, group syncing and decoration exclusivity.
        /// </summary>
        private bool _isDataReading;
        /// <summary>
        /// Re-entry guard for TextDecorationChanged. Resetting the other decoration checkboxes
        /// raises their CheckedChanged again, and this flag makes those nested calls return at
        /// once.
        /// </summary>
        private bool _isTextDecorationCheckBoxCheckedChanging;
        /// <summary>
        /// Maps a reflected property name, built by GetBindedPropertyName, to its editor control.
        /// If a second control derives the same name, it replaces the first.
        /// </summary>
        private Hashtable _bindedProperties = new Hashtable();
        /// <summary>
        /// Baseline taken by ReadBindedData, keyed by each control's PropertyKeyName and by each
        /// group's shorthand attribute name. WriteBindedData compares against it to decide what
        /// changed.
        /// </summary>
        private Hashtable _initialValues = new Hashtable();
        /// <summary>
        /// Keyed by the first (top) control of each four-sided group, so a lookup with any other
        /// side control finds nothing.
        /// </summary>
        private Hashtable _dimensionGroups = new Hashtable();
        /// <summary>
        /// Every registered editor, in InitRules call order. FillStyleProperties walks this list in
        /// order, which fixes the order of values joined under one attribute.
        /// </summary>
        private List<StylePropertyEditorControlBase> _stylePropertyEditorControls = new List<StylePropertyEditorControlBase>();

        private DragTabControl _dragTabControl;
        private DragTabPage _tabFont;
        private DragTabPage _tabBackground;
        private DragTabPage _tabBox;
        private DragTabPage _tabParagraph;
        private DragTabPage _tabPosition;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private ComboBoxStylePropertyControl _cbsFontFamily;
        private Button btnCancel;
        private Button btnOK;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private TextBoxStylePropertyControl _tbsFontSize;
        private Label _lblFontPreview;
        private RuleStylePreviewControl _ruleStyleFontPreviewControl;
        private RuleStylePreviewControl _ruleStyleParagraphPreviewControl;
        private GroupBox _gbxTextDecoration;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private CheckBoxStylePropertyControl _cbsOverline;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private CheckBoxStylePropertyControl _cbsNone;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private CheckBoxStylePropertyControl _cbsUnderline;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private CheckBoxStylePropertyControl _cbsStrikeout;
        private GroupBox _gbxEffects;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private CheckBoxStylePropertyControl _cbsInvisible;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private CheckBoxStylePropertyControl _cbsItalic;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private CheckBoxStylePropertyControl _cbsBold;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private ComboBoxStylePropertyControl _cbsTextTransform;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private ColorPickerStylePropertyControl _cpsTextColor;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private ComboBoxStylePropertyControl _cbsLetterSpacing;
        private DragTabPage _tabBorder;
        private GroupBox _gbxImage;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private TextBoxStylePropertyControl _tbsBackgroundFileName;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private ColorPickerStylePropertyControl _cbsBackgroundColor;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private ComboBoxStylePropertyControl _cbsBackgroundRepeat;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private ComboBoxStylePropertyControl _cbsBackgroundPositionY;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private ComboBoxStylePropertyControl _cbsBackgroundPositionX;
        private Button _btnBrowseBackgroundImage;
        private Label _lblBorderBottom;
        private Label _lblBorderRight;
        private GroupBox _gbxBorderColor;
        private CheckBox _chkSameForAllBorderColor;
        private GroupBox _gbxBorderWidth;
        private GroupBox _gbxBorderStyle;
        private Label _lblBorderLeft;
        private Label _lblBorderTop;
        private CheckBox _chkSameForAllBorderWidth;
        private CheckBox _chkSameForAllBorderStyle;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private ComboBoxStylePropertyControl _cbsBorderStyleLeft;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private ComboBoxStylePropertyControl _cbsBorderStyleBottom;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private ComboBoxStylePropertyControl _cbsBorderStyleRight;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private ComboBoxStylePropertyControl _cbsBorderStyleTop;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private ComboBoxStylePropertyControl _cbsBorderWidthLeft;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private ComboBoxStylePropertyControl _cbsBorderWidthBottom;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private ComboBoxStylePropertyControl _cbsBorderWidthRight;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private ComboBoxStylePropertyControl _cbsBorderWidthTop;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private ColorPickerStylePropertyControl _cbsBorderColorLeft;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private ColorPickerStylePropertyControl _cbsBorderColorBottom;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private ColorPickerStylePropertyControl _cbsBorderColorRight;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private ColorPickerStylePropertyControl _cbsBorderColorTop;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private CheckBoxStylePropertyControl _cbsBorderCollapse;
        private Label _lblBoxLeft;
        private Label _lblBoxBottom;
        private Label _lblBoxRight;
        private Label _lblBoxTop;
        private GroupBox _gbxMargins;
        private CheckBox _chkSameForAllMargin;
        private GroupBox _gbxPadding;
        private TextBoxStylePropertyControl _tbsBoxPaddingLeft;
        private TextBoxStylePropertyControl _tbsBoxPaddingBottom;
        private TextBoxStylePropertyControl _tbsBoxPaddingRight;
        private TextBoxStylePropertyControl _tbsBoxPaddingTop;
        private CheckBox _chkSameForAllPadding;
        private TextBoxStylePropertyControl _tbsBoxMarginLeft;
        private TextBoxStylePropertyControl _tbsBoxMarginBottom;
        private TextBoxStylePropertyControl _tbsBoxMarginTop;
        private TextBoxStylePropertyControl _tbsBoxMarginRight;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private ComboBoxStylePropertyControl _cbsTextIndent;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private ComboBoxStylePropertyControl _cbsLineHeight;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private ComboBoxStylePropertyControl _cbsWordSpacing;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private ComboBoxStylePropertyControl _cbsTextAlign;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private ComboBoxStylePropertyControl _cbsPositionHeight;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private ComboBoxStylePropertyControl _cbsPositionWidth;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private ComboBoxStylePropertyControl _cbsPositionZIndex;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private ComboBoxStylePropertyControl _cbsPosition;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private ComboBoxStylePropertyControl _cbsPositionLeft;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private ComboBoxStylePropertyControl _cbsPositionBottom;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private ComboBoxStylePropertyControl _cbsPositionRight;
        [C1.Win.Localization.EndUserLocalizeOptions(new string[] { "Caption" })]
        private ComboBoxStylePropertyControl _cbsPositionTop;
        #endregion

        #region ctor
        /// <summary>
        /// Builds the whole dialog through the parameterless constructor first, so SetMode removes
        /// tabs from a tab control that is already populated.
        /// </summary>
        public StyleEditorForm(StyleEditorMode mode)
            : this()
        {
            Mode = mode;
        }

        /// <summary>
        /// InitializeComponent must run first because the init steps use the controls the designer
        /// code creates. InitRules must also run before any data is loaded, since it fills the
        /// collections that Style, ReadBindedData and WriteBindedData iterate.
        /// </summary>
        public StyleEditorForm()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so the controls it localizes already exist.
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, typeof(StyleEditorForm));

            InitComboboxes();
            InitRules();
            InitHandlers();
        }
        #endregion

        #region properties
        public StyleEditorMode Mode
        {
            get { return _mode; }
            // Setting goes through SetMode, whose guard can ignore the value.
            set { SetMode(value); }
        }

        public string Style
        {
            // Rebuilds the string on each read from the current control values, so it includes
            // unsaved edits and the states of the Same for all checkboxes.
            get { return StyleParseHelper.GetStyleString(FillStyleProperties()); }
            set
            {
                try
                {
                    _isDataReading = true;
                    // A Hashtable indexer returns null for a missing key, so each control not
                    // named in the string is reset to empty by Init.
                    var values = StyleParseHelper.ParseStyleString(value);
                    foreach (var control in _stylePropertyEditorControls)
                        control.Init((string)values[control.PropertyName], null);

                    // Shorthand values are applied after the individual ones, and UpdateControls
                    // fills only controls that still lack a value. A side given explicitly in the
                    // string therefore keeps its own value over the shorthand.
                    foreach (DimensionGroup group in _dimensionGroups.Values)
                        if (values.ContainsKey(group.CommonAttributeName))
                            // update with string value!
                            group.UpdateControls((string)values[group.CommonAttributeName], true);
                }
                finally
                {
                    // Cleared in finally so that a parse or Init exception cannot leave the
                    // handlers muted.
                    _isDataReading = false;
                }
                // Refreshes the previews once after the whole load rather than once per control,
                // because the handlers were muted during it.
                RefreshPreview();
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// Acts only while the stored mode is Formatting. Once another mode has been stored, later
        /// calls return without change, and tabs removed here are not added back.
        /// </summary>
        private void SetMode(StyleEditorMode mode)
        {
            if (_mode != StyleEditorMode.Formatting)
                return;
            // The shared-borders checkbox is shown and enabled only in Table mode.
            _cbsBorderCollapse.Visible = _cbsBorderCollapse.Enabled = mode == StyleEditorMode.Table;
            // Worked cases: Image or FlashMovie keep Border and Box but lose Paragraph and
            // Position. TableColumn or TableRow lose Border but keep Box, Paragraph and Position.
            // Formatting, Table and TableCell keep every tab.
            bool hasImage = mode == StyleEditorMode.Formatting || mode == StyleEditorMode.Table || mode == StyleEditorMode.TableCell;
            bool hasBox = mode == StyleEditorMode.Image || mode == StyleEditorMode.FlashMovie;
            bool isTablePart = mode == StyleEditorMode.TableColumn || mode == StyleEditorMode.TableRow;
            if (!hasImage && !hasBox)
                _dragTabControl.TabPages.Remove(_tabBorder);
            if (!hasImage && !isTablePart && !hasBox)
                _dragTabControl.TabPages.Remove(_tabBox);
            if (!hasImage && !isTablePart)
            {
                _dragTabControl.TabPages.Remove(_tabParagraph);
                _dragTabControl.TabPages.Remove(_tabPosition);
            }

            // Selects Font because the tab that was selected may have just been removed; this
            // method never removes Font.
            _dragTabControl.SelectedTab = _tabFont;
            // In Formatting mode the None decoration choice is hidden, leaving Overline, Strikeout
            // and Underline visible.
            if (mode == StyleEditorMode.Formatting)
                _cbsNone.Visible = false;
            // Chooses what the lower preview draws. Every mode other than the four table modes
            // previews a paragraph.
            switch (mode)
            {
                case StyleEditorMode.Table:
                    _ruleStyleParagraphPreviewControl.PreviewType = PreviewType.Table;
                    break;
                case StyleEditorMode.TableColumn:
                    _ruleStyleParagraphPreviewControl.PreviewType = PreviewType.TableColumn;
                    break;
                case StyleEditorMode.TableRow:
                    _ruleStyleParagraphPreviewControl.PreviewType = PreviewType.TableRow;
                    break;
                case StyleEditorMode.TableCell:
                    _ruleStyleParagraphPreviewControl.PreviewType = PreviewType.TableCell;
                    break;
                default:
                    _ruleStyleParagraphPreviewControl.PreviewType = PreviewType.Paragraph;
                    break;
            }
            // Stored last, so the guard at the top of this method still saw the old mode during
            // this call.
            _mode = mode;
        }

        /// <summary>
        /// Fills the drop-down standard items. Each item pairs a display text with the value
        /// written into the style.
        /// </summary>
        private void InitComboboxes()
        {
            // Font family choices come from the fonts installed on the machine, and each name
            // serves as both display text and value.
            foreach (System.Drawing.FontFamily ff in System.Drawing.FontFamily.Families)
                _cbsFontFamily.StandartItems.Add(new StylePropertyStandartValueItem(ff.Name));

            _cbsTextTransform.StandartItems.Add(new StylePropertyStandartValueItem(Const.TextTransform.Display.None, Const.TextTransform.Value.None));
            _cbsTextTransform.StandartItems.Add(new StylePropertyStandartValueItem(Const.TextTransform.Display.Capitalize, Const.TextTransform.Value.Capitalize));
            _cbsTextTransform.StandartItems.Add(new StylePropertyStandartValueItem(Const.TextTransform.Display.Lowercase, Const.TextTransform.Value.Lowercase));
            _cbsTextTransform.StandartItems.Add(new StylePropertyStandartValueItem(Const.TextTransform.Display.Uppercase, Const.TextTransform.Value.Uppercase));

            _cbsLetterSpacing.StandartItems.Add(new StylePropertyStandartValueItem(Const.Spacing.Display.Normal, Const.Spacing.Value.Normal));

            _cbsBackgroundRepeat.StandartItems.Add(new StylePropertyStandartValueItem(Const.BackgroundRepeat.Display.Both, Const.BackgroundRepeat.Value.Both));
            _cbsBackgroundRepeat.StandartItems.Add(new StylePropertyStandartValueItem(Const.BackgroundRepeat.Display.Horizontally, Const.BackgroundRepeat.Value.Horizontally));
            _cbsBackgroundRepeat.StandartItems.Add(new StylePropertyStandartValueItem(Const.BackgroundRepeat.Display.Vertically, Const.BackgroundRepeat.Value.Vertically));
            _cbsBackgroundRepeat.StandartItems.Add(new StylePropertyStandartValueItem(Const.BackgroundRepeat.Display.NoRepeat, Const.BackgroundRepeat.Value.NoRepeat));

            _cbsBackgroundPositionX.StandartItems.Add(new StylePropertyStandartValueItem(Const.Alignment.Display.Left, Const.Alignment.Value.Left));
            _cbsBackgroundPositionX.StandartItems.Add(new StylePropertyStandartValueItem(Const.Alignment.Display.Center, Const.Alignment.Value.Center));
            _cbsBackgroundPositionX.StandartItems.Add(new StylePropertyStandartValueItem(Const.Alignment.Display.Right, Const.Alignment.Value.Right));

            _cbsBackgroundPositionY.StandartItems.Add(new StylePropertyStandartValueItem(Const.Alignment.Display.Top, Const.Alignment.Value.Top));
            _cbsBackgroundPositionY.StandartItems.Add(new StylePropertyStandartValueItem(Const.Alignment.Display.Center, Const.Alignment.Value.Center));
            _cbsBackgroundPositionY.StandartItems.Add(new StylePropertyStandartValueItem(Const.Alignment.Display.Bottom, Const.Alignment.Value.Bottom));

            // The four sides share one helper, so every side offers the same list in the same
            // order.
            InitBorderStyle(_cbsBorderStyleTop);
            InitBorderStyle(_cbsBorderStyleRight);
            InitBorderStyle(_cbsBorderStyleBottom);
            InitBorderStyle(_cbsBorderStyleLeft);

            InitBorderWidth(_cbsBorderWidthTop);
            InitBorderWidth(_cbsBorderWidthRight);
            InitBorderWidth(_cbsBorderWidthBottom);
            InitBorderWidth(_cbsBorderWidthLeft);

            _cbsTextAlign.StandartItems.Add(new StylePropertyStandartValueItem(Const.TextAlign.Display.Center, Const.TextAlign.Value.Center));
            _cbsTextAlign.StandartItems.Add(new StylePropertyStandartValueItem(Const.TextAlign.Display.Justify, Const.TextAlign.Value.Justify));
            _cbsTextAlign.StandartItems.Add(new StylePropertyStandartValueItem(Const.TextAlign.Display.Right, Const.TextAlign.Value.Right));
            _cbsTextAlign.StandartItems.Add(new StylePropertyStandartValueItem(Const.TextAlign.Display.Left, Const.TextAlign.Value.Left));

            _cbsPosition.StandartItems.Add(new StylePropertyStandartValueItem(Const.Position.Display.Absolute, Const.Position.Value.Absolute));
            _cbsPosition.StandartItems.Add(new StylePropertyStandartValueItem(Const.Position.Display.Fixed, Const.Position.Value.Fixed));
            _cbsPosition.StandartItems.Add(new StylePropertyStandartValueItem(Const.Position.Display.Relative, Const.Position.Value.Relative));
            _cbsPosition.StandartItems.Add(new StylePropertyStandartValueItem(Const.Position.Display.Static, Const.Position.Value.Static));

            // Each position offset and size gets only the Auto item; other values are typed in,
            // since the designer allows custom values for these combo boxes.
            InitPosition(_cbsPositionZIndex);
            InitPosition(_cbsPositionWidth);
            InitPosition(_cbsPositionHeight);
            InitPosition(_cbsPositionTop);
            InitPosition(_cbsPositionRight);
            InitPosition(_cbsPositionBottom);
            InitPosition(_cbsPositionLeft);
        }

        /// <summary>
        /// Adds the same ten border style items, in a fixed order, to the given side's combo box.
        /// </summary>
        private void InitBorderStyle(ComboBoxStylePropertyControl control)
        {
            control.StandartItems.Add(new StylePropertyStandartValueItem(Const.BorderStyle.Display.None, Const.BorderStyle.Value.None));
            control.StandartItems.Add(new StylePropertyStandartValueItem(Const.BorderStyle.Display.Dashed, Const.BorderStyle.Value.Dashed));
            control.StandartItems.Add(new StylePropertyStandartValueItem(Const.BorderStyle.Display.Dotted, Const.BorderStyle.Value.Dotted));
            control.StandartItems.Add(new StylePropertyStandartValueItem(Const.BorderStyle.Display.Double, Const.BorderStyle.Value.Double));
            control.StandartItems.Add(new StylePropertyStandartValueItem(Const.BorderStyle.Display.Groove, Const.BorderStyle.Value.Groove));
            control.StandartItems.Add(new StylePropertyStandartValueItem(Const.BorderStyle.Display.Hidden, Const.BorderStyle.Value.Hidden));
            control.StandartItems.Add(new StylePropertyStandartValueItem(Const.BorderStyle.Display.Inset, Const.BorderStyle.Value.Inset));
            control.StandartItems.Add(new StylePropertyStandartValueItem(Const.BorderStyle.Display.Outset, Const.BorderStyle.Value.Outset));
            control.StandartItems.Add(new StylePropertyStandartValueItem(Const.BorderStyle.Display.Ridge, Const.BorderStyle.Value.Ridge));
            control.StandartItems.Add(new StylePropertyStandartValueItem(Const.BorderStyle.Display.Solid, Const.BorderStyle.Value.Solid));
        }

        private void InitBorderWidth(ComboBoxStylePropertyControl control)
        {
            control.StandartItems.Add(new StylePropertyStandartValueItem(Const.BorderWidth.Display.Thin, Const.BorderWidth.Value.Thin));
            control.StandartItems.Add(new StylePropertyStandartValueItem(Const.BorderWidth.Display.Medium, Const.BorderWidth.Value.Medium));
            control.StandartItems.Add(new StylePropertyStandartValueItem(Const.BorderWidth.Display.Thick, Const.BorderWidth.Value.Thick));
        }

        private void InitPosition(ComboBoxStylePropertyControl control)
        {
            control.StandartItems.Add(new StylePropertyStandartValueItem(Const.Position.Display.Auto, Const.Position.Value.Auto));
        }

        /// <summary>
        /// Gives each editor its attribute name and registers it. The four-sided editors are
        /// registered inline while their arrays are built, in top, right, bottom, left order, and
        /// the top one becomes the group's main control.
        /// </summary>
        private void InitRules()
        {
            InitRule(_cbsFontFamily, Const.HTMLStyleAttributes.FontFamily);
            InitRule(_tbsFontSize, Const.HTMLStyleAttributes.FontSize);
            InitRule(_cbsLetterSpacing, Const.HTMLStyleAttributes.LetterSpacing);
            InitRule(_cpsTextColor, Const.HTMLStyleAttributes.Color);
            InitRule(_cbsTextTransform, Const.HTMLStyleAttributes.TextTransform);

            // All four decoration checkboxes share the text-decoration attribute, each with its
            // own true value and an empty false value. FillStyleProperties joins the values of
            // those that have a value, separated by spaces.
            InitRule(_cbsOverline, Const.HTMLStyleAttributes.TextDecoration, Const.HTMLStyleAttributeValue.Overline, "");
            InitRule(_cbsStrikeout, Const.HTMLStyleAttributes.TextDecoration, Const.HTMLStyleAttributeValue.LineThrough, "");
            InitRule(_cbsUnderline, Const.HTMLStyleAttributes.TextDecoration, Const.HTMLStyleAttributeValue.Underline, "");
            InitRule(_cbsNone, Const.HTMLStyleAttributes.TextDecoration, Const.HTMLStyleAttributeValue.None, "");

            InitRule(_cbsBold, Const.HTMLStyleAttributes.FontWeight, Const.HTMLStyleAttributeValue.Bold, Const.HTMLStyleAttributeValue.Normal);
            InitRule(_cbsItalic, Const.HTMLStyleAttributes.FontStyle, Const.HTMLStyleAttributeValue.Italic, Const.HTMLStyleAttributeValue.Normal);
            // Invisible maps onto the display attribute rather than a font attribute, with
            // different values for checked and unchecked.
            InitRule(_cbsInvisible, Const.HTMLStyleAttributes.Display, Const.HTMLStyleAttributeValue.None, Const.HTMLStyleAttributeValue.RunIn);

            InitRule(_cbsBackgroundColor, Const.HTMLStyleAttributes.BackgroundColor);
            InitRule(_tbsBackgroundFileName, Const.HTMLStyleAttributes.BackgroundImage);
            InitRule(_cbsBackgroundPositionX, Const.HTMLStyleAttributes.BackgroundPositionX);
            InitRule(_cbsBackgroundPositionY, Const.HTMLStyleAttributes.BackgroundPositionY);
            InitRule(_cbsBackgroundRepeat, Const.HTMLStyleAttributes.BackgroundRepeat);

            // The InitRule calls inside the array run before InitDimensionGroup. Each side
            // therefore already has the preview handler when the group adds its own handler to the
            // top control.
            InitDimensionGroup(_chkSameForAllBorderStyle, Const.HTMLStyleAttributes.BorderStyle, new StylePropertyEditorControlBase[]
            {
                InitRule(_cbsBorderStyleTop, Const.HTMLStyleAttributes.BorderTopStyle), 
                InitRule(_cbsBorderStyleRight, Const.HTMLStyleAttributes.BorderRightStyle), 
                InitRule(_cbsBorderStyleBottom, Const.HTMLStyleAttributes.BorderBottomStyle), 
                InitRule(_cbsBorderStyleLeft, Const.HTMLStyleAttributes.BorderLeftStyle)
            });

            InitDimensionGroup(_chkSameForAllBorderWidth, Const.HTMLStyleAttributes.BorderWidth, new StylePropertyEditorControlBase[]
            {
                InitRule(_cbsBorderWidthTop, Const.HTMLStyleAttributes.BorderTopWidth), 
                InitRule(_cbsBorderWidthRight, Const.HTMLStyleAttributes.BorderRightWidth), 
                InitRule(_cbsBorderWidthBottom, Const.HTMLStyleAttributes.BorderBottomWidth), 
                InitRule(_cbsBorderWidthLeft, Const.HTMLStyleAttributes.BorderLeftWidth)
            });

            InitDimensionGroup(_chkSameForAllBorderColor, Const.HTMLStyleAttributes.BorderColor, new StylePropertyEditorControlBase[]
            {
                InitRule(_cbsBorderColorTop, Const.HTMLStyleAttributes.BorderTopColor), 
                InitRule(_cbsBorderColorRight, Const.HTMLStyleAttributes.BorderRightColor), 
                InitRule(_cbsBorderColorBottom, Const.HTMLStyleAttributes.BorderBottomColor), 
                InitRule(_cbsBorderColorLeft, Const.HTMLStyleAttributes.BorderLeftColor)
            });

            InitRule(_cbsBorderCollapse, Const.HTMLStyleAttributes.BorderCollapse, Const.HTMLStyleAttributeValue.Collapse, Const.HTMLStyleAttributeValue.Separate);

            InitDimensionGroup(_chkSameForAllPadding, Const.HTMLStyleAttributes.Padding, new StylePropertyEditorControlBase[]
            {
                InitRule(_tbsBoxPaddingTop, Const.HTMLStyleAttributes.PaddingTop), 
                InitRule(_tbsBoxPaddingRight, Const.HTMLStyleAttributes.PaddingRight), 
                InitRule(_tbsBoxPaddingBottom, Const.HTMLStyleAttributes.PaddingBottom), 
                InitRule(_tbsBoxPaddingLeft, Const.HTMLStyleAttributes.PaddingLeft)
            });

            InitDimensionGroup(_chkSameForAllMargin, Const.HTMLStyleAttributes.Margin, new StylePropertyEditorControlBase[]
            {
                InitRule(_tbsBoxMarginTop, Const.HTMLStyleAttributes.MarginTop), 
                InitRule(_tbsBoxMarginRight, Const.HTMLStyleAttributes.MarginRight), 
                InitRule(_tbsBoxMarginBottom, Const.HTMLStyleAttributes.MarginBottom), 
                InitRule(_tbsBoxMarginLeft, Const.HTMLStyleAttributes.MarginLeft)
            });

            InitRule(_cbsTextAlign, Const.HTMLStyleAttributes.TextAlign);
            InitRule(_cbsWordSpacing, Const.HTMLStyleAttributes.WordSpacing);
            InitRule(_cbsLineHeight, Const.HTMLStyleAttributes.LineHeight);
            InitRule(_cbsTextIndent, Const.HTMLStyleAttributes.TextIndent);

            InitRule(_cbsPosition, Const.HTMLStyleAttributes.Position);
            InitRule(_cbsPositionZIndex, Const.HTMLStyleAttributes.ZIndex);
            InitRule(_cbsPositionWidth, Const.HTMLStyleAttributes.Width);
            InitRule(_cbsPositionHeight, Const.HTMLStyleAttributes.Height);
            InitRule(_cbsPositionTop, Const.HTMLStyleAttributes.Top);
            InitRule(_cbsPositionRight, Const.HTMLStyleAttributes.Right);
            InitRule(_cbsPositionBottom, Const.HTMLStyleAttributes.Bottom);
            InitRule(_cbsPositionLeft, Const.HTMLStyleAttributes.Left);
        }

        /// <summary>
        /// Returns the control so the call can be nested inside the group arrays in InitRules.
        /// </summary>
        private StylePropertyEditorControlBase InitRule(StylePropertyEditorControlBase control, string name)
        {
            control.PropertyName = name;
            InitRuleCommon(control);
            return control;
        }

        /// <summary>
        /// Checkbox overload: besides the attribute name, it stores the strings emitted for the
        /// checked and unchecked states.
        /// </summary>
        private StylePropertyEditorControlBase InitRule(CheckBoxStylePropertyControl control, string name, string trueValue, string falseValue)
        {
            control.PropertyName = name;
            control.TrueValue = trueValue;
            control.FalseValue = falseValue;
            InitRuleCommon(control);
            
            return control;
        }

        /// <summary>
        /// Every editor gets the preview-refresh handler, joins the ordered list and is bound under
        /// its reflected property name. The indexer assignment overwrites any earlier control with
        /// the same name.
        /// </summary>
        private void InitRuleCommon(StylePropertyEditorControlBase control)
        {
            control.OnPropertyValueChanged += RuleStyleEditor_OnPropertyValueChanged;
            _stylePropertyEditorControls.Add(control);
            _bindedProperties[GetBindedPropertyName(control)] = control;
        }

        /// <summary>
        /// Only the four decoration checkboxes get the exclusivity handler; Bold, Italic and
        /// Invisible act independently.
        /// </summary>
        private void InitHandlers()
        {
            _cbsOverline.CheckedChanged += TextDecorationChanged;
            _cbsStrikeout.CheckedChanged += TextDecorationChanged;
            _cbsUnderline.CheckedChanged += TextDecorationChanged;
            _cbsNone.CheckedChanged += TextDecorationChanged;
        }

        /// <summary>
        /// Creates the group, keys it by the top control and stores it in the checkbox's Tag, where
        /// SameForAllCheckedChanged reads it back. Only the top control is wired to
        /// TopDimensionChanged, so only edits to the top side spread to the others.
        /// </summary>
        private void InitDimensionGroup(CheckBox checkBox, string name, StylePropertyEditorControlBase[] controls)
        {
            var group = new DimensionGroup(checkBox, name, controls);
            _dimensionGroups[controls[0]] = group;
            checkBox.Tag = group;
            controls[0].OnPropertyValueChanged += TopDimensionChanged;
            checkBox.CheckedChanged += SameForAllCheckedChanged;
        }

        /// <summary>
        /// Collects attribute name and text value for every control that has a value. Both the
        /// Style getter and the previews use the result.
        /// </summary>
        private Hashtable FillStyleProperties()
        {
            var res = new Hashtable();
            foreach (var control in _stylePropertyEditorControls)
            {
                if (control.HasValue)
                {
                    string name;
                    // When a group's top control has Same for all checked, its value goes out
                    // under the shorthand name instead of its own. The other three sides never
                    // match here, because the table is keyed only by the top control.
                    if (_dimensionGroups.Contains(control) && ((DimensionGroup)_dimensionGroups[control]).CheckBox.Checked)
                        name = ((DimensionGroup)_dimensionGroups[control]).CommonAttributeName;
                    else
                        name = control.PropertyName;
                    // A value for a name already present is appended after a space. For example,
                    // with Overline and Underline checked, the text-decoration entry holds
                    // Overline's true value, a space, then Underline's, following list order.
                    if (res.ContainsKey(name))
                        res[name] = res[name] + " " + control.TextPropertyValue;
                    else
                        res[name] = control.TextPropertyValue;
                }
            }
            return res;
        }

        /// <summary>
        /// Loads every bound control from _support by reflection, then each group's shorthand
        /// property. Each value read is recorded as the baseline for WriteBindedData.
        /// </summary>
        private void ReadBindedData()
        {
            if (_support == null)
                return;
            // Cleared so that a second BindData does not compare against values kept from an
            // earlier object.
            _initialValues.Clear();
            var abstractType = _support.GetType();
            try
            {
                _isDataReading = true;
                // fill specific style attribute controls
                foreach (DictionaryEntry pair in _bindedProperties)
                {
                    // A control whose derived name has no matching public property on the runtime
                    // type gets null instead of an error.
                    var propertyInfo = abstractType.GetProperty((string)pair.Key);
                    StylePropertyEditorControlBase control = pair.Value as StylePropertyEditorControlBase;
                    object nPropertyValue = (propertyInfo != null) ? propertyInfo.GetValue(_support, null) : null;
                    // Each control is first reset with an empty value suited to its type:
                    // Color.Empty for colors, false for checkboxes and null otherwise. This way
                    // nothing from an earlier load survives when the property value is null.
                    if (control is ColorPickerStylePropertyControl)
                        control.Init(null, System.Drawing.Color.Empty);
                    else if (control is CheckBoxStylePropertyControl)
                    {
                        ((control as CheckBoxStylePropertyControl)).TreeState = false;
                        control.Init(null, false);
                    }
                    else control.Init(null, null);
                    control.PropertyValue = nPropertyValue;
                    // The baseline is keyed by PropertyKeyName, the same key WriteBindedData uses
                    // when it compares.
                    _initialValues[control.PropertyKeyName] = nPropertyValue;
                }

                // fill common style attribute controls
                foreach (DimensionGroup group in _dimensionGroups.Values)
                {
                    // The shorthand property name is derived from the group's attribute name in
                    // the same way as the individual names.
                    PropertyInfo commonPropertyInfo = abstractType.GetProperty(GetBindedPropertyName(group.CommonAttributeName));
                    object commonValue = (commonPropertyInfo != null) ? commonPropertyInfo.GetValue(_support, null) : null;
                    _initialValues[group.CommonAttributeName] = commonValue;
                    // Runs after all sides were filled, so the shorthand fills only sides that
                    // came back empty. The checkbox state is then set from how the side values
                    // compare.
                    group.UpdateControls(commonValue, false);
                }
            }
            finally
            {
                // Reset in finally so that a reflection exception cannot leave the handlers muted.
                _isDataReading = false;
            }
            RefreshPreview();
        }

        /// <summary>
        /// Writes back only values that differ from the ReadBindedData baseline, so properties the
        /// user did not touch on _support keep their values.
        /// </summary>
        private void WriteBindedData()
        {
            if (_support == null)
                return;

            var abstractType = _support.GetType();

            // extract data from controls
            foreach (DictionaryEntry pair in _bindedProperties)
            {
                var propertyInfo = abstractType.GetProperty((string)pair.Key);
                // Bound names with no matching property on the runtime type are skipped entirely.
                if ((PropertyInfo)propertyInfo != null)
                {
                    // if common attribute was set, have to pass everything into it
                    var control = pair.Value as StylePropertyEditorControlBase;
                    // True only for each group's top control, since _dimensionGroups is keyed by
                    // it; the other sides take the plain branch below.
                    if (_dimensionGroups.Contains(control))
                    {
                        var group = (DimensionGroup)_dimensionGroups[control];
                        var commonPropertyInfo = abstractType.GetProperty(GetBindedPropertyName(group.CommonAttributeName));
                        // Same for all checked: the top value goes to the shorthand property, and
                        // the top side's own property is set to null if it started non-empty.
                        // Example: top edited to a new value, shorthand baseline null and top
                        // baseline non-empty, so the shorthand gets the new value and the top
                        // property becomes null.
                        if (group.CheckBox.Checked)
                        {
                            if (!Common.ObjectsHaveSameValue(control.HasValue ? control.PropertyValue : null, _initialValues[group.CommonAttributeName]))
                                ((PropertyInfo)commonPropertyInfo).SetValue(_support, control.HasValue ? control.PropertyValue : null, null);
                            if (!Common.HasEmptyValue(_initialValues[control.PropertyKeyName]))
                                ((PropertyInfo)propertyInfo).SetValue(_support, null, null);
                        }
                        else
                        {
                            // Unchecked: the top side's own property is written if it changed. A
                            // shorthand that started non-empty is set to null, leaving only the
                            // per-side values.
                            if (!Common.ObjectsHaveSameValue(control.HasValue ? control.PropertyValue : null, _initialValues[control.PropertyKeyName]))
                                ((PropertyInfo)propertyInfo).SetValue(_support, control.HasValue ? control.PropertyValue : null, null);
                            if (!Common.HasEmptyValue(_initialValues[group.CommonAttributeName]))
                                ((PropertyInfo)commonPropertyInfo).SetValue(_support, null, null);
                        }
                    }
                    else
                    {
                        // A control without a value is written as null, which also clears a
                        // property that had a baseline value.
                        if (!Common.ObjectsHaveSameValue(control.HasValue ? control.PropertyValue : null, _initialValues[control.PropertyKeyName]))
                            propertyInfo.SetValue(_support, control.HasValue ? control.PropertyValue : null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Eight controls bind to properties whose names do not follow their attribute names. Every
        /// other control, None included, uses the name derived from its attribute.
        /// </summary>
        private string GetBindedPropertyName(StylePropertyEditorControlBase control)
        {
            if (control == _cbsOverline) return Const.FormattingProperties.Overline;
            if (control == _cbsStrikeout) return Const.FormattingProperties.Strikeout;
            if (control == _cbsUnderline) return Const.FormattingProperties.Underline;
            if (control == _cbsBold) return Const.FormattingProperties.Bold;
            if (control == _cbsItalic) return Const.FormattingProperties.Italic;
            if (control == _cbsInvisible) return Const.FormattingProperties.Hidden;
            if (control == _cbsFontFamily) return Const.FormattingProperties.FontName;
            if (control == _cpsTextColor) return Const.FormattingProperties.ForeColor;

            return GetBindedPropertyName(control.PropertyName);
        }

        /// <summary>
        /// Turns a dashed attribute name into a property name by upper-casing the first letter and
        /// each letter after a dash, then dropping the dashes. Example: a-bc-d becomes A-bc-d, then
        /// ABc-d, then ABcD. Expects a non-empty name that does not end with a dash, since name[0]
        /// and the character after each dash are read without checks.
        /// </summary>
        private string GetBindedPropertyName(string name)
        {
            name = name[0].ToString().ToUpperInvariant() + name.Substring(1);
            while (true)
            {
                var indxOfDash = name.IndexOf("-");
                if (indxOfDash < 0)
                    break;
                // Each pass removes one dash, so the loop runs once per dash and then stops.
                name = name.Substring(0, indxOfDash) + name[indxOfDash + 1].ToString().ToUpperInvariant() + name.Substring(indxOfDash + 2);
            }
            return name;
        }

        /// <summary>
        /// The font preview updates only while the Font tab is selected; the lower preview updates
        /// every time.
        /// </summary>
        private void RefreshPreview()
        {
            Hashtable styles = FillStyleProperties();
            if (_dragTabControl.SelectedTab == _tabFont)
                _ruleStyleFontPreviewControl.UpdatePreview(styles);
            _ruleStyleParagraphPreviewControl.UpdatePreview(styles);
        }
        #endregion

        #region event handlers
        /// <summary>
        /// Tag holds the DimensionGroup stored by InitDimensionGroup. Every side except the first
        /// is disabled when the box is checked and enabled when it is unchecked, and in both cases
        /// receives the top control's current value.
        /// </summary>
        internal void SameForAllCheckedChanged(object sender, EventArgs e)
        {
            if (_isDataReading)
                return;

            DimensionGroup group = (sender as CheckBox).Tag as DimensionGroup;
            bool val = group.CheckBox.Checked;
            // Lets the loop skip the first control, the top side, which stays editable in both
            // states.
            bool enabled = true;
            foreach (var control in group.Controls)
            {
                if (enabled)
                {
                    enabled = false;
                    continue;
                }
                control.Enabled = !val;
                control.PropertyValue = group.MainControl.PropertyValue;
            }

            RefreshPreview();
        }

        /// <summary>
        /// Shared handler for every editor; it only refreshes the previews, and does nothing during
        /// loads.
        /// </summary>
        private void RuleStyleEditor_OnPropertyValueChanged(object sender, EventArgs e)
        {
            if (_isDataReading)
                return;

            RefreshPreview();
        }

        /// <summary>
        /// Keeps None exclusive of the other decorations. Checking None resets Overline, Strikeout
        /// and Underline to their defaults, and checking any of those resets None; unchecking
        /// changes nothing else.
        /// </summary>
        private void TextDecorationChanged(object sender, CheckedChangedEventArgs e)
        {
            if (_isDataReading || _isTextDecorationCheckBoxCheckedChanging)
                return;

            try
            {
                // Set before the resets below, because they raise CheckedChanged on the other
                // checkboxes; this guard makes those calls return.
                _isTextDecorationCheckBoxCheckedChanging = true;
                // switch to none another elements
                CheckBoxStylePropertyControl ctrl = sender as CheckBoxStylePropertyControl;

                if (ctrl.Checked == CheckState.Checked)
                {
                    if (ctrl == _cbsNone)
                    {
                        _cbsOverline.Checked = _cbsOverline.DefaultValue;
                        _cbsStrikeout.Checked = _cbsStrikeout.DefaultValue;
                        _cbsUnderline.Checked = _cbsUnderline.DefaultValue;
                    }
                    else
                        _cbsNone.Checked = _cbsNone.DefaultValue;
                }
            }
            finally
            {
                _isTextDecorationCheckBoxCheckedChanging = false;
            }
        }
        /// <summary>
        /// While the group's Same for all box is checked, copies the top control's new value to the
        /// other three sides of that group. A sender other than the five top controls, or an
        /// unchecked box, leaves everything as is.
        /// </summary>
        private void TopDimensionChanged(object sender, EventArgs e)
        {
            if (_isDataReading)
                return;
            object val = (sender as StylePropertyEditorControlBase).PropertyValue;
            if (sender == _cbsBorderStyleTop && _chkSameForAllBorderStyle.Checked)
            {
                _cbsBorderStyleRight.PropertyValue = val;
                _cbsBorderStyleBottom.PropertyValue = val;
                _cbsBorderStyleLeft.PropertyValue = val;
            }
            else if (sender == _cbsBorderWidthTop && _chkSameForAllBorderWidth.Checked)
            {
                _cbsBorderWidthRight.PropertyValue = val;
                _cbsBorderWidthBottom.PropertyValue = val;
                _cbsBorderWidthLeft.PropertyValue = val;
            }
            else if (sender == _cbsBorderColorTop && _chkSameForAllBorderColor.Checked)
            {
                _cbsBorderColorRight.PropertyValue = val;
                _cbsBorderColorBottom.PropertyValue = val;
                _cbsBorderColorLeft.PropertyValue = val;
            }
            else if (sender == _tbsBoxPaddingTop && _chkSameForAllPadding.Checked)
            {
                _tbsBoxPaddingRight.PropertyValue = val;
                _tbsBoxPaddingBottom.PropertyValue = val;
                _tbsBoxPaddingLeft.PropertyValue = val;
            }
            else if (sender == _tbsBoxMarginTop && _chkSameForAllMargin.Checked)
            {
                _tbsBoxMarginRight.PropertyValue = val;
                _tbsBoxMarginBottom.PropertyValue = val;
                _tbsBoxMarginLeft.PropertyValue = val;
            }
        }

        /// <summary>
        /// A chosen path goes into the file name editor through PropertyValue; cancelling the file
        /// dialog keeps the current value.
        /// </summary>
        private void _btnBrowseBackgroundImage_Click(object sender, EventArgs e)
        {
            using (var ofd = new OpenFileDialog())
            {
                ofd.Filter = StringResources.sFilterImage;
                if (ofd.ShowDialog() == DialogResult.OK)
                    _tbsBackgroundFileName.PropertyValue = ofd.FileName;
            }
        }
        #endregion

        /// <summary>
        /// Must be called before Show. It stores the object and loads its values; without it,
        /// WriteBindedData returns at once.
        /// </summary>
        void IFormattingDialog.BindData(FormattingSupport support)
        {
            _support = support;
            ReadBindedData();
        }

        /// <summary>
        /// Values are written back only when the dialog closes with OK. Any other result leaves
        /// _support unchanged and returns false.
        /// </summary>
        bool IFormattingDialog.Show(IWin32Window owner)
        {
            if (ShowDialog(owner) == DialogResult.OK)
            {
                WriteBindedData();
                return true;
            }
            return false;
        }

        #region designer
        /// <summary>
        /// Designer layout whose starting states match the group logic: every Same for all box
        /// starts checked, each group's top editor is enabled, and its right, bottom and left
        /// editors start disabled. All the checkbox editors start Indeterminate.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this._ruleStyleParagraphPreviewControl = new RuleStylePreviewControl();
            this._dragTabControl = new DragTabControl();
            this._tabFont = new DragTabPage();
            this._cbsLetterSpacing = new ComboBoxStylePropertyControl();
            this._cbsTextTransform = new ComboBoxStylePropertyControl();
            this._cpsTextColor = new ColorPickerStylePropertyControl();
            this._gbxEffects = new GroupBox();
            this._cbsInvisible = new CheckBoxStylePropertyControl();
            this._cbsItalic = new CheckBoxStylePropertyControl();
            this._cbsBold = new CheckBoxStylePropertyControl();
            this._gbxTextDecoration = new GroupBox();
            this._cbsNone = new CheckBoxStylePropertyControl();
            this._cbsUnderline = new CheckBoxStylePropertyControl();
            this._cbsStrikeout = new CheckBoxStylePropertyControl();
            this._cbsOverline = new CheckBoxStylePropertyControl();
            this._lblFontPreview = new Label();
            this._ruleStyleFontPreviewControl = new RuleStylePreviewControl();
            this._tbsFontSize = new TextBoxStylePropertyControl();
            this._cbsFontFamily = new ComboBoxStylePropertyControl();
            this._tabBackground = new DragTabPage();
            this._gbxImage = new GroupBox();
            this._cbsBackgroundRepeat = new ComboBoxStylePropertyControl();
            this._cbsBackgroundPositionY = new ComboBoxStylePropertyControl();
            this._cbsBackgroundPositionX = new ComboBoxStylePropertyControl();
            this._btnBrowseBackgroundImage = new Button();
            this._tbsBackgroundFileName = new TextBoxStylePropertyControl();
            this._cbsBackgroundColor = new ColorPickerStylePropertyControl();
            this._tabBorder = new DragTabPage();
            this._cbsBorderCollapse = new CheckBoxStylePropertyControl();
            this._lblBorderBottom = new Label();
            this._lblBorderRight = new Label();
            this._gbxBorderColor = new GroupBox();
            this._cbsBorderColorLeft = new ColorPickerStylePropertyControl();
            this._cbsBorderColorBottom = new ColorPickerStylePropertyControl();
            this._cbsBorderColorRight = new ColorPickerStylePropertyControl();
            this._cbsBorderColorTop = new ColorPickerStylePropertyControl();
            this._chkSameForAllBorderColor = new CheckBox();
            this._gbxBorderWidth = new GroupBox();
            this._cbsBorderWidthLeft = new ComboBoxStylePropertyControl();
            this._cbsBorderWidthBottom = new ComboBoxStylePropertyControl();
            this._cbsBorderWidthRight = new ComboBoxStylePropertyControl();
            this._cbsBorderWidthTop = new ComboBoxStylePropertyControl();
            this._chkSameForAllBorderWidth = new CheckBox();
            this._gbxBorderStyle = new GroupBox();
            this._cbsBorderStyleLeft = new ComboBoxStylePropertyControl();
            this._cbsBorderStyleBottom = new ComboBoxStylePropertyControl();
            this._cbsBorderStyleRight = new ComboBoxStylePropertyControl();
            this._cbsBorderStyleTop = new ComboBoxStylePropertyControl();
            this._chkSameForAllBorderStyle = new CheckBox();
            this._lblBorderLeft = new Label();
            this._lblBorderTop = new Label();
            this._tabBox = new DragTabPage();
            this._lblBoxLeft = new Label();
            this._lblBoxBottom = new Label();
            this._lblBoxRight = new Label();
            this._lblBoxTop = new Label();
            this._gbxMargins = new GroupBox();
            this._tbsBoxMarginLeft = new TextBoxStylePropertyControl();
            this._chkSameForAllMargin = new CheckBox();
            this._tbsBoxMarginBottom = new TextBoxStylePropertyControl();
            this._tbsBoxMarginTop = new TextBoxStylePropertyControl();
            this._tbsBoxMarginRight = new TextBoxStylePropertyControl();
            this._gbxPadding = new GroupBox();
            this._tbsBoxPaddingLeft = new TextBoxStylePropertyControl();
            this._tbsBoxPaddingBottom = new TextBoxStylePropertyControl();
            this._tbsBoxPaddingRight = new TextBoxStylePropertyControl();
            this._tbsBoxPaddingTop = new TextBoxStylePropertyControl();
            this._chkSameForAllPadding = new CheckBox();
            this._tabParagraph = new DragTabPage();
            this._cbsTextIndent = new ComboBoxStylePropertyControl();
            this._cbsLineHeight = new ComboBoxStylePropertyControl();
            this._cbsWordSpacing = new ComboBoxStylePropertyControl();
            this._cbsTextAlign = new ComboBoxStylePropertyControl();
            this._tabPosition = new DragTabPage();
            this._cbsPositionLeft = new ComboBoxStylePropertyControl();
            this._cbsPositionBottom = new ComboBoxStylePropertyControl();
            this._cbsPositionRight = new ComboBoxStylePropertyControl();
            this._cbsPositionTop = new ComboBoxStylePropertyControl();
            this._cbsPositionHeight = new ComboBoxStylePropertyControl();
            this._cbsPositionWidth = new ComboBoxStylePropertyControl();
            this._cbsPositionZIndex = new ComboBoxStylePropertyControl();
            this._cbsPosition = new ComboBoxStylePropertyControl();
            ((System.ComponentModel.ISupportInitialize)(this._dragTabControl)).BeginInit();
            this._dragTabControl.SuspendLayout();
            this._tabFont.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._cbsLetterSpacing)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsTextTransform)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cpsTextColor)).BeginInit();
            this._gbxEffects.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._cbsInvisible)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsItalic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsBold)).BeginInit();
            this._gbxTextDecoration.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._cbsNone)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsUnderline)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsStrikeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsOverline)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._tbsFontSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsFontFamily)).BeginInit();
            this._tabBackground.SuspendLayout();
            this._gbxImage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._cbsBackgroundRepeat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsBackgroundPositionY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsBackgroundPositionX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._tbsBackgroundFileName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsBackgroundColor)).BeginInit();
            this._tabBorder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._cbsBorderCollapse)).BeginInit();
            this._gbxBorderColor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._cbsBorderColorLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsBorderColorBottom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsBorderColorRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsBorderColorTop)).BeginInit();
            this._gbxBorderWidth.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._cbsBorderWidthLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsBorderWidthBottom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsBorderWidthRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsBorderWidthTop)).BeginInit();
            this._gbxBorderStyle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._cbsBorderStyleLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsBorderStyleBottom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsBorderStyleRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsBorderStyleTop)).BeginInit();
            this._tabBox.SuspendLayout();
            this._gbxMargins.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._tbsBoxMarginLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._tbsBoxMarginBottom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._tbsBoxMarginTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._tbsBoxMarginRight)).BeginInit();
            this._gbxPadding.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._tbsBoxPaddingLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._tbsBoxPaddingBottom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._tbsBoxPaddingRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._tbsBoxPaddingTop)).BeginInit();
            this._tabParagraph.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._cbsTextIndent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsLineHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsWordSpacing)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsTextAlign)).BeginInit();
            this._tabPosition.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._cbsPositionLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsPositionBottom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsPositionRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsPositionTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsPositionHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsPositionWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsPositionZIndex)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsPosition)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(491, 459);
            this.btnCancel.Margin = new Padding(2);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(85, 26);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(402, 459);
            this.btnOK.Margin = new Padding(2);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(85, 26);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // _ruleStyleParagraphPreviewControl
            // 
            this._ruleStyleParagraphPreviewControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._ruleStyleParagraphPreviewControl.Location = new System.Drawing.Point(12, 302);
            this._ruleStyleParagraphPreviewControl.Name = "_ruleStyleParagraphPreviewControl";
            this._ruleStyleParagraphPreviewControl.Padding = new Padding(1);
            this._ruleStyleParagraphPreviewControl.PreviewTextQuantity = 6;
            this._ruleStyleParagraphPreviewControl.PreviewType = PreviewType.Paragraph;
            this._ruleStyleParagraphPreviewControl.Size = new System.Drawing.Size(564, 152);
            this._ruleStyleParagraphPreviewControl.TabIndex = 1;
            this._ruleStyleParagraphPreviewControl.XHTMLTag = null;
            // 
            // _dragTabControl
            // 
            this._dragTabControl.Dock = DockStyle.Top;
            this._dragTabControl.Location = new System.Drawing.Point(0, 0);
            this._dragTabControl.Name = "_dragTabControl";
            this._dragTabControl.SelectedIndex = 4;
            this._dragTabControl.ShowCloseButton = false;
            this._dragTabControl.ShowTabSelectionButton = false;
            this._dragTabControl.Size = new System.Drawing.Size(589, 296);
            this._dragTabControl.TabIndex = 0;
            this._dragTabControl.TabPages.Add(this._tabFont);
            this._dragTabControl.TabPages.Add(this._tabBackground);
            this._dragTabControl.TabPages.Add(this._tabBorder);
            this._dragTabControl.TabPages.Add(this._tabBox);
            this._dragTabControl.TabPages.Add(this._tabParagraph);
            this._dragTabControl.TabPages.Add(this._tabPosition);
            this._dragTabControl.TabPosition = TabPosition.Top;
            // 
            // _tabFont
            // 
            this._tabFont.AllowTransparentHeader = false;
            this._tabFont.BackColor = System.Drawing.SystemColors.Window;
            this._tabFont.Controls.Add(this._cbsLetterSpacing);
            this._tabFont.Controls.Add(this._cbsTextTransform);
            this._tabFont.Controls.Add(this._cpsTextColor);
            this._tabFont.Controls.Add(this._gbxEffects);
            this._tabFont.Controls.Add(this._gbxTextDecoration);
            this._tabFont.Controls.Add(this._lblFontPreview);
            this._tabFont.Controls.Add(this._ruleStyleFontPreviewControl);
            this._tabFont.Controls.Add(this._tbsFontSize);
            this._tabFont.Controls.Add(this._cbsFontFamily);
            this._tabFont.Dock = DockStyle.Fill;
            this._tabFont.Image = null;
            this._tabFont.Location = new System.Drawing.Point(1, 19);
            this._tabFont.Name = "_tabFont";
            this._tabFont.Size = new System.Drawing.Size(587, 276);
            this._tabFont.TabBounds = new System.Drawing.Rectangle(19, 0, 32, 19);
            this._tabFont.TabIndex = 0;
            this._tabFont.TabVisible = true;
            this._tabFont.Text = "Font";
            this._tabFont.Visible = false;
            // 
            // _cbsLetterSpacing
            // 
            this._cbsLetterSpacing.AllowCustomValue = true;
            this._cbsLetterSpacing.AllowNegativeNumbers = false;
            this._cbsLetterSpacing.CanBeNumeric = true;
            this._cbsLetterSpacing.Caption = "&Letter spacing:";
            this._cbsLetterSpacing.DisplayPropertyName = true;
            this._cbsLetterSpacing.Location = new System.Drawing.Point(273, 60);
            this._cbsLetterSpacing.Name = "_cbsLetterSpacing";
            this._cbsLetterSpacing.Size = new System.Drawing.Size(298, 40);
            this._cbsLetterSpacing.TabIndex = 4;
            // 
            // _cbsTextTransform
            // 
            this._cbsTextTransform.AllowCustomValue = false;
            this._cbsTextTransform.AllowNegativeNumbers = false;
            this._cbsTextTransform.Caption = "Text &transform:";
            this._cbsTextTransform.DisplayPropertyName = true;
            this._cbsTextTransform.Location = new System.Drawing.Point(450, 106);
            this._cbsTextTransform.Name = "_cbsTextTransform";
            this._cbsTextTransform.PropertyName = null;
            this._cbsTextTransform.Size = new System.Drawing.Size(121, 45);
            this._cbsTextTransform.TabIndex = 6;
            // 
            // _cpsTextColor
            // 
            this._cpsTextColor.AllowNegativeNumbers = true;
            this._cpsTextColor.Caption = "Text &color:";
            this._cpsTextColor.DefaultColor = System.Drawing.Color.Empty;
            this._cpsTextColor.DisplayPropertyName = true;
            this._cpsTextColor.Location = new System.Drawing.Point(273, 106);
            this._cpsTextColor.Name = "_cpsTextColor";
            this._cpsTextColor.PropertyName = null;
            this._cpsTextColor.PropertyValue = System.Drawing.Color.Empty;
            this._cpsTextColor.Size = new System.Drawing.Size(171, 45);
            this._cpsTextColor.TabIndex = 5;
            this._cpsTextColor.TextPropertyValue = null;
            // 
            // _gbxEffects
            // 
            this._gbxEffects.Controls.Add(this._cbsInvisible);
            this._gbxEffects.Controls.Add(this._cbsItalic);
            this._gbxEffects.Controls.Add(this._cbsBold);
            this._gbxEffects.Location = new System.Drawing.Point(155, 65);
            this._gbxEffects.Name = "_gbxEffects";
            this._gbxEffects.Size = new System.Drawing.Size(112, 110);
            this._gbxEffects.TabIndex = 2;
            this._gbxEffects.TabStop = false;
            this._gbxEffects.Text = "Effects";
            // 
            // _cbsInvisible
            // 
            this._cbsInvisible.AllowNegativeNumbers = true;
            this._cbsInvisible.Caption = "In&visible";
            this._cbsInvisible.Checked = CheckState.Indeterminate;
            this._cbsInvisible.DisplayStateBox = true;
            this._cbsInvisible.FalseValue = "";
            this._cbsInvisible.Location = new System.Drawing.Point(6, 63);
            this._cbsInvisible.Name = "_cbsInvisible";
            this._cbsInvisible.OverriddenPropertyStringValue = "";
            this._cbsInvisible.PropertyValue = null;
            this._cbsInvisible.Size = new System.Drawing.Size(92, 16);
            this._cbsInvisible.TabIndex = 2;
            this._cbsInvisible.TreeState = true;
            this._cbsInvisible.TrueValue = "";
            // 
            // _cbsItalic
            // 
            this._cbsItalic.AllowNegativeNumbers = true;
            this._cbsItalic.Caption = "&Italic";
            this._cbsItalic.Checked = CheckState.Indeterminate;
            this._cbsItalic.DisplayStateBox = true;
            this._cbsItalic.FalseValue = "";
            this._cbsItalic.Location = new System.Drawing.Point(6, 41);
            this._cbsItalic.Name = "_cbsItalic";
            this._cbsItalic.OverriddenPropertyStringValue = "";
            this._cbsItalic.PropertyValue = null;
            this._cbsItalic.Size = new System.Drawing.Size(92, 16);
            this._cbsItalic.TabIndex = 1;
            this._cbsItalic.TreeState = true;
            this._cbsItalic.TrueValue = "";
            // 
            // _cbsBold
            // 
            this._cbsBold.AllowNegativeNumbers = true;
            this._cbsBold.Caption = "&Bold";
            this._cbsBold.Checked = CheckState.Indeterminate;
            this._cbsBold.DisplayStateBox = true;
            this._cbsBold.FalseValue = "";
            this._cbsBold.Location = new System.Drawing.Point(6, 19);
            this._cbsBold.Name = "_cbsBold";
            this._cbsBold.OverriddenPropertyStringValue = "";
            this._cbsBold.PropertyValue = null;
            this._cbsBold.Size = new System.Drawing.Size(92, 16);
            this._cbsBold.TabIndex = 0;
            this._cbsBold.TreeState = true;
            this._cbsBold.TrueValue = "";
            // 
            // _gbxTextDecoration
            // 
            this._gbxTextDecoration.Controls.Add(this._cbsNone);
            this._gbxTextDecoration.Controls.Add(this._cbsUnderline);
            this._gbxTextDecoration.Controls.Add(this._cbsStrikeout);
            this._gbxTextDecoration.Controls.Add(this._cbsOverline);
            this._gbxTextDecoration.Location = new System.Drawing.Point(37, 65);
            this._gbxTextDecoration.Name = "_gbxTextDecoration";
            this._gbxTextDecoration.Size = new System.Drawing.Size(112, 110);
            this._gbxTextDecoration.TabIndex = 1;
            this._gbxTextDecoration.TabStop = false;
            this._gbxTextDecoration.Text = "Text Decoration";
            // 
            // _cbsNone
            // 
            this._cbsNone.AllowNegativeNumbers = true;
            this._cbsNone.Caption = "&None";
            this._cbsNone.Checked = CheckState.Indeterminate;
            this._cbsNone.DisplayStateBox = true;
            this._cbsNone.FalseValue = "";
            this._cbsNone.Location = new System.Drawing.Point(6, 85);
            this._cbsNone.Name = "_cbsNone";
            this._cbsNone.OverriddenPropertyStringValue = "";
            this._cbsNone.PropertyValue = null;
            this._cbsNone.Size = new System.Drawing.Size(92, 16);
            this._cbsNone.TabIndex = 3;
            this._cbsNone.TreeState = true;
            this._cbsNone.TrueValue = "";
            // 
            // _cbsUnderline
            // 
            this._cbsUnderline.AllowNegativeNumbers = true;
            this._cbsUnderline.Caption = "&Underline";
            this._cbsUnderline.Checked = CheckState.Indeterminate;
            this._cbsUnderline.DisplayStateBox = true;
            this._cbsUnderline.FalseValue = "";
            this._cbsUnderline.Location = new System.Drawing.Point(6, 63);
            this._cbsUnderline.Name = "_cbsUnderline";
            this._cbsUnderline.OverriddenPropertyStringValue = "";
            this._cbsUnderline.PropertyValue = null;
            this._cbsUnderline.Size = new System.Drawing.Size(92, 16);
            this._cbsUnderline.TabIndex = 2;
            this._cbsUnderline.TreeState = true;
            this._cbsUnderline.TrueValue = "";
            // 
            // _cbsStrikeout
            // 
            this._cbsStrikeout.AllowNegativeNumbers = true;
            this._cbsStrikeout.Caption = "Stri&keout";
            this._cbsStrikeout.Checked = CheckState.Indeterminate;
            this._cbsStrikeout.DisplayStateBox = true;
            this._cbsStrikeout.FalseValue = "";
            this._cbsStrikeout.Location = new System.Drawing.Point(6, 41);
            this._cbsStrikeout.Name = "_cbsStrikeout";
            this._cbsStrikeout.OverriddenPropertyStringValue = "";
            this._cbsStrikeout.PropertyValue = null;
            this._cbsStrikeout.Size = new System.Drawing.Size(92, 16);
            this._cbsStrikeout.TabIndex = 1;
            this._cbsStrikeout.TreeState = true;
            this._cbsStrikeout.TrueValue = "";
            // 
            // _cbsOverline
            // 
            this._cbsOverline.AllowNegativeNumbers = true;
            this._cbsOverline.Caption = "&Overline";
            this._cbsOverline.Checked = CheckState.Indeterminate;
            this._cbsOverline.DisplayStateBox = true;
            this._cbsOverline.FalseValue = "";
            this._cbsOverline.Location = new System.Drawing.Point(6, 19);
            this._cbsOverline.Name = "_cbsOverline";
            this._cbsOverline.OverriddenPropertyStringValue = "";
            this._cbsOverline.PropertyValue = null;
            this._cbsOverline.Size = new System.Drawing.Size(92, 16);
            this._cbsOverline.TabIndex = 0;
            this._cbsOverline.TreeState = true;
            this._cbsOverline.TrueValue = "";
            // 
            // _lblFontPreview
            // 
            this._lblFontPreview.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._lblFontPreview.AutoSize = true;
            this._lblFontPreview.Location = new System.Drawing.Point(11, 181);
            this._lblFontPreview.Name = "_lblFontPreview";
            this._lblFontPreview.Size = new System.Drawing.Size(71, 13);
            this._lblFontPreview.TabIndex = 7;
            this._lblFontPreview.Text = "Font preview:";
            // 
            // _ruleStyleFontPreviewControl
            // 
            this._ruleStyleFontPreviewControl.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._ruleStyleFontPreviewControl.Location = new System.Drawing.Point(11, 197);
            this._ruleStyleFontPreviewControl.Name = "_ruleStyleFontPreviewControl";
            this._ruleStyleFontPreviewControl.Padding = new Padding(1);
            this._ruleStyleFontPreviewControl.PreviewTextQuantity = 1;
            this._ruleStyleFontPreviewControl.PreviewType = PreviewType.SingleLine;
            this._ruleStyleFontPreviewControl.Size = new System.Drawing.Size(564, 67);
            this._ruleStyleFontPreviewControl.TabIndex = 8;
            this._ruleStyleFontPreviewControl.XHTMLTag = null;
            // 
            // _tbsFontSize
            // 
            this._tbsFontSize.AllowNegativeNumbers = false;
            this._tbsFontSize.CanBeNumeric = true;
            this._tbsFontSize.Caption = "&Size:";
            this._tbsFontSize.DisplayPropertyName = true;
            this._tbsFontSize.IsURL = false;
            this._tbsFontSize.Location = new System.Drawing.Point(273, 12);
            this._tbsFontSize.Name = "_tbsFontSize";
            this._tbsFontSize.Size = new System.Drawing.Size(298, 38);
            this._tbsFontSize.TabIndex = 3;
            // 
            // _cbsFontFamily
            // 
            this._cbsFontFamily.AllowCustomValue = true;
            this._cbsFontFamily.AllowNegativeNumbers = false;
            this._cbsFontFamily.Caption = "Font &family:";
            this._cbsFontFamily.DisplayPropertyName = true;
            this._cbsFontFamily.Location = new System.Drawing.Point(11, 12);
            this._cbsFontFamily.Name = "_cbsFontFamily";
            this._cbsFontFamily.Size = new System.Drawing.Size(256, 40);
            this._cbsFontFamily.TabIndex = 0;
            // 
            // _tabBackground
            // 
            this._tabBackground.AllowTransparentHeader = false;
            this._tabBackground.BackColor = System.Drawing.SystemColors.Window;
            this._tabBackground.Controls.Add(this._gbxImage);
            this._tabBackground.Controls.Add(this._cbsBackgroundColor);
            this._tabBackground.Dock = DockStyle.Fill;
            this._tabBackground.Image = null;
            this._tabBackground.Location = new System.Drawing.Point(1, 19);
            this._tabBackground.Name = "_tabBackground";
            this._tabBackground.Size = new System.Drawing.Size(587, 276);
            this._tabBackground.TabBounds = new System.Drawing.Rectangle(64, 0, 75, 19);
            this._tabBackground.TabIndex = 0;
            this._tabBackground.TabVisible = true;
            this._tabBackground.Text = "Background";
            this._tabBackground.Visible = false;
            // 
            // _gbxImage
            // 
            this._gbxImage.Controls.Add(this._cbsBackgroundRepeat);
            this._gbxImage.Controls.Add(this._cbsBackgroundPositionY);
            this._gbxImage.Controls.Add(this._cbsBackgroundPositionX);
            this._gbxImage.Controls.Add(this._btnBrowseBackgroundImage);
            this._gbxImage.Controls.Add(this._tbsBackgroundFileName);
            this._gbxImage.Location = new System.Drawing.Point(11, 70);
            this._gbxImage.Name = "_gbxImage";
            this._gbxImage.Size = new System.Drawing.Size(564, 165);
            this._gbxImage.TabIndex = 1;
            this._gbxImage.TabStop = false;
            this._gbxImage.Text = "Image";
            // 
            // _cbsBackgroundRepeat
            // 
            this._cbsBackgroundRepeat.AllowCustomValue = false;
            this._cbsBackgroundRepeat.AllowNegativeNumbers = false;
            this._cbsBackgroundRepeat.Caption = "&Repeat:";
            this._cbsBackgroundRepeat.DisplayPropertyName = true;
            this._cbsBackgroundRepeat.Location = new System.Drawing.Point(321, 63);
            this._cbsBackgroundRepeat.Name = "_cbsBackgroundRepeat";
            this._cbsBackgroundRepeat.PropertyName = null;
            this._cbsBackgroundRepeat.Size = new System.Drawing.Size(152, 45);
            this._cbsBackgroundRepeat.TabIndex = 3;
            // 
            // _cbsBackgroundPositionY
            // 
            this._cbsBackgroundPositionY.AllowCustomValue = true;
            this._cbsBackgroundPositionY.AllowNegativeNumbers = false;
            this._cbsBackgroundPositionY.CanBeNumeric = true;
            this._cbsBackgroundPositionY.Caption = "Position &X:";
            this._cbsBackgroundPositionY.DisplayPropertyName = true;
            this._cbsBackgroundPositionY.Location = new System.Drawing.Point(6, 109);
            this._cbsBackgroundPositionY.Name = "_cbsBackgroundPositionY";
            this._cbsBackgroundPositionY.Size = new System.Drawing.Size(298, 40);
            this._cbsBackgroundPositionY.TabIndex = 4;
            // 
            // _cbsBackgroundPositionX
            // 
            this._cbsBackgroundPositionX.AllowCustomValue = true;
            this._cbsBackgroundPositionX.AllowNegativeNumbers = false;
            this._cbsBackgroundPositionX.CanBeNumeric = true;
            this._cbsBackgroundPositionX.Caption = "Position &Y:";
            this._cbsBackgroundPositionX.DisplayPropertyName = true;
            this._cbsBackgroundPositionX.Location = new System.Drawing.Point(6, 63);
            this._cbsBackgroundPositionX.Name = "_cbsBackgroundPositionX";
            this._cbsBackgroundPositionX.Size = new System.Drawing.Size(298, 40);
            this._cbsBackgroundPositionX.TabIndex = 2;
            // 
            // _btnBrowseBackgroundImage
            // 
            this._btnBrowseBackgroundImage.Location = new System.Drawing.Point(479, 31);
            this._btnBrowseBackgroundImage.Name = "_btnBrowseBackgroundImage";
            this._btnBrowseBackgroundImage.Size = new System.Drawing.Size(79, 26);
            this._btnBrowseBackgroundImage.TabIndex = 1;
            this._btnBrowseBackgroundImage.Text = "&Browse...";
            this._btnBrowseBackgroundImage.UseVisualStyleBackColor = true;
            this._btnBrowseBackgroundImage.Click += new EventHandler(this._btnBrowseBackgroundImage_Click);
            // 
            // _tbsBackgroundFileName
            // 
            this._tbsBackgroundFileName.AllowNegativeNumbers = false;
            this._tbsBackgroundFileName.Caption = "File &name:";
            this._tbsBackgroundFileName.DisplayPropertyName = true;
            this._tbsBackgroundFileName.IsURL = true;
            this._tbsBackgroundFileName.Location = new System.Drawing.Point(6, 19);
            this._tbsBackgroundFileName.Name = "_tbsBackgroundFileName";
            this._tbsBackgroundFileName.Size = new System.Drawing.Size(467, 38);
            this._tbsBackgroundFileName.TabIndex = 0;
            // 
            // _cbsBackgroundColor
            // 
            this._cbsBackgroundColor.AllowNegativeNumbers = true;
            this._cbsBackgroundColor.Caption = "Background &color:";
            this._cbsBackgroundColor.DefaultColor = System.Drawing.Color.Empty;
            this._cbsBackgroundColor.DisplayPropertyName = true;
            this._cbsBackgroundColor.Location = new System.Drawing.Point(24, 19);
            this._cbsBackgroundColor.Name = "_cbsBackgroundColor";
            this._cbsBackgroundColor.PropertyName = null;
            this._cbsBackgroundColor.PropertyValue = System.Drawing.Color.Empty;
            this._cbsBackgroundColor.Size = new System.Drawing.Size(214, 45);
            this._cbsBackgroundColor.TabIndex = 0;
            this._cbsBackgroundColor.TextPropertyValue = null;
            // 
            // _tabBorder
            // 
            this._tabBorder.AllowTransparentHeader = false;
            this._tabBorder.BackColor = System.Drawing.SystemColors.Window;
            this._tabBorder.Controls.Add(this._cbsBorderCollapse);
            this._tabBorder.Controls.Add(this._lblBorderBottom);
            this._tabBorder.Controls.Add(this._lblBorderRight);
            this._tabBorder.Controls.Add(this._gbxBorderColor);
            this._tabBorder.Controls.Add(this._gbxBorderWidth);
            this._tabBorder.Controls.Add(this._gbxBorderStyle);
            this._tabBorder.Controls.Add(this._lblBorderLeft);
            this._tabBorder.Controls.Add(this._lblBorderTop);
            this._tabBorder.Dock = DockStyle.Fill;
            this._tabBorder.Image = null;
            this._tabBorder.Location = new System.Drawing.Point(1, 19);
            this._tabBorder.Name = "_tabBorder";
            this._tabBorder.Size = new System.Drawing.Size(587, 276);
            this._tabBorder.TabBounds = new System.Drawing.Rectangle(152, 0, 44, 19);
            this._tabBorder.TabIndex = 0;
            this._tabBorder.TabVisible = true;
            this._tabBorder.Text = "Border";
            this._tabBorder.Visible = false;
            // 
            // _cbsBorderCollapse
            // 
            this._cbsBorderCollapse.AllowNegativeNumbers = true;
            this._cbsBorderCollapse.Caption = "&Cells have shared borders";
            this._cbsBorderCollapse.Checked = CheckState.Indeterminate;
            this._cbsBorderCollapse.DisplayStateBox = true;
            this._cbsBorderCollapse.Location = new System.Drawing.Point(33, 195);
            this._cbsBorderCollapse.Name = "_cbsBorderCollapse";
            this._cbsBorderCollapse.OverriddenPropertyStringValue = "";
            this._cbsBorderCollapse.PropertyName = null;
            this._cbsBorderCollapse.PropertyValue = null;
            this._cbsBorderCollapse.Size = new System.Drawing.Size(203, 15);
            this._cbsBorderCollapse.TabIndex = 7;
            this._cbsBorderCollapse.TreeState = true;
            // 
            // _lblBorderBottom
            // 
            this._lblBorderBottom.AutoSize = true;
            this._lblBorderBottom.ImeMode = ImeMode.NoControl;
            this._lblBorderBottom.Location = new System.Drawing.Point(6, 116);
            this._lblBorderBottom.Name = "_lblBorderBottom";
            this._lblBorderBottom.Size = new System.Drawing.Size(43, 13);
            this._lblBorderBottom.TabIndex = 3;
            this._lblBorderBottom.Text = "Bottom:";
            // 
            // _lblBorderRight
            // 
            this._lblBorderRight.AutoSize = true;
            this._lblBorderRight.ImeMode = ImeMode.NoControl;
            this._lblBorderRight.Location = new System.Drawing.Point(6, 89);
            this._lblBorderRight.Name = "_lblBorderRight";
            this._lblBorderRight.Size = new System.Drawing.Size(35, 13);
            this._lblBorderRight.TabIndex = 2;
            this._lblBorderRight.Text = "Right:";
            // 
            // _gbxBorderColor
            // 
            this._gbxBorderColor.Controls.Add(this._cbsBorderColorLeft);
            this._gbxBorderColor.Controls.Add(this._cbsBorderColorBottom);
            this._gbxBorderColor.Controls.Add(this._cbsBorderColorRight);
            this._gbxBorderColor.Controls.Add(this._cbsBorderColorTop);
            this._gbxBorderColor.Controls.Add(this._chkSameForAllBorderColor);
            this._gbxBorderColor.Location = new System.Drawing.Point(438, 16);
            this._gbxBorderColor.Name = "_gbxBorderColor";
            this._gbxBorderColor.Size = new System.Drawing.Size(133, 156);
            this._gbxBorderColor.TabIndex = 6;
            this._gbxBorderColor.TabStop = false;
            this._gbxBorderColor.Text = "Border &color";
            // 
            // _cbsBorderColorLeft
            // 
            this._cbsBorderColorLeft.AllowNegativeNumbers = true;
            this._cbsBorderColorLeft.Caption = "";
            this._cbsBorderColorLeft.DefaultColor = System.Drawing.Color.Empty;
            this._cbsBorderColorLeft.DisplayPropertyName = false;
            this._cbsBorderColorLeft.Enabled = false;
            this._cbsBorderColorLeft.Location = new System.Drawing.Point(6, 122);
            this._cbsBorderColorLeft.Name = "_cbsBorderColorLeft";
            this._cbsBorderColorLeft.PropertyName = null;
            this._cbsBorderColorLeft.PropertyValue = System.Drawing.Color.Empty;
            this._cbsBorderColorLeft.Size = new System.Drawing.Size(121, 21);
            this._cbsBorderColorLeft.TabIndex = 4;
            this._cbsBorderColorLeft.TextPropertyValue = null;
            // 
            // _cbsBorderColorBottom
            // 
            this._cbsBorderColorBottom.AllowNegativeNumbers = true;
            this._cbsBorderColorBottom.Caption = "";
            this._cbsBorderColorBottom.DefaultColor = System.Drawing.Color.Empty;
            this._cbsBorderColorBottom.DisplayPropertyName = false;
            this._cbsBorderColorBottom.Enabled = false;
            this._cbsBorderColorBottom.Location = new System.Drawing.Point(6, 95);
            this._cbsBorderColorBottom.Name = "_cbsBorderColorBottom";
            this._cbsBorderColorBottom.PropertyName = null;
            this._cbsBorderColorBottom.PropertyValue = System.Drawing.Color.Empty;
            this._cbsBorderColorBottom.Size = new System.Drawing.Size(121, 21);
            this._cbsBorderColorBottom.TabIndex = 3;
            this._cbsBorderColorBottom.TextPropertyValue = null;
            // 
            // _cbsBorderColorRight
            // 
            this._cbsBorderColorRight.AllowNegativeNumbers = true;
            this._cbsBorderColorRight.Caption = "";
            this._cbsBorderColorRight.DefaultColor = System.Drawing.Color.Empty;
            this._cbsBorderColorRight.DisplayPropertyName = false;
            this._cbsBorderColorRight.Enabled = false;
            this._cbsBorderColorRight.Location = new System.Drawing.Point(6, 68);
            this._cbsBorderColorRight.Name = "_cbsBorderColorRight";
            this._cbsBorderColorRight.PropertyName = null;
            this._cbsBorderColorRight.PropertyValue = System.Drawing.Color.Empty;
            this._cbsBorderColorRight.Size = new System.Drawing.Size(121, 21);
            this._cbsBorderColorRight.TabIndex = 2;
            this._cbsBorderColorRight.TextPropertyValue = null;
            // 
            // _cbsBorderColorTop
            // 
            this._cbsBorderColorTop.AllowNegativeNumbers = true;
            this._cbsBorderColorTop.Caption = "";
            this._cbsBorderColorTop.DefaultColor = System.Drawing.Color.Empty;
            this._cbsBorderColorTop.DisplayPropertyName = false;
            this._cbsBorderColorTop.Location = new System.Drawing.Point(6, 42);
            this._cbsBorderColorTop.Name = "_cbsBorderColorTop";
            this._cbsBorderColorTop.PropertyName = null;
            this._cbsBorderColorTop.PropertyValue = System.Drawing.Color.Empty;
            this._cbsBorderColorTop.Size = new System.Drawing.Size(121, 21);
            this._cbsBorderColorTop.TabIndex = 1;
            this._cbsBorderColorTop.TextPropertyValue = null;
            // 
            // _chkSameForAllBorderColor
            // 
            this._chkSameForAllBorderColor.AutoSize = true;
            this._chkSameForAllBorderColor.Checked = true;
            this._chkSameForAllBorderColor.CheckState = CheckState.Checked;
            this._chkSameForAllBorderColor.ImeMode = ImeMode.NoControl;
            this._chkSameForAllBorderColor.Location = new System.Drawing.Point(28, 19);
            this._chkSameForAllBorderColor.Name = "_chkSameForAllBorderColor";
            this._chkSameForAllBorderColor.Size = new System.Drawing.Size(81, 17);
            this._chkSameForAllBorderColor.TabIndex = 0;
            this._chkSameForAllBorderColor.Text = "Sam&e for all";
            this._chkSameForAllBorderColor.UseVisualStyleBackColor = true;
            // 
            // _gbxBorderWidth
            // 
            this._gbxBorderWidth.Controls.Add(this._cbsBorderWidthLeft);
            this._gbxBorderWidth.Controls.Add(this._cbsBorderWidthBottom);
            this._gbxBorderWidth.Controls.Add(this._cbsBorderWidthRight);
            this._gbxBorderWidth.Controls.Add(this._cbsBorderWidthTop);
            this._gbxBorderWidth.Controls.Add(this._chkSameForAllBorderWidth);
            this._gbxBorderWidth.Location = new System.Drawing.Point(197, 16);
            this._gbxBorderWidth.Name = "_gbxBorderWidth";
            this._gbxBorderWidth.Size = new System.Drawing.Size(235, 156);
            this._gbxBorderWidth.TabIndex = 5;
            this._gbxBorderWidth.TabStop = false;
            this._gbxBorderWidth.Text = "Border &width";
            // 
            // _cbsBorderWidthLeft
            // 
            this._cbsBorderWidthLeft.AllowCustomValue = true;
            this._cbsBorderWidthLeft.AllowNegativeNumbers = false;
            this._cbsBorderWidthLeft.CanBeNumeric = true;
            this._cbsBorderWidthLeft.Caption = "";
            this._cbsBorderWidthLeft.DisplayPropertyName = false;
            this._cbsBorderWidthLeft.Enabled = false;
            this._cbsBorderWidthLeft.Location = new System.Drawing.Point(6, 122);
            this._cbsBorderWidthLeft.Name = "_cbsBorderWidthLeft";
            this._cbsBorderWidthLeft.Size = new System.Drawing.Size(223, 21);
            this._cbsBorderWidthLeft.TabIndex = 4;
            // 
            // _cbsBorderWidthBottom
            // 
            this._cbsBorderWidthBottom.AllowCustomValue = true;
            this._cbsBorderWidthBottom.AllowNegativeNumbers = false;
            this._cbsBorderWidthBottom.CanBeNumeric = true;
            this._cbsBorderWidthBottom.Caption = "";
            this._cbsBorderWidthBottom.DisplayPropertyName = false;
            this._cbsBorderWidthBottom.Enabled = false;
            this._cbsBorderWidthBottom.Location = new System.Drawing.Point(6, 95);
            this._cbsBorderWidthBottom.Name = "_cbsBorderWidthBottom";
            this._cbsBorderWidthBottom.Size = new System.Drawing.Size(223, 21);
            this._cbsBorderWidthBottom.TabIndex = 3;
            // 
            // _cbsBorderWidthRight
            // 
            this._cbsBorderWidthRight.AllowCustomValue = true;
            this._cbsBorderWidthRight.AllowNegativeNumbers = false;
            this._cbsBorderWidthRight.CanBeNumeric = true;
            this._cbsBorderWidthRight.Caption = "";
            this._cbsBorderWidthRight.DisplayPropertyName = false;
            this._cbsBorderWidthRight.Enabled = false;
            this._cbsBorderWidthRight.Location = new System.Drawing.Point(6, 68);
            this._cbsBorderWidthRight.Name = "_cbsBorderWidthRight";
            this._cbsBorderWidthRight.Size = new System.Drawing.Size(223, 21);
            this._cbsBorderWidthRight.TabIndex = 2;
            // 
            // _cbsBorderWidthTop
            // 
            this._cbsBorderWidthTop.AllowCustomValue = true;
            this._cbsBorderWidthTop.AllowNegativeNumbers = false;
            this._cbsBorderWidthTop.CanBeNumeric = true;
            this._cbsBorderWidthTop.Caption = "";
            this._cbsBorderWidthTop.DisplayPropertyName = false;
            this._cbsBorderWidthTop.Location = new System.Drawing.Point(6, 42);
            this._cbsBorderWidthTop.Name = "_cbsBorderWidthTop";
            this._cbsBorderWidthTop.Size = new System.Drawing.Size(223, 21);
            this._cbsBorderWidthTop.TabIndex = 1;
            // 
            // _chkSameForAllBorderWidth
            // 
            this._chkSameForAllBorderWidth.AutoSize = true;
            this._chkSameForAllBorderWidth.Checked = true;
            this._chkSameForAllBorderWidth.CheckState = CheckState.Checked;
            this._chkSameForAllBorderWidth.ImeMode = ImeMode.NoControl;
            this._chkSameForAllBorderWidth.Location = new System.Drawing.Point(27, 19);
            this._chkSameForAllBorderWidth.Name = "_chkSameForAllBorderWidth";
            this._chkSameForAllBorderWidth.Size = new System.Drawing.Size(81, 17);
            this._chkSameForAllBorderWidth.TabIndex = 0;
            this._chkSameForAllBorderWidth.Text = "Sa&me for all";
            this._chkSameForAllBorderWidth.UseVisualStyleBackColor = true;
            // 
            // _gbxBorderStyle
            // 
            this._gbxBorderStyle.Controls.Add(this._cbsBorderStyleLeft);
            this._gbxBorderStyle.Controls.Add(this._cbsBorderStyleBottom);
            this._gbxBorderStyle.Controls.Add(this._cbsBorderStyleRight);
            this._gbxBorderStyle.Controls.Add(this._cbsBorderStyleTop);
            this._gbxBorderStyle.Controls.Add(this._chkSameForAllBorderStyle);
            this._gbxBorderStyle.Location = new System.Drawing.Point(56, 16);
            this._gbxBorderStyle.Name = "_gbxBorderStyle";
            this._gbxBorderStyle.Size = new System.Drawing.Size(135, 156);
            this._gbxBorderStyle.TabIndex = 0;
            this._gbxBorderStyle.TabStop = false;
            this._gbxBorderStyle.Text = "Border &style";
            // 
            // _cbsBorderStyleLeft
            // 
            this._cbsBorderStyleLeft.AllowCustomValue = false;
            this._cbsBorderStyleLeft.AllowNegativeNumbers = false;
            this._cbsBorderStyleLeft.Caption = "";
            this._cbsBorderStyleLeft.DisplayPropertyName = false;
            this._cbsBorderStyleLeft.Enabled = false;
            this._cbsBorderStyleLeft.Location = new System.Drawing.Point(6, 122);
            this._cbsBorderStyleLeft.Name = "_cbsBorderStyleLeft";
            this._cbsBorderStyleLeft.Size = new System.Drawing.Size(123, 21);
            this._cbsBorderStyleLeft.TabIndex = 4;
            // 
            // _cbsBorderStyleBottom
            // 
            this._cbsBorderStyleBottom.AllowCustomValue = false;
            this._cbsBorderStyleBottom.AllowNegativeNumbers = false;
            this._cbsBorderStyleBottom.Caption = "";
            this._cbsBorderStyleBottom.DisplayPropertyName = false;
            this._cbsBorderStyleBottom.Enabled = false;
            this._cbsBorderStyleBottom.Location = new System.Drawing.Point(6, 95);
            this._cbsBorderStyleBottom.Name = "_cbsBorderStyleBottom";
            this._cbsBorderStyleBottom.Size = new System.Drawing.Size(123, 21);
            this._cbsBorderStyleBottom.TabIndex = 3;
            // 
            // _cbsBorderStyleRight
            // 
            this._cbsBorderStyleRight.AllowCustomValue = false;
            this._cbsBorderStyleRight.AllowNegativeNumbers = false;
            this._cbsBorderStyleRight.Caption = "";
            this._cbsBorderStyleRight.DisplayPropertyName = false;
            this._cbsBorderStyleRight.Enabled = false;
            this._cbsBorderStyleRight.Location = new System.Drawing.Point(6, 68);
            this._cbsBorderStyleRight.Name = "_cbsBorderStyleRight";
            this._cbsBorderStyleRight.Size = new System.Drawing.Size(123, 21);
            this._cbsBorderStyleRight.TabIndex = 2;
            // 
            // _cbsBorderStyleTop
            // 
            this._cbsBorderStyleTop.AllowCustomValue = false;
            this._cbsBorderStyleTop.AllowNegativeNumbers = false;
            this._cbsBorderStyleTop.Caption = "";
            this._cbsBorderStyleTop.DisplayPropertyName = false;
            this._cbsBorderStyleTop.Location = new System.Drawing.Point(6, 42);
            this._cbsBorderStyleTop.Name = "_cbsBorderStyleTop";
            this._cbsBorderStyleTop.Size = new System.Drawing.Size(123, 21);
            this._cbsBorderStyleTop.TabIndex = 1;
            // 
            // _chkSameForAllBorderStyle
            // 
            this._chkSameForAllBorderStyle.AutoSize = true;
            this._chkSameForAllBorderStyle.Checked = true;
            this._chkSameForAllBorderStyle.CheckState = CheckState.Checked;
            this._chkSameForAllBorderStyle.ImeMode = ImeMode.NoControl;
            this._chkSameForAllBorderStyle.Location = new System.Drawing.Point(27, 19);
            this._chkSameForAllBorderStyle.Name = "_chkSameForAllBorderStyle";
            this._chkSameForAllBorderStyle.Size = new System.Drawing.Size(81, 17);
            this._chkSameForAllBorderStyle.TabIndex = 0;
            this._chkSameForAllBorderStyle.Text = "S&ame for all";
            this._chkSameForAllBorderStyle.UseVisualStyleBackColor = true;
            // 
            // _lblBorderLeft
            // 
            this._lblBorderLeft.AutoSize = true;
            this._lblBorderLeft.ImeMode = ImeMode.NoControl;
            this._lblBorderLeft.Location = new System.Drawing.Point(6, 143);
            this._lblBorderLeft.Name = "_lblBorderLeft";
            this._lblBorderLeft.Size = new System.Drawing.Size(28, 13);
            this._lblBorderLeft.TabIndex = 4;
            this._lblBorderLeft.Text = "Left:";
            // 
            // _lblBorderTop
            // 
            this._lblBorderTop.AutoSize = true;
            this._lblBorderTop.ImeMode = ImeMode.NoControl;
            this._lblBorderTop.Location = new System.Drawing.Point(6, 62);
            this._lblBorderTop.Name = "_lblBorderTop";
            this._lblBorderTop.Size = new System.Drawing.Size(29, 13);
            this._lblBorderTop.TabIndex = 1;
            this._lblBorderTop.Text = "Top:";
            // 
            // _tabBox
            // 
            this._tabBox.AllowTransparentHeader = false;
            this._tabBox.BackColor = System.Drawing.SystemColors.Window;
            this._tabBox.Controls.Add(this._lblBoxLeft);
            this._tabBox.Controls.Add(this._lblBoxBottom);
            this._tabBox.Controls.Add(this._lblBoxRight);
            this._tabBox.Controls.Add(this._lblBoxTop);
            this._tabBox.Controls.Add(this._gbxMargins);
            this._tabBox.Controls.Add(this._gbxPadding);
            this._tabBox.Dock = DockStyle.Fill;
            this._tabBox.Image = null;
            this._tabBox.Location = new System.Drawing.Point(1, 19);
            this._tabBox.Name = "_tabBox";
            this._tabBox.Size = new System.Drawing.Size(587, 276);
            this._tabBox.TabBounds = new System.Drawing.Rectangle(209, 0, 28, 19);
            this._tabBox.TabIndex = 0;
            this._tabBox.TabVisible = true;
            this._tabBox.Text = "Box";
            this._tabBox.Visible = false;
            // 
            // _lblBoxLeft
            // 
            this._lblBoxLeft.AutoSize = true;
            this._lblBoxLeft.ImeMode = ImeMode.NoControl;
            this._lblBoxLeft.Location = new System.Drawing.Point(6, 143);
            this._lblBoxLeft.Name = "_lblBoxLeft";
            this._lblBoxLeft.Size = new System.Drawing.Size(28, 13);
            this._lblBoxLeft.TabIndex = 4;
            this._lblBoxLeft.Text = "Left:";
            // 
            // _lblBoxBottom
            // 
            this._lblBoxBottom.AutoSize = true;
            this._lblBoxBottom.ImeMode = ImeMode.NoControl;
            this._lblBoxBottom.Location = new System.Drawing.Point(6, 116);
            this._lblBoxBottom.Name = "_lblBoxBottom";
            this._lblBoxBottom.Size = new System.Drawing.Size(43, 13);
            this._lblBoxBottom.TabIndex = 3;
            this._lblBoxBottom.Text = "Bottom:";
            // 
            // _lblBoxRight
            // 
            this._lblBoxRight.AutoSize = true;
            this._lblBoxRight.ImeMode = ImeMode.NoControl;
            this._lblBoxRight.Location = new System.Drawing.Point(6, 89);
            this._lblBoxRight.Name = "_lblBoxRight";
            this._lblBoxRight.Size = new System.Drawing.Size(35, 13);
            this._lblBoxRight.TabIndex = 2;
            this._lblBoxRight.Text = "Right:";
            // 
            // _lblBoxTop
            // 
            this._lblBoxTop.AutoSize = true;
            this._lblBoxTop.ImeMode = ImeMode.NoControl;
            this._lblBoxTop.Location = new System.Drawing.Point(6, 62);
            this._lblBoxTop.Name = "_lblBoxTop";
            this._lblBoxTop.Size = new System.Drawing.Size(29, 13);
            this._lblBoxTop.TabIndex = 1;
            this._lblBoxTop.Text = "Top:";
            // 
            // _gbxMargins
            // 
            this._gbxMargins.Controls.Add(this._tbsBoxMarginLeft);
            this._gbxMargins.Controls.Add(this._chkSameForAllMargin);
            this._gbxMargins.Controls.Add(this._tbsBoxMarginBottom);
            this._gbxMargins.Controls.Add(this._tbsBoxMarginTop);
            this._gbxMargins.Controls.Add(this._tbsBoxMarginRight);
            this._gbxMargins.Location = new System.Drawing.Point(305, 16);
            this._gbxMargins.Name = "_gbxMargins";
            this._gbxMargins.Size = new System.Drawing.Size(233, 157);
            this._gbxMargins.TabIndex = 5;
            this._gbxMargins.TabStop = false;
            this._gbxMargins.Text = "&Margins";
            // 
            // _tbsBoxMarginLeft
            // 
            this._tbsBoxMarginLeft.AllowNegativeNumbers = false;
            this._tbsBoxMarginLeft.CanBeNumeric = true;
            this._tbsBoxMarginLeft.Caption = "&Size:";
            this._tbsBoxMarginLeft.DisplayPropertyName = false;
            this._tbsBoxMarginLeft.Enabled = false;
            this._tbsBoxMarginLeft.IsURL = false;
            this._tbsBoxMarginLeft.Location = new System.Drawing.Point(6, 122);
            this._tbsBoxMarginLeft.Name = "_tbsBoxMarginLeft";
            this._tbsBoxMarginLeft.Size = new System.Drawing.Size(221, 21);
            this._tbsBoxMarginLeft.TabIndex = 4;
            // 
            // _chkSameForAllMargin
            // 
            this._chkSameForAllMargin.AutoSize = true;
            this._chkSameForAllMargin.Checked = true;
            this._chkSameForAllMargin.CheckState = CheckState.Checked;
            this._chkSameForAllMargin.ImeMode = ImeMode.NoControl;
            this._chkSameForAllMargin.Location = new System.Drawing.Point(28, 19);
            this._chkSameForAllMargin.Name = "_chkSameForAllMargin";
            this._chkSameForAllMargin.Size = new System.Drawing.Size(81, 17);
            this._chkSameForAllMargin.TabIndex = 0;
            this._chkSameForAllMargin.Text = "Sam&e for all";
            this._chkSameForAllMargin.UseVisualStyleBackColor = true;
            // 
            // _tbsBoxMarginBottom
            // 
            this._tbsBoxMarginBottom.AllowNegativeNumbers = false;
            this._tbsBoxMarginBottom.CanBeNumeric = true;
            this._tbsBoxMarginBottom.Caption = "&Size:";
            this._tbsBoxMarginBottom.DisplayPropertyName = false;
            this._tbsBoxMarginBottom.Enabled = false;
            this._tbsBoxMarginBottom.IsURL = false;
            this._tbsBoxMarginBottom.Location = new System.Drawing.Point(6, 95);
            this._tbsBoxMarginBottom.Name = "_tbsBoxMarginBottom";
            this._tbsBoxMarginBottom.Size = new System.Drawing.Size(221, 21);
            this._tbsBoxMarginBottom.TabIndex = 3;
            // 
            // _tbsBoxMarginTop
            // 
            this._tbsBoxMarginTop.AllowNegativeNumbers = false;
            this._tbsBoxMarginTop.CanBeNumeric = true;
            this._tbsBoxMarginTop.Caption = "&Size:";
            this._tbsBoxMarginTop.DisplayPropertyName = false;
            this._tbsBoxMarginTop.IsURL = false;
            this._tbsBoxMarginTop.Location = new System.Drawing.Point(6, 42);
            this._tbsBoxMarginTop.Name = "_tbsBoxMarginTop";
            this._tbsBoxMarginTop.Size = new System.Drawing.Size(221, 21);
            this._tbsBoxMarginTop.TabIndex = 1;
            // 
            // _tbsBoxMarginRight
            // 
            this._tbsBoxMarginRight.AllowNegativeNumbers = false;
            this._tbsBoxMarginRight.CanBeNumeric = true;
            this._tbsBoxMarginRight.Caption = "&Size:";
            this._tbsBoxMarginRight.DisplayPropertyName = false;
            this._tbsBoxMarginRight.Enabled = false;
            this._tbsBoxMarginRight.IsURL = false;
            this._tbsBoxMarginRight.Location = new System.Drawing.Point(6, 68);
            this._tbsBoxMarginRight.Name = "_tbsBoxMarginRight";
            this._tbsBoxMarginRight.Size = new System.Drawing.Size(221, 21);
            this._tbsBoxMarginRight.TabIndex = 2;
            // 
            // _gbxPadding
            // 
            this._gbxPadding.Controls.Add(this._tbsBoxPaddingLeft);
            this._gbxPadding.Controls.Add(this._tbsBoxPaddingBottom);
            this._gbxPadding.Controls.Add(this._tbsBoxPaddingRight);
            this._gbxPadding.Controls.Add(this._tbsBoxPaddingTop);
            this._gbxPadding.Controls.Add(this._chkSameForAllPadding);
            this._gbxPadding.Location = new System.Drawing.Point(56, 16);
            this._gbxPadding.Name = "_gbxPadding";
            this._gbxPadding.Size = new System.Drawing.Size(233, 157);
            this._gbxPadding.TabIndex = 0;
            this._gbxPadding.TabStop = false;
            this._gbxPadding.Text = "&Padding";
            // 
            // _tbsBoxPaddingLeft
            // 
            this._tbsBoxPaddingLeft.AllowNegativeNumbers = false;
            this._tbsBoxPaddingLeft.CanBeNumeric = true;
            this._tbsBoxPaddingLeft.Caption = "&Size:";
            this._tbsBoxPaddingLeft.DisplayPropertyName = false;
            this._tbsBoxPaddingLeft.Enabled = false;
            this._tbsBoxPaddingLeft.IsURL = false;
            this._tbsBoxPaddingLeft.Location = new System.Drawing.Point(6, 122);
            this._tbsBoxPaddingLeft.Name = "_tbsBoxPaddingLeft";
            this._tbsBoxPaddingLeft.Size = new System.Drawing.Size(221, 21);
            this._tbsBoxPaddingLeft.TabIndex = 4;
            // 
            // _tbsBoxPaddingBottom
            // 
            this._tbsBoxPaddingBottom.AllowNegativeNumbers = false;
            this._tbsBoxPaddingBottom.CanBeNumeric = true;
            this._tbsBoxPaddingBottom.Caption = "&Size:";
            this._tbsBoxPaddingBottom.DisplayPropertyName = false;
            this._tbsBoxPaddingBottom.Enabled = false;
            this._tbsBoxPaddingBottom.IsURL = false;
            this._tbsBoxPaddingBottom.Location = new System.Drawing.Point(6, 95);
            this._tbsBoxPaddingBottom.Name = "_tbsBoxPaddingBottom";
            this._tbsBoxPaddingBottom.Size = new System.Drawing.Size(221, 21);
            this._tbsBoxPaddingBottom.TabIndex = 3;
            // 
            // _tbsBoxPaddingRight
            // 
            this._tbsBoxPaddingRight.AllowNegativeNumbers = false;
            this._tbsBoxPaddingRight.CanBeNumeric = true;
            this._tbsBoxPaddingRight.Caption = "&Size:";
            this._tbsBoxPaddingRight.DisplayPropertyName = false;
            this._tbsBoxPaddingRight.Enabled = false;
            this._tbsBoxPaddingRight.IsURL = false;
            this._tbsBoxPaddingRight.Location = new System.Drawing.Point(6, 68);
            this._tbsBoxPaddingRight.Name = "_tbsBoxPaddingRight";
            this._tbsBoxPaddingRight.Size = new System.Drawing.Size(221, 21);
            this._tbsBoxPaddingRight.TabIndex = 2;
            // 
            // _tbsBoxPaddingTop
            // 
            this._tbsBoxPaddingTop.AllowNegativeNumbers = false;
            this._tbsBoxPaddingTop.CanBeNumeric = true;
            this._tbsBoxPaddingTop.Caption = "&Size:";
            this._tbsBoxPaddingTop.DisplayPropertyName = false;
            this._tbsBoxPaddingTop.IsURL = false;
            this._tbsBoxPaddingTop.Location = new System.Drawing.Point(6, 42);
            this._tbsBoxPaddingTop.Name = "_tbsBoxPaddingTop";
            this._tbsBoxPaddingTop.Size = new System.Drawing.Size(221, 21);
            this._tbsBoxPaddingTop.TabIndex = 1;
            // 
            // _chkSameForAllPadding
            // 
            this._chkSameForAllPadding.AutoSize = true;
            this._chkSameForAllPadding.Checked = true;
            this._chkSameForAllPadding.CheckState = CheckState.Checked;
            this._chkSameForAllPadding.ImeMode = ImeMode.NoControl;
            this._chkSameForAllPadding.Location = new System.Drawing.Point(27, 19);
            this._chkSameForAllPadding.Name = "_chkSameForAllPadding";
            this._chkSameForAllPadding.Size = new System.Drawing.Size(81, 17);
            this._chkSameForAllPadding.TabIndex = 0;
            this._chkSameForAllPadding.Text = "S&ame for all";
            this._chkSameForAllPadding.UseVisualStyleBackColor = true;
            // 
            // _tabParagraph
            // 
            this._tabParagraph.AllowTransparentHeader = false;
            this._tabParagraph.BackColor = System.Drawing.SystemColors.Window;
            this._tabParagraph.Controls.Add(this._cbsTextIndent);
            this._tabParagraph.Controls.Add(this._cbsLineHeight);
            this._tabParagraph.Controls.Add(this._cbsWordSpacing);
            this._tabParagraph.Controls.Add(this._cbsTextAlign);
            this._tabParagraph.Dock = DockStyle.Fill;
            this._tabParagraph.Image = null;
            this._tabParagraph.Location = new System.Drawing.Point(1, 19);
            this._tabParagraph.Name = "_tabParagraph";
            this._tabParagraph.Size = new System.Drawing.Size(587, 276);
            this._tabParagraph.TabBounds = new System.Drawing.Rectangle(250, 0, 65, 19);
            this._tabParagraph.TabIndex = 0;
            this._tabParagraph.TabVisible = true;
            this._tabParagraph.Text = "Paragraph";
            this._tabParagraph.Visible = false;
            // 
            // _cbsTextIndent
            // 
            this._cbsTextIndent.AllowCustomValue = true;
            this._cbsTextIndent.AllowNegativeNumbers = false;
            this._cbsTextIndent.CanBeNumeric = true;
            this._cbsTextIndent.Caption = "Text &indent:";
            this._cbsTextIndent.DisplayPropertyName = true;
            this._cbsTextIndent.Location = new System.Drawing.Point(24, 162);
            this._cbsTextIndent.Name = "_cbsTextIndent";
            this._cbsTextIndent.Size = new System.Drawing.Size(298, 40);
            this._cbsTextIndent.TabIndex = 3;
            // 
            // _cbsLineHeight
            // 
            this._cbsLineHeight.AllowCustomValue = true;
            this._cbsLineHeight.AllowNegativeNumbers = false;
            this._cbsLineHeight.CanBeNumeric = true;
            this._cbsLineHeight.Caption = "Line &height";
            this._cbsLineHeight.DisplayPropertyName = true;
            this._cbsLineHeight.Location = new System.Drawing.Point(24, 116);
            this._cbsLineHeight.Name = "_cbsLineHeight";
            this._cbsLineHeight.Size = new System.Drawing.Size(298, 40);
            this._cbsLineHeight.TabIndex = 2;
            // 
            // _cbsWordSpacing
            // 
            this._cbsWordSpacing.AllowCustomValue = true;
            this._cbsWordSpacing.AllowNegativeNumbers = false;
            this._cbsWordSpacing.CanBeNumeric = true;
            this._cbsWordSpacing.Caption = "Word &spacing:";
            this._cbsWordSpacing.DisplayPropertyName = true;
            this._cbsWordSpacing.Location = new System.Drawing.Point(24, 70);
            this._cbsWordSpacing.Name = "_cbsWordSpacing";
            this._cbsWordSpacing.Size = new System.Drawing.Size(298, 40);
            this._cbsWordSpacing.TabIndex = 1;
            // 
            // _cbsTextAlign
            // 
            this._cbsTextAlign.AllowCustomValue = false;
            this._cbsTextAlign.AllowNegativeNumbers = false;
            this._cbsTextAlign.Caption = "Text &align";
            this._cbsTextAlign.DisplayPropertyName = true;
            this._cbsTextAlign.Location = new System.Drawing.Point(24, 19);
            this._cbsTextAlign.Name = "_cbsTextAlign";
            this._cbsTextAlign.PropertyName = null;
            this._cbsTextAlign.Size = new System.Drawing.Size(162, 45);
            this._cbsTextAlign.TabIndex = 0;
            // 
            // _tabPosition
            // 
            this._tabPosition.AllowTransparentHeader = false;
            this._tabPosition.BackColor = System.Drawing.SystemColors.Window;
            this._tabPosition.Controls.Add(this._cbsPositionLeft);
            this._tabPosition.Controls.Add(this._cbsPositionBottom);
            this._tabPosition.Controls.Add(this._cbsPositionRight);
            this._tabPosition.Controls.Add(this._cbsPositionTop);
            this._tabPosition.Controls.Add(this._cbsPositionHeight);
            this._tabPosition.Controls.Add(this._cbsPositionWidth);
            this._tabPosition.Controls.Add(this._cbsPositionZIndex);
            this._tabPosition.Controls.Add(this._cbsPosition);
            this._tabPosition.Dock = DockStyle.Fill;
            this._tabPosition.Image = null;
            this._tabPosition.Location = new System.Drawing.Point(1, 19);
            this._tabPosition.Name = "_tabPosition";
            this._tabPosition.Size = new System.Drawing.Size(587, 276);
            this._tabPosition.TabBounds = new System.Drawing.Rectangle(328, 0, 52, 19);
            this._tabPosition.TabIndex = 0;
            this._tabPosition.TabVisible = true;
            this._tabPosition.Text = "Position";
            this._tabPosition.Visible = false;
            // 
            // _cbsPositionLeft
            // 
            this._cbsPositionLeft.AllowCustomValue = true;
            this._cbsPositionLeft.AllowNegativeNumbers = false;
            this._cbsPositionLeft.CanBeNumeric = true;
            this._cbsPositionLeft.Caption = "&Left";
            this._cbsPositionLeft.DisplayPropertyName = true;
            this._cbsPositionLeft.Location = new System.Drawing.Point(309, 162);
            this._cbsPositionLeft.Name = "_cbsPositionLeft";
            this._cbsPositionLeft.Size = new System.Drawing.Size(266, 40);
            this._cbsPositionLeft.TabIndex = 7;
            // 
            // _cbsPositionBottom
            // 
            this._cbsPositionBottom.AllowCustomValue = true;
            this._cbsPositionBottom.AllowNegativeNumbers = false;
            this._cbsPositionBottom.CanBeNumeric = true;
            this._cbsPositionBottom.Caption = "&Bottom:";
            this._cbsPositionBottom.DisplayPropertyName = true;
            this._cbsPositionBottom.Location = new System.Drawing.Point(309, 116);
            this._cbsPositionBottom.Name = "_cbsPositionBottom";
            this._cbsPositionBottom.Size = new System.Drawing.Size(266, 40);
            this._cbsPositionBottom.TabIndex = 6;
            // 
            // _cbsPositionRight
            // 
            this._cbsPositionRight.AllowCustomValue = true;
            this._cbsPositionRight.AllowNegativeNumbers = false;
            this._cbsPositionRight.CanBeNumeric = true;
            this._cbsPositionRight.Caption = "&Right:";
            this._cbsPositionRight.DisplayPropertyName = true;
            this._cbsPositionRight.Location = new System.Drawing.Point(309, 65);
            this._cbsPositionRight.Name = "_cbsPositionRight";
            this._cbsPositionRight.Size = new System.Drawing.Size(266, 40);
            this._cbsPositionRight.TabIndex = 5;
            // 
            // _cbsPositionTop
            // 
            this._cbsPositionTop.AllowCustomValue = true;
            this._cbsPositionTop.AllowNegativeNumbers = false;
            this._cbsPositionTop.CanBeNumeric = true;
            this._cbsPositionTop.Caption = "&Top:";
            this._cbsPositionTop.DisplayPropertyName = true;
            this._cbsPositionTop.Location = new System.Drawing.Point(309, 19);
            this._cbsPositionTop.Name = "_cbsPositionTop";
            this._cbsPositionTop.Size = new System.Drawing.Size(266, 40);
            this._cbsPositionTop.TabIndex = 4;
            // 
            // _cbsPositionHeight
            // 
            this._cbsPositionHeight.AllowCustomValue = true;
            this._cbsPositionHeight.AllowNegativeNumbers = false;
            this._cbsPositionHeight.CanBeNumeric = true;
            this._cbsPositionHeight.Caption = "&Height:";
            this._cbsPositionHeight.DisplayPropertyName = true;
            this._cbsPositionHeight.Location = new System.Drawing.Point(24, 162);
            this._cbsPositionHeight.Name = "_cbsPositionHeight";
            this._cbsPositionHeight.Size = new System.Drawing.Size(266, 40);
            this._cbsPositionHeight.TabIndex = 3;
            // 
            // _cbsPositionWidth
            // 
            this._cbsPositionWidth.AllowCustomValue = true;
            this._cbsPositionWidth.AllowNegativeNumbers = false;
            this._cbsPositionWidth.CanBeNumeric = true;
            this._cbsPositionWidth.Caption = "&Width:";
            this._cbsPositionWidth.DisplayPropertyName = true;
            this._cbsPositionWidth.Location = new System.Drawing.Point(24, 116);
            this._cbsPositionWidth.Name = "_cbsPositionWidth";
            this._cbsPositionWidth.Size = new System.Drawing.Size(266, 40);
            this._cbsPositionWidth.TabIndex = 2;
            // 
            // _cbsPositionZIndex
            // 
            this._cbsPositionZIndex.AllowCustomValue = true;
            this._cbsPositionZIndex.AllowNegativeNumbers = false;
            this._cbsPositionZIndex.Caption = "&Z index:";
            this._cbsPositionZIndex.DisplayPropertyName = true;
            this._cbsPositionZIndex.Location = new System.Drawing.Point(24, 70);
            this._cbsPositionZIndex.Name = "_cbsPositionZIndex";
            this._cbsPositionZIndex.Size = new System.Drawing.Size(130, 40);
            this._cbsPositionZIndex.TabIndex = 1;
            // 
            // _cbsPosition
            // 
            this._cbsPosition.AllowCustomValue = false;
            this._cbsPosition.AllowNegativeNumbers = false;
            this._cbsPosition.Caption = "&Position";
            this._cbsPosition.DisplayPropertyName = true;
            this._cbsPosition.Location = new System.Drawing.Point(24, 19);
            this._cbsPosition.Name = "_cbsPosition";
            this._cbsPosition.PropertyName = null;
            this._cbsPosition.Size = new System.Drawing.Size(130, 45);
            this._cbsPosition.TabIndex = 0;
            // 
            // StyleEditorForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(589, 496);
            this.Controls.Add(this._ruleStyleParagraphPreviewControl);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this._dragTabControl);
            this.DoubleBuffered = true;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(605, 474);
            this.Name = "StyleEditorForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Style Formatting";
            ((System.ComponentModel.ISupportInitialize)(this._dragTabControl)).EndInit();
            this._dragTabControl.ResumeLayout(false);
            this._tabFont.ResumeLayout(false);
            this._tabFont.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._cbsLetterSpacing)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsTextTransform)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cpsTextColor)).EndInit();
            this._gbxEffects.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._cbsInvisible)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsItalic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsBold)).EndInit();
            this._gbxTextDecoration.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._cbsNone)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsUnderline)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsStrikeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsOverline)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._tbsFontSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsFontFamily)).EndInit();
            this._tabBackground.ResumeLayout(false);
            this._gbxImage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._cbsBackgroundRepeat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsBackgroundPositionY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsBackgroundPositionX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._tbsBackgroundFileName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsBackgroundColor)).EndInit();
            this._tabBorder.ResumeLayout(false);
            this._tabBorder.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._cbsBorderCollapse)).EndInit();
            this._gbxBorderColor.ResumeLayout(false);
            this._gbxBorderColor.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._cbsBorderColorLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsBorderColorBottom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsBorderColorRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsBorderColorTop)).EndInit();
            this._gbxBorderWidth.ResumeLayout(false);
            this._gbxBorderWidth.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._cbsBorderWidthLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsBorderWidthBottom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsBorderWidthRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsBorderWidthTop)).EndInit();
            this._gbxBorderStyle.ResumeLayout(false);
            this._gbxBorderStyle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._cbsBorderStyleLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsBorderStyleBottom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsBorderStyleRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsBorderStyleTop)).EndInit();
            this._tabBox.ResumeLayout(false);
            this._tabBox.PerformLayout();
            this._gbxMargins.ResumeLayout(false);
            this._gbxMargins.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._tbsBoxMarginLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._tbsBoxMarginBottom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._tbsBoxMarginTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._tbsBoxMarginRight)).EndInit();
            this._gbxPadding.ResumeLayout(false);
            this._gbxPadding.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._tbsBoxPaddingLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._tbsBoxPaddingBottom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._tbsBoxPaddingRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._tbsBoxPaddingTop)).EndInit();
            this._tabParagraph.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._cbsTextIndent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsLineHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsWordSpacing)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsTextAlign)).EndInit();
            this._tabPosition.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._cbsPositionLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsPositionBottom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsPositionRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsPositionTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsPositionHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsPositionWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsPositionZIndex)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbsPosition)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// One four-sided attribute: its Same for all checkbox, its shorthand attribute name, and
        /// the side editors in top, right, bottom, left order, with the first as MainControl.
        /// </summary>
        private class DimensionGroup
        {
            public CheckBox CheckBox;
            public string CommonAttributeName;
            /// <summary>
            /// Attribute name of the first side, taken at construction.
            /// </summary>
            public string SeparateAttributeName;
            public StylePropertyEditorControlBase MainControl;
            public StylePropertyEditorControlBase[] Controls;

            public DimensionGroup(CheckBox checkBox, String attributeName, StylePropertyEditorControlBase[] controls)
            {
                CheckBox = checkBox;
                CommonAttributeName = attributeName;
                SeparateAttributeName = controls[0].PropertyName;
                MainControl = controls[0];
                Controls = controls;
            }

            /// <summary>
            /// Spreads a shorthand value into sides that have none, then sets which sides are
            /// enabled and the checkbox state from whether the sides differed.
            /// updateWithStringValue chooses Init with a string, as when values come from a parsed
            /// style, over assigning PropertyValue, as when they come from reflection.
            /// </summary>
            public void UpdateControls(object value, bool updateWithStringValue)
            {
                bool skip = true;
                // Computed before any filling, so it reflects the side values on entry. Example:
                // sides thin, thick, empty, empty give true, so the three lower sides are enabled
                // and the box is unchecked, while the two empty sides receive the shorthand.
                bool useSameForAll = HasSpecificValues();
                foreach (var control in Controls)
                {
                    // An empty shorthand fills nothing, and sides that already have a value keep
                    // it.
                    if (!Common.HasEmptyValue(value) && !control.HasValue)
                    {
                        if (updateWithStringValue)
                            control.Init((string)value, null);
                        else
                            control.PropertyValue = value;
                    }
                    // The first side may be filled but is never disabled, since it is the side
                    // edited while Same for all is on.
                    if (skip)
                    {
                        skip = false;
                        continue;
                    }
                    control.Enabled = useSameForAll;
                }
                // Checked only when all sides held equal values, all empty included. Setting
                // Checked raises SameForAllCheckedChanged; both callers set _isDataReading first,
                // so that handler returns without copying.
                CheckBox.Checked = !useSameForAll;
            }

            /// <summary>
            /// Returns true at the first side whose value differs from the first side's; for
            /// example, 1, 1, 2, 1 returns at the third. With fewer than two controls it returns
            /// false.
            /// </summary>
            private bool HasSpecificValues()
            {
                bool skip = true;
                object firstValue = null;
                foreach (var control in Controls)
                {
                    object curValue = control.PropertyValue;
                    if (skip)
                    {
                        firstValue = curValue;
                        skip = false;
                        continue;
                    }
                    if (!Common.ObjectsHaveSameValue(firstValue, curValue))
                        return true;
                }
                return false;
            }
        }
    }
}
