using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Win.C1List.Localization;
using C1.Win.C1List.Util;

namespace C1.Win.C1List
{
	#region ValueItem class
	/// <summary>
	/// Represents a value/display value pair. 
	/// Multiple ValueItem instances can be stored in the ValueItemCollection.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ValueItem
	{
		internal ValueItems m_owner;
		private void notify()
		{
			if (m_owner != null) m_owner.OnChanged();
		}
		private string _value;
		private object _displayValue;
		private int _imageIndex;

		/// <summary>
		/// Creates instance of ValueItem class.
		/// </summary>
		public ValueItem()
		{
			_value = "";
			_displayValue = "";
		}

		internal ValueItem DesignClone()
		{
			// The clone keeps the same owner and shares the DisplayValue object.
			return new ValueItem{m_owner = m_owner,_value = _value,_displayValue = _displayValue,_imageIndex = _imageIndex};
		}

		/// <summary>
		/// Creates instance of ValueItem class.
		/// </summary>
		/// <param name="value">The value of this item.</param>
		/// <param name="displayValue">The display value of this item.</param>
		public ValueItem(string value, object displayValue)
		{
			_value = value;
			_displayValue = displayValue;
		}

		/// <summary>
		/// Restores an image display value from the frame's image list after loading. Index 0 is
		/// treated as "no image", so only nonzero indexes are restored.
		/// </summary>
		internal void Attach(ValueItems owner)
		{
			m_owner = owner;
			ListBase.Frame frame = m_owner.m_owner.m_owner;
			if (_imageIndex != 0)
			{
				_displayValue = frame.m_propImages[_imageIndex];
			}
		}

		/// <summary>
		/// Returns a string that displays value and display value, if any.
		/// </summary>
		/// <returns>A String that represents the current Object.</returns>
		public override string ToString()
		{
			string s = _value;
			if (_displayValue != null) s += " (" + _displayValue.ToString() + ")";
			return s;
		}

		/// <summary>
		/// Sets or retrieves the raw (untranslated) value of this item.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		[C1Description("ValueItems.Value", "Sets or retrieves the raw (untranslated) value of this item.")]
		public string Value
		{
			get { return _value; }
			set 
			{
				if (_value != value)
				{
					_value = value;
					notify(); 
				}
			}
		}

		/// <summary>
		/// Sets or retrieves the formatted (display) value of this item.
		/// </summary>
		[Editor("System.Drawing.Design.ImageEditor, System.Drawing.Design", typeof(UITypeEditor))]
		[TypeConverter(typeof(BitmapTypeConverter))] 
		[C1Description("ValueItems.DisplayValue", "Sets or retrieves the formatted (display) value of this item.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object DisplayValue
		{
			get { return _displayValue; }
			set 
			{
				// Compared by reference, so assigning an equal but separate object still raises
				// the change notification.
				if (_displayValue != value)
				{
					_displayValue = value;
					notify(); 
				}
			}
		}

		/// <summary>
		/// We need images to be serialized in code, not in resx.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(0)]
		protected int ImgIdx
		{
			// Recomputed from the current DisplayValue on every read: 0 when it is not an Image,
			// otherwise its position in the frame's image list, or -1 when the image is not in
			// that list. Requires the owner chain up to the frame to be set.
			get 
			{
				_imageIndex = 0;
				Image image = _displayValue as Image;
				if (image != null)
				{
					_imageIndex = m_owner.m_owner.m_owner.m_propImages.IndexOf(image);
				}
				return _imageIndex;
			}
			set
			{
				_imageIndex = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue("")]
		protected string dispVal
		{
			get
			{
				// Only a string display value is written here; images are written through ImgIdx
				// instead.
				if(_displayValue != null && _displayValue.GetType() == typeof(string))
				{
					return _displayValue.ToString();
				}
				return "";
			}
			set 
			{
				_displayValue = value;
			}
		}
	}
	#endregion

	#region ValueItems class
	/// <summary>
	/// Represents value translation and validation infromation for the column.
	/// </summary>
	[TypeConverter(typeof(GenericTypeConverter))] 
	public class ValueItems
	{
		internal C1DataColumn m_owner;
		const AlignVertEnum ImageAligment = AlignVertEnum.Center;
		const int ImageOffset = 1;
		const int FontOffset = 1;

		internal ValueItems DesignClone()
		{
			return new ValueItems{_values = _values.DesignClone(),_annotatePicture = _annotatePicture,
				_cycleOnClick = _cycleOnClick,_maxComboItems = _maxComboItems,
				_presentation = _presentation,_validate = _validate,_translate = _translate,
				_defaultItem = _defaultItem};
		}

		internal void SetDesignProp(ValueItems vis)
		{
			this.CycleOnClick = vis.CycleOnClick;
			this.AnnotatePicture = vis.AnnotatePicture;
			this.MaxComboItems = vis.MaxComboItems;
			this.Presentation = vis.Presentation;
			this.Translate = vis.Translate;
			this.Validate = vis.Validate;
			this._defaultItem = vis._defaultItem;
			this._values.SetDesignProp(vis._values);
		}

		internal ValueItems()
		{
			_values = new ValueItemCollection(this);
		}

		internal ValueItems(C1DataColumn owner)
		{
			this._values = new ValueItemCollection(this);
			this.m_owner = owner;
		}

		/// <summary>
		/// Re-links every item to this instance and reapplies the stored presentation.
		/// </summary>
		internal void Attach(C1DataColumn owner)
		{
			this.m_owner = owner;
			this._values.Attach(this);
			SetPresentation(_presentation);
		}

		internal void OnChanged()
		{
			if (m_owner != null)
			{
				m_owner.OnChanged();
			}
		}

		// look up real value based on display value
		internal string getValue(string dispValue)
		{
			foreach (ValueItem vi in _values)
			{
				if (vi.DisplayValue != null && vi.DisplayValue.ToString() == dispValue)
				{
					return vi.Value;
				}
			}
			return dispValue;
		}
		#region translate and validate

		/// <summary>
		/// Scans the whole list without stopping, so with duplicate values the last match wins.
		/// With no match it falls back to DefaultItem. The collection indexer returns null for an
		/// out-of-range default, so the result can still be null.
		/// </summary>
		internal ValueItem TranslateValue(string val)
		{
			ValueItem vi = null;
			foreach (ValueItem tmp in _values)
			{
				if (tmp.Value == val)
				{
					vi = tmp;
				}
			}
			if (vi==null && _defaultItem != -1)
			{
				// return default item
				vi = _values[_defaultItem];
			}
			return vi;
		}

		/// <summary>
		/// Picks the item a click should switch to. For values A, B, C: from B it returns C; from C
		/// it returns A when CycleOnClick is set, otherwise null. An unknown value returns the
		/// default item, or the first item when there is no default. An empty collection returns
		/// null.
		/// </summary>
		internal ValueItem FindNextSwitchable(string val)
		{
			ValueItem vi = null;
			foreach (ValueItem tmp in _values)
			{
				if (tmp.Value == val)
				{
					vi = tmp;
				}
			}
			// not exactly what initial value, change it to default
			if (vi == null && _defaultItem != -1)
			{
				vi = _values[_defaultItem];
				// the current value found. Get particular next or first item, if at the end
			}
			else if (vi != null)
			{
				int index = _values.IndexOf(vi);
				if (index < _values.Count - 1)
				{
					vi = _values[index + 1];
				}
				else if (_cycleOnClick)
				{
					vi = _values[0];
				}
				else
				{
					vi = null;
				}
			}
			else if (_values.Count > 0)
			{
				vi = _values[0];
			}
			return vi;
		}
		#endregion

		#region Drawing

		internal void Draw(Graphics g, string val, Rectangle r, Style style)
		{
			if (_presentation == PresentationEnum.RadioButton)
			{
				DrawRadioValues(g, val, r, style);
			}
			else if (_presentation == PresentationEnum.CheckBox)
			{
				DrawCheckboxValue(g, val, r, style);
			}
			else
			{
				DrawValue(g, val, r, style);
			}
		}

		internal object getDisplayValue(string stV)
		{
			ValueItem vi = TranslateValue(stV);
			if(vi != null)
			{
				return UITranslation(vi);
			} 
			return stV;
		}

		/// <summary>
		/// With Translate off, the raw Value string is shown even when a DisplayValue exists.
		/// </summary>
		private object UITranslation(ValueItem vi)
		{
			if (_translate)
				return vi.DisplayValue;
			return vi.Value;
		}

		/// <summary>
		/// Lays out one rectangle per value in m_childrenBounds, relative to the cell's top-left
		/// corner, and returns the offset that aligns the whole block inside innerBounds. The row
		/// count is the cell height divided by the font height plus 2 px of padding; for a 40 px
		/// cell and a 13 px font that is 40 / 15 = 2 rows.
		/// </summary>
		private Point MeasureChildren(Graphics g, Style cs, Rectangle innerBounds)
		{
			int numRows;
			int itemWidth = 0;
			Rectangle m_childBounds = Rectangle.Empty;
			// in case not enough height, at least one row
			numRows = innerBounds.Height / (cs.Font.Height + FontOffset * 2);
			if (numRows < 1) numRows = 1;
			for (int i = 0; i < _values.Count; i++)
			{
				object text = UITranslation(_values[i]);
				if (text == null) text = "";
				// size we need to accommodate the item
				Size size = Size.Empty;
				if (text is Image)
				{
					size.Width = ((Image)text).Width;
					size.Height = ((Image)text).Height;;
				}
				else
				{
					// if width restricted, simple text wraps
					SizeF sf = g.MeasureString(text.ToString(), cs.Font);
					size.Width = (int)sf.Width;
					size.Height = (int)sf.Height;
				}
				// padding for the word-wrap and to make text not look 'squeezed'
				size.Height += FontOffset * 2;
				size.Width += ImageOffset;
				// if only 1 row, position horizontally
				if (numRows == 1)
				{
					// Single-row layout goes left to right. The extra 14 px holds the 13 px radio
					// glyph plus a 1 px gap; the drawing code skips the same 14 px before the
					// text.
					m_childBounds.Width = size.Width + 14;
					m_childBounds.Height = size.Height;
					m_childrenBounds[i] = m_childBounds;
					m_childBounds.X = m_childBounds.Right;
				}
				else
				{
					if (size.Width > itemWidth) itemWidth = size.Width;
				}
			}

			if (numRows != 1) 
			{
				// In the vertical layout every item gets the width of the widest item plus the
				// same 14 px glyph allowance, so the columns stay even.
				itemWidth += 14;
				int bottom = 0;
				// Rows here are one font height plus 1 px, not the padded measured height, so rows
				// are packed tighter than the count above assumes.
				int itemHeight = cs.Font.Height + FontOffset;

				// otherwise, position vertically, wrapping if necessary
				for (int i=0; i<_values.Count; i++)
				{
					m_childBounds.Width = itemWidth;
					m_childBounds.Height = itemHeight;
					if (m_childBounds.Bottom > bottom)
					{
						bottom = m_childBounds.Bottom;
					}
					m_childrenBounds[i] = m_childBounds;
					m_childBounds.Y += itemHeight;
					// Wrap to a new column once the next slot would pass the cell height. The
					// comparison uses the cell height because the child bounds start at 0.
					if (m_childBounds.Bottom > innerBounds.Height)
					{
						m_childBounds.Y = 0;
						m_childBounds.X += itemWidth;
					}
				}
				// After a wrap Top is back at 0, so the height becomes the lowest bottom reached
				// across all columns.
				m_childBounds.Height = bottom - m_childBounds.Top;
			}

			// now translate the entire array if necessary 
			Point translate = Point.Empty;
			// The offset is applied only when the block is smaller than the cell. For example, a
			// 100 px wide cell holding a 60 px block gets X = 20 when centered and X = 40 when
			// far-aligned.
			if (m_childBounds.Right < innerBounds.Width)
			{
				if (cs.HorizontalAlignment == AlignHorzEnum.Center)
				{
					translate.X = (innerBounds.Width - m_childBounds.Right) / 2;
				}
				else if (cs.HorizontalAlignment == AlignHorzEnum.Far)
				{
					translate.X = innerBounds.Width - m_childBounds.Right;
				}
			}
			if (m_childBounds.Bottom < innerBounds.Height)
			{
				if (cs.VerticalAlignment == AlignVertEnum.Center)
				{
					translate.Y = (innerBounds.Height - m_childBounds.Bottom) / 2;
				}
				else if (cs.VerticalAlignment == AlignVertEnum.Bottom)
				{
					translate.Y = innerBounds.Height - m_childBounds.Bottom;
				}
			}

			return translate;
		}

		private void AlignVert(ref Rectangle smaller, ref Rectangle larger, AlignVertEnum align)
		{
			switch (align)
			{
				case AlignVertEnum.Bottom:
					smaller.Y = larger.Bottom - smaller.Height;
					break;
				case AlignVertEnum.Center:
					// Centering adds ImageOffset, moving the glyph 1 px down. For example, a Top
					// of 10, a height of 20 and a smaller height of 13 give Y = 10 + 3 + 1 = 14.
					smaller.Y = larger.Top + (larger.Height - smaller.Height) / 2 + ImageOffset;
					break;
				case AlignVertEnum.Top:
					smaller.Y = larger.Top;
					break;
			}
		}

		private void AlignHorz(ref Rectangle smaller, ref Rectangle larger, AlignHorzEnum align)
		{
			switch(align)
			{
				case AlignHorzEnum.Center:
					smaller.X = larger.Left + (larger.Width - smaller.Width) / 2;
					break;
				// General alignment is handled the same as Far.
				case AlignHorzEnum.General:
				case AlignHorzEnum.Far:
					smaller.X = larger.Right - smaller.Width;
					break;
				case AlignHorzEnum.Near:
					smaller.X = larger.Left;
					break;
			}
		}

		/// <summary>
		/// Bounds cache filled by MeasureChildren and read right after it by drawing and hit
		/// testing. Both must run MeasureChildren with the same style and cell so the indexes line
		/// up with _values.
		/// </summary>
		private const int ITEM_SIZE = 50;
		private Rectangle[] m_childrenBounds = new Rectangle[ITEM_SIZE];

		/// <summary>
		/// Draws every value as a radio button, checking the one that matches val, or the default
		/// item when nothing matches. The clip is narrowed to the cell and restored before
		/// returning.
		/// </summary>
		internal int DrawRadioValuesInt(Graphics g, string val, Rectangle cellRect, Style style)
		{
			int hitIdx = -1;
			if (_values.Count < 1)
			{
				style.Draw(g, cellRect, val);
				return hitIdx;
			}
			Region save = g.Clip;
			RectangleF clipR = g.ClipBounds;
			clipR.Intersect(cellRect);
			g.IntersectClip(clipR);

			// align everything
			Point translate = MeasureChildren(g, style, cellRect);

			ValueItem vi = TranslateValue(val);
			if (vi == null && DefaultItem != -1)
			{
				vi = _values[DefaultItem];
			}

			for (int i = 0; i < _values.Count; i++)
			{
				Rectangle r = m_childrenBounds[i];
				r.Y += cellRect.Top + translate.Y ;
				r.X += cellRect.Left + translate.X;
				ButtonState brushStyle = ButtonState.Normal; 
				if (_values[i] == vi) brushStyle = ButtonState.Checked;

				{
					// align radio button and text to the top of the rectangle
					Rectangle checkR = r;
					checkR.Width = 13; checkR.Height = 13;
					if (C1.Win.C1List.Util.C1XpTheme.Available)
					{
						// Hot stated?
						ThemeStateEnum state = ThemeStateEnum.Normal;
						// Mouse position is converted to the list control's client coordinates so
						// it can be compared with the glyph rectangle, which is in the same space
						// as cellRect.
						Point mp = Control.MousePosition;
						Point clientMP = m_owner.m_owner.PointToClient(mp);
						if (checkR.Contains(clientMP))
						{
							state = ThemeStateEnum.Hot;
							if (Control.MouseButtons == MouseButtons.Left) state = ThemeStateEnum.Pressed;
						}

						// Check state
						CheckState checkState = CheckState.Unchecked;
						if (brushStyle == ButtonState.Checked) checkState = CheckState.Checked;

						// draw themed radio button
						m_owner.m_owner._theme.DrawRadioButton(g, checkR, state, checkState);
					}
					else
					{
						ControlPaint.DrawRadioButton(g, checkR, ButtonState.Flat | brushStyle);
					}
					object text = UITranslation(_values[i]);
					if (text == null) text = "";

					// Skip past the glyph by the same 14 px MeasureChildren reserved, so the text
					// lands inside the measured slot.
					r.X += 14; r.Width -= 14; 
					if (text is Image)
					{
						g.DrawImage(text as Image, r);
					}
					else
					{
						Brush brush = new SolidBrush(style.ForeColor);
						// just draw string at its start with desired font size, style and color
						g.DrawString(text.ToString(), 
							style.Font, 
							brush, 
							r
							);
						brush.Dispose();
					}
				}

			}
			g.Clip = save;
			return hitIdx;
		}

		internal void DrawRadioValues(Graphics g, string Value, Rectangle Bounds, Style style)
		{
			if (!m_owner.m_owner.m_views.CurrentView._redrawHit)
				style.Draw(g, Bounds, "");
			DrawRadioValuesInt(g, Value, Bounds, style);
		}

		/// <summary>
		/// The text drawn is chosen in this order: matched item, then the default item, then the
		/// raw value. An Image result goes onto the passed style's ForegroundImage, so the style
		/// object is changed by this call.
		/// </summary>
		internal void DrawValue(Graphics Graphics, string val, Rectangle cellRect, Style style)
		{
			object draw = null;
			ValueItem vi = TranslateValue(val);
			if (vi != null)
			{
				draw = UITranslation(vi);
				// if we are annotating, concatenate values into text, assumes image is at the beginning
			} 
			else if (DefaultItem != -1 && DefaultItem < _values.Count)
			{
				vi = _values[DefaultItem];
				draw = UITranslation(vi);
			} 
			else
			{
				// use the raw value
				draw = val;
			}
			string text = "";
			if (draw is Image)
			{
				style.ForegroundImage = (Image)draw;
				// With AnnotatePicture set, the raw value is drawn as text next to the image;
				// otherwise the image is drawn alone.
				if (_annotatePicture)
				{
					text = val;
				}
			} 
			else
			{
				// set the text
				text = draw == null ? null : draw.ToString();
			}

			style.Draw(Graphics, cellRect, text);
		}

		/// <summary>
		/// The check state comes from the item's string DisplayValue when one matches, otherwise
		/// from the raw value. The text is compared upper-cased with the invariant culture, so
		/// "False", "false" and "FALSE" all match.
		/// </summary>
		internal void DrawCheckboxValue(Graphics Graphics, string val, Rectangle Bounds, Style style)
		{
			if (!m_owner.m_owner.m_views.CurrentView._redrawHit)
				style.Draw(Graphics, Bounds, "");
			ValueItem vi = TranslateValue(val);

			// The glyph is 13 px square, shrunk to fit a cell smaller than that.
			int iw = System.Math.Min(13, Bounds.Width);
			int ih = System.Math.Min(13, Bounds.Height);
			Rectangle cellRect = new Rectangle(Bounds.X, Bounds.Y, iw, ih);
			AlignVert(ref cellRect, ref Bounds, style.VerticalAlignment);
			AlignHorz(ref cellRect, ref Bounds, style.HorizontalAlignment);

			string displayText;
			// take care of localized text that is good here, but the actual enum value needs to be used
			if (vi != null && vi.DisplayValue is string)
			{
				displayText = ((string)vi.DisplayValue).ToUpper(System.Globalization.CultureInfo.InvariantCulture);
			}
			else
			{
				displayText = val.ToUpper(System.Globalization.CultureInfo.InvariantCulture);
			}
			ButtonState state;
			// unlocalized values here, because this is the values that are actually being translated
			if (displayText == "INDETERMINATE")
			{
				state = ButtonState.Checked | ButtonState.Inactive;
			}
			else if (displayText == "FALSE" || displayText == "NO" || (displayText.Length==0) || displayText=="0")
			{
				state = ButtonState.Normal;
			}
			else
			{
				state = ButtonState.Checked;
			}

			if (m_owner.m_owner.m_flatMode == FlatModeEnum.System && 
				C1.Win.C1List.Util.C1XpTheme.Available)
			{
				// Hot stated?
				ThemeStateEnum ctlState = ThemeStateEnum.Normal;
				Point mp = new Point(Control.MousePosition.X, Control.MousePosition.Y); 
				Point clientMP = m_owner.m_owner.PointToClient(mp);
				// The hot area is inset 1 px on each side, so the glyph's border does not trigger
				// the hover state.
				Rectangle hotR = new Rectangle(cellRect.Left + 1, cellRect.Top + 1, iw - 2, ih -2);
				if (hotR.Contains(clientMP))
				{
					ctlState = ThemeStateEnum.Hot;
					if (Control.MouseButtons == MouseButtons.Left) ctlState = ThemeStateEnum.Pressed;
				}

				// Check state
				CheckState checkState = CheckState.Checked;
				// This must give the same result as the ButtonState mapping above, so that the
				// themed and unthemed glyphs agree.
				if (displayText == "INDETERMINATE")
					checkState = CheckState.Indeterminate;
				else if (displayText == "FALSE" || displayText == "NO" || (displayText.Length==0) || displayText=="0")
					checkState = CheckState.Unchecked;

				// draw themed checkbox
				m_owner.m_owner._theme.DrawCheckBox(Graphics, cellRect, ctlState, checkState);
			}
			else
			{
				ControlPaint.DrawCheckBox(Graphics, cellRect, ButtonState.Flat | state);
			}
		}

		/// <summary>
		/// Must place the 13 px box exactly as DrawCheckboxValue does, or clicks will miss the
		/// drawn glyph. Alignment here runs against the style's content rectangle.
		/// </summary>
		internal bool HitTestCheckBox(Point p, Rectangle cellRect, Graphics g, Style style)
		{
			if (_presentation == PresentationEnum.CheckBox)
			{
				cellRect = style.ContentRect(cellRect);
				Rectangle valRect = new Rectangle(cellRect.X, cellRect.Y, 13, 13);
				AlignVert(ref valRect, ref cellRect, style.VerticalAlignment);
				AlignHorz(ref valRect, ref cellRect, style.HorizontalAlignment);
				if (valRect.Contains(p)) return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the first value whose measured slot contains the point, or null. It relies on
		/// the same layout the radio drawing uses.
		/// </summary>
		internal ValueItem GetHitTarget(
			int Xpos, 
			int Ypos, 
			Rectangle cellRect,
			Graphics g, 
			Style style
			)
		{
			ValueItem hit = null;
			Point translate = MeasureChildren(g, style, cellRect);
			for (int i = 0; i < _values.Count; i++)
			{
				Rectangle r = m_childrenBounds[i];
				r.Y += cellRect.Top + translate.Y;
				r.X += cellRect.Left + translate.X;

				if (r.Contains(Xpos, Ypos)) 
				{
					hit = _values[i];
					break;
				}
			}

			return hit;
		}
		#endregion

		bool _annotatePicture = false;
		/// <summary>
		/// When displaying a DisplayValue that contains an image, 
		/// set to true to display both the actual value and the image.
		/// </summary>
		[DefaultValue(false)] 
		[C1Description("ValueItems.AnnotatePicture", "True to display both value and display value.")]
		[System.Xml.Serialization.XmlAttribute]
		public bool AnnotatePicture
		{
			get { return _annotatePicture; }
			set { if (_annotatePicture != value) { _annotatePicture = value; OnChanged(); } }
		}
		
		bool _cycleOnClick = false;
		/// <summary>
		/// Set to true to allow cycling through values by clicking on a cell in the column,
		/// letting the user select one of the valid values. You may also want to set Focusable
		/// to false on the column to prevent the editor from displaying, depending on the 
		/// requirements of your application.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("ValueItems.CycleOnClick", "Sets or retrieves whether user can cycle through values by clicking on a cell in the column.")]
		[System.Xml.Serialization.XmlAttribute]
		internal bool CycleOnClick
		{
			get { return _cycleOnClick; }
			set { _cycleOnClick = value; }
		}
			
		int _defaultItem = -1;
		/// <summary>
		/// Default ValueItem from ValueItemCollection for invalid or missing values, or -1.
		/// Note that setting this property is only valid when Validate is set to true.
		/// </summary>
		[DefaultValue(-1)]
		[C1Description("ValueItems.DefaultItem", "Sets or retrieves the index of default ValueItem or -1 if no default.")]
		[System.Xml.Serialization.XmlAttribute]
		public int DefaultItem
		{ 
			get 
			{ 
				return _defaultItem; 
			}
			// The range check runs only once the owning column has its own owner. Before that any
			// value is stored, and values below -1 are never rejected.
			set 
			{ 
				if (_defaultItem != value) 
				{ 
					if (m_owner != null && m_owner.m_owner != null && value > _values.Count - 1)
						throw new ArgumentOutOfRangeException("InvalidArgument");
					_defaultItem = value; 
					OnChanged(); 
				}
			}
		}

		int _maxComboItems = 5;
		[DefaultValue(5)] 
		[System.Xml.Serialization.XmlAttribute]
		internal int MaxComboItems
		{
			get { return _maxComboItems; }
			set { _maxComboItems = value; }
		}

		PresentationEnum _presentation = PresentationEnum.Normal;
		private void SetPresentation(PresentationEnum presentation)
		{
			this._presentation = presentation;
		}
		/// <summary>
		/// Indicates how ValueItems are displayed.
		/// </summary>
		[DefaultValue(PresentationEnum.Normal)] 
		[C1Description("ValueItems.Presentation", "Sets or retrieves how ValueItems are displayed.")]
		[System.Xml.Serialization.XmlAttribute]
		public PresentationEnum Presentation
		{ 
			get 
			{ 
				return _presentation; 
			}
			set 
			{ 
				if (_presentation != value)
				{
					SetPresentation(value);
					OnChanged();
				}
			}
		}

		bool _translate = false;
		/// <summary>
		/// Set to true to have data values in the column be translated using ValueItems.
		/// </summary>
		[DefaultValue(false)] 
		[C1Description("ValueItems.Translate", "Sets or retrieves whether or not data values in the column are translated using ValueItems.")]
		[System.Xml.Serialization.XmlAttribute]
		public bool Translate
		{ 
			get 
			{ 
				return _translate; 
			}
			// Raises the change notification even when the value is unchanged, unlike
			// AnnotatePicture and Presentation.
			set 
			{ 
				_translate = value; 
				OnChanged(); 
			}
		}

		bool _validate = false;
		/// <summary>
		/// Set to true to have input values in the column be validated using the 
		/// ValueItemCollection, rejecting unlisted values. You should only use this option
		/// for controlled or pick lists. To validate normal string values, use the 
		/// masking features, or handle the Validating event directly.
		/// </summary>
		[DefaultValue(false)] 
		[C1Description("ValueItems.Validate", "Sets or retrieves whether input values are validated using the ValueItemCollection.")]
		[System.Xml.Serialization.XmlAttribute]
		public bool Validate
		{ 
			get 
			{ 
				return _validate; 
			}
			set 
			{ 
				_validate = value; 
			}
		}

		ValueItemCollection _values;
		/// <summary>
		/// Collection of Value/DisplayValue pairs.
		/// </summary>
		[C1Description("ValueItems.Values", "Returns a collection of Value/DisplayValue pairs.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ValueItemCollection Values
		{
			get { return _values; }
		}

		/// <summary>
		/// Contains a value list for CodeDom serialization.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1.Win.C1List.Util.Xml.Serialization.TypeSerialization(C1.Win.C1List.Util.Xml.Serialization.TypeSerialization.FullName)]
		[C1.Win.C1List.Util.Xml.Serialization.CollectionElementType(typeof(ValueItem))]
		protected ValueItemCollection internalValues
		{
			get { return _values; }
			set { _values = value; }
		}
	}
	#endregion // end value items class

	#region ValueItemCollection class
	/// <summary>
	/// Contains a collection of ValueItem objects which contain value/display value pairs.
	/// </summary>
	public class ValueItemCollection : CollectionBase
	{
		internal ValueItems m_owner;

		internal ValueItemCollection()
		{
		}

		internal ValueItemCollection(ValueItems owner)
		{
			m_owner = owner;
		}

		internal void Attach(ValueItems owner)
		{
			m_owner = owner;
			foreach (ValueItem vi in this)
			{
				vi.Attach(m_owner);
			}
		}

		internal ValueItemCollection DesignClone()
		{
			ValueItemCollection vic = new ValueItemCollection();
			foreach (ValueItem vi in this)
			{
				vic.Add(vi.DesignClone());
			}
			return vic;
		}

		/// <summary>
		/// Appends copies of viCol's items after any items already present, sharing each
		/// DisplayValue object. An empty viCol leaves this collection as it is.
		/// </summary>
		internal void SetDesignProp(ValueItemCollection viCol)
		{
			if (viCol.Count > 0)
			{
				for (int i=0;i<viCol.Count;i++)
				{
					ValueItem vi = new ValueItem();
					vi.Value = viCol[i].Value;
					vi.DisplayValue = viCol[i].DisplayValue;
					this.Add(vi);
				}
			}
		}

		/// <summary>
		/// Returns ValueItem instance at the specified index.
		/// </summary>
		/// <param name="index">Index of item to be returned.</param>
		public ValueItem this[int index]
		{
			// Out-of-range reads return null instead of throwing; the lookup and drawing code
			// depends on this for DefaultItem.
			get	
			{
				if (index < 0 || index > InnerList.Count - 1)
					return null;
				return ((ValueItem)InnerList[index]);
			}
			set 
			{
				if (value != null)
				{
					value.m_owner = m_owner;
				}
				InnerList[index] = value;
			}
		}
		/// <summary>
		/// Adds ValueItem to the end of the collection.
		/// </summary>
		/// <param name="vi">ValueItem instance to be added.</param>
		/// <returns>Index of added ValueItem.</returns>
		public int Add(ValueItem vi)
		{
			// Goes through InnerList, so CollectionBase's OnInsert hook does not run and no change
			// notification is raised. OnInsert covers additions made through the IList interface.
			vi.m_owner = m_owner;
			return InnerList.Add(vi);
		}

		protected override void OnInsert(int index, object value)
		{
			ValueItem vi = (ValueItem) value;
			vi.m_owner = m_owner;
		}

		/// <summary>
		/// Inserts ValueItem to the collection at the desired position.
		/// </summary>
		/// <param name="index">Index for the inserted element.</param>
		/// <param name="vi">ValueItem instance to be inserted.</param>
		public void Insert(int index, ValueItem vi)
		{
			vi.m_owner = m_owner;
			InnerList.Insert(index, vi);
		}

		/// <summary>
		/// Returns the index of the desired ValueItem.
		/// </summary>
		/// <param name="vi">ValueItem to search for.</param>
		/// <returns>Zero based index of desired element. -1 if not found.</returns>
		public int IndexOf(ValueItem vi)
		{
			return InnerList.IndexOf(vi);
		}
	}
	#endregion
		
	#region C1DataColumnCollection
	/// <summary>
	/// Contains a collection of C1DataColumn objects.
	/// </summary>
	[Editor(typeof(C1.Win.C1List.Design.GridColumnEditor), typeof(UITypeEditor))] 
	public class C1DataColumnCollection : CollectionBase
	{
		internal ListBase.Frame m_owner;
		internal bool m_updateViews = true;

		internal C1DataColumnCollection()
		{
		}

		internal C1DataColumnCollection(ListBase.Frame owner)
		{
			m_owner = owner;
		}

		internal C1DataColumnCollection DesignClone()
		{
			C1DataColumnCollection dcc = new C1DataColumnCollection();
			foreach (C1DataColumn dc in this)
			{
				dcc.Add(dc.DesignClone());
			}
			return dcc;
		}

		internal void addColToView(C1DataColumn dc)
		{
			m_owner._attachDataColumn(dc);
			m_owner.m_layout = LayoutEnum.Modified;
			m_owner.m_views.AddDisplayCol(dc);
		}

		protected override void OnInsert(int index, object value)
		{
			// Only columns not yet attached to a frame are connected, so columns added through Add
			// or Insert are not registered twice.
			C1DataColumn dc = value as C1DataColumn;
			if (m_owner != null &&  dc != null && dc.m_owner == null)
			{
				// If they add columns by hand, connect
				addColToView(dc);
			}
		}

		/// <summary>
		/// Returns C1DataColumn instance at the specified index.
		/// </summary>
		/// <param name="index">Index of column to be returned.</param>
		public C1DataColumn this[int index]
		{
			get	
			{
				if (index < 0 || index > InnerList.Count - 1)
					return null;
				return ((C1DataColumn)InnerList[index]);
			}
			set 
			{
				InnerList[index] = value;
			}
		}

		/// <summary>
		/// Returns C1DataColumn instance with the specified DataField or Caption.
		/// </summary>
		/// <param name="name">Text of column name or caption to be returned.</param>
		public C1DataColumn this[string name]
		{
			get	
			{
				// DataField matches across the whole list are tried before any Caption match, both
				// ignoring case. When neither matches, this throws rather than returning null.
				foreach (C1DataColumn col in InnerList)
				{
					if (String.Equals(col.DataField, name, StringComparison.OrdinalIgnoreCase))
						return col;
				}
				foreach (C1DataColumn col in InnerList)
				{
					if (String.Equals(col.Caption, name, StringComparison.OrdinalIgnoreCase))
						return col;
				}
				throw new ArgumentException(Strings.DataFieldOrCaptionNotFound); 
			}
		}

		/// <summary>
		/// Clears collection of columns. This method also clears data source columns when it's a view column collection.
		/// </summary>
		public new void Clear()
		{
			Clear(true);
		}

		/// <summary>
		/// Display columns are cleared before the list itself. The data table's columns are cleared
		/// only when asked for and the owner is a C1ListBase.
		/// </summary>
		internal void Clear(bool clearTableCols)
		{
			if (m_updateViews && m_owner != null)
			{
				m_owner.m_views.clearDisplayCols();
				if (clearTableCols)
					(m_owner as ListBase.C1ListBase).m_dataTable.Columns.Clear();
			}
			base.Clear();
		}

		internal void Attach(ListBase.Frame frame)
		{
			m_owner = frame;
		}

		/// <summary>
		/// Adds C1DataColumn to the end of the collection.
		/// </summary>
		/// <param name="dc">C1DataColumn instance to be added.</param>
		/// <returns>Index of added column.</returns>
		public virtual int Add(C1DataColumn dc)
		{
			int i = InnerList.Add(dc);
			// The ordinal is the list position at the time of adding; Insert does not assign an
			// ordinal.
			dc.Ordinal = i;
			if (m_updateViews && m_owner != null)
			{
				// Add from the column collection property
				addColToView(dc);
			}
			return i;
		}

		/// <summary>
		/// Removes the element at the specified index of the collection.
		/// </summary>
		/// <param name="index">Zero based index of element to remove.</param>
		public new void RemoveAt(int index)
		{
			// For an out-of-range index this returns null, and base.RemoveAt then throws.
			C1DataColumn dc = this[index];
			if (m_updateViews && m_owner != null)
			{
				m_owner.m_views.RemoveDisplayCol(dc);
			}
			base.RemoveAt(index);
		}

		/// <summary>
		/// Inserts C1DataColumn to the collection at the desired position.
		/// </summary>
		/// <param name="index">Index for the inserted element.</param>
		/// <param name="dc">C1DataColumn instance to be inserted.</param>
		public virtual void Insert(int index, C1DataColumn dc)
		{
			InnerList.Insert(index, dc);
			if (m_updateViews && m_owner != null)
			{
				addColToView(dc);
			}
		}

		/// <summary>
		/// Returns the index of the desired C1DataColumn.
		/// </summary>
		/// <param name="dc">C1DataColumn to search for.</param>
		/// <returns>Zero based index of desired element. -1 if not found.</returns>
		public int IndexOf(C1DataColumn dc)
		{
			return InnerList.IndexOf(dc);
		}
	}
	#endregion

	#region C1DisplayColumnCollection
	/// <summary>
	/// Contains a collection of C1DisplayColumn objects.
	/// </summary>
	[Editor(typeof(C1.Win.C1List.Design.DisplayColumnCollectionEditor), typeof(UITypeEditor))] 
	public class C1DisplayColumnCollection : CollectionBase
	{
		private ListBase.View m_ownerView;
		/// <summary>
		/// Set while copying so that each Add skips the relayout; the view is laid out once
		/// afterwards by its owner.
		/// </summary>
		bool doingClone = false;

		internal C1DisplayColumnCollection()
		{
		}

		/// <summary>
		/// Returns C1DisplayColumn instance at the specified index.
		/// </summary>
		/// <param name="index">Index of column to be returned.</param>
		public C1DisplayColumn this[int index]
		{
			get	
			{
				if (index < 0 || index > InnerList.Count - 1)
					return null;
				return ((C1DisplayColumn)InnerList[index]);
			}
		}

		/// <summary>
		/// Returns C1DisplayColumn instance with the specified C1DataColumn reference.
		/// </summary>
		/// <param name="dc">The C1DataColumn instance to search for.</param>
		public C1DisplayColumn this[C1DataColumn dc]
		{
			get 
			{ 
				foreach(C1DisplayColumn tmp in InnerList) 
				{ 
					if (tmp.m_dataCol == dc) 
					{ 
						return tmp; 
					} 
				} 
				throw new ArgumentException("DataColumn not found"); 
			}
		}

		/// <summary>
		/// Returns C1DisplayColumn instance with the specified DataField or Caption.
		/// </summary>
		/// <param name="name">Text of column name or caption to be returned.</param>
		public C1DisplayColumn this[string name]
		{
			get	
			{
				foreach(C1DisplayColumn tmp in InnerList)
				{
					// Single pass: the first column whose DataField or Caption matches, ignoring
					// case, wins.
					if (String.Equals(tmp.m_dataCol.DataField, name, StringComparison.OrdinalIgnoreCase)
						|| String.Equals(tmp.m_dataCol.Caption, name, StringComparison.OrdinalIgnoreCase))
						return tmp;
				}
				throw new ArgumentException(Strings.DataFieldOrCaptionNotFound); 
			}
		}

		/// <summary>
		/// Adds C1DisplayColumn to the end of the collection.
		/// </summary>
		/// <param name="vc">C1DisplayColumn instance to be added.</param>
		/// <returns>Index of added column.</returns>
		internal int Add(C1DisplayColumn vc)
		{
			int i = InnerList.Add(vc);
			if (!doingClone && m_ownerView != null)
				if (vc != null && vc.Visible)
				{
					m_ownerView.LayoutColumns();
					m_ownerView.Invalidate();
				}
			return i;
		}

		/// <summary>
		/// Inserts C1DisplayColumn to the collection at the desired position.
		/// </summary>
		/// <param name="index">Index for the inserted element.</param>
		/// <param name="vc">C1DisplayColumn instance to be inserted.</param>
		public void Insert(int index, C1DisplayColumn vc)
		{
			InnerList.Insert(index, vc);
			if (m_ownerView != null)
				if (vc != null && vc.Visible)
				{
					m_ownerView.LayoutColumns();
					m_ownerView.Invalidate();
				}
		}

		/// <summary>
		/// Returns the index of the desired C1DisplayColumn.
		/// </summary>
		/// <param name="vc">C1DisplayColumn to search for.</param>
		/// <returns>Zero based index of desired element. -1 if not found.</returns>
		public int IndexOf(C1DisplayColumn vc)
		{
			return InnerList.IndexOf(vc);
		}

		/// <summary>
		/// Returns the index of the desired C1DisplayColumn.
		/// </summary>
		/// <param name="dc">C1DataColumn to search for.</param>
		/// <returns>Zero based index of desired element. -1 if not found.</returns>
		public int IndexOf(C1DataColumn dc)
		{
			// Returns the position of the first display column bound to dc.
			foreach(C1DisplayColumn tmp in InnerList) if (tmp.m_dataCol == dc) return InnerList.IndexOf(tmp);
			return -1;
		}

		/// <summary>
		/// Copies collection into another C1DisplayColumnCollection.
		/// </summary>
		internal C1DisplayColumnCollection(ListBase.View view, C1DisplayColumnCollection other)
		{
			m_ownerView = view;
			doingClone = true;
			for(int i=0;i<other.Count;i++)
				Add(new C1DisplayColumn(view, other[i]));
			doingClone = false;
		}

		internal C1DisplayColumnCollection(ListBase.View owner)
		{
			m_ownerView = owner;
		}

		protected override void OnRemove(int index, object value)
		{
			if (m_ownerView != null)
			{
				m_ownerView.LayoutColumns();
				m_ownerView.Invalidate();
			}
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			if (m_ownerView != null)
			{
				m_ownerView.LayoutColumns();
				m_ownerView.Invalidate();
			}
		}
		protected override void OnClear()
		{
		}
		protected override void OnClearComplete()
		{
			if (m_ownerView != null)
			{
				m_ownerView.displayCollectionClearedComplete(this);
			}
		}
	}
	#endregion

	#region C1PropImagesCollection
	/// <summary>
	/// C1PropImagesCollection holds the images used by ValueItems;
	/// </summary>
	public class C1PropImagesCollection : CollectionBase
	{
		internal C1PropImagesCollection()
		{
		}

		internal Image this[int index]
		{
			get		{ return ((Image)InnerList[index]); }
			set		{ InnerList[index] = value; }
		}
		public int Add(Image m)
		{
			return InnerList.Add(m);
		}

		internal int IndexOf(Image m)
		{
			return InnerList.IndexOf(m);
		}

		/// <summary>
		/// Shallow copy: both collections share the same Image instances.
		/// </summary>
		internal C1PropImagesCollection Clone()
		{
			C1PropImagesCollection cl = new C1PropImagesCollection();
			foreach (Image img in InnerList)
			{
				cl.Add(img);
			}
			return cl;
		}
	}
	#endregion

	#region C1StringDS for drop down support

	internal class C1StringVal
	{
		string _v = string.Empty;
		internal C1StringVal(string str)
		{
			_v = str;
		}
		public string Value
		{
			get { return _v; }
			set { _v = value; }
		}
	}

	internal class C1StringDS:CollectionBase
	{
		internal C1StringDS()
		{
		}
		internal C1StringVal this[int index]
		{
			get		{ return ((C1StringVal)InnerList[index]); }
			set		{ InnerList[index] = value; }
		}
		internal int Add(C1StringVal m)
		{
			return InnerList.Add(m);
		}
		internal int IndexOf(C1StringVal m)
		{
			return InnerList.IndexOf(m);
		}
	}
	#endregion

	#region GridStyleCollection
	/// <summary>
	/// Contains a collection of Style objects.
	/// </summary>
	[Editor(typeof(C1.Win.C1List.Design.GridStyleCollectionEditor), typeof(UITypeEditor))] 
	public class GridStyleCollection : CollectionBase
	{
		internal ListBase.Frame _owner;
		Hashtable _nameStyles = new Hashtable();

		internal GridStyleCollection()
		{
		}

		/// <summary>
		/// Creates an instance of GridStyleCollection.
		/// </summary>
		/// <param name="owner"></param>
		public GridStyleCollection(ListBase.Frame owner)
		{
			_owner = owner;
		}

		internal void Attach(ListBase.Frame owner)
		{
			_owner = owner;
			foreach (Style st in this)
			{
				st.Attach(_owner);
				// A Hashtable rejects a duplicate key, so two styles with the same name make
				// Attach throw.
				_nameStyles.Add(st.Name, st);
			}
		}

		protected override void OnInsert(int index, object value)
		{
			Style style = value as Style;
			// Only styles without an owner are registered. A name already taken in the style
			// context is replaced with a generated unique name before the base style is added.
			if (style._owner == null && _owner != null)
			{
				style._owner = _owner;
				Styles.StyleContext ctx = _owner._styleContext;
				if ( ctx.HasStyle(style.Name))
				{
					style.BaseStyle._name = ctx.CreateUniqueName();
				}
				ctx.AddStyle(style.BaseStyle);
			}
		}

		/// <summary>
		/// Returns style instance at the specified index.
		/// </summary>
		/// <param name="index">Index of style to be retrieved.</param>
		public Style this[int index]
		{
			get	{ return ((Style)InnerList[index]);	}
		}

		/// <summary>
		/// Returns style instance with the specified name.
		/// </summary>
		/// <param name="name">The name of style to be retrieved.</param>
		public Style this[string name]
		{
			// Unknown names return null rather than throwing.
			get	{ return (Style)_nameStyles[name];	}
		}

		/// <summary>
		/// Adds style instance to the collection.
		/// </summary>
		/// <param name="style">The style to be added.</param>
		/// <returns>Index of added element.</returns>
		public int Add(Style style)
		{
			style._owner = _owner;
			// The name is registered before the list changes, so a duplicate name throws and
			// leaves the list untouched.
			_nameStyles.Add(style.Name, style);
			return InnerList.Add(style);
		}

		/// <summary>
		/// Inserts style to the collection at the desired position.
		/// </summary>
		/// <param name="index">Index for the inserted element.</param>
		/// <param name="style">Style instance to be inserted.</param>
		public void Insert(int index, Style style)
		{
			style._owner = _owner;
			_nameStyles.Add(style.Name, style);
			InnerList.Insert(index, style);
		}

		/// <summary>
		/// Returns the index of the desired style.
		/// </summary>
		/// <param name="style">Style to search for.</param>
		/// <returns>Zero based index of desired element. -1 if not found.</returns>
		public int IndexOf(Style style)
		{
			return InnerList.IndexOf(style);
		}

		/// <summary>
		/// Removes element at the desired position.
		/// </summary>
		/// <param name="index">Index of the element to remove.</param>
		public new void RemoveAt(int index)
		{
			Style style = (Style)this[index];
			// Built-in styles cannot be removed. The style is dropped from the style context
			// before it leaves the list.
			if (style._isBuiltIn)
				throw new ArgumentException("Can not remove built in Style");
			_owner._styleContext.RemoveStyle(style.Name);
			_nameStyles.Remove(style.Name);
			base.RemoveAt(index);
		}
	}
	#endregion
}
