/*
 * Owner-drawn list of colors in which each row shows a square swatch and a label. A static
 * constructor gathers, once for all instances, the public static Color properties of Color, sorted
 * by alpha, hue, saturation and brightness, and those of SystemColors, sorted by name. Assigning
 * Source refills the rows from one of these lists, skipping any color held in CustomColors. Rows
 * hold ColorItem values, but string rows of the form color;text are parsed when read.
 * SelectedColor maps between the selection and a color, and OnDrawItem marks the picker's current
 * color when the hosting drop-down asks for a left border line.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.GaldaZo
{
	internal class ColorListBox : ListBox
	{
		#region ** struct ColorItem

		private static string nullName;

		/// <summary>
		/// A row entry is a color plus optional label text. ToString writes the color in invariant
		/// form, adding ;label when a label is set. Parse reverses this using only the first two
		/// ;-separated parts, and a null or empty string parses to Color.Empty.
		/// </summary>
		private struct ColorItem
		{
			public static readonly ColorItem Empty = new ColorItem(Color.Empty, null);
			//
			public Color Value;
			public string CustomText;
			//
			public ColorItem(Color value, string name)
			{
				this.Value = value;
				this.CustomText = name;
			}
			public ColorItem(Color value)
			{
				this.Value = value;
				this.CustomText = null;
			}
			public override string ToString()
			{
				string value = String.Format(ColorListBox.ColorToString(this.Value));
				//
				if (String.IsNullOrEmpty(this.CustomText)) return value;
				else return value + ";" + this.CustomText;
			}
			public string GetDisplayText()
			{
				// A custom label takes precedence; otherwise FormatColor supplies the text.
				if (!String.IsNullOrEmpty(this.CustomText)) return this.CustomText;
				return FormatColor(this.Value, null);
			}
			public static ColorItem Parse(string s)
			{
				if (String.IsNullOrEmpty(s)) return ColorItem.Empty;
				string[] strs = s.Split(';');
				return new ColorItem(
					ColorListBox.ColorFromString(strs[0]),
					strs.Length < 2 ? null : strs[1]);
			}
		}

		#endregion
		#region ** consts

		private const int itemHeight = 20;
		private const int itemIndicatorMargin = 2;
		private const int itemBoxMargin = 2;
		private const int itemBoxTextMargin = 4;

		#endregion
		#region ** fields

		private static List<Color> customColors;
		private static List<Color> availableColors;
		private ColorSource _colorCollection;
		private IList<Color> _exclude;

		#endregion
		#region ** properties

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ColorSource Source
		{
			get { return this._colorCollection; }
			set
			{
				if (this._colorCollection == value) return;
				this._colorCollection = value;
				//
				this.OnColorCollectionChanged();
			}
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color SelectedColor
		{
			get
			{
				int index = this.SelectedIndex;
				// An out-of-range index or no selection yields Color.Empty.
				return index >= 0 && index < this.Items.Count ? this.GetColorItem(index).Value : Color.Empty;
			}
			set
			{
				// The first row whose color matches is selected and scrolled into view. An empty
				// color, or one not in the rows, clears the selection.
				if (!value.IsEmpty)
				{
					for (int i = 0; i < this.Items.Count; i++)
					{
						if (this.GetColorItem(i).Value == value)
						{
							this.SetSelected(i, true);
							this.EnsureVisible(i);
							return;
						}
					}
				}
				//
				this.SelectedIndex = -1;
			}
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IList<Color> CustomColors
		{
			get { return this._exclude; }
			set
			{
				// This is a reference comparison: a different list with the same colors still
				// refills, while changing the same list in place does not.
				if ((object)this._exclude == value) return;
				this._exclude = value;
				//
				this.OnColorCollectionChanged();
			}
		}

		internal static List<Color> NamedColors
		{
			get { return customColors; }
		}
		internal static List<Color> SystemColorList
		{
			get { return availableColors; }
		}

		#endregion
		#region ** ctor

		static ColorListBox()
		{
			customColors = new List<Color>();
			availableColors = new List<Color>();
			//
			customColors = GetColors(typeof(Color));
			customColors.Sort(new ByHueComparer());
			availableColors = GetColors(typeof(SystemColors));
			availableColors.Sort(new ByNameComparer());
			//
			nullName = StringHelper.AutomaticColor;
		}
		public ColorListBox()
		{
			this.DrawMode = DrawMode.OwnerDrawFixed;
			this.IntegralHeight = false;
			//
			this.UpdateItemHeight();
		}

		#endregion
		#region ** methods

		private static List<Color> GetColors(Type type)
		{
			// Together these two flags equal MethodAttributes.Public, so the test accepts only
			// getters that are both public and static.
			const MethodAttributes attributes = MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Static;
			//
			PropertyInfo[] pis = type.GetProperties();
			List<Color> list = new List<Color>();
			for (int i = 0; i < pis.Length; i++)
			{
				PropertyInfo pi = pis[i];
				if (pi.PropertyType == typeof(Color))
				{
					MethodInfo method = pi.GetGetMethod();
					if (method != null && (method.Attributes & attributes) == attributes)
					{
						object[] args = null;
						// Static getters need no instance, hence the null target.
						list.Add((Color)pi.GetValue(null, args));
					}
				}
			}
			return list;
		}
		private static string ColorToString(Color value)
		{
			return (string)new ColorConverter().ConvertTo(null, CultureInfo.InvariantCulture, value, typeof(string));
		}
		private static Color ColorFromString(string s)
		{
			return (Color)new ColorConverter().ConvertFrom(null, CultureInfo.InvariantCulture, s);
		}
		/// <summary>
		/// An empty color shows the fallback name, which defaults to the automatic-color text, and
		/// a named color shows its name. Other colors list their components: opaque (10,20,30)
		/// gives "10; 20; 30", and alpha 128 gives "128; 10; 20; 30".
		/// </summary>
		private static string FormatColor(Color value, string nullColorName)
		{
			if (String.IsNullOrEmpty(nullColorName)) nullColorName = ColorListBox.nullName;
			if (value.IsEmpty) return nullColorName;
			//
			if (value.IsNamedColor) return value.Name;
			//
			if (value.A == 255)
				return string.Format("{0}; {1}; {2}", value.R, value.G, value.B);
			else
				return string.Format("{0}; {1}; {2}; {3}", value.A, value.R, value.G, value.B);
		}

		private void UpdateItemHeight()
		{
			// Row height follows the font, so a 15-pixel font gives 20-pixel rows. OnFontChanged
			// reruns this.
			ItemHeight = this.Font.Height + 5;
		}
		private void FillList(List<Color> source)
		{
			BeginUpdate();
			Items.Clear();
			if (source != null)
			{
				foreach (Color item in source)
					if (this._exclude == null || this._exclude.IndexOf(item) == -1)
						Items.Add(new ColorItem(item));
			}
			EndUpdate();
		}
		private ColorItem GetColorItem(int index)
		{
			if (index < 0 || index >= Items.Count) return ColorItem.Empty;
			// A row that is neither a ColorItem nor a string reads as an empty entry, because the
			// as cast yields null.
			if (Items[index] is ColorItem) return (ColorItem)Items[index];
			return ColorItem.Parse(Items[index] as string);
		}
		private void EnsureVisible(int index)
		{
			// Scrolls only when needed. With a 100-pixel client and 20-pixel rows, five rows fit,
			// so selecting index 7 from TopIndex 0 sets TopIndex to 7 - 5 = 2.
			if (index < this.TopIndex)
				this.TopIndex = index;
			else if (index > (this.TopIndex + this.ClientSize.Height / this.ItemHeight))
				this.TopIndex = index - this.ClientSize.Height / this.ItemHeight;
		}
		private void OnColorCollectionChanged()
		{
			// A Source value outside these three leaves the rows unchanged.
			switch (Source)
			{
				case ColorSource.None:
					this.FillList(null);
					break;
				case ColorSource.ColorTable:
					this.FillList(availableColors);
					break;
				case ColorSource.NamedColorList:
					this.FillList(customColors);
					break;
			}
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			//
			ColorItem colorItem = this.GetColorItem(e.Index);
			Rectangle colorBox = new Rectangle();
			colorBox.X = e.Bounds.Left + itemBoxMargin;
			colorBox.Y = e.Bounds.Top + itemBoxMargin;
			// The swatch is square and inset by 2 pixels, so a 20-pixel row gives a 16x16 box.
			// With Bounds.Left at 0, the text starts at 18 + 4 = 22.
			colorBox.Height = e.Bounds.Height - itemBoxMargin - itemBoxMargin;
			colorBox.Width = colorBox.Height;
			Rectangle textRect = new Rectangle();
			textRect.X = e.Bounds.Left + colorBox.Right + itemBoxTextMargin;
			textRect.Y = e.Bounds.Top;
			textRect.Width = e.Bounds.Width - textRect.X - 2;
			textRect.Height = e.Bounds.Height;
			C1ColorPickerDropDownForm form = this.TopLevelControl as C1ColorPickerDropDownForm;
			if (form != null)
			{
				C1ColorPicker picker = form.OwnerControl as C1ColorPicker;
				if(picker != null && picker.SelectionView == SelectionView.LeftBorderLine)
				{
					// The swatch moves right to make room for the indicator. The text rectangle
					// was computed earlier and stays where it is.
					colorBox.X += itemIndicatorMargin;
					// Only the row equal to the picker's current color gets a one-pixel line at
					// its left edge, drawn in the picker's FocusedColor.
					if(picker.Color == colorItem.Value)
					{
						Rectangle borderLine = new Rectangle();
						borderLine.X = e.Bounds.Left;
						borderLine.Y = e.Bounds.Top + itemIndicatorMargin;
						borderLine.Height = e.Bounds.Height - itemIndicatorMargin - itemIndicatorMargin;
						borderLine.Width = 1;
						//
						BorderMetrics.DrawColorBox(e.Graphics, picker.FocusedColor, false, borderLine);
					}
				}
			}
			//
			BorderMetrics.DrawColorBox(e.Graphics, colorItem.Value, true, colorBox);
			// Selected rows use the highlight text color to stand out against the background drawn
			// by DrawBackground.
			TextRenderer.DrawText(e.Graphics, colorItem.GetDisplayText(), this.Font, textRect,
				(e.State & DrawItemState.Selected) != 0 ? SystemColors.HighlightText : this.ForeColor,
				TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
			if ((e.State & DrawItemState.Focus) != 0)
				ControlPaint.DrawFocusRectangle(e.Graphics, e.Bounds);
			base.OnDrawItem(e);
		}
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			this.UpdateItemHeight();
		}

		#endregion
		#region ** comparers

		internal class ByNameComparer : IComparer<Color>
		{
			public int Compare(Color x, Color y)
			{
				// This is a case-sensitive comparison of color names in the invariant culture.
				return string.Compare(x.Name, y.Name, false, CultureInfo.InvariantCulture);
			}
		}
		private class ByHueComparer : IComparer<Color>
		{
			public int Compare(Color x, Color y)
			{
				byte a1 = x.A;
				byte a2 = y.A;
				float hue1 = x.GetHue();
				float hue2 = y.GetHue();
				float saturation1 = x.GetSaturation();
				float saturation2 = y.GetSaturation();
				float brightness1 = x.GetBrightness();
				float brightness2 = y.GetBrightness();

				// Rounding to six decimals stops tiny floating-point differences from separating
				// otherwise equal components.
				hue1 = (float)System.Math.Round(hue1, 6, System.MidpointRounding.ToEven);
				hue2 = (float)System.Math.Round(hue2, 6, System.MidpointRounding.ToEven);
				saturation1 = (float)System.Math.Round(saturation1, 6, System.MidpointRounding.ToEven);
				saturation2 = (float)System.Math.Round(saturation2, 6, System.MidpointRounding.ToEven);
				brightness1 = (float)System.Math.Round(brightness1, 6, System.MidpointRounding.ToEven);
				brightness2 = (float)System.Math.Round(brightness2, 6, System.MidpointRounding.ToEven);

				int result = 0;
				// Alpha decides first, then hue, saturation and brightness. Colors equal on all
				// four compare as 0.
				if (a1 < a2) result = -1;
				else if (a1 > a2) result = 1;
				else if (hue1 < hue2) result = -1;
				else if (hue1 > hue2) result = 1;
				else if (saturation1 < saturation2) result = -1;
				else if (saturation1 > saturation2) result = 1;
				else if (brightness1 < brightness2) result = -1;
				else if (brightness1 > brightness2) result = 1;

				return result;
			}
		}

		#endregion
	}
}
