/*
 * Drives a check box inside the ribbon by mapping its check state to an accessibility role, state
 * flags and default action. It keeps a cached check-mark image in step with that state and picks
 * styles, sizes and text visibility by where the item sits: quick access toolbar, small or
 * collapsed ribbon, context tab or popup. Two styling paths exist: ApplyRibbonStyle works from a
 * RibbonHost and the constants of its RibbonStyle, while ApplyElementStyles works from a
 * StyleContext and fixed scaled sizes. UpdateStyle fills the dynamic styles that the host asks for
 * by name. The cached image and its has-image flag are shared state, and the code that replaces
 * the image disposes the old one and clears the flag before rendering anew.
 */
namespace C1.Win.C1Ribbon
{
	using System.Windows.Forms;
	using System.Drawing;
	using C1.Framework;

	internal class RibbonCheckBoxElement : CheckButtonAccessibleObject
	{
		#region Ctor

		internal RibbonCheckBoxElement(RibbonElement owner)
			: base(owner)
		{
			this.GetCheckButtonElement().CheckBoxIndex = 1;
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Disposes this element's own cached image and clears the flag before the base runs, so a
		/// second call finds the flag false and disposes nothing again.
		/// </summary>
		internal override void ClearCachedImage()
		{
			if (this.HasCachedImage())
			{
				this.GetCachedImage().Dispose();
				this.SetHasCachedImage(false);
			}

			base.ClearCachedImage();
		}

		internal override bool IsSplitButton()
		{
			return false;
		}

		protected override AccessibleRole GetAccessibleRole()
		{
			return AccessibleRole.CheckButton;
		}

		/// <summary>
		/// Pressed is removed because a check box reports Checked or Mixed instead of a pushed
		/// look; Unchecked adds neither flag, and Indeterminate yields the base states minus
		/// Pressed plus Mixed.
		/// </summary>
		protected override AccessibleStates GetAccessibleStates()
		{
			AccessibleStates state = base.GetAccessibleStates();

			state &= ~AccessibleStates.Pressed;

			CheckState ck = this.GetCheckButtonElement().CheckState;

			if (ck == CheckState.Checked)
				state |= AccessibleStates.Checked;
			else if (ck == CheckState.Indeterminate)
				state |= AccessibleStates.Mixed;

			return state;
		}

		/// <summary>
		/// Any state other than Unchecked or Checked, such as Indeterminate, falls through to the
		/// last string.
		/// </summary>
		protected override string GetAccessibleDefaultAction()
		{
			CheckState ck = this.GetCheckButtonElement().CheckState;
			if (ck == CheckState.Unchecked)
				return "Check";
			if (ck == CheckState.Checked)
				return "Uncheck";
			return "Determinate";
		}

		internal override void Redraw()
		{
			base.Redraw();

			// Copies the element's Checked value back onto the active item only when that item is
			// a RibbonCheckBox; other item types are left untouched.
			RibbonCheckBox cb = GetActiveItem() as RibbonCheckBox;
			if (cb != null)
			{
				cb.Checked = this.GetCheckButtonElement().Checked;
			}
		}

		internal override bool UpdateTextVisibility(ElementStateFlags flags, RibbonHost host)
		{
			// Text that was filled in automatically is cleared first, so a default caption added
			// for the toolbar does not linger once the item leaves it.
			if (IsAutoText())
			{
				this.SetText(string.Empty);
				this.SetAutoText(false);
			}

			// Text stays visible unless all three hold: the item is in the toolbar, it has an
			// image, and the display mode is 0. In that case the text is hidden, and an empty text
			// gets the item type's default, marked as auto so the next call removes it.
			if ((flags & ElementStateFlags.Qat) == 0
				|| this.GetItemImage() == null
				|| this.GetTextDisplayMode() != 0)
			{
				TextPart.Visible = true;
			}
			else
			{
				TextPart.Visible = false;
				if (this.GetText().Length == 0)
				{
					this.SetText(RibbonMetrics.GetDefaultText(this.GetItemType()));
					this.SetAutoText(true);
				}
			}
			return true;
		}

		protected override bool UpdateStyle(DynamicStyle style, Element element)
		{
			RibbonStyle rs = ((RibbonHost)style.Owner).GetRibbonStyle();
			StyleColorSet colorSet = rs.ColorSet;

			// Only CheckBoxImage can reach the state block below, and only when enabled; a
			// disabled box returns early with disabled colours. Other known names return true, and
			// unknown names return false so the caller knows nothing was set.
			switch (style.Name)
			{
				case "CheckBoxImage":
					style.Border = RibbonMetrics.ScaleThickness(1);

					if (!this.IsEnabled)
					{
						style.BorderBrush = colorSet.GetBrush(StyleColor.CheckBoxDisabledBorder);
						style.BackBrushProvider = rs.BrushSet.GetProvider(StyleBrush.CheckBoxDisabled);
						if (this.IsChecked())
						{
							style.BackImage = rs.GlyphSet.GetColored(StyleGlyph.CheckMark, colorSet[StyleColor.CheckMarkDisabled], false);
						}
						return true;
					}
					break;
				case "SmallButton":
					return true;
				case "NormalText":
					if (!this.IsEnabled)
						style.ForeColor = colorSet[StyleColor.DisabledText];
					else
						style.ForeColor = colorSet[StyleColor.Text];
					return true;
				case "ConfigText":
					style.ForeColor = colorSet[this.IsEnabled ? StyleColor.Text : StyleColor.DisabledText];
					return true;
				case "QatText":
					if(IsWin7()) style.ForeColor = colorSet[this.IsEnabled ? StyleColor.Win7QatText : StyleColor.Win7QatDisabledText];
					else style.ForeColor = colorSet[this.IsEnabled ? StyleColor.Text : StyleColor.DisabledText];
					return true;
				default:
					return false;
			}

			// Pressed wins over hot, and hot wins over normal. A check-mark image is set only
			// while checked; otherwise BackImage is not assigned here.
			if (this.IsPressed)
			{
				style.Border = Thickness.Empty;
				style.BackBrushProvider = rs.BrushSet.GetProvider(StyleBrush.Pressed);

				if (this.IsChecked())
				{
					style.BackImage = rs.GlyphSet.GetColored(StyleGlyph.CheckMark, colorSet[StyleColor.CheckMarkPressed], false);
				}
			}
			else if (this.IsHot)
			{
				style.BorderBrush = colorSet.GetBrush(StyleColor.CheckBoxHotBorder);
				style.BackBrushProvider = rs.BrushSet.GetProvider(StyleBrush.Hot);

				if (this.IsChecked())
				{
					style.BackImage = rs.GlyphSet.GetColored(StyleGlyph.CheckMark, colorSet[StyleColor.CheckMarkHot], false);
				}
			}
			else
			{
				style.BorderBrush = colorSet.GetBrush(StyleColor.CheckBoxBorder);
				style.BackBrushProvider = rs.BrushSet.GetProvider(StyleBrush.CheckBox);

				if (this.IsChecked())
				{
					style.BackImage = rs.GlyphSet.GetColored(StyleGlyph.CheckMark, colorSet[StyleColor.CheckMark], false);
				}
			}

			return true;
		}

		internal override bool UpdateCheckImage()
		{
			// With the context effect on, no image is rendered and true is returned at once.
			if (this.UsesContextEffect())
				return true;

			Image imgCache;

			imgCache = this.GetCachedImage();

			if (this.HasCachedImage())
			{
				this.SetHasCachedImage(false);
				imgCache.Dispose();
			}
			RenderImage(GetImage(null, ElementLayoutMode.Default));

			// True only when the image's presence changed. For example, no image before and one
			// after gives true, while an image both before and after gives false. The old
			// reference is only tested for null at this point, since it may already have been
			// disposed.
			if ((imgCache != null) ^ (this.GetCachedImage() != null))
				return true;
			else
				return false;
		}

		private void RenderImage(RibbonStyle rs, ElementLayoutMode mode = ElementLayoutMode.Default)
		{
			// The old image is disposed before it is replaced, and the flag is cleared so nothing
			// tries to dispose it twice.
			if (this.HasCachedImage())
			{
				this.SetHasCachedImage(false);
				this.GetCachedImage().Dispose();
			}

			RenderImage(GetImage(rs, mode));
		}

		internal override void ApplyRibbonStyle(RibbonHost style)
		{
			RibbonStyle rs = style.GetRibbonStyle();

			//background / border
			base.Style = style.GetStyle(XCommonStyles.SpreadContents);

			TextPart.SetShowMnemonic(false);
			TextPart.SetToolTipEnabled(false);

			// Without the context effect the element is marked selected and never pressed.
			// ApplyElementStyles does the reverse under the effect, deriving pressed from the
			// checked state.
			if (!this.UsesContextEffect())
			{
				this.SetSelected(true);
				PressElement.IsPressed = false;
			}

			//image
			Element img = this.GetCheckButtonElement().CheckboxImageElement;
			img.Style = style.GetStyle(XElementStyles.CheckBoxImage);
			// The box's size is the style constant plus the style margins; for instance, a size of
			// 13 with margins 1 on each side gives a width of 15.
			img.Width = rs.ConstSet[StyleConst.CheckBoxSize] + img.Style.Margins.Width;
			img.Height = rs.ConstSet[StyleConst.CheckBoxSize] + img.Style.Margins.Height;

			// The toolbar test comes first and returns, so a toolbar item never receives the
			// small-ribbon sizes even if it also counts as small.
			if (IsQat())//QatStyle
			{
				RenderImage(rs, ElementLayoutMode.Small);

				_separator.Style = style.GetStyle(this.IsVerticalLayout() ? XCommonStyles.QatSeparatorVertical : XCommonStyles.QatSeparator);
				int logicalBounds = RibbonMetrics.Scale(16);
				_separator.Size = _separator.Style.Inflate(logicalBounds, logicalBounds);

				//text
				TextPart.Style = style.GetStyle(XQatStyles.QatText);
				TextPart.Height = TextPart.Style.InflateHeight(style.LineHeight);

				//main box
				base.Height = rs.ConstSet[StyleConst.QatItemHeight];

				//small key tip
				GetDropButton().Style = style.GetStyle(XElementStyles.SmallButton);
				return;
			}

			if (IsRibbonSmall() || InContextTab())//small style
			{
				// Items with an image use config text, and those without use normal text and the
				// default image layout.
				if (this.HasImage())
				{
					RenderImage(rs, ElementLayoutMode.Small);
					TextPart.Style = style.GetStyle(XCommonStyles.ConfigText);
				}
				else
				{
					RenderImage(rs, ElementLayoutMode.Default);
					TextPart.Style = style.GetStyle(XCommonStyles.NormalText);
				}

				_separator.Style = style.GetStyle(this.IsVerticalLayout() ? XCommonStyles.SeparatorVertical : XCommonStyles.Separator);
				int logicalBounds = RibbonMetrics.Scale(16);
				_separator.Size = _separator.Style.Inflate(logicalBounds, logicalBounds);

				TextPart.Height = TextPart.Style.InflateHeight(style.LineHeight);

				//main box
				base.Height = rs.ConstSet[StyleConst.SmallItemHeight];

				//small key tip
				GetDropButton().Style = style.GetStyle(XElementStyles.SmallButton);
				return;
			}

			// The collapsed case hides the separator and reuses the toolbar text style and height,
			// but it does not re-render the image. An item matching none of the three branches
			// keeps only the settings made above them.
			if (IsRibbonCollapsed())//collapsed style
			{
				_separator.Visible = false;

				//text
				TextPart.Style = style.GetStyle(XQatStyles.QatText);
				TextPart.Height = TextPart.Style.InflateHeight(style.LineHeight);

				//main box
				base.Height = rs.ConstSet[StyleConst.QatItemHeight];

				//small key tip
				GetDropButton().Style = style.GetStyle(XElementStyles.SmallButton);
				return;
			}
		}

		/// <summary>
		/// Same rule as UpdateTextVisibility, applied on the StyleContext path.
		/// </summary>
		internal override bool UpdateTextVisibilityForContext(ElementStateFlags flags, StyleContext context)
		{
			if (IsAutoText())
			{
				this.SetText(string.Empty);
				this.SetAutoText(false);
			}

			if ((flags & ElementStateFlags.Qat) == 0
				|| this.GetItemImage() == null
				|| this.GetTextDisplayMode() != 0)
			{
				TextPart.Visible = true;
			}
			else
			{
				TextPart.Visible = false;
				if (this.GetText().Length == 0)
				{
					this.SetText(RibbonMetrics.GetDefaultText(this.GetItemType()));
					this.SetAutoText(true);
				}
			}
			return true;
		}

		internal override void ApplyElementStyles(StyleContext style)
		{
			RenderImage(null, ElementLayoutMode.Default);

			_separator.Style = style.GetStyle(this.IsVerticalLayout() ? CommonStyleKeys.ItemSeparatorVertical : CommonStyleKeys.ItemSeparator);

			if (this.UsesContextEffect())
			{
				this.SetSelected(false);
				PressElement.IsPressed = this.IsChecked();

				//because image need change so we get the lastest size
				base.Height = -1;
			}

			Element img = this.GetCheckButtonElement().CheckboxImageElement;
			img.Style = style.GetStyle(CommonStyleKeys.CheckBoxImage);
			// This path uses a fixed scaled size of 13 for the box instead of the ribbon style
			// constant.
			img.Width = RibbonMetrics.Scale(13);
			img.Height = RibbonMetrics.Scale(13);

			//background / border
			base.Style = style.GetStyle(CommonStyleKeys.BandBoxContents);

			//text
			TextPart.SetShowMnemonic(false);
			TextPart.SetToolTipEnabled(false);

			TextPart.Height = RibbonMetrics.Scale(20);

			// The clone is changed rather than the style the factory returned, so setting
			// FontPadding affects only this text part.
			TextPart.Style = StyleFactory.GetTextStyle(style, this).Clone();
			if (NeedFontPadding())
			{
				TextPart.Style.FontPadding = true;
			}

			//body
			_checkBox.Height = RibbonMetrics.Scale(20);
			// The body style is chosen by the first test that matches, in the order small,
			// bordered bottom, popup and toolbar template; each match returns.
			if (this.IsRibbonSmall())
			{
				this.GetCheckButtonElement().Style = this.MergeStyle(style.GetStyle(CommonStyleKeys.CheckBox));
				return;
			}

			if (NeedBorderedBottom())
			{
				this.GetCheckButtonElement().Style = this.MergeBottomBorderStyle(style.GetStyle(CommonStyleKeys.CheckBox));
				return;
			}

			if (IsPopup())
			{
				Style stl;
				if (this.IsInGroupLayout())
				{
					stl = style.GetStyle(CommonStyleKeys.CheckBox);
				}
				else
				{
					bool left, right;
					// Inside a group layout the edges are ignored. Otherwise the two flags pick
					// the key: both set gives NoEdges, left only gives NoLeftEdge, right only
					// gives NoRightEdge, and neither gives Normal.
					this.GetIgnoreEdgeInfo(out left, out right);
					if (left == true)
					{
						if (right == true)
						{
							stl = style.GetStyle(ItemStateStyleKey.NoEdges);
						}
						else
						{
							stl = style.GetStyle(ItemStateStyleKey.NoLeftEdge);
						}
					}
					else if (right == true)
					{
						stl = style.GetStyle(ItemStateStyleKey.NoRightEdge);
					}
					else
					{
						stl = style.GetStyle(ItemStateStyleKey.Normal);
					}
				}
				this.GetCheckButtonElement().Style = this.MergeStyle(stl);
				return;
			}

			if (NeedQuickAccessTemplate())
			{
				this.GetCheckButtonElement().Style = this.MergeTopSpaceStyle(style.GetStyle(ElementStyleKind.TopSpace));
				if (IsRibbonCollapsed())
				{
					// exit qat
					if (this.GetItemImage() != null)
					{
						TextPart.Visible = false;
					}
					//  in qat
					else if (this.NeedAnotherBrush())
					{
						// The fore brush is set on the current style before it is merged, so the
						// merged style carries the normal button's text brush.
						this.GetCheckButtonElement().Style.ForeBrush = style.GetStyle(CommonStyleKeys.NormalButton).ForeBrush;
						this.GetCheckButtonElement().Style = this.MergeStyle(this.GetCheckButtonElement().Style);
						TextPart.SetShowMnemonic(true);
						TextPart.SetToolTipEnabled(true);
					}

					// no image show has not set a text yet or is exiting QAT
					if (IsAutoText() || this.GetText().Length == 0)
					{
						this.SetText(RibbonMetrics.GetDefaultText(this.GetItemType()));
						this.SetAutoText(true);
						return;
					}
				}
				else
				{
					// >in qat
					if (UseQatForeBrush())
					{
						this.GetCheckButtonElement().Style.ForeBrush = style.GetStyle(CommonStyleKeys.NormalButton).ForeBrush;
						this.GetCheckButtonElement().Style = this.MergeStyle(this.GetCheckButtonElement().Style);
						TextPart.SetShowMnemonic(true);
						TextPart.SetToolTipEnabled(true);
						return;
					}
					// >exiting qat
					if (UseDownBorder())
					{
						TextPart.SetShowMnemonic(true);
					}
				}
			}
		}

		#endregion
	}
}
