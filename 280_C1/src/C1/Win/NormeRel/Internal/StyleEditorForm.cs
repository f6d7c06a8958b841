/*
 * Implements a modal dialog for editing a CSS-like style, with one editor control per style
 * property spread over tabs. Each control's caption text is set to its CSS property name. That
 * name is used three ways: as the key when a style string is parsed or built, to derive the
 * reflection property name on a bound FormattingSupport, and to find the control again.
 * Top/right/bottom/left editors are grouped with a "same for all" check box that maps them onto
 * one shorthand property. The caller either sets Style or calls BindData, then shows the dialog;
 * values are written back to the bound object only on OK. While values are being loaded, the
 * _isDataReading flag mutes change handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;

using System.Windows.Forms;
using System.Reflection;
using C1.Win.NormeRel.UICustomization;
using C1.Win.NormeRel;
using System.Xml;


namespace C1.Win.NormeRel.Internal
{
	using C1.Win.Localization;

	[EndUserLocalizeOptions]
	internal partial class StyleEditorForm : Form, IFormattingDialog
	{
		#region Constructor / Fields / Props

		/// <summary>
		/// The bound object; null until BindData runs, and while it is null both reading and
		/// writing of bound data return at once.
		/// </summary>
		FormattingSupport _support;
		EditorMode2 _mode;
		/// <summary>
		/// Maps a reflection property name (from GetBindedPropertyName) to the editor control that
		/// edits it.
		/// </summary>
		Hashtable _bindedProperties = new Hashtable();
		/// <summary>
		/// Every registered editor in registration order; the Style setter and FillStyleProperties
		/// walk this list.
		/// </summary>
		List<NumericEditorBase> _stylePropertyEditorControls = new List<NumericEditorBase>();
		/// <summary>
		/// Values read from the bound object, keyed either by reflection property name or by CSS
		/// shorthand name, so WriteBindedData can skip properties the user left unchanged.
		/// </summary>
		Hashtable _initialValues = new Hashtable();
		/// <summary>
		/// Keyed by the first (top) control of each side group only, so a lookup with any other
		/// side control misses.
		/// </summary>
		Hashtable _dimensionGroups = new Hashtable();
		/// <summary>
		/// Set while controls are filled from a style string or the bound object, so change
		/// handlers neither refresh the preview nor propagate values.
		/// </summary>
		bool _isDataReading;
		/// <summary>
		/// Reentrancy guard: TextDecorationChanged changes other decoration boxes, which raise the
		/// same event again.
		/// </summary>
		bool _isTextDecorationCheckBoxCheckedChanging;

		public StyleEditorForm(EditorMode2 mode)
			: this()
		{
			this.Mode = mode;
		}

		/// <summary>
		/// The order matters: combo items and rules need the designer-created controls, and
		/// handlers are attached last so building the rules raises no decoration logic.
		/// </summary>
		public StyleEditorForm()
		{
			InitializeComponent();

			StringsManager.LocalizeControl(typeof(Strings), this, typeof(StyleEditorForm));

			InitComboboxes();

			InitRules();

			InitHandlers();
		}

		public EditorMode2 Mode
		{
			get
			{
				return _mode;
			}
			set
			{
				SetMode(value);
			}
		}

		/// <summary>
		/// Reading builds the style string from the controls' current values; writing parses a
		/// string and pushes each property into the control whose caption text matches it.
		/// </summary>
		public string Style
		{
			get
			{
				return CssStyleHelper.FormatStyle(FillStyleProperties());
			}
			set
			{
				try
				{
					_isDataReading = true;

					Hashtable props = CssStyleHelper.ParseStyle(value);
					foreach (NumericEditorBase ctl in _stylePropertyEditorControls)
						ctl.SetValueAndData((string)props[ctl.GetCaptionText()], null);

					// Shorthand values such as a combined border style only fill side controls
					// that got no value of their own from the loop above.
					foreach (DimensionGroup dg in _dimensionGroups.Values)
						if (props.ContainsKey(dg.CommonAttributeName))
							dg.UpdateControls((string)props[dg.CommonAttributeName], true);
				}
				finally
				{
					_isDataReading = false;
				}

				RefreshPreview();
			}
		}

		#endregion

		/// <summary>
		/// Acts only while the current mode is All; once another mode is stored, later calls return
		/// early, so tabs removed once are never added back. Example: Header keeps the Box,
		/// Paragraph and Position tabs but removes Border, while TableRow removes Paragraph and
		/// Position.
		/// </summary>
		private void SetMode(EditorMode2 mode)
		{
			if (_mode != EditorMode2.All)
				return;

			_cbsBorderCollapse.Visible = _cbsBorderCollapse.Enabled = mode == EditorMode2.TableCell;

			bool isBox = (mode == EditorMode2.Text ||
						  mode == EditorMode2.TableCell ||
						  mode == EditorMode2.Table);

			bool isRowOrColumn = mode == EditorMode2.TableRow ||
								 mode == EditorMode2.TableColumn;

			bool isHeaderFooter = mode == EditorMode2.Header ||
								  mode == EditorMode2.Footer;

			// Modes that are not box, row/column or header/footer lose all four of these tabs and
			// keep only Font and Background.
			if (!isBox && !isRowOrColumn)
				_dragTabControl.TabPages.Remove(_tabBorder);
			if (!isBox && !isHeaderFooter && !isRowOrColumn)
				_dragTabControl.TabPages.Remove(_tabBox);
			if (!isBox && !isHeaderFooter)
			{
				_dragTabControl.TabPages.Remove(_tabParagraph);
				_dragTabControl.TabPages.Remove(_tabPosition);
			}

			_dragTabControl.SelectedTab = _tabFont;

			// In Text mode the "none" decoration box is hidden; its rule stays registered.
			if (mode == EditorMode2.Text)
				_cbsNone.Visible = false;

			switch (mode)
			{
				case EditorMode2.TableCell:
					_ruleStyleParagraphPreviewControl.SetPreviewStyle(PreviewRuleStyle.TableCell);
					break;
				case EditorMode2.Header:
					_ruleStyleParagraphPreviewControl.SetPreviewStyle(PreviewRuleStyle.TableHeader);
					break;
				case EditorMode2.Footer:
					_ruleStyleParagraphPreviewControl.SetPreviewStyle(PreviewRuleStyle.TableFooter);
					break;
				case EditorMode2.Table:
					_ruleStyleParagraphPreviewControl.SetPreviewStyle(PreviewRuleStyle.Table);
					break;
				default:
					_ruleStyleParagraphPreviewControl.SetPreviewStyle(PreviewRuleStyle.Default);
					break;
			}

			_mode = mode;
		}

		/// <summary>
		/// Fills each drop-down with label/value pairs; these are the standard choices, and
		/// controls with AllowCustomValue also accept typed text.
		/// </summary>
		private void InitComboboxes()
		{
			// Offers every font family installed on the machine, by name.
			foreach (FontFamily f in FontFamily.Families)
				_cbsFontFamily.StandartItems.Add(new CSSDropDownValue(f.Name));

			_cbsTextTransform.StandartItems.Add(new CSSDropDownValue(EditorConstants.TextTransformStrings.ResourceValueSet.PrimaryValue, EditorConstants.TextTransformStrings.TextTransformValues.NoneTransform));
			_cbsTextTransform.StandartItems.Add(new CSSDropDownValue(EditorConstants.TextTransformStrings.ResourceValueSet.SecondaryValue, EditorConstants.TextTransformStrings.TextTransformValues.CapitalizeTransform));
			_cbsTextTransform.StandartItems.Add(new CSSDropDownValue(EditorConstants.TextTransformStrings.ResourceValueSet.TertiaryValue, EditorConstants.TextTransformStrings.TextTransformValues.LowercaseTransform));
			_cbsTextTransform.StandartItems.Add(new CSSDropDownValue(EditorConstants.TextTransformStrings.ResourceValueSet.QuaternaryValue, EditorConstants.TextTransformStrings.TextTransformValues.UppercaseTransform));

			_cbsLetterSpacing.StandartItems.Add(new CSSDropDownValue(EditorConstants.FontStyleStrings.FontStyleLabels.FontStyleLabel, EditorConstants.FontStyleStrings.FontStyleValues.NormalFontStyle));

			_cbsBackgroundRepeat.StandartItems.Add(new CSSDropDownValue(EditorConstants.BackgroundStrings.BackgroundPositionStrings.FirstPosition, EditorConstants.BackgroundStrings.BackgroundRepeatValues.RepeatValue));
			_cbsBackgroundRepeat.StandartItems.Add(new CSSDropDownValue(EditorConstants.BackgroundStrings.BackgroundPositionStrings.SecondPosition, EditorConstants.BackgroundStrings.BackgroundRepeatValues.RepeatXValue));
			_cbsBackgroundRepeat.StandartItems.Add(new CSSDropDownValue(EditorConstants.BackgroundStrings.BackgroundPositionStrings.ThirdPosition, EditorConstants.BackgroundStrings.BackgroundRepeatValues.RepeatYValue));
			_cbsBackgroundRepeat.StandartItems.Add(new CSSDropDownValue(EditorConstants.BackgroundStrings.BackgroundPositionStrings.FourthPosition, EditorConstants.BackgroundStrings.BackgroundRepeatValues.NoRepeatValue));

			_cbsBackgroundPositionX.StandartItems.Add(new CSSDropDownValue(EditorConstants.AlignmentStrings.CellTextStrings.SummaryText, EditorConstants.AlignmentStrings.VerticalAlignValues.LeftAlign));
			_cbsBackgroundPositionX.StandartItems.Add(new CSSDropDownValue(EditorConstants.AlignmentStrings.CellTextStrings.FooterText, EditorConstants.AlignmentStrings.VerticalAlignValues.CenterAlign));
			_cbsBackgroundPositionX.StandartItems.Add(new CSSDropDownValue(EditorConstants.AlignmentStrings.CellTextStrings.HintText, EditorConstants.AlignmentStrings.VerticalAlignValues.RightAlign));

			_cbsBackgroundPositionY.StandartItems.Add(new CSSDropDownValue(EditorConstants.AlignmentStrings.CellTextStrings.TooltipText, EditorConstants.AlignmentStrings.VerticalAlignValues.TopAlign));
			_cbsBackgroundPositionY.StandartItems.Add(new CSSDropDownValue(EditorConstants.AlignmentStrings.CellTextStrings.FooterText, EditorConstants.AlignmentStrings.VerticalAlignValues.CenterAlign));
			_cbsBackgroundPositionY.StandartItems.Add(new CSSDropDownValue(EditorConstants.AlignmentStrings.CellTextStrings.HeaderText, EditorConstants.AlignmentStrings.VerticalAlignValues.BottomAlign));

			InitBorderStyle(_cbsBorderStyleTop);
			InitBorderStyle(_cbsBorderStyleRight);
			InitBorderStyle(_cbsBorderStyleBottom);
			InitBorderStyle(_cbsBorderStyleLeft);

			InitBorderWidth(_cbsBorderWidthTop);
			InitBorderWidth(_cbsBorderWidthRight);
			InitBorderWidth(_cbsBorderWidthBottom);
			InitBorderWidth(_cbsBorderWidthLeft);

			_cbsTextAlign.StandartItems.Add(new CSSDropDownValue(EditorConstants.TextAlignStrings.TextAlignLabels.FirstAlignLabel, EditorConstants.TextAlignStrings.TextAlignValues.CenterText));
			_cbsTextAlign.StandartItems.Add(new CSSDropDownValue(EditorConstants.TextAlignStrings.TextAlignLabels.SecondAlignLabel, EditorConstants.TextAlignStrings.TextAlignValues.JustifyText));
			_cbsTextAlign.StandartItems.Add(new CSSDropDownValue(EditorConstants.TextAlignStrings.TextAlignLabels.ThirdAlignLabel, EditorConstants.TextAlignStrings.TextAlignValues.RightText));
			_cbsTextAlign.StandartItems.Add(new CSSDropDownValue(EditorConstants.TextAlignStrings.TextAlignLabels.FourthAlignLabel, EditorConstants.TextAlignStrings.TextAlignValues.LeftText));

			_cbsPosition.StandartItems.Add(new CSSDropDownValue(EditorConstants.PositionStrings.PositionLabels.FirstPositionLabel, EditorConstants.PositionStrings.PositionValues.AbsolutePosition));
			_cbsPosition.StandartItems.Add(new CSSDropDownValue(EditorConstants.PositionStrings.PositionLabels.SecondPositionLabel, EditorConstants.PositionStrings.PositionValues.FixedPosition));
			_cbsPosition.StandartItems.Add(new CSSDropDownValue(EditorConstants.PositionStrings.PositionLabels.ThirdPositionLabel, EditorConstants.PositionStrings.PositionValues.RelativePosition));
			_cbsPosition.StandartItems.Add(new CSSDropDownValue(EditorConstants.PositionStrings.PositionLabels.FourthPositionLabel, EditorConstants.PositionStrings.PositionValues.StaticPosition));

			InitPosition(_cbsPositionZIndex);
			InitPosition(_cbsPositionWidth);
			InitPosition(_cbsPositionHeight);
			InitPosition(_cbsPositionTop);
			InitPosition(_cbsPositionRight);
			InitPosition(_cbsPositionBottom);
			InitPosition(_cbsPositionLeft);
		}

		private void InitBorderStyle(ComboBoxStylePropertyControl control)
		{
			control.StandartItems.Add(new CSSDropDownValue(EditorConstants.BorderStrings.BorderLabelStrings.BorderLabelOne, EditorConstants.BorderStrings.BorderStyleValues.NoneBorder));
			control.StandartItems.Add(new CSSDropDownValue(EditorConstants.BorderStrings.BorderLabelStrings.BorderLabelTwo, EditorConstants.BorderStrings.BorderStyleValues.DashedBorder));
			control.StandartItems.Add(new CSSDropDownValue(EditorConstants.BorderStrings.BorderLabelStrings.BorderLabelThree, EditorConstants.BorderStrings.BorderStyleValues.DottedBorder));
			control.StandartItems.Add(new CSSDropDownValue(EditorConstants.BorderStrings.BorderLabelStrings.BorderLabelFour, EditorConstants.BorderStrings.BorderStyleValues.DoubleBorder));
			control.StandartItems.Add(new CSSDropDownValue(EditorConstants.BorderStrings.BorderLabelStrings.BorderLabelFive, EditorConstants.BorderStrings.BorderStyleValues.GrooveBorder));
			control.StandartItems.Add(new CSSDropDownValue(EditorConstants.BorderStrings.BorderLabelStrings.BorderLabelSix, EditorConstants.BorderStrings.BorderStyleValues.HiddenBorder));
			control.StandartItems.Add(new CSSDropDownValue(EditorConstants.BorderStrings.BorderLabelStrings.BorderLabelSeven, EditorConstants.BorderStrings.BorderStyleValues.InsetBorder));
			control.StandartItems.Add(new CSSDropDownValue(EditorConstants.BorderStrings.BorderLabelStrings.BorderLabelEight, EditorConstants.BorderStrings.BorderStyleValues.OutsetBorder));
			control.StandartItems.Add(new CSSDropDownValue(EditorConstants.BorderStrings.BorderLabelStrings.BorderLabelNine, EditorConstants.BorderStrings.BorderStyleValues.RidgeBorder));
			control.StandartItems.Add(new CSSDropDownValue(EditorConstants.BorderStrings.BorderLabelStrings.BorderLabelTen, EditorConstants.BorderStrings.BorderStyleValues.SolidBorder));
		}

		private void InitBorderWidth(ComboBoxStylePropertyControl control)
		{
			control.StandartItems.Add(new CSSDropDownValue(EditorConstants.BorderWidthStrings.BorderWidthLabels.FirstWidthLabel, EditorConstants.BorderWidthStrings.BorderWidthValues.ThinWidth));
			control.StandartItems.Add(new CSSDropDownValue(EditorConstants.BorderWidthStrings.BorderWidthLabels.SecondWidthLabel, EditorConstants.BorderWidthStrings.BorderWidthValues.MediumWidth));
			control.StandartItems.Add(new CSSDropDownValue(EditorConstants.BorderWidthStrings.BorderWidthLabels.ThirdWidthLabel, EditorConstants.BorderWidthStrings.BorderWidthValues.ThickWidth));
		}

		/// <summary>
		/// Position offsets, size and z-index each get one standard entry besides custom values.
		/// </summary>
		private void InitPosition(ComboBoxStylePropertyControl control)
		{
			control.StandartItems.Add(new CSSDropDownValue(EditorConstants.PositionStrings.PositionLabels.FifthPositionLabel, EditorConstants.PositionStrings.PositionValues.AutoPosition));
		}

		/// <summary>
		/// Registers every editor under its CSS property name. The side editors are registered
		/// inside the array expressions, before their group is built, because the DimensionGroup
		/// constructor reads the top control's caption text.
		/// </summary>
		private void InitRules()
		{
			InitRule(_cbsFontFamily, EditorConstants.CssPropertyNames.FontFamily);
			InitRule(_tbsFontSize, EditorConstants.CssPropertyNames.FontSize);
			InitRule(_cbsLetterSpacing, EditorConstants.CssPropertyNames.LetterSpacing);
			InitRule(_cpsTextColor, EditorConstants.CssPropertyNames.Color);
			InitRule(_cbsTextTransform, EditorConstants.CssPropertyNames.TextTransform);

			// All four decoration boxes share one CSS name, so FillStyleProperties joins their
			// checked values with spaces.
			InitRule(_cbsOverline, EditorConstants.CssPropertyNames.TextDecoration, EditorConstants.CssKeywordValues.OverlineValue, "");
			InitRule(_cbsStrikeout, EditorConstants.CssPropertyNames.TextDecoration, EditorConstants.CssKeywordValues.LineThroughValue, "");
			InitRule(_cbsUnderline, EditorConstants.CssPropertyNames.TextDecoration, EditorConstants.CssKeywordValues.UnderlineValue, "");
			InitRule(_cbsNone, EditorConstants.CssPropertyNames.TextDecoration, EditorConstants.CssKeywordValues.NoneValue, "");
			InitRule(_cbsBold, EditorConstants.CssPropertyNames.FontWeight, EditorConstants.CssKeywordValues.BoldValue, EditorConstants.CssKeywordValues.NormalValue);
			InitRule(_cbsItalic, EditorConstants.CssPropertyNames.FontStyle, EditorConstants.CssKeywordValues.ItalicValue, EditorConstants.CssKeywordValues.NormalValue);
			InitRule(_cbsInvisible, EditorConstants.CssPropertyNames.Display, EditorConstants.CssKeywordValues.NoneValue, EditorConstants.CssKeywordValues.RunInValue);

			InitRule(_cbsBackgroundColor, EditorConstants.CssPropertyNames.BackgroundColor);
			InitRule(_tbsBackgroundFileName, EditorConstants.CssPropertyNames.BackgroundImage);
			InitRule(_cbsBackgroundPositionX, EditorConstants.CssPropertyNames.BackgroundPositionX);
			InitRule(_cbsBackgroundPositionY, EditorConstants.CssPropertyNames.BackgroundPositionY);
			InitRule(_cbsBackgroundRepeat, EditorConstants.CssPropertyNames.BackgroundRepeat);

			InitDimensionGroup(_chkSameForAllBorderStyle, EditorConstants.CssPropertyNames.BorderStyle, new[] {
				InitRule(_cbsBorderStyleTop, EditorConstants.CssPropertyNames.BorderTopStyle),
				InitRule(_cbsBorderStyleRight, EditorConstants.CssPropertyNames.BorderRightStyle),
				InitRule(_cbsBorderStyleBottom, EditorConstants.CssPropertyNames.BorderBottomStyle),
				InitRule(_cbsBorderStyleLeft, EditorConstants.CssPropertyNames.BorderLeftStyle)
			});

			InitDimensionGroup(_chkSameForAllBorderWidth, EditorConstants.CssPropertyNames.BorderWidth, new[] {
				InitRule(_cbsBorderWidthTop, EditorConstants.CssPropertyNames.BorderTopWidth),
				InitRule(_cbsBorderWidthRight, EditorConstants.CssPropertyNames.BorderRightWidth),
				InitRule(_cbsBorderWidthBottom, EditorConstants.CssPropertyNames.BorderBottomWidth),
				InitRule(_cbsBorderWidthLeft, EditorConstants.CssPropertyNames.BorderLeftWidth)
			});

			InitDimensionGroup(_chkSameForAllBorderColor, EditorConstants.CssPropertyNames.BorderColor, new[] {
				InitRule(_cbsBorderColorTop, EditorConstants.CssPropertyNames.BorderTopColor),
				InitRule(_cbsBorderColorRight, EditorConstants.CssPropertyNames.BorderRightColor),
				InitRule(_cbsBorderColorBottom, EditorConstants.CssPropertyNames.BorderBottomColor),
				InitRule(_cbsBorderColorLeft, EditorConstants.CssPropertyNames.BorderLeftColor)
			});

			InitRule(_cbsBorderCollapse, EditorConstants.CssPropertyNames.BorderCollapse, EditorConstants.CssKeywordValues.CollapseValue, EditorConstants.CssKeywordValues.SeparateValue);

			InitDimensionGroup(_chkSameForAllPadding, EditorConstants.CssPropertyNames.Padding, new[] {
				InitRule(_tbsBoxPaddingTop, EditorConstants.CssPropertyNames.PaddingTop),
				InitRule(_tbsBoxPaddingRight, EditorConstants.CssPropertyNames.PaddingRight),
				InitRule(_tbsBoxPaddingBottom, EditorConstants.CssPropertyNames.PaddingBottom),
				InitRule(_tbsBoxPaddingLeft, EditorConstants.CssPropertyNames.PaddingLeft)
			});

			InitDimensionGroup(_chkSameForAllMargin, EditorConstants.CssPropertyNames.Margin, new[] {
				InitRule(_tbsBoxMarginTop, EditorConstants.CssPropertyNames.MarginTop),
				InitRule(_tbsBoxMarginRight, EditorConstants.CssPropertyNames.MarginRight),
				InitRule(_tbsBoxMarginBottom, EditorConstants.CssPropertyNames.MarginBottom),
				InitRule(_tbsBoxMarginLeft, EditorConstants.CssPropertyNames.MarginLeft)
			});

			InitRule(_cbsTextAlign, EditorConstants.CssPropertyNames.TextAlign);
			InitRule(_cbsWordSpacing, EditorConstants.CssPropertyNames.WordSpacing);
			InitRule(_cbsLineHeight, EditorConstants.CssPropertyNames.LineHeight);
			InitRule(_cbsTextIndent, EditorConstants.CssPropertyNames.TextIndent);

			InitRule(_cbsPosition, EditorConstants.CssPropertyNames.Position);
			InitRule(_cbsPositionZIndex, EditorConstants.CssPropertyNames.ZIndex);
			InitRule(_cbsPositionWidth, EditorConstants.CssPropertyNames.Width);
			InitRule(_cbsPositionHeight, EditorConstants.CssPropertyNames.Height);
			InitRule(_cbsPositionTop, EditorConstants.CssPropertyNames.Top);
			InitRule(_cbsPositionRight, EditorConstants.CssPropertyNames.Right);
			InitRule(_cbsPositionBottom, EditorConstants.CssPropertyNames.Bottom);
			InitRule(_cbsPositionLeft, EditorConstants.CssPropertyNames.Left);
		}

		/// <summary>
		/// Sets the CSS name as caption text and registers the control; the control is returned so
		/// calls can sit inside array initializers.
		/// </summary>
		private NumericEditorBase InitRule(NumericEditorBase control, string name)
		{
			control.SetCaptionText(name);
			InitRuleCommon(control);
			return control;
		}

		/// <summary>
		/// Check-box variant: the property gets trueValue when checked and falseValue when
		/// unchecked.
		/// </summary>
		private NumericEditorBase InitRule(CheckBoxStylePropertyControl control, string name,
			string trueValue, string falseValue)
		{
			control.SetCaptionText(name);
			control.TrueValue = trueValue;
			control.FalseValue = falseValue;
			InitRuleCommon(control);
			return control;
		}

		/// <summary>
		/// Every change to a registered control ends in RuleStyleEditor_OnPropertyValueChanged,
		/// which refreshes the preview unless data is being read.
		/// </summary>
		private void InitRuleCommon(NumericEditorBase control)
		{
			control.AddChangedHandler(new EventHandler(RuleStyleEditor_OnPropertyValueChanged));

			_stylePropertyEditorControls.Add(control);
			_bindedProperties[GetBindedPropertyName(control)] = control;
		}

		private void InitHandlers()
		{
			_cbsOverline.CheckedChanged += new EventHandler<AcceptEventArgs>(TextDecorationChanged);
			_cbsStrikeout.CheckedChanged += new EventHandler<AcceptEventArgs>(TextDecorationChanged);
			_cbsUnderline.CheckedChanged += new EventHandler<AcceptEventArgs>(TextDecorationChanged);
			_cbsNone.CheckedChanged += new EventHandler<AcceptEventArgs>(TextDecorationChanged);
		}

		/// <summary>
		/// Links a side group three ways: the dictionary key (top control), the check box Tag (read
		/// back in SameForAllCheckedChanged), and extra handlers on the top control and check box.
		/// controls[0] must be the top side.
		/// </summary>
		private void InitDimensionGroup(CheckBox checkBox, string name, NumericEditorBase[] controls)
		{
			DimensionGroup dg = new DimensionGroup(checkBox, name, controls);
			_dimensionGroups[controls[0]] = dg;

			checkBox.Tag = dg;
			controls[0].AddChangedHandler(new EventHandler(TopDimensionChanged));
			checkBox.CheckedChanged += SameForAllCheckedChanged;
		}

		/// <summary>
		/// One top/right/bottom/left set of editors plus its "same for all" check box.
		/// CommonAttributeName is the shorthand CSS name; SeparateAttributeName is the top side's
		/// own name.
		/// </summary>
		private class DimensionGroup
		{
			public CheckBox CheckBox;
			public string CommonAttributeName;
			public string SeparateAttributeName;
			public NumericEditorBase MainControl;
			public NumericEditorBase[] Controls;

			public DimensionGroup(CheckBox checkBox, string attributeName, NumericEditorBase[] controls)
			{
				CheckBox = checkBox;
				CommonAttributeName = attributeName;
				SeparateAttributeName = controls[0].GetCaptionText();
				MainControl = controls[0];
				Controls = controls;
			}

			/// <summary>
			/// Fills empty side controls with a shared value, as a string through SetValueAndData
			/// or as an object through PropertyValue. It then enables the non-top sides only if the
			/// sides differ, and checks the box when they are all equal.
			/// </summary>
			public void UpdateControls(object value, bool updateWithStringValue)
			{
				var first = true;
				// Computed before the loop fills any control, so it reflects the sides as they
				// stood on entry.
				var hasSpecificValues = HasSpecificValues();
				
				foreach (NumericEditorBase ctl in Controls)
				{
					if (!ComObjectHelper.IsEmpty(value) && !ctl.HasValue())
						if (updateWithStringValue)
							ctl.SetValueAndData(value as string, null);
						else
							ctl.PropertyValue = value;
					if (first)
						first = false;
					else
						ctl.Enabled = hasSpecificValues;
				}
				CheckBox.Checked = !hasSpecificValues;
			}

			/// <summary>
			/// Compares every control's value with the first one's; prevValue is never moved on.
			/// Example: top=1px, right=1px, bottom=2px returns true at bottom; four equal values
			/// (or a single control) return false.
			/// </summary>
			bool HasSpecificValues()
			{
				var first = true;
				object prevValue = null;
				foreach (var control in Controls)
				{
					var value = control.PropertyValue;
					if (first)
					{
						prevValue = value;
						first = false;
					}
					else
					{
						if (!ComObjectHelper.AreEqual(prevValue, value))
						{
							return true;
						}
					}
				}
				return false;
			}
		}

		#region Events

		/// <summary>
		/// Ignored during data loading, since UpdateControls sets Checked itself. In both states
		/// every non-top side is given the top's value: when checked it is mirrored and locked, and
		/// when unchecked the sides start from it but can be edited.
		/// </summary>
		internal void SameForAllCheckedChanged(object sender, EventArgs e)
		{
			if (_isDataReading)
				return;

			DimensionGroup dg = ((CheckBox)sender).Tag as DimensionGroup;

			bool isSameForAll = dg.CheckBox.Checked;
			var first = true;
			foreach (NumericEditorBase ctl in dg.Controls)
			{
				if (first)
				{
					first = false;
					continue;
				}

				ctl.Enabled = !isSameForAll;
				ctl.PropertyValue = dg.MainControl.PropertyValue;
			}

			RefreshPreview();
		}

		private void RuleStyleEditor_OnPropertyValueChanged(object sender, EventArgs e)
		{
			if (_isDataReading)
				return;

			RefreshPreview();
		}

		/// <summary>
		/// Keeps "none" exclusive of the other decorations: checking None resets overline,
		/// strikeout and underline to their defaults, and checking any of those resets None.
		/// Unchecking a box changes nothing else.
		/// </summary>
		private void TextDecorationChanged(object sender, AcceptEventArgs e)
		{
			if (_isDataReading || _isTextDecorationCheckBoxCheckedChanging)
				return;

			try
			{
				_isTextDecorationCheckBoxCheckedChanging = true;

				var ctl = sender as CheckBoxStylePropertyControl;
				if (ctl.Checked == CheckState.Checked)
				{
					if (ctl == _cbsNone)
					{
						_cbsOverline.Checked = _cbsOverline.DefaultValue;
						_cbsStrikeout.Checked = _cbsStrikeout.DefaultValue;
						_cbsUnderline.Checked = _cbsUnderline.DefaultValue;
					}
					else
					{
						_cbsNone.Checked = _cbsNone.DefaultValue;
					}
				}
			}
			finally
			{
				_isTextDecorationCheckBoxCheckedChanging = false;
			}
		}

		/// <summary>
		/// Runs after a top side control changes. When that group's "same for all" box is checked,
		/// it copies the new value to the other three sides so they stay equal to the top.
		/// </summary>
		private void TopDimensionChanged(object sender, EventArgs e)
		{
			if (_isDataReading)
				return;

			var value = ((NumericEditorBase)sender).PropertyValue;
			if (sender == _cbsBorderStyleTop && _chkSameForAllBorderStyle.Checked)
			{
				_cbsBorderStyleRight.PropertyValue =
				_cbsBorderStyleBottom.PropertyValue =
				_cbsBorderStyleLeft.PropertyValue = value;
			}
			else if (sender == _cbsBorderWidthTop && _chkSameForAllBorderWidth.Checked)
			{
				_cbsBorderWidthRight.PropertyValue =
				_cbsBorderWidthBottom.PropertyValue =
				_cbsBorderWidthLeft.PropertyValue = value;
			}
			else if (sender == _cbsBorderColorTop && _chkSameForAllBorderColor.Checked)
			{
				_cbsBorderColorRight.PropertyValue =
				_cbsBorderColorBottom.PropertyValue =
				_cbsBorderColorLeft.PropertyValue = value;
			}
			else if (sender == _tbsBoxPaddingTop && _chkSameForAllPadding.Checked)
			{
				_tbsBoxPaddingRight.PropertyValue =
				_tbsBoxPaddingBottom.PropertyValue =
				_tbsBoxPaddingLeft.PropertyValue = value;
			}
			else if (sender == _tbsBoxMarginTop && _chkSameForAllMargin.Checked)
			{
				_tbsBoxMarginRight.PropertyValue =
				_tbsBoxMarginBottom.PropertyValue =
				_tbsBoxMarginLeft.PropertyValue = value;
			}
		}

		/// <summary>
		/// Puts the chosen file path into the background image editor; cancelling the file dialog
		/// leaves the editor unchanged.
		/// </summary>
		private void _btnBrowseBackgroundImage_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Filter = StringResources.BackgroundImageFilter;

				if (dlg.ShowDialog() == DialogResult.OK)
					_tbsBackgroundFileName.PropertyValue = dlg.FileName;
			}
		}

		#endregion

		#region Implementation

		/// <summary>
		/// Builds a CSS name to text table from every control that has a value. A group's top
		/// control is stored under the shorthand name when its box is checked. Only the top control
		/// is a dictionary key, so the other sides keep their own names. Repeated names are joined
		/// with a space; for example, checked overline and underline boxes give both raw values
		/// under one text-decoration entry.
		/// </summary>
		private Hashtable FillStyleProperties()
		{
			var result = new Hashtable();
			foreach (NumericEditorBase ctl in _stylePropertyEditorControls)
				if (ctl.HasValue())
				{
					var attributeName = _dimensionGroups.Contains(ctl) &&
										((DimensionGroup)_dimensionGroups[ctl]).CheckBox.Checked ?
										((DimensionGroup)_dimensionGroups[ctl]).CommonAttributeName : ctl.GetCaptionText();

					if (result.ContainsKey(attributeName))
						result[attributeName] += " " + ctl.GetRawValue();
					else
						result[attributeName] = ctl.GetRawValue();
				}
			return result;
		}

		/// <summary>
		/// Loads the editors from the bound object by reflection. Each control is first reset to an
		/// empty state that fits its kind, then given the property value; a missing property yields
		/// null. After that, each group's shorthand property is read and handed to UpdateControls
		/// to fill empty sides and set the check box.
		/// </summary>
		private void ReadBindedData()
		{
			if (_support == null)
				return;

			_initialValues.Clear();
			var type = _support.GetType();

			try
			{
				_isDataReading = true;

				foreach (DictionaryEntry de in _bindedProperties)
				{
					PropertyInfo pi = type.GetProperty((string)de.Key);
					NumericEditorBase ctl = de.Value as NumericEditorBase;

					object value = pi != null ? pi.GetValue(_support, null) : null;

					if (ctl is ColorPickerStylePropertyControl)
						((NumericEditorBase)ctl).SetValueAndData(null, Color.Empty);
					else if (ctl is CheckBoxStylePropertyControl)
					{
						((CheckBoxStylePropertyControl)ctl).TreeState = false;
						((NumericEditorBase)ctl).SetValueAndData(null, false);
					}
					else
						((NumericEditorBase)ctl).SetValueAndData(null, null);
					((NumericEditorBase)ctl).PropertyValue = value;
					// Remembered so WriteBindedData can tell which properties the user actually
					// changed.
					_initialValues[de.Key] = value;
				}

				foreach (DimensionGroup dg in _dimensionGroups.Values)
				{
					PropertyInfo pi = type.GetProperty(GetBindedPropertyName(dg.CommonAttributeName));
					object value = pi != null ? pi.GetValue(_support, null) : null;
					_initialValues[dg.CommonAttributeName] = value;

					dg.UpdateControls(value, false);
				}
			}
			finally
			{
				_isDataReading = false;
			}

			RefreshPreview();
		}

		/// <summary>
		/// Writes back only values that differ from those read in ReadBindedData; a control without
		/// a value writes null. For a group's top control the check box decides the target. When
		/// checked, it sets the shorthand property and clears the top side property if that started
		/// non-empty. When unchecked, it does the reverse.
		/// </summary>
		private void WriteBindedData()
		{
			if (_support == null)
				return;

			var type = _support.GetType();

			foreach (DictionaryEntry de in _bindedProperties)
			{
				PropertyInfo pi = type.GetProperty((string)de.Key);

				// Editors whose derived name has no matching property on the bound type are
				// skipped.
				if (pi == null)
					continue;

				var ctl = de.Value as NumericEditorBase;

				if (_dimensionGroups.Contains(ctl))
				{
					DimensionGroup dg = ((DimensionGroup)_dimensionGroups[ctl]);
					PropertyInfo scPi = type.GetProperty(GetBindedPropertyName(dg.CommonAttributeName));

					if (dg.CheckBox.Checked)
					{
						if (!ComObjectHelper.AreEqual(ctl.HasValue() ? ctl.PropertyValue : null, _initialValues[dg.CommonAttributeName]))
							scPi.SetValue(_support, ctl.HasValue() ? ctl.PropertyValue : null, null);
						if (!ComObjectHelper.IsEmpty(_initialValues[de.Key]))
							pi.SetValue(_support, null, null);
					}
					else
					{
						if (!ComObjectHelper.AreEqual(ctl.HasValue() ? ctl.PropertyValue : null, _initialValues[de.Key]))
							pi.SetValue(_support, ctl.HasValue() ? ctl.PropertyValue : null, null);
						if (!ComObjectHelper.IsEmpty(_initialValues[dg.CommonAttributeName]))
							scPi.SetValue(_support, null, null);
					}
				}
				else
				{
					if (!ComObjectHelper.AreEqual(ctl.HasValue() ? ctl.PropertyValue : null, _initialValues[de.Key]))
						pi.SetValue(_support, ctl.HasValue() ? ctl.PropertyValue : null, null);
				}
			}
		}

		/// <summary>
		/// Font-related controls bind to fixed attribute names rather than ones derived from their
		/// CSS name; all others go through the string overload.
		/// </summary>
		private string GetBindedPropertyName(NumericEditorBase control)
		{
			if (control == _cbsOverline)
				return EditorConstants.FontAttributeNames.OverlineAttribute;
			if (control == _cbsStrikeout)
				return EditorConstants.FontAttributeNames.StrikeoutAttribute;
			if (control == _cbsUnderline)
				return EditorConstants.FontAttributeNames.UnderlineAttribute;
			if (control == _cbsBold)
				return EditorConstants.FontAttributeNames.BoldAttribute;
			if (control == _cbsItalic)
				return EditorConstants.FontAttributeNames.ItalicAttribute;
			if (control == _cbsInvisible)
				return EditorConstants.FontAttributeNames.HiddenAttribute;
			if (control == _cbsFontFamily)
				return EditorConstants.FontAttributeNames.FontNameAttribute;
			if (control == _cpsTextColor)
				return EditorConstants.FontAttributeNames.ForeColorAttribute;

			return GetBindedPropertyName(control.GetCaptionText());
		}

		/// <summary>
		/// Turns a hyphenated CSS name into a Pascal-case property name. Example:
		/// "border-top-style" becomes "Border-top-style", then "BorderTop-style", then
		/// "BorderTopStyle". Expects a non-empty name with no trailing hyphen, since both the first
		/// character and the character after each hyphen are indexed.
		/// </summary>
		private string GetBindedPropertyName(string name)
		{
			name = name[0].ToString().ToUpperInvariant() + name.Substring(1);

			while (true)
			{
				int index = name.IndexOf("-");
				if (index >= 0)
					name = name.Substring(0, index) + name[index + 1].ToString().ToUpperInvariant() + name.Substring(index + 2);
				else
					break;
			}

			return name;
		}

		/// <summary>
		/// Rebuilds the property table on every call. The font preview is updated only while the
		/// Font tab is selected; the paragraph preview below is updated every time.
		/// </summary>
		private void RefreshPreview()
		{
			Hashtable props = FillStyleProperties();
			if (_dragTabControl.SelectedTab == _tabFont)
			{
				_ruleStyleFontPreviewControl.SetStyle(props);
			}

			{
				_ruleStyleParagraphPreviewControl.SetStyle(props);
			}
		}

		#endregion

		#region IFormattingDialog Members

		/// <summary>
		/// Shows the form modally; bound properties are written back only when it closes with OK,
		/// and the return value reports that.
		/// </summary>
		bool IFormattingDialog.Show(IWin32Window owner)
		{
			if (ShowDialog(owner) == DialogResult.OK)
			{
				WriteBindedData();

				return true;
			}
			else
			{
				return false;
			}

		}

		/// <summary>
		/// Stores the target and at once loads its values into the editors; call this before Show,
		/// or WriteBindedData has nothing to write to.
		/// </summary>
		void IFormattingDialog.BindData(FormattingSupport support)
		{
			_support = support;
			ReadBindedData();
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Designer-created controls; the style property editors used above (the _cbs, _cps and
		/// _tbs fields) are declared in another part of this partial class.
		/// </summary>
		private DragTabControl _dragTabControl;
		private DragTabPage _tabFont;
		private DragTabPage _tabBackground;
		private DragTabPage _tabBox;
		private DragTabPage _tabParagraph;
		private DragTabPage _tabPosition;
		private Button btnCancel;
		private Button btnOK;
		private Label _lblFontPreview;
		private RuleStylePreviewControl _ruleStyleFontPreviewControl;
		private RuleStylePreviewControl _ruleStyleParagraphPreviewControl;
		private GroupBox _gbxTextDecoration;
		private GroupBox _gbxEffects;
		private DragTabPage _tabBorder;
		private GroupBox _gbxImage;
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
		private Label _lblBoxLeft;
		private Label _lblBoxBottom;
		private Label _lblBoxRight;
		private Label _lblBoxTop;
		private GroupBox _gbxMargins;
		private CheckBox _chkSameForAllMargin;
		private GroupBox _gbxPadding;
		private CheckBox _chkSameForAllPadding;

		/// <summary>
		/// Builds and lays out every control; the style editors start with the designer defaults
		/// set here until InitRules registers them and data is loaded. The "same for all" boxes
		/// start checked with the non-top sides disabled.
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
			((ISupportInitialize)(this._dragTabControl)).BeginInit();
			this._dragTabControl.SuspendLayout();
			this._tabFont.SuspendLayout();
			((ISupportInitialize)(this._cbsLetterSpacing)).BeginInit();
			((ISupportInitialize)(this._cbsTextTransform)).BeginInit();
			((ISupportInitialize)(this._cpsTextColor)).BeginInit();
			this._gbxEffects.SuspendLayout();
			((ISupportInitialize)(this._cbsInvisible)).BeginInit();
			((ISupportInitialize)(this._cbsItalic)).BeginInit();
			((ISupportInitialize)(this._cbsBold)).BeginInit();
			this._gbxTextDecoration.SuspendLayout();
			((ISupportInitialize)(this._cbsNone)).BeginInit();
			((ISupportInitialize)(this._cbsUnderline)).BeginInit();
			((ISupportInitialize)(this._cbsStrikeout)).BeginInit();
			((ISupportInitialize)(this._cbsOverline)).BeginInit();
			((ISupportInitialize)(this._tbsFontSize)).BeginInit();
			((ISupportInitialize)(this._cbsFontFamily)).BeginInit();
			this._tabBackground.SuspendLayout();
			this._gbxImage.SuspendLayout();
			((ISupportInitialize)(this._cbsBackgroundRepeat)).BeginInit();
			((ISupportInitialize)(this._cbsBackgroundPositionY)).BeginInit();
			((ISupportInitialize)(this._cbsBackgroundPositionX)).BeginInit();
			((ISupportInitialize)(this._tbsBackgroundFileName)).BeginInit();
			((ISupportInitialize)(this._cbsBackgroundColor)).BeginInit();
			this._tabBorder.SuspendLayout();
			((ISupportInitialize)(this._cbsBorderCollapse)).BeginInit();
			this._gbxBorderColor.SuspendLayout();
			((ISupportInitialize)(this._cbsBorderColorLeft)).BeginInit();
			((ISupportInitialize)(this._cbsBorderColorBottom)).BeginInit();
			((ISupportInitialize)(this._cbsBorderColorRight)).BeginInit();
			((ISupportInitialize)(this._cbsBorderColorTop)).BeginInit();
			this._gbxBorderWidth.SuspendLayout();
			((ISupportInitialize)(this._cbsBorderWidthLeft)).BeginInit();
			((ISupportInitialize)(this._cbsBorderWidthBottom)).BeginInit();
			((ISupportInitialize)(this._cbsBorderWidthRight)).BeginInit();
			((ISupportInitialize)(this._cbsBorderWidthTop)).BeginInit();
			this._gbxBorderStyle.SuspendLayout();
			((ISupportInitialize)(this._cbsBorderStyleLeft)).BeginInit();
			((ISupportInitialize)(this._cbsBorderStyleBottom)).BeginInit();
			((ISupportInitialize)(this._cbsBorderStyleRight)).BeginInit();
			((ISupportInitialize)(this._cbsBorderStyleTop)).BeginInit();
			this._tabBox.SuspendLayout();
			this._gbxMargins.SuspendLayout();
			((ISupportInitialize)(this._tbsBoxMarginLeft)).BeginInit();
			((ISupportInitialize)(this._tbsBoxMarginBottom)).BeginInit();
			((ISupportInitialize)(this._tbsBoxMarginTop)).BeginInit();
			((ISupportInitialize)(this._tbsBoxMarginRight)).BeginInit();
			this._gbxPadding.SuspendLayout();
			((ISupportInitialize)(this._tbsBoxPaddingLeft)).BeginInit();
			((ISupportInitialize)(this._tbsBoxPaddingBottom)).BeginInit();
			((ISupportInitialize)(this._tbsBoxPaddingRight)).BeginInit();
			((ISupportInitialize)(this._tbsBoxPaddingTop)).BeginInit();
			this._tabParagraph.SuspendLayout();
			((ISupportInitialize)(this._cbsTextIndent)).BeginInit();
			((ISupportInitialize)(this._cbsLineHeight)).BeginInit();
			((ISupportInitialize)(this._cbsWordSpacing)).BeginInit();
			((ISupportInitialize)(this._cbsTextAlign)).BeginInit();
			this._tabPosition.SuspendLayout();
			((ISupportInitialize)(this._cbsPositionLeft)).BeginInit();
			((ISupportInitialize)(this._cbsPositionBottom)).BeginInit();
			((ISupportInitialize)(this._cbsPositionRight)).BeginInit();
			((ISupportInitialize)(this._cbsPositionTop)).BeginInit();
			((ISupportInitialize)(this._cbsPositionHeight)).BeginInit();
			((ISupportInitialize)(this._cbsPositionWidth)).BeginInit();
			((ISupportInitialize)(this._cbsPositionZIndex)).BeginInit();
			((ISupportInitialize)(this._cbsPosition)).BeginInit();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(491, 459);
			this.btnCancel.Margin = new Padding(2);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(85, 26);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(402, 459);
			this.btnOK.Margin = new Padding(2);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(85, 26);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// _ruleStyleParagraphPreviewControl
			// 
			this._ruleStyleParagraphPreviewControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this._ruleStyleParagraphPreviewControl.Location = new Point(12, 302);
			this._ruleStyleParagraphPreviewControl.Name = "_ruleStyleParagraphPreviewControl";
			this._ruleStyleParagraphPreviewControl.Padding = new Padding(1);
			this._ruleStyleParagraphPreviewControl.SetLineCount(6);
			this._ruleStyleParagraphPreviewControl.SetPreviewStyle(PreviewRuleStyle.Default);
			this._ruleStyleParagraphPreviewControl.Size = new Size(564, 152);
			this._ruleStyleParagraphPreviewControl.TabIndex = 1;
			this._ruleStyleParagraphPreviewControl.SetPreviewText(null);
			// 
			// _dragTabControl
			// 
			this._dragTabControl.Dock = DockStyle.Top;
			this._dragTabControl.Location = new Point(0, 0);
			this._dragTabControl.Name = "_dragTabControl";
			this._dragTabControl.SelectedIndex = 4;
			this._dragTabControl.ShowCloseButton = false;
			this._dragTabControl.ShowTabSelectionButton = false;
			this._dragTabControl.Size = new Size(589, 296);
			this._dragTabControl.TabIndex = 0;
			this._dragTabControl.TabPages.Add(this._tabFont);
			this._dragTabControl.TabPages.Add(this._tabBackground);
			this._dragTabControl.TabPages.Add(this._tabBorder);
			this._dragTabControl.TabPages.Add(this._tabBox);
			this._dragTabControl.TabPages.Add(this._tabParagraph);
			this._dragTabControl.TabPages.Add(this._tabPosition);
			this._dragTabControl.TabPosition = TabPlacement.Top;
			// 
			// _tabFont
			// 
			this._tabFont.AllowTransparentHeader = false;
			this._tabFont.BackColor = SystemColors.Window;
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
			this._tabFont.Location = new Point(1, 19);
			this._tabFont.Name = "_tabFont";
			this._tabFont.Size = new Size(587, 276);
			this._tabFont.TabBounds = new Rectangle(19, 0, 32, 19);
			this._tabFont.TabIndex = 0;
			this._tabFont.TabVisible = true;
			this._tabFont.Text = "Font";
			this._tabFont.Visible = false;
			// 
			// _cbsLetterSpacing
			// 
			this._cbsLetterSpacing.AllowCustomValue = true;
			this._cbsLetterSpacing.SetNullAllowed(false);
			this._cbsLetterSpacing.SetIsEditable(true);
			this._cbsLetterSpacing.Caption = "&Letter spacing:";
			this._cbsLetterSpacing.DisplayPropertyName = true;
			this._cbsLetterSpacing.Location = new Point(273, 60);
			this._cbsLetterSpacing.Name = "_cbsLetterSpacing";
			this._cbsLetterSpacing.Size = new Size(298, 40);
			this._cbsLetterSpacing.TabIndex = 4;
			// 
			// _cbsTextTransform
			// 
			this._cbsTextTransform.AllowCustomValue = false;
			this._cbsTextTransform.SetNullAllowed(false);
			this._cbsTextTransform.Caption = "Text &transform:";
			this._cbsTextTransform.DisplayPropertyName = true;
			this._cbsTextTransform.Location = new Point(450, 106);
			this._cbsTextTransform.Name = "_cbsTextTransform";
			this._cbsTextTransform.SetCaptionText(null);
			this._cbsTextTransform.Size = new Size(121, 45);
			this._cbsTextTransform.TabIndex = 6;
			// 
			// _cpsTextColor
			// 
			this._cpsTextColor.SetNullAllowed(true);
			this._cpsTextColor.Caption = "Text &color:";
			this._cpsTextColor.DefaultColor = Color.Empty;
			this._cpsTextColor.DisplayPropertyName = true;
			this._cpsTextColor.Location = new Point(273, 106);
			this._cpsTextColor.Name = "_cpsTextColor";
			this._cpsTextColor.SetCaptionText(null);
			this._cpsTextColor.PropertyValue = Color.Empty;
			this._cpsTextColor.Size = new Size(171, 45);
			this._cpsTextColor.TabIndex = 5;
			this._cpsTextColor.SetRawValue(null);
			// 
			// _gbxEffects
			// 
			this._gbxEffects.Controls.Add(this._cbsInvisible);
			this._gbxEffects.Controls.Add(this._cbsItalic);
			this._gbxEffects.Controls.Add(this._cbsBold);
			this._gbxEffects.Location = new Point(155, 65);
			this._gbxEffects.Name = "_gbxEffects";
			this._gbxEffects.Size = new Size(112, 110);
			this._gbxEffects.TabIndex = 2;
			this._gbxEffects.TabStop = false;
			this._gbxEffects.Text = "Effects";
			// 
			// _cbsInvisible
			// 
			this._cbsInvisible.SetNullAllowed(true);
			this._cbsInvisible.Caption = "In&visible";
			this._cbsInvisible.Checked = CheckState.Indeterminate;
			this._cbsInvisible.DisplayStateBox = true;
			this._cbsInvisible.FalseValue = "";
			this._cbsInvisible.Location = new Point(6, 63);
			this._cbsInvisible.Name = "_cbsInvisible";
			this._cbsInvisible.OverriddenPropertyStringValue = "";
			this._cbsInvisible.PropertyValue = null;
			this._cbsInvisible.Size = new Size(92, 16);
			this._cbsInvisible.TabIndex = 2;
			this._cbsInvisible.TreeState = true;
			this._cbsInvisible.TrueValue = "";
			// 
			// _cbsItalic
			// 
			this._cbsItalic.SetNullAllowed(true);
			this._cbsItalic.Caption = "&Italic";
			this._cbsItalic.Checked = CheckState.Indeterminate;
			this._cbsItalic.DisplayStateBox = true;
			this._cbsItalic.FalseValue = "";
			this._cbsItalic.Location = new Point(6, 41);
			this._cbsItalic.Name = "_cbsItalic";
			this._cbsItalic.OverriddenPropertyStringValue = "";
			this._cbsItalic.PropertyValue = null;
			this._cbsItalic.Size = new Size(92, 16);
			this._cbsItalic.TabIndex = 1;
			this._cbsItalic.TreeState = true;
			this._cbsItalic.TrueValue = "";
			// 
			// _cbsBold
			// 
			this._cbsBold.SetNullAllowed(true);
			this._cbsBold.Caption = "&Bold";
			this._cbsBold.Checked = CheckState.Indeterminate;
			this._cbsBold.DisplayStateBox = true;
			this._cbsBold.FalseValue = "";
			this._cbsBold.Location = new Point(6, 19);
			this._cbsBold.Name = "_cbsBold";
			this._cbsBold.OverriddenPropertyStringValue = "";
			this._cbsBold.PropertyValue = null;
			this._cbsBold.Size = new Size(92, 16);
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
			this._gbxTextDecoration.Location = new Point(37, 65);
			this._gbxTextDecoration.Name = "_gbxTextDecoration";
			this._gbxTextDecoration.Size = new Size(112, 110);
			this._gbxTextDecoration.TabIndex = 1;
			this._gbxTextDecoration.TabStop = false;
			this._gbxTextDecoration.Text = "Text Decoration";
			// 
			// _cbsNone
			// 
			this._cbsNone.SetNullAllowed(true);
			this._cbsNone.Caption = "&None";
			this._cbsNone.Checked = CheckState.Indeterminate;
			this._cbsNone.DisplayStateBox = true;
			this._cbsNone.FalseValue = "";
			this._cbsNone.Location = new Point(6, 85);
			this._cbsNone.Name = "_cbsNone";
			this._cbsNone.OverriddenPropertyStringValue = "";
			this._cbsNone.PropertyValue = null;
			this._cbsNone.Size = new Size(92, 16);
			this._cbsNone.TabIndex = 3;
			this._cbsNone.TreeState = true;
			this._cbsNone.TrueValue = "";
			// 
			// _cbsUnderline
			// 
			this._cbsUnderline.SetNullAllowed(true);
			this._cbsUnderline.Caption = "&Underline";
			this._cbsUnderline.Checked = CheckState.Indeterminate;
			this._cbsUnderline.DisplayStateBox = true;
			this._cbsUnderline.FalseValue = "";
			this._cbsUnderline.Location = new Point(6, 63);
			this._cbsUnderline.Name = "_cbsUnderline";
			this._cbsUnderline.OverriddenPropertyStringValue = "";
			this._cbsUnderline.PropertyValue = null;
			this._cbsUnderline.Size = new Size(92, 16);
			this._cbsUnderline.TabIndex = 2;
			this._cbsUnderline.TreeState = true;
			this._cbsUnderline.TrueValue = "";
			// 
			// _cbsStrikeout
			// 
			this._cbsStrikeout.SetNullAllowed(true);
			this._cbsStrikeout.Caption = "Stri&keout";
			this._cbsStrikeout.Checked = CheckState.Indeterminate;
			this._cbsStrikeout.DisplayStateBox = true;
			this._cbsStrikeout.FalseValue = "";
			this._cbsStrikeout.Location = new Point(6, 41);
			this._cbsStrikeout.Name = "_cbsStrikeout";
			this._cbsStrikeout.OverriddenPropertyStringValue = "";
			this._cbsStrikeout.PropertyValue = null;
			this._cbsStrikeout.Size = new Size(92, 16);
			this._cbsStrikeout.TabIndex = 1;
			this._cbsStrikeout.TreeState = true;
			this._cbsStrikeout.TrueValue = "";
			// 
			// _cbsOverline
			// 
			this._cbsOverline.SetNullAllowed(true);
			this._cbsOverline.Caption = "&Overline";
			this._cbsOverline.Checked = CheckState.Indeterminate;
			this._cbsOverline.DisplayStateBox = true;
			this._cbsOverline.FalseValue = "";
			this._cbsOverline.Location = new Point(6, 19);
			this._cbsOverline.Name = "_cbsOverline";
			this._cbsOverline.OverriddenPropertyStringValue = "";
			this._cbsOverline.PropertyValue = null;
			this._cbsOverline.Size = new Size(92, 16);
			this._cbsOverline.TabIndex = 0;
			this._cbsOverline.TreeState = true;
			this._cbsOverline.TrueValue = "";
			// 
			// _lblFontPreview
			// 
			this._lblFontPreview.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this._lblFontPreview.AutoSize = true;
			this._lblFontPreview.Location = new Point(11, 181);
			this._lblFontPreview.Name = "_lblFontPreview";
			this._lblFontPreview.Size = new Size(71, 13);
			this._lblFontPreview.TabIndex = 7;
			this._lblFontPreview.Text = "Font preview:";
			// 
			// _ruleStyleFontPreviewControl
			// 
			this._ruleStyleFontPreviewControl.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this._ruleStyleFontPreviewControl.Location = new Point(11, 197);
			this._ruleStyleFontPreviewControl.Name = "_ruleStyleFontPreviewControl";
			this._ruleStyleFontPreviewControl.Padding = new Padding(1);
			this._ruleStyleFontPreviewControl.SetLineCount(1);
			this._ruleStyleFontPreviewControl.SetPreviewStyle(PreviewRuleStyle.Font);
			this._ruleStyleFontPreviewControl.Size = new Size(564, 67);
			this._ruleStyleFontPreviewControl.TabIndex = 8;
			this._ruleStyleFontPreviewControl.SetPreviewText(null);
			// 
			// _tbsFontSize
			// 
			this._tbsFontSize.SetNullAllowed(false);
			this._tbsFontSize.SetIsEditable(true);
			this._tbsFontSize.Caption = "&Size:";
			this._tbsFontSize.DisplayPropertyName = true;
			this._tbsFontSize.IsURL = false;
			this._tbsFontSize.Location = new Point(273, 12);
			this._tbsFontSize.Name = "_tbsFontSize";
			this._tbsFontSize.Size = new Size(298, 38);
			this._tbsFontSize.TabIndex = 3;
			// 
			// _cbsFontFamily
			// 
			this._cbsFontFamily.AllowCustomValue = true;
			this._cbsFontFamily.SetNullAllowed(false);
			this._cbsFontFamily.Caption = "Font &family:";
			this._cbsFontFamily.DisplayPropertyName = true;
			this._cbsFontFamily.Location = new Point(11, 12);
			this._cbsFontFamily.Name = "_cbsFontFamily";
			this._cbsFontFamily.Size = new Size(256, 40);
			this._cbsFontFamily.TabIndex = 0;
			// 
			// _tabBackground
			// 
			this._tabBackground.AllowTransparentHeader = false;
			this._tabBackground.BackColor = SystemColors.Window;
			this._tabBackground.Controls.Add(this._gbxImage);
			this._tabBackground.Controls.Add(this._cbsBackgroundColor);
			this._tabBackground.Dock = DockStyle.Fill;
			this._tabBackground.Image = null;
			this._tabBackground.Location = new Point(1, 19);
			this._tabBackground.Name = "_tabBackground";
			this._tabBackground.Size = new Size(587, 276);
			this._tabBackground.TabBounds = new Rectangle(64, 0, 75, 19);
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
			this._gbxImage.Location = new Point(11, 70);
			this._gbxImage.Name = "_gbxImage";
			this._gbxImage.Size = new Size(564, 165);
			this._gbxImage.TabIndex = 1;
			this._gbxImage.TabStop = false;
			this._gbxImage.Text = "Image";
			// 
			// _cbsBackgroundRepeat
			// 
			this._cbsBackgroundRepeat.AllowCustomValue = false;
			this._cbsBackgroundRepeat.SetNullAllowed(false);
			this._cbsBackgroundRepeat.Caption = "&Repeat:";
			this._cbsBackgroundRepeat.DisplayPropertyName = true;
			this._cbsBackgroundRepeat.Location = new Point(321, 63);
			this._cbsBackgroundRepeat.Name = "_cbsBackgroundRepeat";
			this._cbsBackgroundRepeat.SetCaptionText(null);
			this._cbsBackgroundRepeat.Size = new Size(152, 45);
			this._cbsBackgroundRepeat.TabIndex = 3;
			// 
			// _cbsBackgroundPositionY
			// 
			this._cbsBackgroundPositionY.AllowCustomValue = true;
			this._cbsBackgroundPositionY.SetNullAllowed(false);
			this._cbsBackgroundPositionY.SetIsEditable(true);
			this._cbsBackgroundPositionY.Caption = "Position &Y:";
			this._cbsBackgroundPositionY.DisplayPropertyName = true;
			this._cbsBackgroundPositionY.Location = new Point(6, 109);
			this._cbsBackgroundPositionY.Name = "_cbsBackgroundPositionY";
			this._cbsBackgroundPositionY.Size = new Size(298, 40);
			this._cbsBackgroundPositionY.TabIndex = 4;
			// 
			// _cbsBackgroundPositionX
			// 
			this._cbsBackgroundPositionX.AllowCustomValue = true;
			this._cbsBackgroundPositionX.SetNullAllowed(false);
			this._cbsBackgroundPositionX.SetIsEditable(true);
			this._cbsBackgroundPositionX.Caption = "Position &X:";
			this._cbsBackgroundPositionX.DisplayPropertyName = true;
			this._cbsBackgroundPositionX.Location = new Point(6, 63);
			this._cbsBackgroundPositionX.Name = "_cbsBackgroundPositionX";
			this._cbsBackgroundPositionX.Size = new Size(298, 40);
			this._cbsBackgroundPositionX.TabIndex = 2;
			// 
			// _btnBrowseBackgroundImage
			// 
			this._btnBrowseBackgroundImage.Location = new Point(479, 31);
			this._btnBrowseBackgroundImage.Name = "_btnBrowseBackgroundImage";
			this._btnBrowseBackgroundImage.Size = new Size(79, 26);
			this._btnBrowseBackgroundImage.TabIndex = 1;
			this._btnBrowseBackgroundImage.Text = "&Browse...";
			this._btnBrowseBackgroundImage.UseVisualStyleBackColor = true;
			this._btnBrowseBackgroundImage.Click += new EventHandler(this._btnBrowseBackgroundImage_Click);
			// 
			// _tbsBackgroundFileName
			// 
			this._tbsBackgroundFileName.SetNullAllowed(false);
			this._tbsBackgroundFileName.Caption = "File &name:";
			this._tbsBackgroundFileName.DisplayPropertyName = true;
			this._tbsBackgroundFileName.IsURL = true;
			this._tbsBackgroundFileName.Location = new Point(6, 19);
			this._tbsBackgroundFileName.Name = "_tbsBackgroundFileName";
			this._tbsBackgroundFileName.Size = new Size(467, 38);
			this._tbsBackgroundFileName.TabIndex = 0;
			// 
			// _cbsBackgroundColor
			// 
			this._cbsBackgroundColor.SetNullAllowed(true);
			this._cbsBackgroundColor.Caption = "Background &color:";
			this._cbsBackgroundColor.DefaultColor = Color.Empty;
			this._cbsBackgroundColor.DisplayPropertyName = true;
			this._cbsBackgroundColor.Location = new Point(24, 19);
			this._cbsBackgroundColor.Name = "_cbsBackgroundColor";
			this._cbsBackgroundColor.SetCaptionText(null);
			this._cbsBackgroundColor.PropertyValue = Color.Empty;
			this._cbsBackgroundColor.Size = new Size(214, 45);
			this._cbsBackgroundColor.TabIndex = 0;
			this._cbsBackgroundColor.SetRawValue(null);
			// 
			// _tabBorder
			// 
			this._tabBorder.AllowTransparentHeader = false;
			this._tabBorder.BackColor = SystemColors.Window;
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
			this._tabBorder.Location = new Point(1, 19);
			this._tabBorder.Name = "_tabBorder";
			this._tabBorder.Size = new Size(587, 276);
			this._tabBorder.TabBounds = new Rectangle(152, 0, 44, 19);
			this._tabBorder.TabIndex = 0;
			this._tabBorder.TabVisible = true;
			this._tabBorder.Text = "Border";
			this._tabBorder.Visible = false;
			// 
			// _cbsBorderCollapse
			// 
			this._cbsBorderCollapse.SetNullAllowed(true);
			this._cbsBorderCollapse.Caption = "&Cells have shared borders";
			this._cbsBorderCollapse.Checked = CheckState.Indeterminate;
			this._cbsBorderCollapse.DisplayStateBox = true;
			this._cbsBorderCollapse.Location = new Point(33, 195);
			this._cbsBorderCollapse.Name = "_cbsBorderCollapse";
			this._cbsBorderCollapse.OverriddenPropertyStringValue = "";
			this._cbsBorderCollapse.SetCaptionText(null);
			this._cbsBorderCollapse.PropertyValue = null;
			this._cbsBorderCollapse.Size = new Size(203, 15);
			this._cbsBorderCollapse.TabIndex = 7;
			this._cbsBorderCollapse.TreeState = true;
			// 
			// _lblBorderBottom
			// 
			this._lblBorderBottom.AutoSize = true;
			this._lblBorderBottom.ImeMode = ImeMode.NoControl;
			this._lblBorderBottom.Location = new Point(6, 116);
			this._lblBorderBottom.Name = "_lblBorderBottom";
			this._lblBorderBottom.Size = new Size(43, 13);
			this._lblBorderBottom.TabIndex = 3;
			this._lblBorderBottom.Text = "Bottom:";
			// 
			// _lblBorderRight
			// 
			this._lblBorderRight.AutoSize = true;
			this._lblBorderRight.ImeMode = ImeMode.NoControl;
			this._lblBorderRight.Location = new Point(6, 89);
			this._lblBorderRight.Name = "_lblBorderRight";
			this._lblBorderRight.Size = new Size(35, 13);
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
			this._gbxBorderColor.Location = new Point(438, 16);
			this._gbxBorderColor.Name = "_gbxBorderColor";
			this._gbxBorderColor.Size = new Size(133, 156);
			this._gbxBorderColor.TabIndex = 6;
			this._gbxBorderColor.TabStop = false;
			this._gbxBorderColor.Text = "Border &color";
			// 
			// _cbsBorderColorLeft
			// 
			this._cbsBorderColorLeft.SetNullAllowed(true);
			this._cbsBorderColorLeft.Caption = "";
			this._cbsBorderColorLeft.DefaultColor = Color.Empty;
			this._cbsBorderColorLeft.DisplayPropertyName = false;
			this._cbsBorderColorLeft.Enabled = false;
			this._cbsBorderColorLeft.Location = new Point(6, 122);
			this._cbsBorderColorLeft.Name = "_cbsBorderColorLeft";
			this._cbsBorderColorLeft.SetCaptionText(null);
			this._cbsBorderColorLeft.PropertyValue = Color.Empty;
			this._cbsBorderColorLeft.Size = new Size(121, 21);
			this._cbsBorderColorLeft.TabIndex = 4;
			this._cbsBorderColorLeft.SetRawValue(null);
			// 
			// _cbsBorderColorBottom
			// 
			this._cbsBorderColorBottom.SetNullAllowed(true);
			this._cbsBorderColorBottom.Caption = "";
			this._cbsBorderColorBottom.DefaultColor = Color.Empty;
			this._cbsBorderColorBottom.DisplayPropertyName = false;
			this._cbsBorderColorBottom.Enabled = false;
			this._cbsBorderColorBottom.Location = new Point(6, 95);
			this._cbsBorderColorBottom.Name = "_cbsBorderColorBottom";
			this._cbsBorderColorBottom.SetCaptionText(null);
			this._cbsBorderColorBottom.PropertyValue = Color.Empty;
			this._cbsBorderColorBottom.Size = new Size(121, 21);
			this._cbsBorderColorBottom.TabIndex = 3;
			this._cbsBorderColorBottom.SetRawValue(null);
			// 
			// _cbsBorderColorRight
			// 
			this._cbsBorderColorRight.SetNullAllowed(true);
			this._cbsBorderColorRight.Caption = "";
			this._cbsBorderColorRight.DefaultColor = Color.Empty;
			this._cbsBorderColorRight.DisplayPropertyName = false;
			this._cbsBorderColorRight.Enabled = false;
			this._cbsBorderColorRight.Location = new Point(6, 68);
			this._cbsBorderColorRight.Name = "_cbsBorderColorRight";
			this._cbsBorderColorRight.SetCaptionText(null);
			this._cbsBorderColorRight.PropertyValue = Color.Empty;
			this._cbsBorderColorRight.Size = new Size(121, 21);
			this._cbsBorderColorRight.TabIndex = 2;
			this._cbsBorderColorRight.SetRawValue(null);
			// 
			// _cbsBorderColorTop
			// 
			this._cbsBorderColorTop.SetNullAllowed(true);
			this._cbsBorderColorTop.Caption = "";
			this._cbsBorderColorTop.DefaultColor = Color.Empty;
			this._cbsBorderColorTop.DisplayPropertyName = false;
			this._cbsBorderColorTop.Location = new Point(6, 42);
			this._cbsBorderColorTop.Name = "_cbsBorderColorTop";
			this._cbsBorderColorTop.SetCaptionText(null);
			this._cbsBorderColorTop.PropertyValue = Color.Empty;
			this._cbsBorderColorTop.Size = new Size(121, 21);
			this._cbsBorderColorTop.TabIndex = 1;
			this._cbsBorderColorTop.SetRawValue(null);
			// 
			// _chkSameForAllBorderColor
			// 
			this._chkSameForAllBorderColor.AutoSize = true;
			this._chkSameForAllBorderColor.Checked = true;
			this._chkSameForAllBorderColor.CheckState = CheckState.Checked;
			this._chkSameForAllBorderColor.ImeMode = ImeMode.NoControl;
			this._chkSameForAllBorderColor.Location = new Point(28, 19);
			this._chkSameForAllBorderColor.Name = "_chkSameForAllBorderColor";
			this._chkSameForAllBorderColor.Size = new Size(81, 17);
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
			this._gbxBorderWidth.Location = new Point(197, 16);
			this._gbxBorderWidth.Name = "_gbxBorderWidth";
			this._gbxBorderWidth.Size = new Size(235, 156);
			this._gbxBorderWidth.TabIndex = 5;
			this._gbxBorderWidth.TabStop = false;
			this._gbxBorderWidth.Text = "Border &width";
			// 
			// _cbsBorderWidthLeft
			// 
			this._cbsBorderWidthLeft.AllowCustomValue = true;
			this._cbsBorderWidthLeft.SetNullAllowed(false);
			this._cbsBorderWidthLeft.SetIsEditable(true);
			this._cbsBorderWidthLeft.Caption = "";
			this._cbsBorderWidthLeft.DisplayPropertyName = false;
			this._cbsBorderWidthLeft.Enabled = false;
			this._cbsBorderWidthLeft.Location = new Point(6, 122);
			this._cbsBorderWidthLeft.Name = "_cbsBorderWidthLeft";
			this._cbsBorderWidthLeft.Size = new Size(223, 21);
			this._cbsBorderWidthLeft.TabIndex = 4;
			// 
			// _cbsBorderWidthBottom
			// 
			this._cbsBorderWidthBottom.AllowCustomValue = true;
			this._cbsBorderWidthBottom.SetNullAllowed(false);
			this._cbsBorderWidthBottom.SetIsEditable(true);
			this._cbsBorderWidthBottom.Caption = "";
			this._cbsBorderWidthBottom.DisplayPropertyName = false;
			this._cbsBorderWidthBottom.Enabled = false;
			this._cbsBorderWidthBottom.Location = new Point(6, 95);
			this._cbsBorderWidthBottom.Name = "_cbsBorderWidthBottom";
			this._cbsBorderWidthBottom.Size = new Size(223, 21);
			this._cbsBorderWidthBottom.TabIndex = 3;
			// 
			// _cbsBorderWidthRight
			// 
			this._cbsBorderWidthRight.AllowCustomValue = true;
			this._cbsBorderWidthRight.SetNullAllowed(false);
			this._cbsBorderWidthRight.SetIsEditable(true);
			this._cbsBorderWidthRight.Caption = "";
			this._cbsBorderWidthRight.DisplayPropertyName = false;
			this._cbsBorderWidthRight.Enabled = false;
			this._cbsBorderWidthRight.Location = new Point(6, 68);
			this._cbsBorderWidthRight.Name = "_cbsBorderWidthRight";
			this._cbsBorderWidthRight.Size = new Size(223, 21);
			this._cbsBorderWidthRight.TabIndex = 2;
			// 
			// _cbsBorderWidthTop
			// 
			this._cbsBorderWidthTop.AllowCustomValue = true;
			this._cbsBorderWidthTop.SetNullAllowed(false);
			this._cbsBorderWidthTop.SetIsEditable(true);
			this._cbsBorderWidthTop.Caption = "";
			this._cbsBorderWidthTop.DisplayPropertyName = false;
			this._cbsBorderWidthTop.Location = new Point(6, 42);
			this._cbsBorderWidthTop.Name = "_cbsBorderWidthTop";
			this._cbsBorderWidthTop.Size = new Size(223, 21);
			this._cbsBorderWidthTop.TabIndex = 1;
			// 
			// _chkSameForAllBorderWidth
			// 
			this._chkSameForAllBorderWidth.AutoSize = true;
			this._chkSameForAllBorderWidth.Checked = true;
			this._chkSameForAllBorderWidth.CheckState = CheckState.Checked;
			this._chkSameForAllBorderWidth.ImeMode = ImeMode.NoControl;
			this._chkSameForAllBorderWidth.Location = new Point(27, 19);
			this._chkSameForAllBorderWidth.Name = "_chkSameForAllBorderWidth";
			this._chkSameForAllBorderWidth.Size = new Size(81, 17);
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
			this._gbxBorderStyle.Location = new Point(56, 16);
			this._gbxBorderStyle.Name = "_gbxBorderStyle";
			this._gbxBorderStyle.Size = new Size(135, 156);
			this._gbxBorderStyle.TabIndex = 0;
			this._gbxBorderStyle.TabStop = false;
			this._gbxBorderStyle.Text = "Border &style";
			// 
			// _cbsBorderStyleLeft
			// 
			this._cbsBorderStyleLeft.AllowCustomValue = false;
			this._cbsBorderStyleLeft.SetNullAllowed(false);
			this._cbsBorderStyleLeft.Caption = "";
			this._cbsBorderStyleLeft.DisplayPropertyName = false;
			this._cbsBorderStyleLeft.Enabled = false;
			this._cbsBorderStyleLeft.Location = new Point(6, 122);
			this._cbsBorderStyleLeft.Name = "_cbsBorderStyleLeft";
			this._cbsBorderStyleLeft.Size = new Size(123, 21);
			this._cbsBorderStyleLeft.TabIndex = 4;
			// 
			// _cbsBorderStyleBottom
			// 
			this._cbsBorderStyleBottom.AllowCustomValue = false;
			this._cbsBorderStyleBottom.SetNullAllowed(false);
			this._cbsBorderStyleBottom.Caption = "";
			this._cbsBorderStyleBottom.DisplayPropertyName = false;
			this._cbsBorderStyleBottom.Enabled = false;
			this._cbsBorderStyleBottom.Location = new Point(6, 95);
			this._cbsBorderStyleBottom.Name = "_cbsBorderStyleBottom";
			this._cbsBorderStyleBottom.Size = new Size(123, 21);
			this._cbsBorderStyleBottom.TabIndex = 3;
			// 
			// _cbsBorderStyleRight
			// 
			this._cbsBorderStyleRight.AllowCustomValue = false;
			this._cbsBorderStyleRight.SetNullAllowed(false);
			this._cbsBorderStyleRight.Caption = "";
			this._cbsBorderStyleRight.DisplayPropertyName = false;
			this._cbsBorderStyleRight.Enabled = false;
			this._cbsBorderStyleRight.Location = new Point(6, 68);
			this._cbsBorderStyleRight.Name = "_cbsBorderStyleRight";
			this._cbsBorderStyleRight.Size = new Size(123, 21);
			this._cbsBorderStyleRight.TabIndex = 2;
			// 
			// _cbsBorderStyleTop
			// 
			this._cbsBorderStyleTop.AllowCustomValue = false;
			this._cbsBorderStyleTop.SetNullAllowed(false);
			this._cbsBorderStyleTop.Caption = "";
			this._cbsBorderStyleTop.DisplayPropertyName = false;
			this._cbsBorderStyleTop.Location = new Point(6, 42);
			this._cbsBorderStyleTop.Name = "_cbsBorderStyleTop";
			this._cbsBorderStyleTop.Size = new Size(123, 21);
			this._cbsBorderStyleTop.TabIndex = 1;
			// 
			// _chkSameForAllBorderStyle
			// 
			this._chkSameForAllBorderStyle.AutoSize = true;
			this._chkSameForAllBorderStyle.Checked = true;
			this._chkSameForAllBorderStyle.CheckState = CheckState.Checked;
			this._chkSameForAllBorderStyle.ImeMode = ImeMode.NoControl;
			this._chkSameForAllBorderStyle.Location = new Point(27, 19);
			this._chkSameForAllBorderStyle.Name = "_chkSameForAllBorderStyle";
			this._chkSameForAllBorderStyle.Size = new Size(81, 17);
			this._chkSameForAllBorderStyle.TabIndex = 0;
			this._chkSameForAllBorderStyle.Text = "S&ame for all";
			this._chkSameForAllBorderStyle.UseVisualStyleBackColor = true;
			// 
			// _lblBorderLeft
			// 
			this._lblBorderLeft.AutoSize = true;
			this._lblBorderLeft.ImeMode = ImeMode.NoControl;
			this._lblBorderLeft.Location = new Point(6, 143);
			this._lblBorderLeft.Name = "_lblBorderLeft";
			this._lblBorderLeft.Size = new Size(28, 13);
			this._lblBorderLeft.TabIndex = 4;
			this._lblBorderLeft.Text = "Left:";
			// 
			// _lblBorderTop
			// 
			this._lblBorderTop.AutoSize = true;
			this._lblBorderTop.ImeMode = ImeMode.NoControl;
			this._lblBorderTop.Location = new Point(6, 62);
			this._lblBorderTop.Name = "_lblBorderTop";
			this._lblBorderTop.Size = new Size(29, 13);
			this._lblBorderTop.TabIndex = 1;
			this._lblBorderTop.Text = "Top:";
			// 
			// _tabBox
			// 
			this._tabBox.AllowTransparentHeader = false;
			this._tabBox.BackColor = SystemColors.Window;
			this._tabBox.Controls.Add(this._lblBoxLeft);
			this._tabBox.Controls.Add(this._lblBoxBottom);
			this._tabBox.Controls.Add(this._lblBoxRight);
			this._tabBox.Controls.Add(this._lblBoxTop);
			this._tabBox.Controls.Add(this._gbxMargins);
			this._tabBox.Controls.Add(this._gbxPadding);
			this._tabBox.Dock = DockStyle.Fill;
			this._tabBox.Image = null;
			this._tabBox.Location = new Point(1, 19);
			this._tabBox.Name = "_tabBox";
			this._tabBox.Size = new Size(587, 276);
			this._tabBox.TabBounds = new Rectangle(209, 0, 28, 19);
			this._tabBox.TabIndex = 0;
			this._tabBox.TabVisible = true;
			this._tabBox.Text = "Box";
			this._tabBox.Visible = false;
			// 
			// _lblBoxLeft
			// 
			this._lblBoxLeft.AutoSize = true;
			this._lblBoxLeft.ImeMode = ImeMode.NoControl;
			this._lblBoxLeft.Location = new Point(6, 143);
			this._lblBoxLeft.Name = "_lblBoxLeft";
			this._lblBoxLeft.Size = new Size(28, 13);
			this._lblBoxLeft.TabIndex = 4;
			this._lblBoxLeft.Text = "Left:";
			// 
			// _lblBoxBottom
			// 
			this._lblBoxBottom.AutoSize = true;
			this._lblBoxBottom.ImeMode = ImeMode.NoControl;
			this._lblBoxBottom.Location = new Point(6, 116);
			this._lblBoxBottom.Name = "_lblBoxBottom";
			this._lblBoxBottom.Size = new Size(43, 13);
			this._lblBoxBottom.TabIndex = 3;
			this._lblBoxBottom.Text = "Bottom:";
			// 
			// _lblBoxRight
			// 
			this._lblBoxRight.AutoSize = true;
			this._lblBoxRight.ImeMode = ImeMode.NoControl;
			this._lblBoxRight.Location = new Point(6, 89);
			this._lblBoxRight.Name = "_lblBoxRight";
			this._lblBoxRight.Size = new Size(35, 13);
			this._lblBoxRight.TabIndex = 2;
			this._lblBoxRight.Text = "Right:";
			// 
			// _lblBoxTop
			// 
			this._lblBoxTop.AutoSize = true;
			this._lblBoxTop.ImeMode = ImeMode.NoControl;
			this._lblBoxTop.Location = new Point(6, 62);
			this._lblBoxTop.Name = "_lblBoxTop";
			this._lblBoxTop.Size = new Size(29, 13);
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
			this._gbxMargins.Location = new Point(305, 16);
			this._gbxMargins.Name = "_gbxMargins";
			this._gbxMargins.Size = new Size(233, 157);
			this._gbxMargins.TabIndex = 5;
			this._gbxMargins.TabStop = false;
			this._gbxMargins.Text = "&Margins";
			// 
			// _tbsBoxMarginLeft
			// 
			this._tbsBoxMarginLeft.SetNullAllowed(false);
			this._tbsBoxMarginLeft.SetIsEditable(true);
			this._tbsBoxMarginLeft.Caption = "&Size:";
			this._tbsBoxMarginLeft.DisplayPropertyName = false;
			this._tbsBoxMarginLeft.Enabled = false;
			this._tbsBoxMarginLeft.IsURL = false;
			this._tbsBoxMarginLeft.Location = new Point(6, 122);
			this._tbsBoxMarginLeft.Name = "_tbsBoxMarginLeft";
			this._tbsBoxMarginLeft.Size = new Size(221, 21);
			this._tbsBoxMarginLeft.TabIndex = 4;
			// 
			// _chkSameForAllMargin
			// 
			this._chkSameForAllMargin.AutoSize = true;
			this._chkSameForAllMargin.Checked = true;
			this._chkSameForAllMargin.CheckState = CheckState.Checked;
			this._chkSameForAllMargin.ImeMode = ImeMode.NoControl;
			this._chkSameForAllMargin.Location = new Point(28, 19);
			this._chkSameForAllMargin.Name = "_chkSameForAllMargin";
			this._chkSameForAllMargin.Size = new Size(81, 17);
			this._chkSameForAllMargin.TabIndex = 0;
			this._chkSameForAllMargin.Text = "Sam&e for all";
			this._chkSameForAllMargin.UseVisualStyleBackColor = true;
			// 
			// _tbsBoxMarginBottom
			// 
			this._tbsBoxMarginBottom.SetNullAllowed(false);
			this._tbsBoxMarginBottom.SetIsEditable(true);
			this._tbsBoxMarginBottom.Caption = "&Size:";
			this._tbsBoxMarginBottom.DisplayPropertyName = false;
			this._tbsBoxMarginBottom.Enabled = false;
			this._tbsBoxMarginBottom.IsURL = false;
			this._tbsBoxMarginBottom.Location = new Point(6, 95);
			this._tbsBoxMarginBottom.Name = "_tbsBoxMarginBottom";
			this._tbsBoxMarginBottom.Size = new Size(221, 21);
			this._tbsBoxMarginBottom.TabIndex = 3;
			// 
			// _tbsBoxMarginTop
			// 
			this._tbsBoxMarginTop.SetNullAllowed(false);
			this._tbsBoxMarginTop.SetIsEditable(true);
			this._tbsBoxMarginTop.Caption = "&Size:";
			this._tbsBoxMarginTop.DisplayPropertyName = false;
			this._tbsBoxMarginTop.IsURL = false;
			this._tbsBoxMarginTop.Location = new Point(6, 42);
			this._tbsBoxMarginTop.Name = "_tbsBoxMarginTop";
			this._tbsBoxMarginTop.Size = new Size(221, 21);
			this._tbsBoxMarginTop.TabIndex = 1;
			// 
			// _tbsBoxMarginRight
			// 
			this._tbsBoxMarginRight.SetNullAllowed(false);
			this._tbsBoxMarginRight.SetIsEditable(true);
			this._tbsBoxMarginRight.Caption = "&Size:";
			this._tbsBoxMarginRight.DisplayPropertyName = false;
			this._tbsBoxMarginRight.Enabled = false;
			this._tbsBoxMarginRight.IsURL = false;
			this._tbsBoxMarginRight.Location = new Point(6, 68);
			this._tbsBoxMarginRight.Name = "_tbsBoxMarginRight";
			this._tbsBoxMarginRight.Size = new Size(221, 21);
			this._tbsBoxMarginRight.TabIndex = 2;
			// 
			// _gbxPadding
			// 
			this._gbxPadding.Controls.Add(this._tbsBoxPaddingLeft);
			this._gbxPadding.Controls.Add(this._tbsBoxPaddingBottom);
			this._gbxPadding.Controls.Add(this._tbsBoxPaddingRight);
			this._gbxPadding.Controls.Add(this._tbsBoxPaddingTop);
			this._gbxPadding.Controls.Add(this._chkSameForAllPadding);
			this._gbxPadding.Location = new Point(56, 16);
			this._gbxPadding.Name = "_gbxPadding";
			this._gbxPadding.Size = new Size(233, 157);
			this._gbxPadding.TabIndex = 0;
			this._gbxPadding.TabStop = false;
			this._gbxPadding.Text = "&Padding";
			// 
			// _tbsBoxPaddingLeft
			// 
			this._tbsBoxPaddingLeft.SetNullAllowed(false);
			this._tbsBoxPaddingLeft.SetIsEditable(true);
			this._tbsBoxPaddingLeft.Caption = "&Size:";
			this._tbsBoxPaddingLeft.DisplayPropertyName = false;
			this._tbsBoxPaddingLeft.Enabled = false;
			this._tbsBoxPaddingLeft.IsURL = false;
			this._tbsBoxPaddingLeft.Location = new Point(6, 122);
			this._tbsBoxPaddingLeft.Name = "_tbsBoxPaddingLeft";
			this._tbsBoxPaddingLeft.Size = new Size(221, 21);
			this._tbsBoxPaddingLeft.TabIndex = 4;
			// 
			// _tbsBoxPaddingBottom
			// 
			this._tbsBoxPaddingBottom.SetNullAllowed(false);
			this._tbsBoxPaddingBottom.SetIsEditable(true);
			this._tbsBoxPaddingBottom.Caption = "&Size:";
			this._tbsBoxPaddingBottom.DisplayPropertyName = false;
			this._tbsBoxPaddingBottom.Enabled = false;
			this._tbsBoxPaddingBottom.IsURL = false;
			this._tbsBoxPaddingBottom.Location = new Point(6, 95);
			this._tbsBoxPaddingBottom.Name = "_tbsBoxPaddingBottom";
			this._tbsBoxPaddingBottom.Size = new Size(221, 21);
			this._tbsBoxPaddingBottom.TabIndex = 3;
			// 
			// _tbsBoxPaddingRight
			// 
			this._tbsBoxPaddingRight.SetNullAllowed(false);
			this._tbsBoxPaddingRight.SetIsEditable(true);
			this._tbsBoxPaddingRight.Caption = "&Size:";
			this._tbsBoxPaddingRight.DisplayPropertyName = false;
			this._tbsBoxPaddingRight.Enabled = false;
			this._tbsBoxPaddingRight.IsURL = false;
			this._tbsBoxPaddingRight.Location = new Point(6, 68);
			this._tbsBoxPaddingRight.Name = "_tbsBoxPaddingRight";
			this._tbsBoxPaddingRight.Size = new Size(221, 21);
			this._tbsBoxPaddingRight.TabIndex = 2;
			// 
			// _tbsBoxPaddingTop
			// 
			this._tbsBoxPaddingTop.SetNullAllowed(false);
			this._tbsBoxPaddingTop.SetIsEditable(true);
			this._tbsBoxPaddingTop.Caption = "&Size:";
			this._tbsBoxPaddingTop.DisplayPropertyName = false;
			this._tbsBoxPaddingTop.IsURL = false;
			this._tbsBoxPaddingTop.Location = new Point(6, 42);
			this._tbsBoxPaddingTop.Name = "_tbsBoxPaddingTop";
			this._tbsBoxPaddingTop.Size = new Size(221, 21);
			this._tbsBoxPaddingTop.TabIndex = 1;
			// 
			// _chkSameForAllPadding
			// 
			this._chkSameForAllPadding.AutoSize = true;
			this._chkSameForAllPadding.Checked = true;
			this._chkSameForAllPadding.CheckState = CheckState.Checked;
			this._chkSameForAllPadding.ImeMode = ImeMode.NoControl;
			this._chkSameForAllPadding.Location = new Point(27, 19);
			this._chkSameForAllPadding.Name = "_chkSameForAllPadding";
			this._chkSameForAllPadding.Size = new Size(81, 17);
			this._chkSameForAllPadding.TabIndex = 0;
			this._chkSameForAllPadding.Text = "S&ame for all";
			this._chkSameForAllPadding.UseVisualStyleBackColor = true;
			// 
			// _tabParagraph
			// 
			this._tabParagraph.AllowTransparentHeader = false;
			this._tabParagraph.BackColor = SystemColors.Window;
			this._tabParagraph.Controls.Add(this._cbsTextIndent);
			this._tabParagraph.Controls.Add(this._cbsLineHeight);
			this._tabParagraph.Controls.Add(this._cbsWordSpacing);
			this._tabParagraph.Controls.Add(this._cbsTextAlign);
			this._tabParagraph.Dock = DockStyle.Fill;
			this._tabParagraph.Image = null;
			this._tabParagraph.Location = new Point(1, 19);
			this._tabParagraph.Name = "_tabParagraph";
			this._tabParagraph.Size = new Size(587, 276);
			this._tabParagraph.TabBounds = new Rectangle(250, 0, 65, 19);
			this._tabParagraph.TabIndex = 0;
			this._tabParagraph.TabVisible = true;
			this._tabParagraph.Text = "Paragraph";
			this._tabParagraph.Visible = false;
			// 
			// _cbsTextIndent
			// 
			this._cbsTextIndent.AllowCustomValue = true;
			this._cbsTextIndent.SetNullAllowed(false);
			this._cbsTextIndent.SetIsEditable(true);
			this._cbsTextIndent.Caption = "Text &indent:";
			this._cbsTextIndent.DisplayPropertyName = true;
			this._cbsTextIndent.Location = new Point(24, 162);
			this._cbsTextIndent.Name = "_cbsTextIndent";
			this._cbsTextIndent.Size = new Size(298, 40);
			this._cbsTextIndent.TabIndex = 3;
			// 
			// _cbsLineHeight
			// 
			this._cbsLineHeight.AllowCustomValue = true;
			this._cbsLineHeight.SetNullAllowed(false);
			this._cbsLineHeight.SetIsEditable(true);
			this._cbsLineHeight.Caption = "Line &height";
			this._cbsLineHeight.DisplayPropertyName = true;
			this._cbsLineHeight.Location = new Point(24, 116);
			this._cbsLineHeight.Name = "_cbsLineHeight";
			this._cbsLineHeight.Size = new Size(298, 40);
			this._cbsLineHeight.TabIndex = 2;
			// 
			// _cbsWordSpacing
			// 
			this._cbsWordSpacing.AllowCustomValue = true;
			this._cbsWordSpacing.SetNullAllowed(false);
			this._cbsWordSpacing.SetIsEditable(true);
			this._cbsWordSpacing.Caption = "Word &spacing:";
			this._cbsWordSpacing.DisplayPropertyName = true;
			this._cbsWordSpacing.Location = new Point(24, 70);
			this._cbsWordSpacing.Name = "_cbsWordSpacing";
			this._cbsWordSpacing.Size = new Size(298, 40);
			this._cbsWordSpacing.TabIndex = 1;
			// 
			// _cbsTextAlign
			// 
			this._cbsTextAlign.AllowCustomValue = false;
			this._cbsTextAlign.SetNullAllowed(false);
			this._cbsTextAlign.Caption = "Text &align";
			this._cbsTextAlign.DisplayPropertyName = true;
			this._cbsTextAlign.Location = new Point(24, 19);
			this._cbsTextAlign.Name = "_cbsTextAlign";
			this._cbsTextAlign.SetCaptionText(null);
			this._cbsTextAlign.Size = new Size(162, 45);
			this._cbsTextAlign.TabIndex = 0;
			// 
			// _tabPosition
			// 
			this._tabPosition.AllowTransparentHeader = false;
			this._tabPosition.BackColor = SystemColors.Window;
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
			this._tabPosition.Location = new Point(1, 19);
			this._tabPosition.Name = "_tabPosition";
			this._tabPosition.Size = new Size(587, 276);
			this._tabPosition.TabBounds = new Rectangle(328, 0, 52, 19);
			this._tabPosition.TabIndex = 0;
			this._tabPosition.TabVisible = true;
			this._tabPosition.Text = "Position";
			this._tabPosition.Visible = false;
			// 
			// _cbsPositionLeft
			// 
			this._cbsPositionLeft.AllowCustomValue = true;
			this._cbsPositionLeft.SetNullAllowed(false);
			this._cbsPositionLeft.SetIsEditable(true);
			this._cbsPositionLeft.Caption = "&Left";
			this._cbsPositionLeft.DisplayPropertyName = true;
			this._cbsPositionLeft.Location = new Point(309, 162);
			this._cbsPositionLeft.Name = "_cbsPositionLeft";
			this._cbsPositionLeft.Size = new Size(266, 40);
			this._cbsPositionLeft.TabIndex = 7;
			// 
			// _cbsPositionBottom
			// 
			this._cbsPositionBottom.AllowCustomValue = true;
			this._cbsPositionBottom.SetNullAllowed(false);
			this._cbsPositionBottom.SetIsEditable(true);
			this._cbsPositionBottom.Caption = "&Bottom:";
			this._cbsPositionBottom.DisplayPropertyName = true;
			this._cbsPositionBottom.Location = new Point(309, 116);
			this._cbsPositionBottom.Name = "_cbsPositionBottom";
			this._cbsPositionBottom.Size = new Size(266, 40);
			this._cbsPositionBottom.TabIndex = 6;
			// 
			// _cbsPositionRight
			// 
			this._cbsPositionRight.AllowCustomValue = true;
			this._cbsPositionRight.SetNullAllowed(false);
			this._cbsPositionRight.SetIsEditable(true);
			this._cbsPositionRight.Caption = "&Right:";
			this._cbsPositionRight.DisplayPropertyName = true;
			this._cbsPositionRight.Location = new Point(309, 65);
			this._cbsPositionRight.Name = "_cbsPositionRight";
			this._cbsPositionRight.Size = new Size(266, 40);
			this._cbsPositionRight.TabIndex = 5;
			// 
			// _cbsPositionTop
			// 
			this._cbsPositionTop.AllowCustomValue = true;
			this._cbsPositionTop.SetNullAllowed(false);
			this._cbsPositionTop.SetIsEditable(true);
			this._cbsPositionTop.Caption = "&Top:";
			this._cbsPositionTop.DisplayPropertyName = true;
			this._cbsPositionTop.Location = new Point(309, 19);
			this._cbsPositionTop.Name = "_cbsPositionTop";
			this._cbsPositionTop.Size = new Size(266, 40);
			this._cbsPositionTop.TabIndex = 4;
			// 
			// _cbsPositionHeight
			// 
			this._cbsPositionHeight.AllowCustomValue = true;
			this._cbsPositionHeight.SetNullAllowed(false);
			this._cbsPositionHeight.SetIsEditable(true);
			this._cbsPositionHeight.Caption = "&Height:";
			this._cbsPositionHeight.DisplayPropertyName = true;
			this._cbsPositionHeight.Location = new Point(24, 162);
			this._cbsPositionHeight.Name = "_cbsPositionHeight";
			this._cbsPositionHeight.Size = new Size(266, 40);
			this._cbsPositionHeight.TabIndex = 3;
			// 
			// _cbsPositionWidth
			// 
			this._cbsPositionWidth.AllowCustomValue = true;
			this._cbsPositionWidth.SetNullAllowed(false);
			this._cbsPositionWidth.SetIsEditable(true);
			this._cbsPositionWidth.Caption = "&Width:";
			this._cbsPositionWidth.DisplayPropertyName = true;
			this._cbsPositionWidth.Location = new Point(24, 116);
			this._cbsPositionWidth.Name = "_cbsPositionWidth";
			this._cbsPositionWidth.Size = new Size(266, 40);
			this._cbsPositionWidth.TabIndex = 2;
			// 
			// _cbsPositionZIndex
			// 
			this._cbsPositionZIndex.AllowCustomValue = true;
			this._cbsPositionZIndex.SetNullAllowed(false);
			this._cbsPositionZIndex.Caption = "&Z index:";
			this._cbsPositionZIndex.DisplayPropertyName = true;
			this._cbsPositionZIndex.Location = new Point(24, 70);
			this._cbsPositionZIndex.Name = "_cbsPositionZIndex";
			this._cbsPositionZIndex.Size = new Size(130, 40);
			this._cbsPositionZIndex.TabIndex = 1;
			// 
			// _cbsPosition
			// 
			this._cbsPosition.AllowCustomValue = false;
			this._cbsPosition.SetNullAllowed(false);
			this._cbsPosition.Caption = "&Position";
			this._cbsPosition.DisplayPropertyName = true;
			this._cbsPosition.Location = new Point(24, 19);
			this._cbsPosition.Name = "_cbsPosition";
			this._cbsPosition.SetCaptionText(null);
			this._cbsPosition.Size = new Size(130, 45);
			this._cbsPosition.TabIndex = 0;
			// 
			// StyleEditorForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(589, 496);
			this.Controls.Add(this._ruleStyleParagraphPreviewControl);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this._dragTabControl);
			this.DoubleBuffered = true;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new Size(605, 474);
			this.Name = "StyleEditorForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "Style Formatting";
			((ISupportInitialize)(this._dragTabControl)).EndInit();
			this._dragTabControl.ResumeLayout(false);
			this._tabFont.ResumeLayout(false);
			this._tabFont.PerformLayout();
			((ISupportInitialize)(this._cbsLetterSpacing)).EndInit();
			((ISupportInitialize)(this._cbsTextTransform)).EndInit();
			((ISupportInitialize)(this._cpsTextColor)).EndInit();
			this._gbxEffects.ResumeLayout(false);
			((ISupportInitialize)(this._cbsInvisible)).EndInit();
			((ISupportInitialize)(this._cbsItalic)).EndInit();
			((ISupportInitialize)(this._cbsBold)).EndInit();
			this._gbxTextDecoration.ResumeLayout(false);
			((ISupportInitialize)(this._cbsNone)).EndInit();
			((ISupportInitialize)(this._cbsUnderline)).EndInit();
			((ISupportInitialize)(this._cbsStrikeout)).EndInit();
			((ISupportInitialize)(this._cbsOverline)).EndInit();
			((ISupportInitialize)(this._tbsFontSize)).EndInit();
			((ISupportInitialize)(this._cbsFontFamily)).EndInit();
			this._tabBackground.ResumeLayout(false);
			this._gbxImage.ResumeLayout(false);
			((ISupportInitialize)(this._cbsBackgroundRepeat)).EndInit();
			((ISupportInitialize)(this._cbsBackgroundPositionY)).EndInit();
			((ISupportInitialize)(this._cbsBackgroundPositionX)).EndInit();
			((ISupportInitialize)(this._tbsBackgroundFileName)).EndInit();
			((ISupportInitialize)(this._cbsBackgroundColor)).EndInit();
			this._tabBorder.ResumeLayout(false);
			this._tabBorder.PerformLayout();
			((ISupportInitialize)(this._cbsBorderCollapse)).EndInit();
			this._gbxBorderColor.ResumeLayout(false);
			this._gbxBorderColor.PerformLayout();
			((ISupportInitialize)(this._cbsBorderColorLeft)).EndInit();
			((ISupportInitialize)(this._cbsBorderColorBottom)).EndInit();
			((ISupportInitialize)(this._cbsBorderColorRight)).EndInit();
			((ISupportInitialize)(this._cbsBorderColorTop)).EndInit();
			this._gbxBorderWidth.ResumeLayout(false);
			this._gbxBorderWidth.PerformLayout();
			((ISupportInitialize)(this._cbsBorderWidthLeft)).EndInit();
			((ISupportInitialize)(this._cbsBorderWidthBottom)).EndInit();
			((ISupportInitialize)(this._cbsBorderWidthRight)).EndInit();
			((ISupportInitialize)(this._cbsBorderWidthTop)).EndInit();
			this._gbxBorderStyle.ResumeLayout(false);
			this._gbxBorderStyle.PerformLayout();
			((ISupportInitialize)(this._cbsBorderStyleLeft)).EndInit();
			((ISupportInitialize)(this._cbsBorderStyleBottom)).EndInit();
			((ISupportInitialize)(this._cbsBorderStyleRight)).EndInit();
			((ISupportInitialize)(this._cbsBorderStyleTop)).EndInit();
			this._tabBox.ResumeLayout(false);
			this._tabBox.PerformLayout();
			this._gbxMargins.ResumeLayout(false);
			this._gbxMargins.PerformLayout();
			((ISupportInitialize)(this._tbsBoxMarginLeft)).EndInit();
			((ISupportInitialize)(this._tbsBoxMarginBottom)).EndInit();
			((ISupportInitialize)(this._tbsBoxMarginTop)).EndInit();
			((ISupportInitialize)(this._tbsBoxMarginRight)).EndInit();
			this._gbxPadding.ResumeLayout(false);
			this._gbxPadding.PerformLayout();
			((ISupportInitialize)(this._tbsBoxPaddingLeft)).EndInit();
			((ISupportInitialize)(this._tbsBoxPaddingBottom)).EndInit();
			((ISupportInitialize)(this._tbsBoxPaddingRight)).EndInit();
			((ISupportInitialize)(this._tbsBoxPaddingTop)).EndInit();
			this._tabParagraph.ResumeLayout(false);
			((ISupportInitialize)(this._cbsTextIndent)).EndInit();
			((ISupportInitialize)(this._cbsLineHeight)).EndInit();
			((ISupportInitialize)(this._cbsWordSpacing)).EndInit();
			((ISupportInitialize)(this._cbsTextAlign)).EndInit();
			this._tabPosition.ResumeLayout(false);
			((ISupportInitialize)(this._cbsPositionLeft)).EndInit();
			((ISupportInitialize)(this._cbsPositionBottom)).EndInit();
			((ISupportInitialize)(this._cbsPositionRight)).EndInit();
			((ISupportInitialize)(this._cbsPositionTop)).EndInit();
			((ISupportInitialize)(this._cbsPositionHeight)).EndInit();
			((ISupportInitialize)(this._cbsPositionWidth)).EndInit();
			((ISupportInitialize)(this._cbsPositionZIndex)).EndInit();
			((ISupportInitialize)(this._cbsPosition)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
