#define _PORTING

using System;
using System.Collections;
using System.Xml.Serialization;
#if _PORTING
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
#endif
using C1.Util.Localization;
using C1.Win.C1List.Util;
using C1.Win.C1List.Util.Xml.Serialization;

namespace C1.Win.C1List
{
	#region ValueItems

	/// <summary>
	/// Specifies the presentation of Boolean controls.
	/// </summary>
	[TypeConverter(typeof(GenericTypeConverter))]
	public class ValueItems
	{
		#region ctor
        internal ValueItems()
		{
			_items = new ValueItemCollection(this);
		}
	
		internal ValueItems(C1DataColumn owner)
		{
			_items = new ValueItemCollection(this);
			Column = owner;
		}
		#endregion

		#region implementing IOwnedProperty
        internal void Attach(C1DataColumn owner)
		{
			Column = owner;
			_items.AttachOwner(this);
			InternalSetPresentation(_presentation);
		}
		#endregion

		#region Clone
		internal ValueItems Clone()
		{
			ValueItems v = new ValueItems();
			v._items = _items.Clone();
			v.AnnotatePicture = AnnotatePicture;
			v.cycleOnClick = cycleOnClick;
			v.truncFormattedText = truncFormattedText;
			v.Presentation =  Presentation;
			v.Translate = Translate;
			v.Validate = Validate;
			v._defaultItem = _defaultItem;
			return v;
		}

        internal void CopyFrom(ValueItems c)
		{
			CycleOnClick = c.CycleOnClick;
			AnnotatePicture = c.AnnotatePicture;
			ItemSpacing = c.ItemSpacing;
			Presentation =  c.Presentation;
			Translate = c.Translate;
			Validate = c.Validate;
			_defaultItem = c._defaultItem;
			_items.CopyFrom(c._items);
		}
		#endregion

		#region Properies
		internal C1DataColumn Column = null;
		bool _annotatePicture = false,
			cycleOnClick = false;
		int _defaultItem = -1,
			truncFormattedText = 5;
		PresentationEnum _presentation = PresentationEnum.Normal;
		bool _translate = false,
			_validate = false;

		ValueItemCollection _items = null;
		const AlignVertEnum _align = AlignVertEnum.Center;
		const int marginLeft = 1, marginRight = 1;
		Rectangle[] itemRects = new Rectangle[50];

		/// <summary>
		/// True to display both value and display value.
		/// </summary>
		[XmlAttribute()]
		[C1Description("True to display both value and display value.")]
		[DefaultValue(false)]
		public bool AnnotatePicture
		{
			get 
			{ 
				return _annotatePicture; 
			}
			set
			{				
				if (_annotatePicture != value)
				{
					_annotatePicture = value;
					NotifyChanged();
				}
			}
		}

		/// <summary>
		/// Sets or retrieves whether user can cycle through values by clicking on
		/// a cell in the column.
		/// </summary>
		[XmlAttribute()]
		[C1Description("Sets or retrieves whether user can cycle through values by clicking on a cell in the column.")]
		[DefaultValue(false)]
		internal bool CycleOnClick
		{
			get 
			{ 
				return cycleOnClick; 
			}
			set
			{				
				cycleOnClick = value;
			}
		}

		/// <summary>
		/// Sets or retrieves the index of default ValueItem or -1 if no default.
		/// </summary>
		[XmlAttribute()]
		[C1Description("Sets or retrieves the index of default ValueItem or -1 if no default.")]
		[DefaultValue(-1)]
		public int DefaultItem
		{
			get
			{
				return _defaultItem;
			}
			set
			{
				if (_defaultItem != value)
				{
					if (Column != null && Column.OwnerFrame != null && value > _items.Count - 1)
					{
						throw new ArgumentOutOfRangeException("InvalidArgument");
					}
					_defaultItem = value;
					NotifyChanged();
				}
			}
		}

		[XmlAttribute()]
		[DefaultValue(5)]
		internal int ItemSpacing
		{
			get 
			{ 
				return truncFormattedText; 
			}
			set 
			{ 
				truncFormattedText = value; 
			}
		}

		void InternalSetPresentation(PresentationEnum pe)
		{
			_presentation = pe;
		}

		/// <summary>
		/// Sets or retrieves how ValueItems are displayed.
		/// </summary>
		[XmlAttribute()]
		[C1Description("Sets or retrieves how ValueItems are displayed.")]
		[DefaultValue(PresentationEnum.Normal)]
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
					InternalSetPresentation(value);
					NotifyChanged();
				}
			}
		}

		/// <summary>
		/// Sets or retrieves whether or not data values in the column are translated
		/// using ValueItems.
		/// </summary>
		[XmlAttribute()]
		[C1Description("Sets or retrieves whether or not data values in the column are translated using ValueItems.")]
		[DefaultValue(false)]
		public bool Translate
		{
			get
			{
				return _translate;
			}
			set
			{
				if (_translate != value)
				{
					_translate = value;
					NotifyChanged();
				}
			}
		}

		/// <summary>
		/// Sets or retrieves whether input values are validated using the ValueItemCollection.
		/// </summary>
		[XmlAttribute()]
		[C1Description("Sets or retrieves whether input values are validated using the ValueItemCollection.")]
		[DefaultValue(false)]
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

		/// <summary>
		/// Returns a collection of Value/DisplayValue pairs.
		/// </summary>
		[C1Description("Returns a collection of Value/DisplayValue pairs.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ValueItemCollection Values
		{
			get
			{
				return _items;
			}
		}

		[CollectionElementType(typeof(ValueItem))]
		[TypeSerialization(TypeSerialization.FullName)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		protected ValueItemCollection internalValues
		{
			get
			{
				return _items;
			}
			set
			{
				_items = value;
			}
		}
		#endregion

		#region Validate methods
		internal void NotifyChanged()
		{
			if (Column != null)
			{
				Column.NotifyChanged();
			}
		}
		#endregion

		#region internal get/set Text, data

		internal string GetValueFromDisplay(string displayValue)
		{
			foreach(ValueItem vi in _items)
			{
				if(vi.DisplayValue.ToString() == displayValue)
				{
					return vi.Value;
				}
			}
			return displayValue;
		}

		internal ValueItem FindItem(string sValue)
		{
			// iterate through the items, find the matching one if it exists
			ValueItem viFound = null;
			foreach (ValueItem vi in _items)
			{
				if(vi.Value==sValue)
					viFound = vi;
			}
			if (viFound == null && _defaultItem != -1)
			{
				viFound = (ValueItem)_items[_defaultItem];
			}
			return viFound;
		}

		internal ValueItem FindNextItem(string sValue)
		{
			// iterate through the items, find the matching one if it exists
			ValueItem viFound = null;
			foreach (ValueItem vi in _items)
			{
				if(vi.Value==sValue)
					viFound = vi;
			}
			if (viFound == null && _defaultItem != -1)
			{
				viFound = (ValueItem)_items[_defaultItem];
			}
			else if (viFound != null)
			{
				// get the next index for the found item
				int ndx = _items.IndexOf(viFound);
				if (ndx < _items.Count-1)
				{
					viFound = (ValueItem)_items[ndx+1];
				}
				else if (cycleOnClick)
				{
					viFound = (ValueItem)_items[0];
				}
				else 
				{
					viFound = null;
				}
			}
			else if (_items.Count > 0)
			{
				viFound = (ValueItem)_items[0];
			}
			return viFound;
		}
		#endregion

		#region  Images
		void AlignVert(ref Rectangle cellRect, ref Rectangle rt, AlignVertEnum align)
		{
			switch (align)
			{
				case AlignVertEnum.Top:
					cellRect.Y = rt.Top;
					break;
				case AlignVertEnum.Center:
					cellRect.Y = rt.Top + (rt.Height-cellRect.Height)/2 + 1;
					break;
				case AlignVertEnum.Bottom:
					cellRect.Y = rt.Bottom - cellRect.Height;
					break;
			}
		}
		
		void AlignHorz(ref Rectangle cellRect, ref Rectangle rt, 
			AlignHorzEnum align)
		{
			switch (align)	
			{
				case AlignHorzEnum.Near:
					cellRect.X = rt.Left;
					break;
				case AlignHorzEnum.Far:
				case AlignHorzEnum.General:
					cellRect.X = rt.Right-cellRect.Width;
					break;
				case AlignHorzEnum.Center:
					cellRect.X = rt.Left + (rt.Width - cellRect.Width) / 2;
					break;
			}
		}
		#endregion

		#region ValueItemCollection methods
		internal void DrawItem(Graphics gr, string val, Rectangle r, Style s)
		{
			if (_presentation == PresentationEnum.RadioButton)
			{
				DrawRadioItems(gr, val, r, s);
			}
			else if (_presentation == PresentationEnum.CheckBox)
			{
				DrawCheckBox(gr, val, r, s);
			}
			else
			{
				DrawText(gr, val, r, s);
			}
		}

		internal object GetItemObject(string value)
		{
			ValueItem vi = FindItem(value);
			if (vi != null)
			{
				return GetValue(vi);
			}
			return value;
		}

		object GetValue(ValueItem vi)
		{
			if (Translate)
			{
				return vi.DisplayValue;
			}
			return vi.Value;
		}

		Point LayoutItems(Graphics gr, Style style, Rectangle rt)
		{
			int nRows = rt.Height / (style.Font.Height + 2),
				nWidth = 0;
			if (nRows < 1)
				nRows = 1;
			if (itemRects.Length < _items.Count)
				itemRects = new Rectangle[_items.Count];
			Rectangle rcThisText = Rectangle.Empty;
			Size size;

			// Measure the all the radio buttons plus text to display and figure out
			// the size of the largest.
			for (int i=0; i<_items.Count; i++)
			{
				object OItemText = GetValue((ValueItem)_items[i]);
				if (OItemText == null)
					OItemText = "";

				size = Size.Empty;
				if (OItemText is System.Drawing.Image)
				{
					size.Width = ((Image)OItemText).Width ;
					size.Height = ((Image)OItemText).Height ;
				}
				else
				{
					SizeF sz = gr.MeasureString(OItemText.ToString(), style.Font);
					size.Width = (int)sz.Width ;
					size.Height = (int)sz.Height ;
				}
				size.Height += 2; // keep them down so they don't touch
				size.Width += 1;
				if (nRows == 1) 
				{
					rcThisText.Width = size.Width + 14;
					rcThisText.Height= size.Height;
					itemRects[i] = rcThisText;
					rcThisText.X = rcThisText.Right;
				}
				else if (size.Width > nWidth)
				{
					nWidth = size.Width;
				}
			}

			if(nRows != 1)
			{
				// Now lay the items out into columns so that each item is no taller
				// than this control's client height.  Also, arrange things vertically.
				nWidth += 14;
				int maxBottomOfPrevCol = 0,
					newW = style.Font.Height + 1;
				for (int i=0; i < _items.Count; i++) 
				{
					rcThisText.Width = nWidth;
					rcThisText.Height = newW;
					if (rcThisText.Bottom > maxBottomOfPrevCol) 
					{
						maxBottomOfPrevCol = rcThisText.Bottom;
					}
					itemRects[i] = rcThisText;
					rcThisText.Y += newW;
					if (rcThisText.Bottom > rt.Height) 
					{
						rcThisText.Y = 0;
						rcThisText.X += nWidth;
					}
				}
				rcThisText.Height = maxBottomOfPrevCol- rcThisText.Top;
			}
			Point pt = Point.Empty;
			// Figure the necessary offset
			if (rcThisText.Right < rt.Width)
			{
				if (style.HorizontalAlignment == AlignHorzEnum.Center)
				{
					pt.X = (rt.Width - rcThisText.Right) /2;
				}
				else if (style.HorizontalAlignment == AlignHorzEnum.Far)
				{
					pt.X = rt.Width - rcThisText.Right;
				}
			}
			if (rcThisText.Bottom < rt.Height)
			{
				if (style.VerticalAlignment == AlignVertEnum.Center)
				{
					pt.Y = (rt.Height - rcThisText.Bottom) /2;
				}
				else if (style.VerticalAlignment == AlignVertEnum.Bottom)
				{
					pt.Y = rt.Height - rcThisText.Bottom;
				}
			}
			return pt;
		}

		internal int DrawRadioButtons(Graphics gr, string val, Rectangle r, Style s)
		{
			int idx;
			Rectangle radioCheckRect;

			idx = -1;
			if (_items.Count < 1) 
			{ 
				s.DrawTextDefault(gr, r, val);
				return -1;
			}
			System.Drawing.Region saveRegion = gr.Clip;
			RectangleF rRegion = gr.ClipBounds;
			rRegion.Intersect(r);
			gr.IntersectClip(rRegion);
			Point offs = LayoutItems(gr, s, r);
			// find item
			ValueItem cvi = FindItem(val);
			if (cvi == null && DefaultItem != -1)
			{
				cvi = (ValueItem)_items[DefaultItem];
			}
			for (int i = 0; i < _items.Count; i++) 
			{
				radioCheckRect = itemRects[i];
				radioCheckRect.Y += r.Top + offs.Y;
				radioCheckRect.X += r.Left + offs.X;
				ButtonState bsFlags = 0;
				if ((ValueItem)_items[i] == cvi)
				{
					bsFlags = ButtonState.Checked ;
				}
				Rectangle rc = radioCheckRect;
				rc.Width = 13;
				rc.Height = 13;
				if (Column.OwnerFrame._flatMode == FlatModeEnum.System && ThemeRenderer.IsThemed)
				{
					ThemeItemState state = ThemeItemState.Normal;
					Point client = new Point(Control.MousePosition.X, Control.MousePosition.Y);
					Point screen = Column.OwnerFrame.PointToClient(client);
					if (rc.Contains(screen))
					{
						state = ThemeItemState.Hot;
						if (Control.MouseButtons == MouseButtons.Left)
							state = ThemeItemState.Pressed;
					}
					
					CheckState state2 = CheckState.Unchecked;
					if (bsFlags == ButtonState.Checked)
						state2 = CheckState.Checked;

					Column.OwnerFrame._renderer.DrawRadioButton(gr, rc, state, state2);
				}
				else
				{
				ControlPaint.DrawRadioButton( gr, rc, 
					ButtonState.Flat | bsFlags );
				}
				object OItemText = GetValue((ValueItem)_items[i]);
				if (OItemText == null)
					OItemText = "";

				radioCheckRect.X += 14;
				radioCheckRect.Width -= 14;
				if (OItemText is System.Drawing.Image)
				{
					gr.DrawImage((Image )OItemText, radioCheckRect);
				}
				else
				{
					SolidBrush sb = new SolidBrush(s.ForeColor);
					gr.DrawString(OItemText.ToString(), s.Font, sb, radioCheckRect);
					sb.Dispose();
				}
			}
			gr.Clip = saveRegion;
			return idx;
		}

		internal void DrawRadioItems(Graphics gr, string val, Rectangle r, Style s)
		{
			if (!Column.OwnerFrame.HostControl.DesignState.IsDesignMode) s.DrawTextDefault(gr, r, "");
			DrawRadioButtons(gr, val, r, s);
		}

		internal void DrawText(Graphics gr, string val, 
			Rectangle r, Style s)
		{
			object item = null;
			ValueItem vi;
			vi = FindItem(val);
			if (vi != null)
			{
				item = GetValue(vi);
			}
			else if (_defaultItem != -1 && _defaultItem < _items.Count)
			{
				vi = (ValueItem)_items[_defaultItem];
				item = GetValue(vi);
			}
			else 
			{
				item = val;
			}

			string str = "";
			if (item is System.Drawing.Image)
			{
				s.ForegroundImage = (Image)item;
				if (AnnotatePicture)
					str = val;
			}
			else
			{
				str = item == null ? null : item.ToString();
			}
			s.DrawTextDefault(gr, r, str);
		}

		internal void DrawCheckBox(Graphics gr, string val, Rectangle r, Style s)
		{
			if (!Column.OwnerFrame.HostControl.DesignState.IsDesignMode) s.DrawTextDefault(gr, r, "");
			ValueItem vi = FindItem(val);
			Rectangle RRet;
			int cx = Math.Min(13,r.Width),
				cy = Math.Min(13,r.Height);

			RRet = new Rectangle(r.X, r.Y, cx, cy);
			AlignVert(ref RRet, ref r, s.VerticalAlignment);
			AlignHorz(ref RRet,  ref r, s.HorizontalAlignment);
			string upperCase ;
			if(vi != null && vi.DisplayValue is string)
				upperCase = ((string)vi.DisplayValue).ToUpper( System.Globalization.CultureInfo.InvariantCulture) ;
			else
				upperCase = val.ToUpper( System.Globalization.CultureInfo.InvariantCulture);
			ButtonState flags;
			if (upperCase == "FALSE" ||
				upperCase == "NO" || upperCase.Length == 0 ||
				upperCase == "0")
			{
				flags = 0;
			}
			else
				flags =  ButtonState.Checked ;

			if (Column.OwnerFrame._flatMode == FlatModeEnum.System && ThemeRenderer.IsThemed)
			{
				ThemeItemState cbs = ThemeItemState.Normal;
				Point client = new Point(Control.MousePosition.X, Control.MousePosition.Y);
				Point screen = Column.OwnerFrame.PointToClient(client);
				Rectangle rc = new Rectangle(RRet.Left + 1, RRet.Top + 1, cx - 2, cy - 2);
				if (rc.Contains(screen))
				{
					cbs = ThemeItemState.Hot;
					if (Control.MouseButtons == MouseButtons.Left)
						cbs = ThemeItemState.Pressed;
				}

				CheckState cs = CheckState.Checked;
				if (upperCase == "INDETERMINATE")
					cs = CheckState.Indeterminate;
				else
					if (upperCase == "FALSE" || upperCase == "NO" 
					|| upperCase == "" || upperCase == "0")
				{
					cs = CheckState.Unchecked;
				}
				
				Column.OwnerFrame._renderer.DrawCheckBox(gr, RRet, cbs, cs);
			}
			else
			{
				ControlPaint.DrawCheckBox( gr, RRet, ButtonState.Flat | flags);
			}
		}

		internal bool HitTestCheckBox(Point pt, 
			Rectangle r, Graphics gr, Style s)
		{
			if (_presentation == PresentationEnum.CheckBox)
			{
				r = s.GetContentRect(r);
				Rectangle cbRect = new Rectangle(r.X, r.Y, 13, 13);
				AlignVert(ref cbRect, ref r, s.VerticalAlignment);
				AlignHorz(ref cbRect, ref r, s.HorizontalAlignment);
				if (cbRect.Contains(pt))
				{
					return true;
				}
			}
			return false;
		}

		internal ValueItem GetItemAt(int x, int y, 
			Rectangle r, Graphics gr, Style s)
		{
			ValueItem ret = null;
			Point offs = LayoutItems(gr, s, r);

			for (int i = 0; i < _items.Count; i++) 
			{
				Rectangle radioCheckRect = itemRects[i];
				radioCheckRect.Y += r.Top + offs.Y;
				radioCheckRect.X += r.Left + offs.X;
				if (radioCheckRect.Contains(x,y))
				{
					ret = (ValueItem)_items[i];
					break;
				}
			}
			return ret;
		}
		#endregion
	}
	#endregion	

	#region ValueItemCollection
	/// <summary>
	/// Represents a collection of <see cref="ValueItem"/> objects.
	/// </summary>
	public class ValueItemCollection : CollectionBase
	{
		#region ctor
        internal ValueItemCollection()
		{
		}

		internal ValueItemCollection(ValueItems owner)
		{
			this.owner = owner;
		}
		#endregion

		#region implementing IOwnedProperty

		internal void AttachOwner(ValueItems owner)
		{
			this.owner = owner;
			foreach(ValueItem item in this)
			{
				item.Attach(this.owner);
			}
		}
		#endregion

		#region Clone
		internal ValueItemCollection Clone()
		{
			ValueItemCollection items = new ValueItemCollection();
			foreach(ValueItem item in this)
			{
				items.Add(item.Clone());
			}
			return items;
		}

		internal void CopyFrom(ValueItemCollection items)
		{
			if (items.Count > 0)
			for (int i=0; i<items.Count; i++)
			{
				ValueItem vi = new ValueItem();
				vi.Value = items[i].Value;
				vi.DisplayValue = items[i].DisplayValue;
				Add(vi);
			}
		}
		#endregion

		internal ValueItems owner = null;
		/// <summary>
		/// Sets or retrieves an individual list item.
		/// </summary>
		public ValueItem this[int index]
		{
			get
			{
				if (index < 0 || index>this.InnerList.Count-1)
				{
					return null;
				}
				return (ValueItem)this.InnerList[index];
			}
			set
			{
				if(value != null) value.owner = owner;
				this.InnerList[index] = value;
			}
		}

		/// <summary>
		/// Adds a ValueItem to the collection.
		/// </summary>
		/// <param name="vi">ValueItem object being added.</param>
		/// <returns>The position into which the new element was inserted.</returns>
		public int Add(ValueItem vi)
		{
			vi.owner = owner;
			return this.InnerList.Add(vi);
		}

		/// <include file='Doc/ListData.xml.doc' path='//doc/overrideOnInsert/*' />
		protected override void OnInsert(int index, object value)
		{
			((ValueItem)value).owner = owner;
		}

		/// <summary>
		/// Inserts an item into a specified index in the collection.
		/// </summary>
		/// <param name="index">The zero-based index of the position to insert the item.</param>
		/// <param name="vi">The item to be inserted in the list.</param>
		public void Insert(int index, ValueItem vi)
		{
			vi.owner = owner;
			this.InnerList.Insert(index, vi);
		}

		/// <summary>
		/// Returns the index of a specified item in the collection.
		/// </summary>
		/// <param name="vi">The ValueItem for which to return the index.</param>
		/// <returns>The zero-based index of the ValueItem in the collection, or -1 if the item is not in the collection.</returns>
		public int IndexOf(ValueItem vi) 
		{
			return this.InnerList.IndexOf(vi);
		}
	}
	#endregion

	#region ValueItem
	/// <summary>
	/// Represents an item in a <see cref="ValueItemCollection"/>.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ValueItem
	{
		#region ctor
		/// <summary>
		/// Initializes a new instancec of the <see cref="ValueItem"/> class.
		/// </summary>
		public ValueItem()
		{
			_value = "";
			_displayValue = "";
		}

		internal ValueItem Clone()
		{
			ValueItem vi = new ValueItem();
			vi.owner = owner;
			vi._value = _value;
			vi._displayValue = _displayValue;
			vi._imageIndex = _imageIndex;
			return vi;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ValueItem"/> class.
		/// </summary>
		/// <param name="value">The value of this item.</param>
		/// <param name="displayValue">The display value of this item.</param>
		public ValueItem(string value, object displayValue)
		{
			_value = value;
			_displayValue = displayValue;
		}
		#endregion

		#region  Validate methods
		internal void Attach(ValueItems owner)
		{
			this.owner = owner;
			ListBase.Frame frame = this.owner.Column.OwnerFrame;
			if (_imageIndex != 0)
				_displayValue = frame._bmpArray[_imageIndex];
		}

		/// <summary>
		/// Returns a string representation of this item.
		/// </summary>
		/// <returns>String representation of this item.</returns>
		public override string ToString()
		{
			string ret = _value;
			if (_displayValue != null)
				ret += " (" + _displayValue.ToString() + ")";
			return ret;
		}

		void DoUpdate()
		{
			if (owner != null)
			{
				owner.NotifyChanged();
			}
		}
		#endregion

		#region Public properties
		internal ValueItems owner = null;
		private string _value;
		private object _displayValue;

		/// <summary>
		/// Sets or retrieves the raw (untranslated) value of this item.
		/// </summary>
		[XmlAttribute()]
		[C1Description("Sets or retrieves the raw (untranslated) value of this item.")]
		public string Value
		{
			get
			{
				return _value;
			}
			set
			{
				if (_value != value)
				{
					_value = value;
					DoUpdate();
				}
			}
		}
			
		/// <summary>
		/// Sets or retrieves the formatted (display) value of this item.
		/// </summary>
		[C1Description("Sets or retrieves the formatted (display) value of this item.")]
#if _PORTING
		[TypeConverter(typeof(BitmapTypeConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Editor(typeof(System.Drawing.Design.ImageEditor), typeof(System.Drawing.Design.UITypeEditor))]
#endif
		public object DisplayValue
		{
			get
			{
				return _displayValue;
			}
			set
			{
				if (_displayValue != value)
				{
					_displayValue = value;
					DoUpdate();
				}
			}
		}
		#endregion

		#region Hidden properties
		int _imageIndex = 0;

		[XmlAttribute()]
		[DefaultValue(0)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		protected int ImgIdx
		{
			get
			{
				_imageIndex = 0;
				if (_displayValue is Image)
				{
					_imageIndex = owner.Column.OwnerFrame._bmpArray.AddNewImage((Image)_displayValue);
				}

				return _imageIndex;
			}
			set
			{
				_imageIndex = value;
			}
		}

		[XmlAttribute()]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue("")]
		protected string dispVal
		{
			get
			{
				if (_displayValue != null && _displayValue.GetType() == typeof(String))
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
		#endregion
	}
	#endregion

}
