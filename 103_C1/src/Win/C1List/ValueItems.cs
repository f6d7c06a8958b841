namespace C1.Win.C1List
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Xml.Serialization;
	using C1.Util.Localization;
	using C1.Win.C1List.Util;
	using C1.Win.C1List.Util.Xml.Serialization;

	/// <summary>
	/// A collection of ValueItem strucutures.
	/// </summary>
	/// <remarks>
	/// The ValueItems class is used to map underlying data values into different
	/// formatted (or display) values.  It also contains properties that specify how
	/// the values are Presented.
	/// </remarks>
	[TypeConverter(typeof(GenericTypeConverter))]
	public class ValueItems
	{
		internal C1DataColumn m_owner;	//Point back to data column
		private const AlignVertEnum AlignVertCenter = AlignVertEnum.Center;
		const int ImgMargin = 1;
		const int RadioMargin = 1;
		private bool m_AnnotatePicture;
		private bool m_CycleOnClick;
		private PresentationEnum m_Presentation;
		private bool m_Translate;
		private bool m_Validate;
		private ValueItemCollection m_values;

		#region DesignClone
		/// <summary>
		/// Creates a deep copy of this ValueItems object.
		/// </summary>
		/// <returns>Deep copy of this ValueItems object.</returns>
		internal ValueItems DesignClone()
		{
			ValueItems vis = new ValueItems();
			vis.m_values = m_values.DesignClone();
			vis.m_CycleOnClick	= this.m_CycleOnClick;
			vis.m_AnnotatePicture = this.m_AnnotatePicture;
			vis.m_MaxComboItems = this.m_MaxComboItems;
			vis.m_Presentation	= this.m_Presentation;
			vis.m_Translate		= this.m_Translate;
			vis.m_Validate			= this.m_Validate;
			return vis;
		}
		internal void SetDesignProp(ValueItems vis)
		{
			this.CycleOnClick		= vis.CycleOnClick;
			this.AnnotatePicture	= vis.AnnotatePicture;
			this.MaxComboItems		= vis.MaxComboItems;
			this.Presentation		= vis.Presentation;
			this.Translate			= vis.Translate;
			this.Validate			= vis.Validate;
			m_values.SetDesignProp(vis.m_values);
		}
		#endregion DesignClone
		private int	m_DefaultItem = -1;
		private int m_MaxComboItems = 5;

		private Rectangle[]     _radioRects = new Rectangle[50];

		/// <summary>
		/// Default contructor for ValueItems
		/// </summary>
		internal ValueItems()
		{
			m_values = new ValueItemCollection(this);
		}

		internal ValueItems(C1DataColumn owner)
		{
			m_values = new ValueItemCollection(this);
			m_owner = owner;
		}

		internal void Attach(C1DataColumn owner)
		{
			m_owner = owner;
			m_values.Attach(this);
			SetPresentation(m_Presentation);
		}

		internal void OnChanged()
		{
			if(m_owner != null)
				m_owner.OnChanged();
		}

		/// <summary>
		/// Reverse lookup from DisplayValue to Value.
		/// Returns the display value itself if no item matches.
		/// </summary>
		/// <param name="dispValue"></param>
		/// <returns></returns>
		internal string getValue(string dispValue)
		{
			// Compares the string form of each DisplayValue, so an item with a null DisplayValue
			// throws here.
			foreach (ValueItem vi in m_values)
			{
				if (vi.DisplayValue.ToString() == dispValue)
					return vi.Value;
			}
			return dispValue;
		}

		internal object getDisplayValue(string val)
		{
			ValueItem vi = TranslateValue(val);
			if (vi != null)
				return getDisplayValue(vi);
			return val;
		}

		private object getDisplayValue(ValueItem vi)
		{
			if (Translate)
				return vi.DisplayValue;
			return vi.Value;
		}

		internal ValueItem TranslateValue(string val)
		{
			ValueItem res = null;
			foreach (ValueItem vi in m_values)
			{
				if (vi.Value == val)
					res = vi;
			}
			// Falls back to the item at DefaultItem when no Value matches; if several items share
			// a Value, the last match wins because the loop never breaks.
			if (res == null && DefaultItem != -1)
				res = m_values[DefaultItem];
			return res;
		}

		internal ValueItem FindNextSwitchable(string val)
		{
			ValueItem res = null;
			foreach (ValueItem vi in m_values)
			{
				if (vi.Value == val)
					res = vi;
			}
			if (res == null && DefaultItem != -1)
				res = m_values[DefaultItem];
			else if (res != null)
			{
				// Advances from the matched item to the next one; on the last item it wraps to the
				// first only when CycleOnClick is set, otherwise returns null so the caller sees
				// no switch. With no match and no default it starts at the first item, and an
				// empty collection returns null.
				int i = m_values.IndexOf(res);
				if (i < m_values.Count - 1)
					res = m_values[i + 1];
				else if (m_CycleOnClick)
					res = m_values[0];
				else
					res = null;
			}
			else if (m_values.Count > 0)
				res = m_values[0];
			return res;
		}

		private void CenterRectV(ref Rectangle Source, ref Rectangle Measure, AlignVertEnum Alignment)
		{
			switch (Alignment) 
			{
				case AlignVertEnum.Top:
				Source.Y = Measure.Top;
				break;
				case AlignVertEnum.Center:
				Source.Y = Measure.Top + (Measure.Height - Source.Height) / 2 + ImgMargin;
				break;
				case AlignVertEnum.Bottom:
				Source.Y = Measure.Bottom - Source.Height;
				break;
			}
		}

		private void CenterRectH(ref Rectangle Source, ref Rectangle Measure, AlignHorzEnum Alignment)
		{
			switch (Alignment) 
			{
				case AlignHorzEnum.Near:
				Source.X = Measure.Left;
				break;
				case AlignHorzEnum.General:
				case AlignHorzEnum.Far:
				Source.X = Measure.Right - Source.Width;
				break;
				case AlignHorzEnum.Center:
				Source.X = Measure.Left + (Measure.Width - Source.Width) / 2;
				break;
			}
		}

		/// <summary>
		/// Call to handle the drawing part of the Presentation modes that use ValueItem.
		/// Normal = Call Column.DrawValue and the bool "translate" determines whether
		/// or not the raw value is mapped or translated.
		/// CheckBox uses the raw value to determine how the checkbox is drawn.
		/// Same for Radiobox.
		/// </summary>
		/// <param name="g">The current graphics context</param>
		/// <param name="val">Raw data value</param>
		/// <param name="r">Cell rectangle</param>
		/// <param name="style">current style</param>
		internal void Draw(Graphics g, string val, Rectangle r, Style style)
		{
			switch (m_Presentation) 
			{
				case PresentationEnum.RadioButton:
					DrawRadioValues(g, val, r, style);
					break;
				case PresentationEnum.CheckBox:
					DrawCheckboxValue(g, val, r, style);
					break;
				default:	//Normal
					DrawValue(g, val, r, style);
					break;
			}
		}

		/// <summary>
		/// This function calculates the rects that are used by the Radio
		/// Button presentation mode.
		/// </summary>
		/// <param name="g">Graphics Context</param>
		/// <param name="style">current style</param>
		/// <param name="cellRect">Bounds of grid cell</param>
		/// <returns>Starting point for displaying presentation.</returns>
		private Point CalcRadioRects(Graphics g, Style style, Rectangle cellRect)
		{
			//We need the number of rows to align bottom
			int rowCount = cellRect.Height / (style.Font.Height + 2);
			if(rowCount < 1) rowCount = 1;
		
			//Max Width - used to align horizontal
			int widMax = 0;

			//Calculate the boundrects
			Rectangle r = Rectangle.Empty;
			for (int i = 0; i < m_values.Count; i ++)
			{
				object o = getDisplayValue(m_values[i]);
				if (o == null)
					o = "";
				SizeF tSizeF;
				Size imageSize = Size.Empty;

				if (o is Image)
				{
					imageSize.Width = (o as Image).Width;
					imageSize.Height = (o as Image).Height;
				}
				else 
				{
					tSizeF = g.MeasureString(o.ToString(), style.Font);
					imageSize.Width = (int)tSizeF.Width;
					imageSize.Height = (int)tSizeF.Height;
				}
				imageSize.Height += 2;	//2 pix for exploded border (both left and right)
				imageSize.Width += RadioMargin;//1 pix between check and image
				// A single row lays the items out left to right, each one 14 pixels wider than its
				// content to make room for the radio glyph. For example, text 40 wide becomes 40 +
				// 1 + 14 = 55 pixels.
				if (rowCount == 1)
				{
					r.Width = imageSize.Width + 14;	//12 for check + 2 for exploded rect
					r.Height = imageSize.Height;
					// _radioRects holds 50 slots, so the radio layout indexes past its end once
					// the collection has more than 50 items.
					_radioRects[i] = r;
					r.X = r.Right;
				}
				else if (imageSize.Width > widMax)
					widMax = imageSize.Width;
			}//end loop to calc rects
			// With more than one row the items stack vertically at the widest content width, and
			// wrap into a new column whenever the next rectangle would pass the cell bottom.
			if (rowCount != 1)
			{	//Switch to vertical column orientation
				widMax += 14;	//12 for checkbox + 2
				int maxBot = 0;
				int hi = style.Font.Height + 1;
				for (int i = 0; i < m_values.Count; i ++)
				{
					r.Width = widMax;
					r.Height = hi;
					if (r.Bottom > maxBot)
						maxBot = r.Bottom;
					_radioRects[i] = r;
					r.Y += hi;
					if (r.Bottom > cellRect.Height)
					{
						r.Y = 0;
						r.X += widMax;
					}
				}
				// This leaves r spanning the full height that was used, so the alignment checks
				// below measure the whole block rather than the last item.
				r.Height = maxBot - r.Top;	//Used in align starting point calcs
			}
			Point startPoint = Point.Empty;
			// Alignment offsets apply only when the block is smaller than the cell; an oversize
			// block starts at the top-left corner and is clipped.
			if (r.Right < cellRect.Width)
			{	//Horizontal Alignment
				if (style.HorizontalAlignment == AlignHorzEnum.Center)
					startPoint.X = (cellRect.Width - r.Right) / 2;
				else if (style.HorizontalAlignment == AlignHorzEnum.Far)
					startPoint.X = cellRect.Width - r.Right;
			}
			if (r.Bottom < cellRect.Height)
			{	//Vertical Alignment
				if (style.VerticalAlignment == AlignVertEnum.Center)
					startPoint.Y = (cellRect.Height - r.Bottom) / 2;
				else if (style.VerticalAlignment == AlignVertEnum.Bottom)
					startPoint.Y = cellRect.Height - r.Bottom;
			}
			return startPoint;
		}

		/// <summary>
		/// Function to draw the RadioButton orientation of ValueItems
		/// </summary>
		/// <param name="g">Grahpics context</param>
		/// <param name="val">Raw Value from data source</param>
		/// <param name="cellRect">Cell rectangle</param>
		/// <param name="style">Cell Style</param>
		/// <returns></returns>
		internal int DrawRadioValuesInt(Graphics g, string val, Rectangle cellRect, Style style)
		{
			int intReturn = -1;
			if (m_values.Count < 1)
			{
				style.Draw(g, cellRect, val);
				return -1;
			}
			// The clip is narrowed to the cell while radio items draw, so a block larger than the
			// cell cannot paint over its neighbours; the original clip is restored at the end.
			Region clip = g.Clip;
			RectangleF RF = g.ClipBounds;
			RF.Intersect(cellRect);
			g.IntersectClip(RF);

			Point pt = CalcRadioRects(g, style, cellRect);
			ValueItem current = TranslateValue(val);
			// TranslateValue already applies the default item, so this check only matters if that
			// lookup is changed.
			if (current == null && DefaultItem != -1)
				current = m_values[DefaultItem];
			for (int i = 0; i < m_values.Count; i ++)
			{
				Rectangle IRect = _radioRects[i];
				IRect.Y += cellRect.Top + pt.Y;
				IRect.X += cellRect.Left + pt.X;
				ButtonState bs = ButtonState.Normal;
				// The checked item is matched by reference, so only the exact instance resolved
				// from the value is shown checked, not other items with an equal Value.
				if (object.ReferenceEquals(m_values[i], current))
					bs = ButtonState.Checked;

				Rectangle rc = IRect;
				rc.Width = 13;
				rc.Height = 13;
				
				if (C1.Win.C1List.Util.C1XpTheme.Available)
				{
					ThemeStateEnum radioState = ThemeStateEnum.Normal;
					Point mousePos	= Control.MousePosition;
					// Hot and pressed states follow the live mouse position and button state,
					// converted to the client coordinates of the owning list control.
					Point p			= m_owner.m_owner.PointToClient(mousePos);
					if (rc.Contains(p))
					{
						radioState = ThemeStateEnum.Hot;
						if( Control.MouseButtons == MouseButtons.Left)
							radioState = ThemeStateEnum.Pressed;
					}

					CheckState checkState = CheckState.Unchecked;
					if (bs == ButtonState.Checked)
						checkState = CheckState.Checked;

					m_owner.m_owner._theme.DrawRadioButton(g, rc, radioState, checkState);
				}
				else
				{
					ControlPaint.DrawRadioButton(g, rc, ButtonState.Flat | bs);
				}

				object o = getDisplayValue(m_values[i]);
				if (o == null)
					o = "";
				
				IRect.X += 14;
				IRect.Width -= 14;

				if (o is Image)
					g.DrawImage(o as Image, IRect);
				else 
				{
					Brush br = new SolidBrush(style.ForeColor);
					g.DrawString(o.ToString(), style.Font, br, IRect);
					br.Dispose();
				}
			}//End of Loop to process rects...
			g.Clip = clip;
			return intReturn;
		}

		/// <summary>
		/// Function to draw the RadioButton orientation of ValueItems
		/// </summary>
		/// <param name="Graphics">Grahpics context</param>
		/// <param name="Value">Raw Value from data source</param>
		/// <param name="Bounds">Cell rectangle</param>
		/// <param name="style">Cell Style</param>
		internal void DrawRadioValues(Graphics Graphics, string Value, Rectangle Bounds, Style style)
		{
			// The cell background is skipped during a redraw-hit pass, so only the buttons are
			// repainted over what is already drawn.
			if (!m_owner.m_owner.m_views.CurrentView._redrawHit)
				style.Draw(Graphics, Bounds, "");

			DrawRadioValuesInt(Graphics, Value, Bounds, style);
		}

		/// <summary>
		/// Function to draw the normal(translated) orientation of ValueItems
		/// </summary>
		/// <param name="Graphics">Grahpics context</param>
		/// <param name="val">Raw Value from data source</param>
		/// <param name="Bounds">Cell rectangle</param>
		/// <param name="style">Cell Style</param>
		internal void DrawValue(Graphics Graphics, string val, Rectangle Bounds, Style style)
		{
			object o = null;
			ValueItem vi = TranslateValue(val);

			if (vi != null)
			{
				o = getDisplayValue(vi);
			}
			else if (DefaultItem != -1 && DefaultItem < m_values.Count)
			{
				vi = m_values[DefaultItem];
				o = getDisplayValue(vi);
			}
			else
			{
				o = val;
			}
			string s = "";
			if (o is Image)
			{
				style.ForegroundImage = (Image)o;
				if (AnnotatePicture)
					s = val;
			}
			else
				s = (string)o;
			//Draw the cell
			style.Draw(Graphics, Bounds, s);
		}


		/// <summary>
		/// Function to draw the checkbox orientation of ValueItems
		/// </summary>
		/// <param name="Graphics">Grahpics context</param>
		/// <param name="val">Raw Value from data source</param>
		/// <param name="Bounds">Cell rectangle</param>
		/// <param name="style">Cell Style</param>
		internal void DrawCheckboxValue(Graphics Graphics, string val, Rectangle Bounds, Style style)
		{
			if (!m_owner.m_owner.m_views.CurrentView._redrawHit)
				style.Draw(Graphics, Bounds, "");

			//Find valueitem, ignore null or miss matches
			ValueItem v = TranslateValue(val);

			//Adjust rect for checkbox size
			int checkWid = 13;
			// The 13-pixel glyph shrinks to fit cells smaller than that, so it never overhangs the
			// cell.
			int checkHi = 13;
			checkWid = Math.Min(13, Bounds.Width);
			checkHi = Math.Min(13, Bounds.Height);
			Rectangle R = new Rectangle(Bounds.X,Bounds.Y,checkWid,checkHi);
			CenterRectV(ref R, ref Bounds, style.VerticalAlignment);
			CenterRectH(ref R, ref Bounds, style.HorizontalAlignment);

			string rawV = "";

			// A string display value decides the checked state ahead of the raw value, so a
			// translation such as "Yes" can drive the box. Comparison is upper-cased with the
			// invariant culture, which keeps it culture-independent.
			if (v != null && v.DisplayValue is string)
				rawV = ((string)v.DisplayValue).ToUpper(System.Globalization.CultureInfo.InvariantCulture);
			else
				rawV = val.ToUpper(System.Globalization.CultureInfo.InvariantCulture);

			ButtonState bs;
			// Empty, "FALSE", "NO" and "0" draw unchecked, and anything else draws checked. The
			// themed path also recognises "INDETERMINATE", while the classic path draws that as
			// checked.
			if (rawV == "FALSE" || rawV == "NO" || rawV.Length == 0 || rawV == "0")
				bs = ButtonState.Normal;
			else
				bs = ButtonState.Checked;

			//Draw themed or classic checkbox based on draw mode
			if (m_owner.m_owner.m_flatMode == FlatModeEnum.System && C1XpTheme.Available)
			{
				ThemeStateEnum checkState = ThemeStateEnum.Normal;
				Point mousePos	= new Point(Control.MousePosition.X, Control.MousePosition.Y);
				Point p			= m_owner.m_owner.PointToClient(mousePos);
				// The hot area is inset by one pixel on each side, so the glyph border does not
				// count as hover.
				if (new Rectangle(R.Left+1, R.Top+1, checkWid-2, checkHi-2).Contains(p))
				{
					checkState = ThemeStateEnum.Hot;
					if( Control.MouseButtons == MouseButtons.Left)
						checkState = ThemeStateEnum.Pressed;
				}
				
				CheckState checkBoxState = CheckState.Checked;
				if (rawV == "INDETERMINATE")
					checkBoxState = CheckState.Indeterminate;
				else if (rawV == "FALSE" || rawV == "NO" || rawV == ""  || rawV == "0")
					checkBoxState = CheckState.Unchecked;

				m_owner.m_owner._theme.DrawCheckBox(Graphics, R, checkState, checkBoxState);
			}
			else
				ControlPaint.DrawCheckBox(Graphics, R, ButtonState.Flat | bs);
		}

		/// <summary>
		/// Returns whether or not a mouse down on a checkbox hit a checkbox.
		/// </summary>
		/// <param name="p">Mouse pos</param>
		/// <param name="cellRect">Cell rectangle</param>
		/// <param name="g">Graphics context</param>
		/// <param name="style">Cell style</param>
		/// <returns></returns>
		internal bool HitTestCheckBox(Point p, Rectangle cellRect, Graphics g, Style style)
		{
			if (m_Presentation == PresentationEnum.CheckBox)
			{	//Find content rect
				// Hit testing uses the style content rect with a fixed 13-pixel box, whereas
				// drawing uses the raw bounds clamped to 13, so the two can disagree on small or
				// padded cells.
				cellRect = style.ContentRect(cellRect);

				//Adjust rect for checkbox size
				Rectangle R = new Rectangle(cellRect.X, cellRect.Y, 13, 13);
				CenterRectV(ref R, ref cellRect, style.VerticalAlignment);
				CenterRectH(ref R, ref cellRect, style.HorizontalAlignment);

				//Test hit
				if (R.Contains(p))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Function to find the target of a mouse down message...
		/// </summary>
		/// <param name="Xpos">Mouse x position in cell coords</param>
		/// <param name="Ypos">Mouse y position in cell coords</param>
		/// <param name="cellRect">Cell rectangle</param>
		/// <param name="g">Graphics context</param>
		/// <param name="style">Cell Style</param>
		/// <returns></returns>
		internal ValueItem GetHitTarget(int Xpos, int Ypos, Rectangle cellRect, Graphics g, Style style)
		{
			ValueItem vi = null;
			// Recomputes the same layout that drawing uses, so clicks map to the rectangles that
			// were painted. The first rectangle containing the point wins, and a point outside all
			// of them returns null.
			Point pt = CalcRadioRects(g, style, cellRect);
			for (int i = 0; i < m_values.Count; i++)
			{
				Rectangle IRect = _radioRects[i];
				IRect.Y += cellRect.Top + pt.Y;
				IRect.X += cellRect.Left + pt.X;
				if (IRect.Contains(Xpos, Ypos))
				{
					vi = m_values[i];
					break;
				}
			}
			return vi;
		}

		#region Presentations Properties

		/// <summary>
		/// Gets or sets whether AnnotatePicture.
		/// </summary>
		/// <remarks>
		/// When set, the picture is annotated with the unmapped value.  This is only significant
		/// when the Image object is stored in the DisplayValue member of the ValueItem.
		/// </remarks>
		[C1Description("True to display both value and display value.")]
		[DefaultValue(false)]
		[XmlAttribute]
		public bool AnnotatePicture 
		{
			get
			{
				return m_AnnotatePicture;
			}
			set
			{
				if (m_AnnotatePicture != value)
				{
					m_AnnotatePicture = value;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether CycleOnClick
		/// </summary>
		/// <remarks>
		/// When set, the click will move the item index forward one until reaching the end 
		/// of the collection or the Value of the current item is not in the collection.  If the
		/// current item should match the last value item, than "cycleOnClick" will set the new
		/// valueItem to the first valueItem in the collection.  This only works when the user clicks.
		/// </remarks>
		[DefaultValue(false), C1Description("Sets or retrieves whether user can cycle through values by clicking on a cell in the column.")]
		[XmlAttribute]
		internal bool CycleOnClick
		{
			get
			{
				return m_CycleOnClick;
			}
			set
			{
				m_CycleOnClick = value;
			}
		}

		[DefaultValue(-1),C1Description("Sets or retrieves the index of default ValueItem or -1 if no default.")]
		[XmlAttribute]
		public int DefaultItem 
		{
			get
			{
				return m_DefaultItem;
			}
			set
			{
				if (m_DefaultItem != value) 
				{
					// The range is checked only once the owner chain is attached, because during
					// deserialization the items may not be loaded yet. Values below -1 are not
					// rejected.
					if (this.m_owner != null && this.m_owner.m_owner != null && value > m_values.Count-1)
					{
						throw new ArgumentOutOfRangeException("InvalidArgument");
					}
					m_DefaultItem = value;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of items to be added to combobox.
		/// </summary>
		/// <remarks>
		/// The MaxComboItems is used when the Presentation includes ComboBox and ComboList
		/// and the collection is too large.  When the ComboBox is active, only the MaxComboItems
		/// elements are added to the list.  The combobox is paged when the user types and
		/// the following up/down arrows.
		/// </remarks>
		[DefaultValue(5)]
		[XmlAttribute]
		internal int MaxComboItems 
		{
			get
			{
				return m_MaxComboItems;
			}
			set
			{
				m_MaxComboItems = value;
			}
		}

		private void SetPresentation(PresentationEnum p)
		{
			m_Presentation = p;
		}

		#region Presentation
		/// <summary>
		/// Gets or sets how ValueItems are displayed.
		/// </summary>
		/// <remarks>
		/// <para>ValueItems can be displayed as a simple mapping - or Normal - or as
		/// combobox lists that contain a collection of valid values - or Checkbox and RadioButton
		/// where each valid value is drawn as a check or radio button.</para>
		/// <para>When in Bold mode, only the value
		/// that is equal to the data source's value is displayed.  The formatted value must be
		/// in the collection or the value of Column.DefaultValue is used to determine the
		/// formatted value.</para></remarks>
		[DefaultValue(PresentationEnum.Normal), C1Description("Sets or retrieves how ValueItems are displayed.")]
		[XmlAttribute]
		public PresentationEnum Presentation 
		{
			get
			{
				return m_Presentation;
			}
			set
			{
				if (m_Presentation != value) 
				{
					SetPresentation(value);
					OnChanged();
				}
			}
		}
		#endregion Presentation
		/// <summary>
		/// Gets or sets whether data values are Translated.
		/// </summary>
		[C1Description("Sets or retrieves whether or not data values in the column are translated using ValueItems."),
		DefaultValue(false)]
		[XmlAttribute]
		public bool Translate
		{
			get
			{
				return m_Translate;
			}
			set
			{
				// Unlike the other setters, this raises OnChanged even when the value is the same.
				m_Translate = value;
				OnChanged();
			}
		}

		/// <summary>
		/// Gets or sets whether or not values are validated using this collection.
		/// </summary>
		[DefaultValue(false), C1Description("Sets or retrieves whether input values are validated using the ValueItemCollection.")]
		[XmlAttribute]
		public bool Validate
		{
			get
			{
				return m_Validate;
			}
			set
			{
				m_Validate = value;
			}
		}

		/// <summary>
		/// Gets collection of value item structs.
		/// </summary>
		[C1Description("Returns a collection of Value/DisplayValue pairs.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ValueItemCollection Values 
		{
			get
			{
				return m_values;
			}
		}
        #endregion Presentations Properties

		/// <summary>
		/// Gets collection of value item structs.
		/// </summary>
		[
		CollectionElementType(typeof(ValueItem)), 
		DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content),
		TypeSerialization(TypeSerialization.FullName)
		]
		protected ValueItemCollection internalValues
		{
			get
			{
				return m_values;
			}
			set
			{
				m_values = value;
			}
		}
	}//End of ValueItems Class

	/// <summary>
	/// Implements a collection of value item structs - or ValueItems.
	/// </summary>
    public class ValueItemCollection : System.Collections.CollectionBase
	{	//This class implements a collection of ValueItems.
		internal ValueItems		m_owner;	//Point back to the ValueItems that owns this Collection.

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
            ValueItemCollection clone = new ValueItemCollection();
            foreach (ValueItem vi in this)
            {
                clone.Add(vi.DesignClone());
            }
            return clone;
		}

		internal void SetDesignProp(ValueItemCollection viCol)
		{
			// Adds copies to the existing items without clearing them first, and copies only Value
			// and DisplayValue.
			if (viCol.Count <= 0)
				return;
			for (int i=0; i<viCol.Count; i++)
			{
				ValueItem vi = new ValueItem();
				vi.Value = viCol[i].Value;
				vi.DisplayValue = viCol[i].DisplayValue;
				Add(vi);
			}
		}

		/// <summary>
		/// Gets or sets the value item at the specified 
		///  in the ValueItemCollection.
		/// </summary>
		public ValueItem this[int index] 
		{
			get
			{
				// An out-of-range index returns null instead of throwing, which TranslateValue
				// relies on when DefaultItem points past the end.
				if (index < 0 || index > InnerList.Count-1)
					return null;
				return (ValueItem)InnerList[index];
			}
			set
			{
				if (value != null)
					value.m_owner = m_owner;
				InnerList[index] = value;
			}
		}

		/// <summary>
		/// Adds a ValueItem to the collection.
		/// </summary>
		public int Add(ValueItem vi) 
		{
			vi.m_owner = m_owner;
			return InnerList.Add(vi);
		}

		/// <summary>
		/// Keeps the owner link for inserts made through CollectionBase.List; Add and Insert go
		/// through InnerList, which bypasses this hook, so they set the owner themselves.
		/// </summary>
		protected override void OnInsert(int index, object value)
		{
			((ValueItem)value).m_owner = m_owner;
		}
		/// <summary>
		/// Inserts a ValueItem at specified index.
		/// </summary>
		public void Insert(int index, ValueItem vi)
		{
			vi.m_owner = m_owner;
			InnerList.Insert(index, vi);
		}

		/// <summary>
		/// Finds the index of the specified ValueItem.
		/// </summary>
		public int IndexOf(ValueItem vi)
		{
			return InnerList.IndexOf(vi);
		}
    }

	/// <summary>
	/// This class handles user coding much like the grid presentation row styles.  The value items collection
	/// stores all possible values data fields, and the mapping from the database value to the formatted (or
	/// displayed) value.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
    public class ValueItem
    {
        internal ValueItems m_owner;
        private string m_Value;
        private object m_DisplayValue;
        private int m_imgIdx;

        private void OnChanged()
        {
            if (m_owner != null)
                m_owner.OnChanged();
        }

        /// <summary>
        /// The default constructor.
        /// </summary>
        public ValueItem()
        {
            m_Value = "";
            m_DisplayValue = "";
        }

        internal ValueItem DesignClone()
        {
            ValueItem vi = new ValueItem();
            // The clone keeps the source owner until Attach re-points it.
            vi.m_owner = this.m_owner;
            vi.m_Value = this.m_Value;
            vi.m_DisplayValue = this.m_DisplayValue;
            vi.m_imgIdx = this.m_imgIdx;
            return vi;
        }
         
        /// <summary>
        /// Convenience constructor for ValueItem.
        /// </summary>
        public ValueItem(string value, object displayValue)
        {
            m_Value = value;
            m_DisplayValue = displayValue;
        }

        internal void Attach(ValueItems owner)
        {
            m_owner = owner;
            ListBase.Frame frame = m_owner.m_owner.m_owner;
            // A nonzero image index stored during deserialization is turned back into the image
            // from the frame's image collection; index 0 leaves DisplayValue unchanged. This
            // requires the full owner chain to be attached.
            if (m_imgIdx != 0)
                m_DisplayValue = frame.m_propImages[m_imgIdx];
        }

		/// <summary>
		/// Overrides Object.ToString().
		/// </summary>
		public override string ToString()
		{
			string s = m_Value;
			if (m_DisplayValue != null)
				s += " (" + m_DisplayValue.ToString() + ")";
			return s;
		}

		#region Public Properties

		/// <summary>
		/// Gets or sets a value that determines the value of this object.
		/// </summary>
        [XmlAttribute]
		[C1Description("Sets or retrieves the raw (untranslated) value of this item.")]
		public string Value
		{
			get
			{
				return m_Value;
			}
			set
			{
				if (m_Value != value)
				{
					m_Value = value;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the Image value of this object.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Editor("System.Drawing.Design.ImageEditor, System.Drawing.Design", typeof(System.Drawing.Design.UITypeEditor))]
		[C1Description("Sets or retrieves the formatted (display) value of this item.")]
		[TypeConverter(typeof(BitmapTypeConverter))]
		public object DisplayValue
		{
			get
			{
				return m_DisplayValue;
			}
			set
			{
				if (m_DisplayValue != value)
				{
					m_DisplayValue = value;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the index of the image in the owner's Images collection.
		/// </summary>
		[DefaultValue(0),
        XmlAttribute, DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		protected int ImgIdx
		{
			get
			{
				// Recomputed on every get from the current image, so serialization writes the
				// image's position in the owner's image list. A non-image DisplayValue writes 0,
				// and an image not in the list writes -1.
				m_imgIdx = 0;
				Image image = m_DisplayValue as Image;
				if (image != null)
					m_imgIdx = m_owner.m_owner.m_owner.m_propImages.IndexOf(image);
				return m_imgIdx;
            }

			set
			{
				m_imgIdx = value;
            }
        }

		/// <summary>
		/// Gets or sets the string value of this object.
		/// </summary>
		[DefaultValue(""), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[XmlAttribute]
		protected string dispVal
		{
			get
			{
				// Only string display values are written here; images travel through ImgIdx
				// instead.
				if (m_DisplayValue != null && m_DisplayValue.GetType() == typeof(string))
					return m_DisplayValue.ToString();
				else
					return "";
			}
			set
			{
				m_DisplayValue = value;
			}
		}

		#endregion Public Properties
	} //End of ValueItem class
}
