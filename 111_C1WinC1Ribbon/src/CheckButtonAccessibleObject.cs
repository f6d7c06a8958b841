/*
 * Builds the accessible object for a checkable ribbon button and also styles it, with the checked
 * state as the one value that drives both. Accessibility queries report a role, a Pressed state
 * and a default action, and each of these reads CheckState from the button element. The two
 * styling paths flip a ribbon-mode switch in opposite directions. ApplyRibbonStyle(RibbonHost)
 * turns ribbon mode on, clears the button's pressed flag and builds layouts from the X*Styles
 * keys. ApplyElementStyles(StyleContext) turns ribbon mode off and sets the pressed flag to match
 * the checked state. UpdateStyle is the per-state hook that picks brushes, borders and text colors
 * by style name from the checked, pressed, hot and enabled state.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
	internal class CheckButtonAccessibleObject : RibbonElementAccessible
	{
		/// <summary>
		/// Raw flag values cast to Element.ElementFlags. The two freeze flags are set on the image
		/// element or check cell in gallery and list layouts, and ItemDescriptionFlag controls hot
		/// and pressed styling of list and app-menu items.
		/// </summary>
		private const Element.ElementFlags FreezeIsEnabledStyleFlag = (Element.ElementFlags)4;
		private const Element.ElementFlags FreezeIsPressedStyleFlag = (Element.ElementFlags)8;
		private const Element.ElementFlags ItemDescriptionFlag = (Element.ElementFlags)2048;

		#region Ctor

		internal CheckButtonAccessibleObject(RibbonElement owner)
            : base(owner)
		{
		}
		#endregion Ctor
		
		#region Protected

        #region AccessibilityProvider
		/// <summary>
		/// Menu and menu-gallery items report MenuItem, and every other layout reports PushButton.
		/// The same split decides the default-action text below.
		/// </summary>
		protected override AccessibleRole GetAccessibleRole()
		{
            if (IsMenuItem || IsMenuGalleryItem)
            {
                return AccessibleRole.MenuItem;
            }
            else
            {
                return AccessibleRole.PushButton;
            }
		}

		/// <summary>
		/// Pressed is added only when CheckState is exactly Checked. An Indeterminate button
		/// reports only the base states.
		/// </summary>
		protected override AccessibleStates GetAccessibleStates()
		{
			AccessibleStates state = base.GetAccessibleStates();
			if (IsChecked())
			{
				state |= AccessibleStates.Pressed;
			}				
			return state;
		}

		/// <summary>
		/// Menu-style items name the action that would happen next: an unchecked item offers
		/// "Check" and a checked one "Uncheck". Every other layout offers "Press" whatever its
		/// state.
		/// </summary>
		protected override string GetAccessibleDefaultAction()
		{
            if (IsMenuItem || IsMenuGalleryItem)
            {
                string action = string.Empty;

                if (!IsChecked())
                {
                    action = "Check";
                }
                else
                {
                    action = "Uncheck";
                }

                return action;
            }
            else
            {
                string action = string.Empty;
                action = "Press";
                return action;
            }      
		}
		#endregion AccessibilityProvider

		/// <summary>
		/// Direct cast of the base's _buttonElem. An element of another type throws
		/// InvalidCastException here rather than yielding null.
		/// </summary>
		internal CheckButtonElement GetCheckButtonElement()
		{
			return (CheckButtonElement)_buttonElem;
		}

		/// <summary>
		/// Only Checked counts, so Unchecked and Indeterminate both give false. Every styling
		/// branch below that tests the checked state goes through this method.
		/// </summary>
		internal bool IsChecked()
		{
			return (GetCheckButtonElement().CheckState == CheckState.Checked);
		}

		/// <summary>
		/// Writes the element's Checked property. Any change to CheckState and any repaint are left
		/// to that element.
		/// </summary>
		internal void SetChecked(bool check)
		{
			GetCheckButtonElement().Checked = check;
		}

		/// <summary>
		/// Override that supplies a ToggleButtonElement as this object's button element.
		/// </summary>
		protected override ButtonElement CreateButtonElement()
		{
			return new ToggleButtonElement();
		}

		/// <summary>
		/// Returns true for every style name it recognizes, even when no property was changed, and
		/// false for any other name. Within a case, the first matching state wins, so the order of
		/// the checks sets which look takes priority.
		/// </summary>
		protected override bool UpdateStyle(DynamicStyle dynamicStyle, Element owner)
		{
			// Direct cast, so a DynamicStyle whose Owner is not a RibbonHost throws here before
			// any style name is checked.
			RibbonStyle style = ((RibbonHost)dynamicStyle.Owner).Style;
			StyleColorSet colors = style.ColorSet;

			switch (dynamicStyle.Name)
			{
				#region Button
				case "LargeButton":
				case "SmallButton":
				case "VerticalButton":
					// Checked buttons: a pressed look beats hot, and hot beats the plain toggled
					// background. Only the hot-and-checked state adds the one-unit
					// HotToggledBorder, so a hovered checked button stays visibly different from a
					// hovered unchecked one.
					if (IsChecked())
					{
						if (IsPressed)
						{
							dynamicStyle.BackBrushProvider = style.BrushSet.GetProvider(StyleBrush.Pressed);
						}
						else if (IsHot)
						{
							dynamicStyle.Border = RibbonMetrics.GetBorder(1);
							dynamicStyle.BorderBrush = colors.GetBrush(StyleColor.HotToggledBorder);
							dynamicStyle.BackBrushProvider = style.BrushSet.GetProvider(StyleBrush.Hot);
						}
						else
						{
							dynamicStyle.BackBrushProvider = style.BrushSet.GetProvider(StyleBrush.Toggled);
						}						
					}
					else
					{
						// An unchecked button that is neither pressed nor hot gets no assignments,
						// so it keeps whatever the base style draws.
						if (IsPressed)
						{
							dynamicStyle.BackBrushProvider = style.BrushSet.GetProvider(StyleBrush.Pressed);
						}
						else if (IsHot)
						{
							dynamicStyle.BackBrushProvider = style.BrushSet.GetProvider(StyleBrush.Hot);
						}
					}					
					return true;
				#endregion Button

				#region Item List
				case "ListItemButton":
					// Without ItemDescriptionFlag, a list item button gets no hot or pressed
					// background, but the name is still reported as handled.
					if (GetFlags(ItemDescriptionFlag))
					{
						if (IsPressed)
						{
							dynamicStyle.BackBrushProvider = style.BrushSet.GetProvider(StyleBrush.DropDownPressedItem);
						}
						else if (IsHot)
						{
							dynamicStyle.BackBrushProvider = style.BrushSet.GetProvider(StyleBrush.DropDownHotItem);

							// The toggled border is added only in the hot state. A checked list
							// item that is not hovered shows no checked marker from this case.
							if (IsChecked())
							{
								dynamicStyle.Border = RibbonMetrics.GetBorder(1);
								dynamicStyle.BorderBrush = colors.GetBrush(StyleColor.HotToggledBorder);
							}
						}
					}

					return true;
				#endregion Item List

				#region Menu Item
				case "MenuItem":
					if (IsHot)
					{
						dynamicStyle.BackBrushProvider = style.BrushSet.GetProvider(StyleBrush.DropDownHotItem);
					}
					return true;

				case "MenuToggleImageCell":
					// The check cell is decorated only when checked or pressed. Without an image,
					// the check-mark glyph becomes the back image. The box border and background
					// are then dropped unless the owner is a RibbonToggleButton with a linked
					// button or a non-empty command name. For example, a checked item with no
					// image whose owner is not a RibbonToggleButton shows only the check mark. An
					// item with an image always gets the box around it.
					if (IsChecked() || IsPressed)
					{
						bool showEmptyCheckBox = true;
						if ((_imageElem.Image == null))
						{
							dynamicStyle.BackImage = style.GlyphSet.GetColored(
								StyleGlyph.MenuCheckMark,
								colors[StyleColor.MenuCheckMark],
								false);
							RibbonToggleButton rtb = Owner as RibbonToggleButton;
							if ((rtb == null)
							|| ((rtb.LinkedButton == null) && (rtb.SharedToggleButton.CommandName.Length == 0)))
							{
								showEmptyCheckBox = false;
							}
						}
						if (showEmptyCheckBox)
						{
							dynamicStyle.Border = RibbonMetrics.GetBorder(1);
							dynamicStyle.BorderBrush = colors.GetBrush(StyleColor.MenuCheckBoxBorder);
							dynamicStyle.BackBrushProvider = style.BrushSet.GetProvider(StyleBrush.MenuCheckBox);
						}
					}
					return true;
				#endregion Menu Item

				#region StatusButton
				case "StatusButton":
					// Checked status buttons share the pressed background, and that check comes
					// before hot, so hovering a checked status button does not change its look.
					if (IsPressed || IsChecked())
					{
						dynamicStyle.BackBrushProvider = style.BrushSet.GetProvider(StyleBrush.StatusBarPressedItem);
					}
					else if (IsHot)
					{
						dynamicStyle.BackBrushProvider = style.BrushSet.GetProvider(StyleBrush.StatusBarHotItem);
					}
					return true;
				#endregion StatusButton

				#region Text
				case "BoldText":
					// Order is disabled, then hot, then the bold menu color. Pressed and checked
					// do not change bold text.
					if (!IsEnabled)
					{
						dynamicStyle.ForeColor = colors[StyleColor.DropDownDisabledText];
					}
					else if (IsHot)
					{
						dynamicStyle.ForeColor = colors[StyleColor.DropDownHotText];
					}
					else
					{
						dynamicStyle.ForeColor = colors[StyleColor.MenuBoldText];
					}
					return true;

				case "MenuText":
				case "LabelText":
				case "DescriptionElement":
					// Same three-way chain as BoldText, but the resting color is DropDownText.
					if (!IsEnabled)
					{
						dynamicStyle.ForeColor = colors[StyleColor.DropDownDisabledText];
					}
					else if (IsHot)
					{
						dynamicStyle.ForeColor = colors[StyleColor.DropDownHotText];
					}
					else 
					{
						dynamicStyle.ForeColor = colors[StyleColor.DropDownText];
					}
					return true;

				case "CenteredText":
				// Priority is disabled, pressed, hot, checked, then plain. For example, a checked
				// button under the mouse gets HotText, not ToggledText, and shows ToggledText
				// again once the mouse leaves.
				case "NormalText":
					if (!IsEnabled)
					{
						dynamicStyle.ForeColor = colors[StyleColor.DisabledText];
					}
					else if (IsPressed)
					{
						dynamicStyle.ForeColor = colors[StyleColor.PressedText];
					}
					else if (IsHot)
					{
						dynamicStyle.ForeColor = colors[StyleColor.HotText];
					}
					else if (IsChecked())
					{
						dynamicStyle.ForeColor = colors[StyleColor.ToggledText];
					}
					else
					{
						dynamicStyle.ForeColor = colors[StyleColor.Text];
					}
					return true;
				case "ConfigText":
					// Same chain as NormalText, except the disabled and resting colors come from
					// the form-item entries.
					if (!IsEnabled)
					{
						dynamicStyle.ForeColor = colors[StyleColor.FormItemDisabledText];
					}
					else if (IsPressed)
					{
						dynamicStyle.ForeColor = colors[StyleColor.PressedText];
					}
					else if (IsHot)
					{
						dynamicStyle.ForeColor = colors[StyleColor.HotText];
					}
					else if (IsChecked())
					{
						dynamicStyle.ForeColor = colors[StyleColor.ToggledText];
					}
					else
					{
						dynamicStyle.ForeColor = colors[StyleColor.FormItemText];
					}
					return true;
				case "QatText":
					// Same chain again, but the disabled and resting colors depend on
					// IsInQatPopup, so one button can differ between the toolbar and its overflow
					// popup.
					if (!IsEnabled)
					{
						dynamicStyle.ForeColor = colors[(IsInQatPopup ? StyleColor.QatPopupDisabledText : StyleColor.QatDisabledText)];
					}
					else if (IsPressed)
					{
						dynamicStyle.ForeColor = colors[StyleColor.PressedText];
					}
					else if (IsHot)
					{
						dynamicStyle.ForeColor = colors[StyleColor.HotText];
					}
					else if (IsChecked())
					{
						dynamicStyle.ForeColor = colors[StyleColor.ToggledText];
					}
					else
					{
						dynamicStyle.ForeColor = colors[(IsInQatPopup ? StyleColor.QatPopupText : StyleColor.QatText)];
					}
					return true;
				case "OuterText":
				case "OuterTextWithHotKey":
					// The status-bar text puts checked together with pressed, ahead of hot,
					// matching the StatusButton background case.
					if (!IsEnabled)
					{
						dynamicStyle.ForeColor = colors[StyleColor.StatusBarDisabledText];
					}
					else if (IsPressed || IsChecked())
					{
						dynamicStyle.ForeColor = colors[StyleColor.StatusBarPressedText];
					}
					else if (IsHot)
					{
						dynamicStyle.ForeColor = colors[StyleColor.StatusBarHotText];
					}
					else
					{
						dynamicStyle.ForeColor = colors[StyleColor.StatusBarText];
					}
					return true;
				#endregion Text
			}

			// Unrecognized style names fall through, so the caller gets false.
			return false;
		}

		/// <summary>
		/// Ribbon-host styling. The branches test layout predicates in a fixed order, and the first
		/// that matches wins. A button that is both a menu-gallery item and a list item, for
		/// example, takes the gallery branch. If none match, only the shared setup before the
		/// branches is applied.
		/// </summary>
		internal override void ApplyRibbonStyle(RibbonHost data)
		{
			RibbonStyle style = data.Style;

			// Entering ribbon mode clears the pressed flag that ApplyElementStyles set to mirror
			// the checked state. From here on, the checked look comes from UpdateStyle instead.
			if (!IsRibbonMode)
			{
				SetRibbonMode(true);
				_buttonElem.IsPressed = false;
			}

			// Inheritance of fore color and font is switched off for every layout here. In this
			// file, only the highlighted toolbar and QAT paths of ApplyElementStyles switch it
			// back on.
			_textElem.SetInheritForeColor(false);
			_textElem.SetInheritFont(false);
			Style = data.GetStyle(XCommonStyles.SpreadContents);

			UpdateParentPaddings(false);

			#region Large
			if (IsLargeSize)
			{
				// The large layout sizes the centered caption from the normal font height,
				// inflated by the caption style's own extent.
				InitSize(style, ElementLayoutMode.Large);
				_centeredTextElem.Style = data.GetStyle(XCommonStyles.CenteredText);
				_centeredTextElem.Height = _centeredTextElem.Style.InflateHeight(data.FontHeightNormal);

				ApplyImage(Image, data);
			}
			#endregion

			#region Small
			else if (IsSmallSize)
			{
				InitSize(style, ElementLayoutMode.Small);

				Height = style.ConstSet[StyleConst.QatItemHeight];

				ButtonElem.Style = data.GetStyle(XElementStyles.SmallButton);
				// Internalize selects the internal variant of each check-image style, and this
				// choice recurs in every branch below.
				_imageElem.Style = data.GetStyle(Internalize ? XCommonStyles.QatIntCheckImage : XCommonStyles.QatCheckImage);

				_textElem.Style = data.GetStyle(XQatStyles.QatText);
				_textElem.Height = _textElem.Style.InflateHeight(data.FontHeightNormal);

				// The image box is the scaled 16-unit square plus the style's inflation. If
				// Scale(16) returns 20, Inflate(20, 20) adds the style's extra on each axis to
				// that 20×20.
				int imgSize = RibbonMetrics.Scale(16);
				_imageElem.Size = _imageElem.Style.Inflate(imgSize, imgSize);

				ApplyImage();
			}
			#endregion

			#region Normal
			else if (IsNormalSize)
			{
				// Config items use the small layout with ConfigText colors, and other normal-size
				// items the large layout with NormalText. Both get SmallItemHeight.
				if (IsConfigItem)
				{
					InitSize(style, ElementLayoutMode.Small);
					_textElem.Style = data.GetStyle(XCommonStyles.ConfigText);
				}
				else
				{
					InitSize(style, ElementLayoutMode.Large);
					_textElem.Style = data.GetStyle(XCommonStyles.NormalText);
				}

				Height = style.ConstSet[StyleConst.SmallItemHeight];

				ButtonElem.Style = data.GetStyle(XElementStyles.SmallButton);
				// In this branch, Internalize chooses between the small and large check-image
				// styles instead of the QAT pair.
				_imageElem.Style = data.GetStyle(Internalize ? XCommonStyles.SmallCheckImage : XCommonStyles.LargeCheckImage);

				_textElem.Height = _textElem.Style.InflateHeight(data.FontHeightNormal);

				int imgSize = RibbonMetrics.Scale(16);
				_imageElem.Size = _imageElem.Style.Inflate(imgSize, imgSize);

				ApplyImage();
			}
			#endregion

			#region Menu Gallery
			else if (IsMenuGalleryItem)
			{
				// The gallery layout is built only once. Later calls reuse it and only restyle it.
				if (!HasGalleryLayout)
				{
					CreateGalleryLayout();
				}
				InitSize(style, ElementLayoutMode.Menu);

				_imageElem.SetFlags(FreezeIsEnabledStyleFlag, true, false);
				_imageElem.SetFlags(FreezeIsPressedStyleFlag, true, false);

				// Prefers the large image and falls back to the small one. When both are null,
				// null is passed on.
				SetDisplayImage(LargeImage != null ? LargeImage : SmallImage);

				ButtonElem.Style = data.GetStyle(XMenuStyles.MenuItem);
				_metricsElement.Style = data.GetStyle(XCommonStyles.SpreadContents);

				_imgCheckCellElement.Style = data.GetStyle(XMenuStyles.MenuToggleImageCell);
				// One scaled 32-unit square is used for both the check cell and the image, each
				// inflated by its own style.
				int imgSize = RibbonMetrics.Scale(32);
				_imgCheckCellElement.Size = _imgCheckCellElement.Style.Inflate(imgSize, imgSize);

				_imageElem.Style = data.GetStyle(Internalize ? XCommonStyles.QatIntCheckImage : XCommonStyles.QatCheckImage);
				_imageElem.Size = _imageElem.Style.Inflate(imgSize, imgSize);

				_labelCellElement.Style = data.GetStyle(XMenuStyles.MenuLabelCell);
				_textElem.Style = data.GetStyle(XMenuStyles.LabelText);
				_textElem.Height = _textElem.Style.InflateHeight(data.FontHeightNormal);

				_arrowCellElement.Style = data.GetStyle(XMenuStyles.SubmenuArrowCell);
				_arrowCellElement.Size = _arrowCellElement.Style.Inflate(style.GlyphSet.GetSize(StyleGlyph.SubmenuArrow));
			}
			#endregion Menu Gallery

			#region List
			else if (IsListSize)
			{
				if (!HasListLayout)
				{
					CreateListLayout();
				}
				InitSize(style, ElementLayoutMode.Menu);

				_imageElem.SetFlags(FreezeIsEnabledStyleFlag, true, false);
				_imageElem.SetFlags(FreezeIsPressedStyleFlag, true, false);

				SetDisplayImage(LargeImage != null ? LargeImage : SmallImage);

				// The description children are rebuilt only when the text differs from the last
				// one shown. Restyling twice with the same Description leaves the existing text
				// elements alone.
				if (Description != _shownDescription)
				{
					_descrElem.Children.Clear();
					_descrElem.AddText(Description);
					_shownDescription = Description;
				}

				ButtonElem.Style = data.GetStyle(XMenuStyles.MenuItem);
				// Inside a ColumnPanel, the button is stretched to the panel's current width so
				// rows line up.
				if (Parent is ColumnPanel)
				{
					ButtonElem.Width = Parent.Width;
				}
				_metricsElement.Style = data.GetStyle(XCommonStyles.SpreadContents);
				_imagePanelElement.Style = data.GetStyle(XMenuStyles.LargeImagePanel);

				_imgCheckCellElement.Style = data.GetStyle(XMenuStyles.MenuToggleImageCell);
				int imgSize = RibbonMetrics.Scale(32);
				_imgCheckCellElement.Size = _imgCheckCellElement.Style.Inflate(imgSize, imgSize);

				_imageElem.Style = data.GetStyle(Internalize ? XCommonStyles.QatIntCheckImage : XCommonStyles.QatCheckImage);
				_imageElem.Size = _imageElem.Style.Inflate(imgSize, imgSize);

				_labelCellElement.Style = data.GetStyle(XMenuStyles.LargeLabelCell);
				_textElem.Style = data.GetStyle(XMenuStyles.BoldText);
				// The list caption uses the bold style, so its height comes from the bold font
				// height.
				_textElem.Height = _textElem.Style.InflateHeight(data.FontHeightBold);

				_descrCellElement.Style = data.GetStyle(XMenuStyles.DescriptionCell);
				_descrElem.Style = data.GetStyle(XMenuStyles.DescriptionElement);

				_arrowCellElement.Style = data.GetStyle(XMenuStyles.SubmenuArrowCell);
				_arrowCellElement.Size = _arrowCellElement.Style.Inflate(style.GlyphSet.GetSize(StyleGlyph.SubmenuArrow));
			}
			#endregion List

			#region Menu
			else if (IsMenuItem)
			{
				if (!HasMenuLayout)
				{
					CreateMenuLayout();
				}
				InitSize(style, ElementLayoutMode.Menu);

				ApplyImage();

				ButtonElem.Style = data.GetStyle(XMenuStyles.MenuItem);
				_metricsElement.Style = data.GetStyle(XCommonStyles.SpreadContents);
				_contentCellElement.Style = data.GetStyle(XCommonStyles.SpreadContents);
				_imgCheckCellElement.Style = data.GetStyle(XMenuStyles.MenuToggleImageCell);
				int imgSize = RibbonMetrics.Scale(16);
				_imgCheckCellElement.Size = _imgCheckCellElement.Style.Inflate(imgSize, imgSize);

				_imageElem.Style = data.GetStyle(Internalize ? XCommonStyles.QatIntCheckImage : XCommonStyles.QatCheckImage);
				_imageElem.Size = _imageElem.Style.Inflate(imgSize, imgSize);

				_labelCellElement.Style = data.GetStyle(XMenuStyles.MenuLabelCell);
				_textElem.Style = data.GetStyle(XMenuStyles.LabelText);
				_textElem.Height = _textElem.Style.InflateHeight(data.FontHeightNormal);

				_shortcutCellElement.Style = data.GetStyle(XMenuStyles.MenuShortcutCell);
				_shortcutElem.Style = data.GetStyle(XMenuStyles.MenuText);
				_shortcutElem.Height = _shortcutElem.Style.InflateHeight(data.FontHeightNormal);

				_arrowCellElement.Style = data.GetStyle(XMenuStyles.SubmenuArrowCell);
				_arrowCellElement.Size = _arrowCellElement.Style.Inflate(style.GlyphSet.GetSize(StyleGlyph.SubmenuArrow));
			}
			#endregion

			#region QAT
			else if (IsQatSize)
			{
				InitSize(style, ElementLayoutMode.Small);

				Height = style.ConstSet[StyleConst.QatItemHeight];

				ButtonElem.Style = data.GetStyle(XElementStyles.SmallButton);
				_imageElem.Style = data.GetStyle(Internalize ? XCommonStyles.QatIntCheckImage : XCommonStyles.QatCheckImage);

				int imgSize = RibbonMetrics.Scale(16);
				_imageElem.Size = _imageElem.Style.Inflate(imgSize, imgSize);

				ApplyImage();

				// A non-null QatToolTipText hides the caption. Visibility is set in both branches,
				// so clearing the tooltip text later makes the caption visible again.
				if (QatToolTipText != null)
				{
					_textElem.Visible = false;
				}
				else
				{
					_textElem.Style = data.GetStyle(XQatStyles.QatText);
					_textElem.Height = _textElem.Style.InflateHeight(data.FontHeightNormal);
					_textElem.Visible = true;
				}

				// Buttons with a group link or empty text get a cached glyph at the scaled
				// large-image size, and its metrics are forced into use.
				if (HasGroupLink || (Text.Length == 0))
				{
					SetCachedGlyph(RibbonMetrics.ScaleImageSize(LargeImageSize));
					ForceCachedGlyphMetrics(true);
				}
			}
			#endregion QAT

			#region Launcher
			else if (IsStatusSize)
			{
				if (!HasStatusLayout)
				{
					CreateStatusLayout();
				}
				InitSize(style, ElementLayoutMode.Medium);

				Height = style.ConstSet[StyleConst.StatusBarHeight];

				ButtonElem.Style = data.GetStyle(XStatusBarStyles.StatusButton);
				_imageElem.Style = data.GetStyle(Internalize ? XCommonStyles.QatIntCheckImage : XCommonStyles.QatCheckImage);

				int imgSize = RibbonMetrics.Scale(16);
				_imageElem.Size = _imageElem.Style.Inflate(imgSize, imgSize);

				_labelCellElement.Style = data.GetStyle(XCommonStyles.SpreadContents);
				// Only a C1StatusBar owner in AltMode gets the hot-key text style. Any other
				// ribbon owner, or none, uses OuterText.
				C1StatusBar bar = Owner.Ribbon as C1StatusBar;
				if ((bar != null) && bar.AltMode)
				{
					_textElem.Style = data.GetStyle(XCommonStyles.OuterTextWithHotKey);
				}
				else
				{
					_textElem.Style = data.GetStyle(XCommonStyles.OuterText);
				}
				_textElem.Height = _textElem.Style.InflateHeight(data.FontHeightNormal);

				ApplyImage();
			}
			#endregion Launcher
			#region AppMenu
			else if (IsAppMenu)
			{
				// App-menu items use the menu layout with the app-menu list-item button style,
				// which the ListItemButton case of UpdateStyle then colors.
				InitSize(style, ElementLayoutMode.Menu);
				ApplyImage();

				ButtonElem.Style = data.GetStyle(XAppMenuStyles.ListItemButton);
				_imageElem.Style = data.GetStyle(Internalize ? XCommonStyles.QatIntCheckImage : XCommonStyles.QatCheckImage);
				int imgSize = RibbonMetrics.Scale(16);
				_imageElem.Size = _imageElem.Style.Inflate(imgSize, imgSize);

				_textElem.Style = data.GetStyle(XMenuStyles.LabelText);
				_textElem.Height = _textElem.Style.InflateHeight(data.FontHeightNormal);
			}
			#endregion

		}

		/// <summary>
		/// Non-ribbon styling from a StyleContext. The size is reset to Large before the branches,
		/// and the branches are tested in their own fixed order, which differs from
		/// ApplyRibbonStyle's.
		/// </summary>
		internal override void ApplyElementStyles(StyleContext cs)
		{
			InitSize(null, ElementLayoutMode.Large);
			_imageElem.Size = new Size(-1, -1);
			if (IsRibbonMode)
			{
				SetRibbonMode(false);
				// Outside ribbon mode, the pressed flag mirrors the checked state, and the height
				// goes back to -1.
				_buttonElem.IsPressed = IsChecked();
				Height = -1;
			}

			#region Styles
			// The text and centered-text styles are obtained with Clone(), and the FontPadding
			// changes below are made on these instances.
			Style textStyle = StyleFactory.GetTextStyle(cs, this).Clone();
			_textElem.Style = textStyle;

			Style centeredTextStyle = cs.GetStyle(CommonStyleKeys.CenteredText).Clone();
			_centeredTextElem.Style = centeredTextStyle;
			#endregion Styles

			#region Heights
			// List items keep their text heights, while every other layout gets a scaled 20-unit
			// height for both captions.
			if (!IsListSize)
			{
				_textElem.Height = RibbonMetrics.Scale(20);
				_centeredTextElem.Height = RibbonMetrics.Scale(20);
				if (NeedsFontPadding)
				{
					_textElem.Style.FontPadding = true;
					_centeredTextElem.Style.FontPadding = true;
				}
			}
			#endregion

			_textElem.SetInheritForeColor(false);
			_textElem.SetInheritFont(false);
			Style = cs.GetStyle(CommonStyleKeys.Default);

			#region Large
			// The large layout only sets its image, and the remaining branches are skipped.
			if (IsLargeSize)
			{
				ApplyImage(Image, cs);
			}
			#endregion Large
			#region Launcher
			else if (IsStatusSize)
			{
				if (!HasStatusLayout)
				{
					CreateStatusLayout();
				}
				ApplyImage();

				// Status buttons go through AdjustButtonStyle, and the label cell takes the status
				// bar's middle-cell style.
				ButtonElem.Style = AdjustButtonStyle(cs.GetStyle(StatusBarStyleKeys.StatusButton));
				_imageElem.Style = cs.GetStyle(Internalize ? CommonStyleKeys.CheckImageInternal : CommonStyleKeys.CheckImage);
				_labelCellElement.Style = cs.GetStyle(StatusBarStyleKeys.MiddleCell);
			}
			#endregion Launcher
			#region Menu Gallery
			else if (IsMenuGalleryItem)
			{
				if (!HasGalleryLayout)
				{
					CreateGalleryLayout();
				}

				// In this path, the freeze flags go on the check cell rather than on the image
				// element.
				_imgCheckCellElement.SetFlags(FreezeIsEnabledStyleFlag, true, false);
				_imgCheckCellElement.SetFlags(FreezeIsPressedStyleFlag, true, false);

				SetDisplayImage(LargeImage != null ? LargeImage : SmallImage);

				ButtonElem.Style = AdjustItemStyle(cs.GetStyle(MenuStyleKeys.GalleryItem));
				// Clearing Pressed on the button style leaves the checked state to be shown by the
				// check cell instead.
				ButtonElem.Style.Pressed = null;
				_metricsElement.Style = cs.GetStyle(CommonStyleKeys.Default);

				// The check cell style is chosen in this order: disabled and unchecked gives the
				// disabled cell, a QAT tooltip gives the checkbox cell, and otherwise the reading
				// direction decides. A disabled but checked item still gets a normal check cell.
				// The textStyle variable is reused here to hold the check cell style.
				if (!_imgCheckCellElement.IsEnabled && !IsChecked())
				{
					textStyle = cs.GetStyle(MenuStyleKeys.DisabledCheckCell);
				}
				else
				{
					if (QatToolTipText != null)
					{
						textStyle = cs.GetStyle(MenuStyleKeys.CheckBoxCell);
					}
					else if (!RightToLeft)
					{
						textStyle = cs.GetStyle(MenuStyleKeys.CheckCell);
					}
					else
					{
						textStyle = cs.GetStyle(MenuStyleKeys.CheckCellRtl);
					}
				}
				_imgCheckCellElement.Style = textStyle;

				_labelCellElement.Style = cs.GetStyle(MenuStyleKeys.LabelCell);

				_imageElem.Style = cs.GetStyle(Internalize ? MenuStyleKeys.CheckImageInternal : MenuStyleKeys.CheckImage);
				_imageElem.Size = RibbonMetrics.Scale(SizeConstants.DefaultImageSize);

				// Only the arrow cell's width is widened, by the horizontal padding of the
				// submenu-arrow style. The height stays the scaled default.
				Size arrowSize = RibbonMetrics.Scale(SizeConstants.DefaultArrowSize);
				Thickness padding = cs.GetStyle(MenuStyleKeys.SubmenuArrowCell).Padding;
				arrowSize.Width += padding.Width;
				_arrowCellElement.Size = arrowSize;
			}
			#endregion Menu Gallery
			#region List
			else if (IsListSize)
			{
				if (!HasListLayout)
				{
					CreateListLayout();
				}

				_imgCheckCellElement.SetFlags(FreezeIsEnabledStyleFlag, true, false);
				_imgCheckCellElement.SetFlags(FreezeIsPressedStyleFlag, true, false);

				SetDisplayImage(LargeImage != null ? LargeImage : SmallImage);

				if (Description != _shownDescription)
				{
					_descrElem.Children.Clear();
					_descrElem.AddText(Description);
					_shownDescription = Description;
				}

				// The list style is cloned before Pressed is cleared, so the change is made on
				// this button's own style object.
				ButtonElem.Style = cs.GetStyle(MenuItemStyleKeys.ListItem).Clone();
				ButtonElem.Style.Pressed = null;
				if (Parent is ColumnPanel)
				{
					ButtonElem.Width = Parent.Width;
				}

				_metricsElement.Style = cs.GetStyle(CommonStyleKeys.Default);
				_imagePanelElement.Style = cs.GetStyle(MenuItemStyleKeys.ImagePanel);

				if (!_imgCheckCellElement.IsEnabled && !IsChecked())
				{
					textStyle = cs.GetStyle(MenuItemStyleKeys.DisabledCheckCell);
				}
				else
				{
					if (QatToolTipText != null)
					{
						textStyle = cs.GetStyle(MenuItemStyleKeys.CheckBoxCell);
					}
					else if (!RightToLeft)
					{
						textStyle = cs.GetStyle(MenuItemStyleKeys.CheckCell);
					}
					else
					{
						textStyle = cs.GetStyle(MenuItemStyleKeys.CheckCellRtl);
					}
				}
				_imgCheckCellElement.Style = textStyle;

				// Caption
				_labelCellElement.Style = AdjustLabelStyle(cs.GetStyle(MenuItemStyleKeys.LabelCell));
				_descrCellElement.Style = AdjustItemStyle(cs.GetStyle(MenuItemStyleKeys.DescriptionCell));
				_descrElem.Style = cs.GetStyle(MenuItemStyleKeys.DescriptionText);

				_imageElem.Style = cs.GetStyle(Internalize ? MenuItemStyleKeys.CheckImageInternal : MenuItemStyleKeys.CheckImage);
				_imageElem.Size = RibbonMetrics.Scale(SizeConstants.DefaultImageSize);

				// Only the arrow cell's width is set here: the scaled default width plus the arrow
				// style's horizontal padding.
				int arrowWidth = RibbonMetrics.Scale(SizeConstants.DefaultArrowSize.Width);
				arrowWidth += cs.GetStyle(MenuItemStyleKeys.SubmenuArrowCell).Padding.Width;
				_arrowCellElement.Width = arrowWidth;
			}
			#endregion List
			#region Menu
			else if (IsMenuItem)
			{
				if (!HasMenuLayout)
				{
					CreateMenuLayout();
				}
				ApplyImage();

				ButtonElem.Style = AdjustItemStyle(cs.GetStyle(MenuShortcutStyleKeys.MenuItem));
				ButtonElem.Style.Pressed = null;
				_metricsElement.Style = cs.GetStyle(CommonStyleKeys.Default);
				_contentCellElement.Style = cs.GetStyle(CommonStyleKeys.Default);

				// Same check-cell rule as the gallery and list branches, using the shortcut-menu
				// style keys.
				if (!_imgCheckCellElement.IsEnabled && !IsChecked())
				{
					textStyle = cs.GetStyle(MenuShortcutStyleKeys.DisabledCheckCell);
				}
				else
				{
					if (QatToolTipText != null)
					{
						textStyle = cs.GetStyle(MenuShortcutStyleKeys.CheckBoxCell);
					}
					else if (!RightToLeft)
					{
						textStyle = cs.GetStyle(MenuShortcutStyleKeys.CheckCell);
					}
					else
					{
						textStyle = cs.GetStyle(MenuShortcutStyleKeys.CheckCellRtl);
					}
				}
				// Menu items fix the check cell at the scaled default check-cell size, which the
				// gallery and list branches do not set.
				_imgCheckCellElement.Size = RibbonMetrics.Scale(SizeConstants.DefaultCheckCellSize);
				_imgCheckCellElement.Style = textStyle;

				_labelCellElement.Style = cs.GetStyle(MenuShortcutStyleKeys.LabelCell);
				_shortcutCellElement.Style = cs.GetStyle(MenuShortcutStyleKeys.ShortcutCell);

				_arrowCellElement.Size = RibbonMetrics.Scale(SizeConstants.DefaultArrowSize);

				_imageElem.Style = cs.GetStyle(Internalize ? MenuShortcutStyleKeys.CheckImageInternal : MenuShortcutStyleKeys.CheckImage);
			}
			#endregion Menu
			#region AppMenu
			else if (IsAppMenu)
			{
				ApplyImage();
				_imageElem.Style = cs.GetStyle(Internalize ? CommonStyleKeys.CheckImageInternal : CommonStyleKeys.CheckImage);

				// App-menu items lose their hot style unless ItemDescriptionFlag is set, which
				// matches the flag test in UpdateStyle's ListItemButton case.
				textStyle = AdjustItemStyle(cs.GetStyle(ListStyleKeys.ListItem));
				if (!GetFlags(ItemDescriptionFlag))
				{
					textStyle.Hot = null;
				}
				ButtonElem.Style = textStyle;
			}
			#endregion 
			#region Other
			else
			{
				ApplyImage();
				_imageElem.Style = cs.GetStyle(Internalize ? CommonStyleKeys.CheckImageInternal : CommonStyleKeys.CheckImage);

				// Grouped items pick a style from their position in the group. A group of one is
				// both first and last, so it takes Single. In a group of three, the ends take
				// First and Last and the center takes Middle. Flat groups skip the position check.
				if (IsGroupedItem)
				{
					if (IsFlat)
					{
						textStyle = cs.GetStyle(CommonStyleKeys.FlatButton);
					}
					else
					{
						bool isFirst;
						bool isLast;
						GetGroupEdges(out isFirst, out isLast);
						if (isFirst)
						{
							if (isLast)
							{
								textStyle = cs.GetStyle(ItemStateStyleKey.Single);
							}
							else
							{
								textStyle = cs.GetStyle(ItemStateStyleKey.First);
							}
						}
						else if (isLast)
						{
							textStyle = cs.GetStyle(ItemStateStyleKey.Last);
						}
						else
						{
							textStyle = cs.GetStyle(ItemStateStyleKey.Middle);
						}
					}
					ButtonElem.Style = AdjustGroupStyle(textStyle);
				}
				else if (IsInToolbar)
				{
					// Buttons that are neither grouped nor in a toolbar keep only the image and
					// Default styles set above.
					ButtonElem.Style = AdjustButtonStyle(cs.GetStyle(ElementStyleKind.ToolbarButton));
					if (IsQatSize)
					{
						// In the QAT, a tooltip hides the caption. Otherwise, a highlighted button
						// takes the flat fore brush, gets the group adjustment and lets its text
						// inherit font and color.
						if (QatToolTipText != null)
						{
							_textElem.Visible = false;
						}
						else if (IsHighlightedInQat)
						{
							ButtonElem.Style.ForeBrush = cs.GetStyle(CommonStyleKeys.FlatButton).ForeBrush;
							ButtonElem.Style = AdjustGroupStyle(ButtonElem.Style);
							_textElem.SetInheritForeColor(true);
							_textElem.SetInheritFont(true);
						}

						// Same cached-glyph rule as the ribbon path, for QAT buttons with a group
						// link or no text.
						if (HasGroupLink || (Text.Length == 0))
						{
							SetCachedGlyph(RibbonMetrics.ScaleImageSize(LargeImageSize));
							ForceCachedGlyphMetrics(true);
						}
					}
					else
					{
						// A highlighted toolbar button outside the QAT borrows the flat-button
						// fore brush. Otherwise, InheritsForeColor alone lets the text inherit its
						// color.
						if (IsHighlighted)
						{
							ButtonElem.Style.ForeBrush = cs.GetStyle(CommonStyleKeys.FlatButton).ForeBrush;
							ButtonElem.Style = AdjustGroupStyle(ButtonElem.Style);
							_textElem.SetInheritForeColor(true);
							_textElem.SetInheritFont(true);
						}
						else if (InheritsForeColor)
						{
							_textElem.SetInheritForeColor(true);
						}
					}
				}
			}
			#endregion Other
		}

		/// <summary>
		/// The accessibility default action selects the button, toggles it and then raises
		/// OnUserInterfaceChanged. That call is made even when the toggle is skipped.
		/// </summary>
		internal override void OnDefaultAction()
		{
			Select();

			RibbonToggleButton tb = Owner as RibbonToggleButton;
			// Without a RibbonToggleButton owner, the checked state is flipped directly on the
			// button element.
			if (tb == null)
			{
				SetChecked(!IsChecked());
			}
			else
			{
				// A pressed toggle button whose CanDepress is false stays pressed. The action can
				// press such a button but never release it. In every other case, Pressed is
				// inverted.
				if (tb.Pressed && !tb.CanDepress)
				{
					//do nothing
				}
				else
				{
					tb.Pressed = !tb.Pressed;
				}
			}
			OnUserInterfaceChanged();
		}

		/// <summary>
		/// Virtual redraw hook that only invalidates this object.
		/// </summary>
		internal virtual void Redraw()
		{			
			Invalidate();
		}

		#endregion Protected
	}
}
