using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using C1.Win.NormeRel.Internal;

namespace C1.Win.NormeRel.UICustomization
{
    /// <summary>
    /// Implements access to the current selected ranges in NormeRel. Not to be used directly.
    /// </summary>
    public class FormattingSupport
    {
        #region Private

        private NormeRel _editor;
        private C1TextRange _ranges;

        private Hashtable _defaultValues;
        private Hashtable _overridenValues;

        internal void Show()
        {
            // A dialog set through CustomDialogs wins over the one from CustomDialogsInstance. The
            // built-in StyleEditorForm is used only when neither supplies one.
            IFormattingDialog dlg = _editor.CustomDialogs.FormattingDialog ?? _editor.CustomDialogsInstance.FormattingDialog;
            if (dlg == null)
                dlg = new StyleEditorForm(DialogSettings.DefaultStyleEditor);
            if (_editor != null && dlg != null)
            {
                // The active range is captured once per dialog session. Every getter, setter and
                // ApplyChanges call afterwards reads and writes this same range, so it must be set
                // before BindData lets the dialog read any property.
                _ranges = _editor.GetActiveRange();
                // Both caches are cleared before binding. Without this, defaults read from an
                // earlier selection, or edits left over from a cancelled dialog, would leak into
                // this session.
                _defaultValues.Clear();
                _overridenValues.Clear();

                dlg.BindData(this);
                // Changes are applied only when Show returns true. On any other result the
                // overrides are discarded: they stay in the tables until the next Show clears
                // them, and the document is not touched.
                if (dlg.Show(_editor))
                    ApplyChanges();
                ComHelper.Dispose(dlg as System.Windows.Forms.Control, this);
            }
        }

        /// <summary>
        /// Holds one pending edit. Either TagName is set (tag on or off, with a bool Value), or
        /// StyleName is set with StyleValue null (a whole CSS value in Value), or StyleName and
        /// StyleValue are both set (one token inside a multi-token property such as
        /// text-decoration, turned on or off by a bool Value).
        /// </summary>
        class StyleItem
        {
            public string TagName;
            public string StyleName;
            public string StyleValue;
            public object Value;
            public C1StyleType StyleType = C1StyleType.Any;

            public StyleItem(string tagName, string styleName, string styleValue, C1StyleType styleType, object value)
            {
                TagName = tagName;
                StyleName = styleName;
                StyleValue = styleValue;
                StyleType = styleType;
                Value = value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Both tables are keyed by the same string: a tag name, a CSS property name, or
        /// "property:token" for single tokens. For example, "text-decoration:underline" is kept
        /// apart from "text-decoration:overline".
        /// </summary>
        internal FormattingSupport(NormeRel editor)
        {
            _editor = editor;
            _overridenValues = new Hashtable();
            _defaultValues = new Hashtable();
        }

        #endregion

        #region Public

        #region Character Formatting

        /// <summary>
        /// Gets or sets whether the selected inline text is to be formatted in bold (Apply "strong" tag). 
        /// </summary>
        public bool Bold
        {
            // The cast assumes the tag entry holds a bool. Tag entries only ever come from
            // IsTagApplied or from the bool setter.
            get { return (bool)GetValue("strong"); }
            set { SetValue("strong", value); }
        }

        /// <summary>
        /// Gets or sets whether the selected inline text is to be formatted in italic (Apply "em" tag). 
        /// </summary>
        public bool Italic
        {
            get { return (bool)GetValue("em"); }
            set { SetValue("em", value); }
        }

        /// <summary>
        /// Gets or sets whether the selected inline text is to be underlined. 
        /// </summary>
        public bool Underline
        {
            // Underline, overline and line-through share one CSS property. Each is tracked under
            // its own "text-decoration:token" key, so the three flags can change independently and
            // are merged again in ApplyChanges.
            get { return (bool)GetValue(EditorConstants.CssPropertyNames.TextDecoration, EditorConstants.CssValues.Underline); }
            set { SetValue(EditorConstants.CssPropertyNames.TextDecoration, EditorConstants.CssValues.Underline, value, C1StyleType.Character); }
        }

        /// <summary>
        /// Gets or sets whether the selected inline text is to be formatted as overline. 
        /// </summary>
        public bool Overline
        {
            get { return (bool)GetValue(EditorConstants.CssPropertyNames.TextDecoration, EditorConstants.CssValues.Overline); }
            set { SetValue(EditorConstants.CssPropertyNames.TextDecoration, EditorConstants.CssValues.Overline, value, C1StyleType.Character); }
        }

        /// <summary>
        /// Gets or sets whether the selected inline text is to be formatted as strikeout. 
        /// </summary>
        public bool Strikeout
        {
            get { return (bool)GetValue(EditorConstants.CssPropertyNames.TextDecoration, EditorConstants.CssValues.LineThrough); }
            set { SetValue(EditorConstants.CssPropertyNames.TextDecoration, EditorConstants.CssValues.LineThrough, value, C1StyleType.Character); }
        }

        /// <summary>
        /// Gets or sets whether the selected inline text is to be formatted as hidden. 
        /// </summary>
        public bool Hidden
        {
            // Hidden is tracked as the token "none" of the display property. It goes through the
            // same token path as the decorations, but it is compared as a whole value in
            // StyleContainsValue.
            get { return (bool)GetValue(EditorConstants.CssPropertyNames.Display, EditorConstants.CssValues.None); }
            set { SetValue(EditorConstants.CssPropertyNames.Display, EditorConstants.CssValues.None, value, C1StyleType.Character); }
        }

        /// <summary>
        /// Gets or sets the font name of the selected inline text.
        /// </summary>
        public string FontName
        {
            get { return (string)GetValue(EditorConstants.CssPropertyNames.FontFamily, (string)null); }
            set { SetValue(EditorConstants.CssPropertyNames.FontFamily, null, value, C1StyleType.Character); }
        }

        /// <summary>
        /// Separates the style-type number from the property name in the keys of the compound table
        /// built in ApplyChanges. The same character must be used when the key is built there.
        /// </summary>
        private char[] SpecialStyleItemKeySeparator = new char[] { ';' };

        /// <summary>
        /// Gets or sets the font size of the selected inline text.
        /// </summary>
        public string FontSize
        {
            // A bare number gets a "pt" unit on both read and write, so a stored "12" reads back
            // as "12pt". Values that already carry a unit pass through unchanged.
            get { return ConvertToNumeric((string)GetValue(EditorConstants.CssPropertyNames.FontSize, (string)null)); }
            set { SetValue(EditorConstants.CssPropertyNames.FontSize, null, ConvertToNumeric(value), C1StyleType.Character); }
        }

        /// <summary>
        /// Gets or sets the foreground color of the selected inline text.
        /// </summary>
        public Color ForeColor
        {
            // An unset colour comes through as a null string. The Color cast relies on
            // ParseHtmlColor returning a Color for that case as well.
            get { return (System.Drawing.Color)StyleHelper.ParseHtmlColor((string)GetValue(EditorConstants.CssPropertyNames.Color, (string)null)); }
            set { SetValue(EditorConstants.CssPropertyNames.Color, null, StyleHelper.ToHtmlColor(value), C1StyleType.Character); }
        }

        /// <summary>
        /// Gets or sets the letter spacing of the selected inline text.
        /// </summary>
        public string LetterSpacing
        {
            get { return ConvertToNumeric((string)GetValue(EditorConstants.CssPropertyNames.LetterSpacing, (string)null)); }
            set { SetValue(EditorConstants.CssPropertyNames.LetterSpacing, null, ConvertToNumeric(value), C1StyleType.Character); }
        }

        /// <summary>
        /// Gets or sets the text transform formatting of the selected inline text.
        /// </summary>
        public string TextTransform
        {
            get { return (string)GetValue(EditorConstants.CssPropertyNames.TextTransform, (string)null); }
            set { SetValue(EditorConstants.CssPropertyNames.TextTransform, null, value, C1StyleType.Character); }
        }
        
        #endregion

        #region Background Formatting

        /// <summary>
        /// Gets or sets the background color of the selected inline text or paragraph.
        /// </summary>
        public Color BackgroundColor
        {
            get { return (System.Drawing.Color)StyleHelper.ParseHtmlColor((string)GetValue(EditorConstants.CssPropertyNames.BackgroundColor, (string)null)); }
            // Background and border properties use C1StyleType.Any, unlike the character-only font
            // settings. Which element receives the style is decided by the range.
            set { SetValue(EditorConstants.CssPropertyNames.BackgroundColor, null, StyleHelper.ToHtmlColor(value), C1StyleType.Any); }
        }

        /// <summary>
        /// Gets or sets the background image of the selected inline text or paragraph.
        /// </summary>
        public string BackgroundImage
        {
            // The stored value is in CSS url(...) form. The getter and setter convert so that the
            // dialog sees only the plain path.
            get { return StyleHelper.FromCssUrl((string)GetValue(EditorConstants.CssPropertyNames.BackgroundImage, (string)null)); }
            set { SetValue(EditorConstants.CssPropertyNames.BackgroundImage, null, StyleHelper.ToCssUrl(value), C1StyleType.Any); }
        }

        /// <summary>
        /// Gets or sets the x position of background of the selected inline text or paragraph.
        /// </summary>
        public string BackgroundPositionX
        {
            get { return ConvertToNumeric((string)GetValue(EditorConstants.CssPropertyNames.BackgroundPositionX, (string)null)); }
            set { SetValue(EditorConstants.CssPropertyNames.BackgroundPositionX, null, ConvertToNumeric(value), C1StyleType.Any); }
        }

        /// <summary>
        /// Gets or sets the y position of background of the selected inline text or paragraph.
        /// </summary>
        public string BackgroundPositionY
        {
            get { return ConvertToNumeric((string)GetValue(EditorConstants.CssPropertyNames.BackgroundPositionY, (string)null)); }
            set { SetValue(EditorConstants.CssPropertyNames.BackgroundPositionY, null, ConvertToNumeric(value), C1StyleType.Any); }
        }

        /// <summary>
        /// Gets or sets the background repeat (tile) mode of the selected inline text or paragraph.
        /// </summary>
        public string BackgroundRepeat
        {
            get { return (string)GetValue(EditorConstants.CssPropertyNames.BackgroundRepeat, (string)null); }
            set { SetValue(EditorConstants.CssPropertyNames.BackgroundRepeat, null, value, C1StyleType.Any); }
        }

        #endregion

        #region Border Formatting

        /// <summary>
        /// Gets or sets the border style of the selected inline text or paragraph.
        /// </summary>
        public string BorderStyle
        {
            get { return (string)GetValue(EditorConstants.CssPropertyNames.BorderStyle, (string)null); }
            set { SetValue(EditorConstants.CssPropertyNames.BorderStyle, null, value, C1StyleType.Any); }
        }

        /// <summary>
        /// Gets or sets the border top style of the selected inline text or paragraph.
        /// </summary>
        public string BorderTopStyle
        {
            get { return (string)GetValue(EditorConstants.CssPropertyNames.BorderTopStyle, (string)null); }
            set { SetValue(EditorConstants.CssPropertyNames.BorderTopStyle, null, value, C1StyleType.Any); }
        }

        /// <summary>
        /// Gets or sets the border right style of the selected inline text or paragraph.
        /// </summary>
        public string BorderRightStyle
        {
            get { return (string)GetValue(EditorConstants.CssPropertyNames.BorderRightStyle, (string)null); }
            set { SetValue(EditorConstants.CssPropertyNames.BorderRightStyle, null, value, C1StyleType.Any); }
        }

        /// <summary>
        /// Gets or sets the border bottom style of the selected inline text or paragraph.
        /// </summary>
        public string BorderBottomStyle
        {
            get { return (string)GetValue(EditorConstants.CssPropertyNames.BorderBottomStyle, (string)null); }
            set { SetValue(EditorConstants.CssPropertyNames.BorderBottomStyle, null, value, C1StyleType.Any); }
        }

        /// <summary>
        /// Gets or sets the border left style of the selected inline text or paragraph.
        /// </summary>
        public string BorderLeftStyle
        {
            get { return (string)GetValue(EditorConstants.CssPropertyNames.BorderLeftStyle, (string)null); }
            set { SetValue(EditorConstants.CssPropertyNames.BorderLeftStyle, null, value, C1StyleType.Any); }
        }

        /// <summary>
        /// Gets or sets the border wiidth of the selected inline text or paragraph.
        /// </summary>
        public string BorderWidth
        {
            get { return ConvertToNumeric((string)GetValue(EditorConstants.CssPropertyNames.BorderWidth, (string)null)); }
            set { SetValue(EditorConstants.CssPropertyNames.BorderWidth, null, ConvertToNumeric(value), C1StyleType.Any); }
        }

        /// <summary>
        /// Gets or sets the border top width of the selected inline text or paragraph.
        /// </summary>
        public string BorderTopWidth
        {
            get { return ConvertToNumeric((string)GetValue(EditorConstants.CssPropertyNames.BorderTopWidth, (string)null)); }
            set { SetValue(EditorConstants.CssPropertyNames.BorderTopWidth, null, ConvertToNumeric(value), C1StyleType.Any); }
        }

        /// <summary>
        /// Gets or sets the border right width of the selected inline text or paragraph.
        /// </summary>
        public string BorderRightWidth
        {
            get { return ConvertToNumeric((string)GetValue(EditorConstants.CssPropertyNames.BorderRightWidth, (string)null)); }
            set { SetValue(EditorConstants.CssPropertyNames.BorderRightWidth, null, ConvertToNumeric(value), C1StyleType.Any); }
        }

        /// <summary>
        /// Gets or sets the border bottom width of the selected inline text or paragraph.
        /// </summary>
        public string BorderBottomWidth
        {
            get { return ConvertToNumeric((string)GetValue(EditorConstants.CssPropertyNames.BorderBottomWidth, (string)null)); }
            set { SetValue(EditorConstants.CssPropertyNames.BorderBottomWidth, null, ConvertToNumeric(value), C1StyleType.Any); }
        }

        /// <summary>
        /// Gets or sets the border left width of the selected inline text or paragraph.
        /// </summary>
        public string BorderLeftWidth
        {
            get { return ConvertToNumeric((string)GetValue(EditorConstants.CssPropertyNames.BorderLeftWidth, (string)null)); }
            set { SetValue(EditorConstants.CssPropertyNames.BorderLeftWidth, null, ConvertToNumeric(value), C1StyleType.Any); }
        }

        /// <summary>
        /// Gets or sets the border color of the selected inline text or paragraph.
        /// </summary>
        public Color BorderColor
        {
            get { return (System.Drawing.Color)StyleHelper.ParseHtmlColor((string)GetValue(EditorConstants.CssPropertyNames.BorderColor, (string)null)); }
            set { SetValue(EditorConstants.CssPropertyNames.BorderColor, null, StyleHelper.ToHtmlColor(value), C1StyleType.Any); }
        }

        /// <summary>
        /// Gets or sets the border top color of the selected inline text or paragraph.
        /// </summary>
        public Color BorderTopColor
        {
            get { return (System.Drawing.Color)StyleHelper.ParseHtmlColor((string)GetValue(EditorConstants.CssPropertyNames.BorderTopColor, (string)null)); }
            set { SetValue(EditorConstants.CssPropertyNames.BorderTopColor, null, StyleHelper.ToHtmlColor(value), C1StyleType.Any); }
        }

        /// <summary>
        /// Gets or sets the border right color of the selected inline text or paragraph.
        /// </summary>
        public Color BorderRightColor
        {
            get { return (System.Drawing.Color)StyleHelper.ParseHtmlColor((string)GetValue(EditorConstants.CssPropertyNames.BorderRightColor, (string)null)); }
            set { SetValue(EditorConstants.CssPropertyNames.BorderRightColor, null, StyleHelper.ToHtmlColor(value), C1StyleType.Any); }
        }

        /// <summary>
        /// Gets or sets the border bottom color of the selected inline text or paragraph.
        /// </summary>
        public Color BorderBottomColor
        {
            get { return (System.Drawing.Color)StyleHelper.ParseHtmlColor((string)GetValue(EditorConstants.CssPropertyNames.BorderBottomColor, (string)null)); }
            set { SetValue(EditorConstants.CssPropertyNames.BorderBottomColor, null, StyleHelper.ToHtmlColor(value), C1StyleType.Any); }
        }

        /// <summary>
        /// Gets or sets the border left color of the selected inline text or paragraph.
        /// </summary>
        public Color BorderLeftColor
        {
            get { return (System.Drawing.Color)StyleHelper.ParseHtmlColor((string)GetValue(EditorConstants.CssPropertyNames.BorderLeftColor, (string)null)); }
            set { SetValue(EditorConstants.CssPropertyNames.BorderLeftColor, null, StyleHelper.ToHtmlColor(value), C1StyleType.Any); }
        }

        #endregion

        #region Padding Formatting

        /// <summary>
        /// Gets or sets the padding of the selected inline text or paragraph.
        /// </summary>
        public string Padding
        {
            get { return ConvertToNumeric((string)GetValue(EditorConstants.CssPropertyNames.Padding, (string)null)); }
            set { SetValue(EditorConstants.CssPropertyNames.Padding, null, ConvertToNumeric(value), C1StyleType.Any); }
        }

        /// <summary>
        /// Gets or sets the padding top of the selected inline text or paragraph.
        /// </summary>
        public string PaddingTop
        {
            get { return ConvertToNumeric((string)GetValue(EditorConstants.CssPropertyNames.PaddingTop, (string)null)); }
            set { SetValue(EditorConstants.CssPropertyNames.PaddingTop, null, ConvertToNumeric(value), C1StyleType.Any); }
        }

        /// <summary>
        /// Gets or sets the padding right of the selected inline text or paragraph.
        /// </summary>
        public string PaddingRight
        {
            get { return ConvertToNumeric((string)GetValue(EditorConstants.CssPropertyNames.PaddingRight, (string)null)); }
            set { SetValue(EditorConstants.CssPropertyNames.PaddingRight, null, ConvertToNumeric(value), C1StyleType.Any); }
        }

        /// <summary>
        /// Gets or sets the padding bottom of the selected inline text or paragraph.
        /// </summary>
        public string PaddingBottom
        {
            get { return ConvertToNumeric((string)GetValue(EditorConstants.CssPropertyNames.PaddingBottom, (string)null)); }
            set { SetValue(EditorConstants.CssPropertyNames.PaddingBottom, null, ConvertToNumeric(value), C1StyleType.Any); }
        }

        /// <summary>
        /// Gets or sets the padding left of the selected inline text or paragraph.
        /// </summary>
        public string PaddingLeft
        {
            get { return ConvertToNumeric((string)GetValue(EditorConstants.CssPropertyNames.PaddingLeft, (string)null)); }
            set { SetValue(EditorConstants.CssPropertyNames.PaddingLeft, null, ConvertToNumeric(value), C1StyleType.Any); }
        }        

        #endregion

        #region Margin Formatting

        /// <summary>
        /// Gets or sets the margin of the selected inline text or paragraph.
        /// </summary>
        public string Margin
        {
            get { return ConvertToNumeric((string)GetValue(EditorConstants.CssPropertyNames.Margin, (string)null)); }
            set { SetValue(EditorConstants.CssPropertyNames.Margin, null, ConvertToNumeric(value), C1StyleType.Any); }
        }

        /// <summary>
        /// Gets or sets the margin top of the selected inline text or paragraph.
        /// </summary>
        public string MarginTop
        {
            get { return ConvertToNumeric((string)GetValue(EditorConstants.CssPropertyNames.MarginTop, (string)null)); }
            set { SetValue(EditorConstants.CssPropertyNames.MarginTop, null, ConvertToNumeric(value), C1StyleType.Any); }
        }

        /// <summary>
        /// Gets or sets the margin right of the selected inline text or paragraph.
        /// </summary>
        public string MarginRight
        {
            get { return ConvertToNumeric((string)GetValue(EditorConstants.CssPropertyNames.MarginRight, (string)null)); }
            set { SetValue(EditorConstants.CssPropertyNames.MarginRight, null, ConvertToNumeric(value), C1StyleType.Any); }
        }

        /// <summary>
        /// Gets or sets the margin bottom of the selected inline text or paragraph.
        /// </summary>
        public string MarginBottom
        {
            get { return ConvertToNumeric((string)GetValue(EditorConstants.CssPropertyNames.MarginBottom, (string)null)); }
            set { SetValue(EditorConstants.CssPropertyNames.MarginBottom, null, ConvertToNumeric(value), C1StyleType.Any); }
        }

        /// <summary>
        /// Gets or sets the margin left of the selected inline text or paragraph.
        /// </summary>
        public string MarginLeft
        {
            get { return ConvertToNumeric((string)GetValue(EditorConstants.CssPropertyNames.MarginLeft, (string)null)); }
            set { SetValue(EditorConstants.CssPropertyNames.MarginLeft, null, ConvertToNumeric(value), C1StyleType.Any); }
        }

        #endregion

        #region Paragraph Formatting

        /// <summary>
        /// Gets or sets the text align of the selected inline text or paragraph.
        /// </summary>
        public string TextAlign
        {
            get { return (string)GetValue(EditorConstants.CssPropertyNames.TextAlign, (string)null); }
            set { SetValue(EditorConstants.CssPropertyNames.TextAlign, null, value, C1StyleType.Any); }
        }

        /// <summary>
        /// Gets or sets the word spacing of the selected inline text or paragraph.
        /// </summary>
        public string WordSpacing
        {
            get { return  ConvertToNumeric((string)GetValue(EditorConstants.CssPropertyNames.WordSpacing, (string)null)); }
            // Word spacing, line height and text indent are applied with C1StyleType.Paragraph,
            // even though they are read the same way as the other properties.
            set { SetValue(EditorConstants.CssPropertyNames.WordSpacing, null, ConvertToNumeric(value), C1StyleType.Paragraph); }
        }

        /// <summary>
        /// Gets or sets the line height of the selected inline text or paragraph.
        /// </summary>
        public string LineHeight
        {
            get { return ConvertToNumeric((string)GetValue(EditorConstants.CssPropertyNames.LineHeight, (string)null)); }
            set { SetValue(EditorConstants.CssPropertyNames.LineHeight, null, ConvertToNumeric(value), C1StyleType.Paragraph); }
        }

        /// <summary>
        /// Gets or sets the text indent of the selected inline text or paragraph.
        /// </summary>
        public string TextIndent
        {
            get { return ConvertToNumeric((string)GetValue(EditorConstants.CssPropertyNames.TextIndent, (string)null)); }
            set { SetValue(EditorConstants.CssPropertyNames.TextIndent, null, ConvertToNumeric(value), C1StyleType.Paragraph); }
        }        

        #endregion

        #region Positioning Formatting

        /// <summary>
        /// Gets or sets the position attribute of the selected inline text or paragraph.
        /// </summary>
        public string Position
        {
            get { return (string)GetValue(EditorConstants.CssPropertyNames.Position, (string)null); }
            set { SetValue(EditorConstants.CssPropertyNames.Position, null, value, C1StyleType.Any); }
        }

        /// <summary>
        /// Gets or sets the zindex of the selected inline text or paragraph.
        /// </summary>
        public string ZIndex
        {
            get { return (string)GetValue(EditorConstants.CssPropertyNames.ZIndex, (string)null); }
            set { SetValue(EditorConstants.CssPropertyNames.ZIndex, null, value, C1StyleType.Any); }
        }

        /// <summary>
        /// Gets or sets the width of the selected inline text or paragraph.
        /// </summary>
        public string Width
        {
            get { return ConvertToNumeric((string)GetValue(EditorConstants.CssPropertyNames.Width, (string)null)); }
            set { SetValue(EditorConstants.CssPropertyNames.Width, null, ConvertToNumeric(value), C1StyleType.Any); }
        }

        /// <summary>
        /// Gets or sets the height of the selected inline text or paragraph.
        /// </summary>
        public string Height
        {
            get { return ConvertToNumeric((string)GetValue(EditorConstants.CssPropertyNames.Height, (string)null)); }
            set { SetValue(EditorConstants.CssPropertyNames.Height, null, ConvertToNumeric(value), C1StyleType.Any); }
        }

        /// <summary>
        /// Gets or sets the top of the selected inline text or paragraph.
        /// </summary>
        public string Top
        {
            get { return ConvertToNumeric((string)GetValue(EditorConstants.CssPropertyNames.Top, (string)null)); }
            set { SetValue(EditorConstants.CssPropertyNames.Top, null, ConvertToNumeric(value), C1StyleType.Any); }
        }

        /// <summary>
        /// Gets or sets the right of the selected inline text or paragraph.
        /// </summary>
        public string Right
        {
            get { return ConvertToNumeric((string)GetValue(EditorConstants.CssPropertyNames.Right, (string)null)); }
            set { SetValue(EditorConstants.CssPropertyNames.Right, null, ConvertToNumeric(value), C1StyleType.Any); }
        }

        /// <summary>
        /// Gets or sets the bottom of the selected inline text or paragraph.
        /// </summary>
        public string Bottom
        {
            get { return ConvertToNumeric((string)GetValue(EditorConstants.CssPropertyNames.Bottom, (string)null)); }
            set { SetValue(EditorConstants.CssPropertyNames.Bottom, null, ConvertToNumeric(value), C1StyleType.Any); }
        }

        /// <summary>
        /// Gets or sets the left of the selected inline text or paragraph.
        /// </summary>
        public string Left
        {
            get { return ConvertToNumeric((string)GetValue(EditorConstants.CssPropertyNames.Left, (string)null)); }
            set { SetValue(EditorConstants.CssPropertyNames.Left, null, ConvertToNumeric(value), C1StyleType.Any); }
        } 

        #endregion

        /// <summary>
        /// Applies the changes made to the styles.
        /// </summary>
        public void ApplyChanges()
        {
            // With no overrides nothing happens, so no empty transaction is recorded in the undo
            // history.
            if (_overridenValues.Values.Count == 0)
                return;
            // Every change made here is grouped into one transaction so the user can undo it in a
            // single step. Any exception rolls the whole group back and is then rethrown.
            _editor.BeginTransaction(LocalizedStrings.TransactionApplyFormatting);
            try
            {
                // Token edits on the same property and style type are collected here first. They
                // are then merged into the current value in one write, so separate underline and
                // overline edits don't overwrite each other.
                Hashtable compoundStyleItems = new Hashtable();
                foreach (StyleItem item in _overridenValues.Values)
                {
                    // Tag items hold a bool: true wraps the range in the tag, false removes it.
                    if (item.TagName != null)      // tag formatting
                    {
                        if ((bool)item.Value)
                            _ranges.ApplyTag(item.TagName);
                        else
                            _ranges.RemoveTag(item.TagName);
                    }
                    else if (item.StyleName != null)    // css formatting
                    {
                        // For a whole-value style, the old value is removed first. A new one is
                        // applied only when Value is a non-empty string or true, so setting null
                        // or "" clears the property.
                        if (item.StyleValue == null)
                        {
                            _ranges.RemoveStyle(item.StyleName, item.StyleValue);
                            if (item.Value != null && (!(item.Value is bool) || (bool)item.Value) && (!(item.Value is string) || !string.IsNullOrEmpty((string)item.Value)))
                            {
                                if (item.Value is bool)
                                {
                                    // A bool whole-value item would apply only its name with a
                                    // null value. The text-decoration property is excluded here
                                    // because it is handled through tokens.
                                    if (item.StyleName != EditorConstants.CssPropertyNames.TextDecoration)
                                        _ranges.ApplyStyle(item.StyleName, item.StyleValue, item.StyleType);
                                }
                                else if (item.Value is string)
                                    _ranges.ApplyStyle(item.StyleName, (string)item.Value, item.StyleType);
                            }
                        }
                        else       // single-value style - accumulate
                        {
                            // The key combines style type and property name, for example Character
                            // with text-decoration. Tokens aimed at different style types are
                            // therefore merged separately.
                            string key = ((int)item.StyleType).ToString() + ";" + item.StyleName;
                            if (!compoundStyleItems.ContainsKey(key))
                                compoundStyleItems[key] = new List<string>();
                            // A value that is not a bool counts as "on". An "off" token is marked
                            // with a leading "-" that is removed again below.
                            bool turnOn = !(item.Value is bool) || (bool)item.Value;
                            (compoundStyleItems[key] as List<string>).Add((turnOn ? "" : "-") + item.StyleValue);
                        }
                    }
                }
                foreach (DictionaryEntry de in compoundStyleItems)
                {
                    string[] keys = ((string)de.Key).Split(SpecialStyleItemKeySeparator);
                    C1StyleType type = (C1StyleType)int.Parse(keys[0]);
                    string styleName = keys[1];
                    List<string> styles = (List<string>)de.Value;

                    // The merge starts from the range's current value for this style type, not
                    // from the cached default. Tokens the dialog never touched are kept.
                    string oldValue = _ranges.GetStyleValue(styleName, type);
                    string newValue = oldValue;

                    // Tokens are added or removed in the order the hashtable yielded them. Each
                    // token affects only its own entry in the value.
                    foreach (string style in styles)
                    {
                        bool remove = style.StartsWith("-");
                        string currentStyle = remove ? style.Remove(0, 1) : style;
                        if (remove)
                            ComHelper.RemoveOne(ref newValue, currentStyle);
                        else
                            ComHelper.AddOne(ref newValue, currentStyle);
                    }
                    // The style is rewritten only when the merged value really changed. An empty
                    // result removes the property without applying anything.
                    if (oldValue != newValue)
                    {
                        _ranges.RemoveStyle(styleName, null);
                        if (!string.IsNullOrEmpty(newValue))
                            _ranges.ApplyStyle(styleName, newValue, type);
                    }
                }
                _editor.CommitTransaction();
            }
            catch
            {
                _editor.RollbackTransaction();
                throw;
            }
        }

        #endregion

        private object GetValue(string name)
        {
            return GetValue(name, null, true);
        }

        private object GetValue(string styleName, string styleValue)
        {
            return GetValue(styleName, styleValue, false);
        }

        /// <summary>
        /// Overrides take priority over defaults. A getter therefore returns the edited value until
        /// ApplyChanges runs or the value is set back to its default.
        /// </summary>
        private object GetValue(string name, string value, bool isTag)
        {
            string sName = name + (value != null ? ":" + value : "");

            if (_overridenValues.ContainsKey(sName))
                return (_overridenValues[sName] as StyleItem).Value;
            else if (isTag)
                return GetDefaultValue(name);
            else
                return GetDefaultValue(null, name, value);
        }

        /// <summary>
        /// An override is stored only while it differs from the range's original state. Setting a
        /// tag back to its default removes the pending edit, so ApplyChanges leaves that tag alone.
        /// </summary>
        private void SetValue(string tagName, bool value)
        {
            if ((bool)GetDefaultValue(tagName) != value)
                _overridenValues[tagName] = new StyleItem(tagName, null, null, C1StyleType.Any, value);
            else
                _overridenValues.Remove(tagName);
        }

        /// <summary>
        /// Same rule as for tags: a value equal to the default drops the override, and a different
        /// one creates or updates it.
        /// </summary>
        private void SetValue(string styleName, string styleValue, object value, C1StyleType styleType)
        {
            string sName = styleName + (styleValue != null ? ":" + styleValue : "");

            // This stores the raw property string under the key, even for "property:token" keys.
            // Because the entry now exists, GetDefaultValue below does not compute the bool token
            // state for that key.
            if (!_defaultValues.ContainsKey(sName))
                _defaultValues[sName] = _ranges.GetStyleValue(styleName);

            // Comparison uses ComHelper.ValuesEqual, so the default and the new value may be of
            // different runtime types, such as a bool flag or a string.
            if (!ComHelper.ValuesEqual(GetDefaultValue(null, styleName, styleValue), value))
            {
                if (_overridenValues.ContainsKey(sName))
                    (_overridenValues[sName] as StyleItem).Value = value;
                else
                    _overridenValues[sName] = new StyleItem(null, styleName, styleValue, styleType, value);
            }
            else
                _overridenValues.Remove(sName);
        }

        private object GetDefaultValue(string tagName)
        {
            return GetDefaultValue(tagName, null, null);
        }

        /// <summary>
        /// Defaults are read from the range at most once per key per session and then served from
        /// the cache. Later edits to the document during the session do not change them.
        /// </summary>
        private object GetDefaultValue(string tagName, string styleName, string styleValue)
        {
            string sName = null;
            if (tagName != null)
                sName = tagName;
            else
                sName = styleName + (styleValue != null ? ":" + styleValue : "");

            if (!_defaultValues.ContainsKey(sName))
            {
                if (tagName != null)
                    _defaultValues[sName] = _ranges.IsTagApplied(tagName);
                else
                    if (styleValue == null)
                        _defaultValues[sName] = _ranges.GetStyleValue(styleName);
                    else
                    {
                        // A token counts as present only when the property is applied on the range
                        // and its value contains the token.
                        _defaultValues[sName] = _ranges.IsStyleApplied(styleName) && 
                            StyleContainsValue(styleName, _ranges.GetStyleValue(styleName), styleValue);
                    }
            }

            return _defaultValues[sName];
        }

        private bool StyleContainsValue(string styleName, string rangeValue, string value)
        {
            // For text-decoration a substring test is used, so "underline overline" reports both
            // tokens. Other properties must match the whole value, ignoring case.
            if (styleName == EditorConstants.CssPropertyNames.TextDecoration)
                return !string.IsNullOrEmpty(rangeValue) && rangeValue.Contains(value);
            else
                return string.Compare(rangeValue, value, true) == 0;
        }

        /// <summary>
        /// Null and empty input is returned unchanged, so a cleared field stays cleared rather than
        /// becoming "pt". Parsing uses the current culture.
        /// </summary>
        private string ConvertToNumeric(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            if (!string.IsNullOrEmpty(value))
            {
                double dValue;
                // Only input that parses fully as a number gets the unit: "1.5" becomes "1.5pt",
                // while "2em" and "auto" are returned unchanged.
                if (double.TryParse(value, out dValue))
                    return value + "pt";
            }
            return value;
        }
    }
}
