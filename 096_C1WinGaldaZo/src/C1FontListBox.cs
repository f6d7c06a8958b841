/*
 * Shows installed fonts as an owner-drawn list with a type icon and each name drawn in its own
 * face at 14 points. FillItems first adds the fonts of each configured group, with the group
 * caption on its first entry. It then adds every installed font that passes the FontTypes filter,
 * under an "all fonts" caption if earlier entries exist. OnMeasureItem and OnDrawItem each create
 * a GDI font through SetItemFont, select it into the item's device context and delete it
 * afterwards. SelectedFontName finds an entry by name and scrolls it into view through
 * AdjustTopIndex. Changes to FontGroups show only after FillItems is called again.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using C1.Win.GaldaZo;
using System.Drawing.Text;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// List box that displays the installed fonts.
	/// </summary>
	internal class C1FontListBox : ListBox
	{
		/// <summary>
		/// Layout spacing in pixels: the gap before the type image, the padding above and below
		/// each preview row, and the gap between columns.
		/// </summary>
		private const int _imageSpace = 2;
		private const int _cPreviewTop = 5;
		private const int _cPreviewBottom = 5;
		private const int _cPreviewCharacterSpace = 2;

		/// <summary>
		/// Padding above and below a group caption band; OnMeasureItem and OnDrawItem must use the
		/// same band height.
		/// </summary>
		private const int _cPreviewGroupCaptionSpace = 2;

		/// <summary>
		/// Converted to pixels with the device DPI, so at 96 DPI 14 * 96 / 72 = 18.67 rounds to 19,
		/// giving lfHeight -19.
		/// </summary>
		private const int _cPointSize = 14;

		// DT_END_ELLIPSIS | DT_SINGLELINE | DT_VCENTER
		private const uint _cNameTextFormat = 0x8024;
		// DT_END_ELLIPSIS | DT_SINGLELINE | DT_VCENTER | DT_RIGHT
		private const uint _cPreviewTextFormat = 0x8026;

		/// <summary>
		/// Caption is set only on an entry that starts a group, and such an entry is drawn taller
		/// so it has room for a header band.
		/// </summary>
		private class Item
		{
			public string Caption;
			public C1FontInfo Info;
		}
		
		private FontTypes _fontTypes = FontTypes.All;
		private const string _cPreviewText = "012ABC";
		/// <summary>
		/// Size of the font type image.
		/// </summary>
		private static int _cTypeImageX = 16, _cTypeImageY = 16;
		private static Image _TT_Image;

		internal C1FontGroupCollection _fontGroups = new C1FontGroupCollection();

		/// <summary>
		/// The loaded image's size replaces the 16x16 default, so the image column is as wide as
		/// the picture.
		/// </summary>
		static C1FontListBox()
		{
			_cTypeImageX = 16; _cTypeImageY = 16;
			_TT_Image = InputUtil.GetImageFromResource("TrueType.png");
			_cTypeImageX = _TT_Image.Width;
			_cTypeImageY = _TT_Image.Height;
		}
		public C1FontListBox()
		{
			// Variable owner-draw makes the list box call OnMeasureItem for each item, so entries
			// with captions can be taller.
			this.DrawMode = DrawMode.OwnerDrawVariable;
			this.IntegralHeight = false;
			// fill font list only in runtime
			if (this.Site == null)
				this.FillItems();
		}
		/// <summary>
		/// Only fonts that list a Regular style pass; FillItems applies this test in both the group
		/// pass and the all-fonts pass.
		/// </summary>
		internal bool CheckStyle(C1FontInfo fi)
		{
			if (!fi.Styles.Contains(FontStyle.Regular))
				return false; // skip irregular styles
			return true;
		}
		/// <summary>
		/// Gets or sets the collection of FontGroups in usage within FontListBox.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1FontGroupCollection FontGroups
		{
			get { return _fontGroups; }
		}
		/// <summary>
		/// Gets or sets the type of fonts to display.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public FontTypes FontTypes
		{
			get
			{
				return this._fontTypes;
			}
			set
			{
				if (this._fontTypes == value)
					return;
				this._fontTypes = value;
				// Changing the filter rebuilds the whole list at once; setting the same value does
				// nothing.
				this.FillItems();
			}
		}

		/// <summary>
		/// Create the GDI font used to draw the item.
		/// </summary>
		/// <param name="item">Item to create the font for.</param>
		/// <param name="dpiy">Vertical DPI.</param>
		/// <returns>Handle of the created font.</returns>
		private IntPtr SetItemFont(Item item, float dpiy)
		{
			C1FontInfo fi = item.Info;

			Win32.LOGFONT logFont = new Win32.LOGFONT();
			logFont.lfFaceName = fi.Name;
			logFont.lfCharSet = Win32.DEFAULT_CHARSET;
			logFont.lfHeight = -(int)Math.Round(_cPointSize * dpiy / 72);
			logFont.lfEscapement = 0;
			logFont.lfWidth = 0;
			logFont.lfOutPrecision = 0;
			logFont.lfClipPrecision = 0;
			logFont.lfPitchAndFamily = 0;
			logFont.lfWeight = 400;
			// Without a Regular style, Bold takes priority over Italic; the combined Bold|Italic
			// branch is reached only when neither single style is listed.
			if (fi.Styles.IndexOf(FontStyle.Regular) == -1)
			{
				if (fi.Styles.IndexOf(FontStyle.Bold) != -1)
				{
					logFont.lfWeight = 700;
				}
				else if (fi.Styles.IndexOf(FontStyle.Italic) != -1)
				{
					logFont.lfItalic = 1;
				}
				else if (fi.Styles.IndexOf(FontStyle.Bold | FontStyle.Italic) != -1)
				{
					logFont.lfWeight = 700;
					logFont.lfItalic = 1;
				}
			}

			// The caller owns the returned handle and must deselect and delete it; both callers do
			// this after drawing or measuring.
			return Win32.CreateFontIndirect(logFont);
		}//End SetItemFont

		/// <summary>
		/// Get the FontStyle for the item.
		/// </summary>
		/// <param name="item">Item to check.</param>
		/// <returns>Recommended font style.</returns>
		private FontStyle GetItemFontStyle(Item item)
		{
			// Uses the same priority order as SetItemFont, so the chosen style matches the GDI
			// font that is created.
			if (item.Info.Styles.IndexOf(FontStyle.Regular) != -1)
			{
				return FontStyle.Regular;
			}
			else if (item.Info.Styles.IndexOf(FontStyle.Bold) != -1)
			{
				return FontStyle.Bold;
			}
			else if (item.Info.Styles.IndexOf(FontStyle.Italic) != -1)
			{
				return FontStyle.Italic;
			}
			else if (item.Info.Styles.IndexOf(FontStyle.Bold | FontStyle.Italic) != -1)
			{
				return FontStyle.Bold | FontStyle.Italic;
			}

			return FontStyle.Regular;
		}//End GetItemFontStyle

		/// <summary>
		/// Override MeasureItem to specified the height needed to draw item.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			Item item = (Item)Items[e.Index];
			// Height is an optional caption band plus the preview row. For example, Font.Height 15
			// gives a band of 19; tmHeight 22 with leading 3 gives 19, which beats a 16 px image,
			// so the row is 5+19+5 = 29 and the total is 48.
			e.ItemHeight = 0;
			if (!String.IsNullOrEmpty(item.Caption))
			{
				e.ItemHeight += 2 * _cPreviewGroupCaptionSpace + Font.Height;
			}
			IntPtr hFont = SetItemFont(item, e.Graphics.DpiY);
			// GetHdc locks the Graphics until ReleaseHdc. The old font is restored before the new
			// one is deleted, so GDI never deletes a selected object.
			IntPtr hdc = e.Graphics.GetHdc();
			IntPtr hOldFont = Win32.SelectObject(hdc, hFont);
			Win32.TEXTMETRIC tm = new Win32.TEXTMETRIC();
			Win32.GetTextMetrics(hdc, ref tm);
			e.ItemHeight +=
				_cPreviewTop +
				Math.Max(_cTypeImageY, tm.tmHeight - tm.tmInternalLeading) +
				_cPreviewBottom;
			Win32.SelectObject(hdc, hOldFont);
			Win32.DeleteObject(hFont);
			e.Graphics.ReleaseHdc();

			// ItemHeight is only ever raised to the largest measured height.
			if (ItemHeight < e.ItemHeight)
				ItemHeight = e.ItemHeight;
			base.OnMeasureItem(e);
		}//End OnMeasureItem

		/// <summary>
		/// Override OnDrawItem to draw items.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			// Windows passes index -1 when it draws an empty list, and there is no item to draw
			// then.
			if (e.Index < 0)
				return;
			Item item = (Item)Items[e.Index];

			Rectangle capRect = Rectangle.Empty;
			Rectangle headerRect = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, 0);
			if (!String.IsNullOrEmpty(item.Caption))
			{
				headerRect.Height = 2 * _cPreviewGroupCaptionSpace + Font.Height;
				e.Graphics.FillRectangle(SystemBrushes.Control, headerRect);
				// Inflate widens the rectangle by 2 px on every side, so the caption text can use
				// the padding area.
				capRect = Rectangle.Inflate(headerRect, _cPreviewGroupCaptionSpace, _cPreviewGroupCaptionSpace);
				using (Font captionFont = new Font(Font, FontStyle.Bold))
				{
					TextRenderer.DrawText(e.Graphics,
						item.Caption,
						captionFont,
						capRect,
						SystemColors.ControlText,
						TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
				}
				// With the header excluded from clipping, DrawBackground over all of e.Bounds
				// leaves the caption band in its control color.
				e.Graphics.ExcludeClip(headerRect);
			}
			Rectangle itemRect = new Rectangle();
			itemRect.X = e.Bounds.X;
			itemRect.Y = headerRect.Bottom;
			itemRect.Width = e.Bounds.Width;
			// itemRect is the part of the bounds below the header; the image, the name and the
			// focus rectangle use it.
			itemRect.Height = e.Bounds.Height - headerRect.Height;
			
			e.DrawBackground();

			// draw image
			Image image = null;
			// Only TrueType and OpenType fonts get the icon; other fonts leave the image column
			// empty.
			if (item.Info.Type == FontType.TrueType || item.Info.Type == FontType.OpenType)
				image = _TT_Image;
			if (image != null)
			{
				// Centers the image within the column; because the column width comes from this
				// image, the horizontal offset is zero.
				capRect.X = itemRect.X + _imageSpace + (_cTypeImageX - image.Width) / 2;
				capRect.Y = itemRect.Y + (itemRect.Height - image.Height) / 2;
				capRect.Width = image.Width;
				capRect.Height = image.Height;
				e.Graphics.DrawImage(image, capRect);
			}

			// draw font name
			float dpiy = e.Graphics.DpiY;
			IntPtr hFont = SetItemFont(item, dpiy);
			IntPtr hdc = e.Graphics.GetHdc();

			if ((e.State & DrawItemState.Selected) != 0)
			{
				Win32.SetTextColor(hdc, ColorTranslator.ToWin32(SystemColors.HighlightText));
			}
			else
			{
				Win32.SetTextColor(hdc, ColorTranslator.ToWin32(ForeColor));
			}
			
			Win32.SetBkMode(hdc, Win32.TRANSPARENT);
			IntPtr hOldFont = Win32.SelectObject(hdc, hFont);
			// A font with only the symbol charset cannot show its own name readably. Its name is
			// drawn in the control's font, and the preview sample is drawn right-aligned in the
			// symbol font after it.
			if (item.Info.Charsets.Count == 1 && item.Info.Charsets[0] == Win32.SYMBOL_CHARSET)
			{
				// This font is symbol font, so we can't use _cPreviewText correctly. 
				IntPtr hDefFont = Win32.CreateFontIndirect(
					new Win32.LOGFONT()
					{
						lfFaceName = Font.Name,
						lfCharSet = Win32.DEFAULT_CHARSET,
						lfHeight = -(int)Math.Round(_cPointSize * dpiy / 72),
						lfEscapement = 0,
						lfWidth = 0,
						lfOutPrecision = 0,
						lfClipPrecision = 0,
						lfPitchAndFamily = 0,
						lfWeight = 400
					});
				IntPtr hOldDefFont = Win32.SelectObject(hdc, hDefFont);
				Size sz = new Size();
				Win32.GetTextExtentPoint32(hdc, item.Info.Name, item.Info.Name.Length, ref sz);
				Win32.RECT rect = new Win32.RECT();
				rect.left = itemRect.X + _imageSpace + _cTypeImageX + _cPreviewCharacterSpace;
				rect.top = itemRect.Y;
				// The name rectangle is exactly as wide as the measured text, but clamped so it
				// never runs past the item's right padding.
				rect.right = Math.Min(rect.left + sz.Width, itemRect.Right - _cPreviewCharacterSpace);
				rect.bottom = itemRect.Bottom;
				Win32.DrawText(hdc, item.Info.Name, item.Info.Name.Length, ref rect, _cNameTextFormat);
				Win32.SelectObject(hdc, hOldDefFont);
				Win32.DeleteObject(hDefFont);
				// The preview sample takes the space left after the name, up to the right padding.
				rect.left = rect.right;
				rect.right = itemRect.Right - _cPreviewCharacterSpace;
				Win32.DrawText(hdc, _cPreviewText, _cPreviewText.Length, ref rect, _cPreviewTextFormat);
			}
			else
			{
				Win32.RECT rect = new Win32.RECT();
				rect.left = itemRect.X + _imageSpace + _cTypeImageX + _cPreviewCharacterSpace;
				rect.top = itemRect.Y;
				rect.right = itemRect.Right - _cPreviewCharacterSpace;
				rect.bottom = itemRect.Bottom;
				Win32.DrawText(hdc, item.Info.Name, item.Info.Name.Length, ref rect, _cNameTextFormat);
			}
			
			Win32.SelectObject(hdc, hOldFont);
			Win32.DeleteObject(hFont);
			e.Graphics.ReleaseHdc();

			// The focus rectangle covers only the item row, not the caption band.
			if ((e.State & DrawItemState.Focus) != 0)
			{
				ControlPaint.DrawFocusRectangle(e.Graphics, itemRect);
			}

			base.OnDrawItem(e);
		}//End OnDrawItem

		/// <summary>
		/// Fill items inside listbox.
		/// </summary>
		public void FillItems()
		{
			// BeginUpdate and EndUpdate stop repainting while the list is cleared and rebuilt.
			BeginUpdate();
			Items.Clear();

			// Add grouped fonts.
			for (int i = 0; i < _fontGroups.Count; i++)
			{
				C1FontGroup fg = _fontGroups[i];
				if (fg.Fonts != null)
				{
					// The caption goes to the first font actually found and accepted, so a group
					// whose fonts are all missing adds no header.
					bool isGroupFirstItem = false;
					foreach (string name in fg.Fonts)
					{
						// Lookup is case-insensitive. The first use of InstalledFonts enumerates
						// the system fonts once and keeps the result.
						C1FontInfo fi = C1FontInfoCollection.InstalledFonts.FindByName(name);
						if (fi != null && this.CheckStyle(fi))
						{
							Item item = new Item();
							item.Info = fi;
							if (!isGroupFirstItem)
							{
								item.Caption = fg.Caption;
								isGroupFirstItem = true;
							}
							Items.Add(item);
						}
					}
				}
			}
			// Add all other fonts collected on the system.
			bool isAllFontsFirstItem = false;
			// Fonts already listed in a group are added again here; this pass does not skip them.
			for (int i = 0; i < C1FontInfoCollection.InstalledFonts.Count; i++)
			{
				C1FontInfo fi = C1FontInfoCollection.InstalledFonts[i];
				if (!CheckStyle(fi))
					continue;

				// A font must match both its pitch flag and its type flag to stay. For example,
				// FontTypes.TrueType | FontTypes.VariableSize drops a fixed-pitch TrueType font.
				if (((_fontTypes & FontTypes.FixedSize) == 0)    &&   fi.FixedSize)  continue;   // !FixedSize & fi.FixedSize => false
				if (((_fontTypes & FontTypes.VariableSize) == 0) &&  !fi.FixedSize)  continue;   // !VariableSize & !fi.FixedSize => false
				if (((_fontTypes & FontTypes.Raster ) == 0)      &&  (fi.Type == FontType.Raster)) continue; // !Raster & Raster => false
				if (((_fontTypes & FontTypes.TrueType ) == 0)    &&  (fi.Type == FontType.TrueType)) continue; // !TrueType & TrueType => false
				if (((_fontTypes & FontTypes.OpenType) == 0)     &&  (fi.Type == FontType.OpenType)) continue; // !OpenType & OpenType => false

				Item item = new Item();
				item.Info = fi;
				// The "all fonts" caption appears only when group entries come before it; with no
				// groups, the first font has no header.
				if (!isAllFontsFirstItem && Items.Count > 0)
					item.Caption = Strings.FontPickerUIStrings.AllFonts;
				isAllFontsFirstItem = true;

				Items.Add(item);
			}
			EndUpdate();
		}//End FillItems

		
		/// <summary>
		/// Adjust the top item to make first entry visile.
		/// </summary>
		/// <param name="indx"></param>
		private void AdjustTopIndex(int indx)
		{
			// Scrolls as little as possible: upward directly, or downward only when the items from
			// TopIndex to indx do not fit in the client height.
			if (indx == TopIndex) return;
			if (indx < TopIndex) TopIndex = indx;
			else
			{
				int cl = ClientSize.Height;
				int tot = 0, index = TopIndex;
				while (index < Items.Count && index < indx && tot < cl)
				{
					tot += this.GetItemHeight(index++);
				}
				if (index == indx && tot <= cl) return;

				index = indx;
				// An item taller than the client area becomes the top item by itself.
				tot = GetItemHeight(index);
				if (tot >= cl)
				{
					TopIndex = indx;
					return;
				}
				// Back up until one page is filled.
				--index;
				// Walks backward adding heights until a page is filled. With a client height of
				// 100 and rows of 30, tot goes 30, 60, 90, 120 and index ends at indx-4. Because
				// 120 > 100, TopIndex becomes indx-2, so three rows fit.
				while (index >= 0 && tot < cl)
				{
					tot += this.GetItemHeight(index--);
				}

				TopIndex = (tot <= cl ? index + 1 : index + 2);
			}
		}

		/// <summary>
		/// Gets or sets the Font name of the selected FontItem item.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string SelectedFontName
		{
			get
			{
				// With no selection the getter returns an empty string instead of null.
				int i = this.SelectedIndex;
				if (i >= 0 && i < Items.Count)
				{
					return ((Item) Items[i]).Info.Name;
				}
				return "";
			}
			set
			{
				if (String.IsNullOrEmpty(value))
				{
					this.SelectedIndex = -1;
				}
				else
				{
					for (int i = 0; i < Items.Count; i++)
					{
						// Matching here is ordinal and case-sensitive, unlike FindByName. A name
						// with no match leaves the current selection unchanged.
						if (String.Compare(((Item)Items[i]).Info.Name, value, System.Globalization.CultureInfo.InvariantCulture,
								System.Globalization.CompareOptions.Ordinal) == 0)
						{
							this.SelectedIndex = i;
							AdjustTopIndex(i);
							break;
						}
					}
				}
			}//set
		}//SelectedFontName
		/// <summary>
		/// Hides the inherited Items collection from the designer and from IntelliSense, while
		/// still returning the base collection.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		public new ListBox.ObjectCollection Items
		{
			get
			{
				return base.Items;
			}
		}
	}
}
