/*
 * Builds a tree of document objects, each holding one owner link, and two shared formatting layers
 * on top of it. RtfObject's ancestor properties, FindAncestor and CountAncestors all climb that
 * link starting from the owner. The document used for color lookups comes from the first
 * IDocumentHost found on the way up. RtfBorderObject keeps width, color and style for four outer
 * sides and two inner grids, parses them from RTF border keywords and writes them back in a fixed
 * side order. RtfFilledObject adds a shading pattern and two fill colors, and its WriteRtf emits
 * borders first, then the pattern, then the colors. CollectColors passes down the inheritance
 * chain, and each layer registers its colors with the document before calling its base.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using System.IO;
using System.Text;

namespace C1.ElbeLio.Objects
{
	/// <summary>
	/// Represents an object in ElbeLioDocument hierarchy.
	/// </summary>
	public abstract class RtfObject : ICloneable
	{
		#region Internal interface

		/// <summary>
		/// Single parent link that every upward walk in this class follows; Clone sets it back to
		/// null, so a copy starts detached.
		/// </summary>
		RtfObject _ownerObject;
		
		/// <summary>
		/// Each concrete subclass supplies its own RTF, XML and plain-text reading and writing;
		/// RtfEmpty implements all six as no-ops.
		/// </summary>
		internal abstract void ReadRtf(RtfReader r);
		internal abstract void WriteRtf(RtfWriter aw);

		internal abstract void ReadXml(XmlReader r);
		internal abstract void WriteXml(XmlWriter w);
						
		internal abstract void ReadText(TextReader r);
		internal abstract void WriteText(TextWriter aw);
		
		#endregion

		#region Ctors

		/// <summary>
		/// Creates new RtfObject.
		/// </summary>
		/// <param name="ownerObject">Owner object.</param>
		internal RtfObject(RtfObject ownerObject)
		{
			// Goes through the Owner setter; a null owner leaves the object outside any hierarchy.
			this.Owner = ownerObject;
		}

		/// <summary>
		/// Creates new RtfObject.
		/// </summary>
		internal RtfObject():this(null)
		{
		}

		#endregion

		#region ICloneable Members

		/// <summary>
		/// The explicit interface member forwards to the typed virtual Clone, so subclass overrides
		/// also apply when the object is cloned through ICloneable.
		/// </summary>
		object ICloneable.Clone()
		{
			return Clone();
		}

		#endregion

		#region Public header part

		/// <summary>
		/// Gets a value indicating whether the object is empty.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool IsEmpty
		{
			// False by default; RtfEmpty overrides this to return true.
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets reference to parent object in ElbeLioDocument objects hierarchy or 
		/// <b>null</b> if current object doesn't refers to any hierarchy.
		/// For example RtfRow used within RtfTable has a <see cref="Owner"/> pointing to RtfTable.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RtfObject Owner
		{
			get
			{
				return this._ownerObject;
			}
			internal set
			{
				// Rejecting self-assignment keeps an object from being its own parent, which would
				// make every upward walk below loop forever.
				if (value != this)
				{
					this._ownerObject = value;
				}
			}
		}

		/// <summary>
		/// Gets reference to ElbeLioDocument object or <b>null</b>.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual ElbeLioDocument Document
		{
			get
			{
				// Falls back to ElbeLioDocument.Empty when no ancestor hosts a document, so
				// ReadBorder, WriteColors and the other color lookups get that document instead of
				// null on detached objects.
				var o = this.OwnerDocument;
				return o == null ? ElbeLioDocument.Empty : o;
			}
		}
		internal ElbeLioDocument OwnerDocument
		{
			get
			{
				// The walk starts at the owner, not at this object, so an IDocumentHost asks its
				// own ancestors. The first host found wins, and null means the chain ended without
				// one.
				var o = this._ownerObject;
				while (o != null)
				{
					if (o is IDocumentHost)
					{
						return ((IDocumentHost)o).Document;
					}
					o = o._ownerObject;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets whether the reader must break line after reading this component.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool BreakLine
		{
			get
			{
				// The is tests also match subclasses of RtfParagraph and RtfTable.
				return ((this is RtfParagraph) || (this is RtfTable));
			}
		}

		/// <summary>
		/// Gets reference to the <see cref="RtfCell"/> owner of the object or <b>null</b>.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RtfCell CellOwner
		{
			get
			{
				// Returns the nearest RtfCell, but a section or drawing canvas met first stops the
				// search. An object inside a canvas that itself sits in a cell therefore reports
				// no cell owner.
				var c = this._ownerObject;
				while (c != null)
				{
					var r = c as RtfCell;
					if (r != null)
					{
						return r;
					}
					if ((c is RtfSection) || (c is RtfDrawingCanvas))
					{
						break;
					}
					c = c._ownerObject;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets reference to the <see cref="RtfShape"/> owner of the object or <b>null</b>.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RtfShape ShapeOwner
		{
			get
			{
				// Unlike CellOwner and ParagraphOwner this walk has no boundary types; it climbs
				// to the root looking for the nearest RtfShape.
				var o = this._ownerObject;
				while (o != null)
				{
					if (o is RtfShape)
					{
						return (RtfShape)o;
					}
					o = o._ownerObject;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets reference to the <see cref="RtfParagraph"/> owner of the object or <b>null</b>.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RtfParagraph ParagraphOwner
		{
			get
			{
				// A cell or section ends the search, so an object inside a table cell gets null
				// even when a paragraph lies higher up the chain.
				var r = this._ownerObject;
				while (r != null)
				{
					if (r is RtfParagraph)
					{
						return (RtfParagraph)r;
					}
					if ((r is RtfCell) || (r is RtfSection))
					{
						break;
					}
					r = r._ownerObject;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets reference to the <see cref="RtfSection"/> owner of the object or <b>null</b>.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RtfSection SectionOwner
		{
			get
			{
				// Has no boundary types. A section itself gets null here unless another section is
				// above it, because the walk starts at the owner.
				var c = this._ownerObject;
				while (c != null)
				{
					if (c is RtfSection)
					{
						return (RtfSection)c;
					}
					c = c._ownerObject;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets reference to the header / footer container owner of the object or <b>null</b>.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RtfHeaderFooter HeaderFooter
		{
			get
			{
				// Unlike the other owner properties this one also tests the object itself, so a
				// header/footer container returns itself rather than an outer one.
				if (this is RtfHeaderFooter)
				{
					return (RtfHeaderFooter)this;
				}
				var c = this._ownerObject;
				while (c != null)
				{
					if (c is RtfHeaderFooter)
					{
						return (RtfHeaderFooter)c;
					}
					c = c._ownerObject;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets reference to the structured document tag content object from the object or <b>null</b>.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RtfSdtContent SdtOwner
		{
			get
			{
				// Nearest structured document tag content above this object, with no boundary
				// types.
				var c = this._ownerObject;
				while (c != null)
				{
					if (c is RtfSdtContent)
					{
						return (RtfSdtContent)c;
					}
					c = c._ownerObject;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the object is <see cref="IParagraphContent">conent of a paragraph</see>.
		/// </summary>
		public bool IsParContent
		{
			get
			{
				// Requires the IParagraphContent interface, then excludes RtfBreak and
				// RtfBookmark, including their subclasses.
				return (this as IParagraphContent != null) && !(this is RtfBreak) && !(this is RtfBookmark);
			}
		}


		/// <summary>
		/// Creates a copy of the current object.
		/// </summary>
		/// <returns>A copy of the current object.</returns>
		public virtual RtfObject Clone()
		{
			// MemberwiseClone copies fields shallowly, so reference-type fields are shared with
			// the original. Only the owner link is cleared, which leaves the copy outside any
			// hierarchy until it is attached.
			var o = (RtfObject)MemberwiseClone();
			o._ownerObject = null;
			return o;
		}

		/// <summary>
		/// Clears current object.
		/// </summary>
		internal virtual void Reset()
		{
		}

		#endregion

		/// <summary>
		/// Finds reference to the owner object in hierarchy of given type or <i>null</i>.
		/// </summary>
		/// <param name="t">Type the object should be assignable.</param>
		/// <returns>Reference to the object or <i>null</i>.</returns>
		internal RtfObject FindAncestor(Type t)
		{
			// A null type returns null. An interface matches any ancestor that implements it. A
			// class type matches only the exact runtime type, so asking for a base class such as
			// RtfBorderObject finds nothing even when a subclass instance is above. The object
			// itself is never tested.
			if (t != null)
			{
				var o = this._ownerObject;
				while (o != null)
				{
					var ot = o.GetType();
					if (t.IsInterface)
					{
						if (t.IsAssignableFrom(ot))
						{
							return o;
						}
					}
					else if (ot == t)
					{
						return o;
					}
					o = o._ownerObject;
				}
			}
			return null;
		}

		/// <summary>
		/// Counts object of given type in the hierarchy.
		/// </summary>
		/// <param name="t">Type to check.</param>
		/// <returns>Number occurencies of object in the hierarchy.</returns>
		internal int CountAncestors(Type t)
		{
			// Counts by exact type, like FindAncestor's class branch, and a null type counts every
			// ancestor. For example, an object whose owner chain is cell, row, table gets 3 for
			// null and 1 for typeof(RtfTable).
			var i = 0;
			var o = this._ownerObject;
			while (o != null)
			{
				if (t == null || o.GetType() == t)
				{
					i++;
				}
				o = o._ownerObject;
			}
			return i;
		}

		/// <summary>
		/// Hook for subclasses to register their colors with doc through IndexOfColor, as the
		/// border and fill layers below do; the base has none.
		/// </summary>
		internal virtual void CollectColors(ElbeLioDocument doc)
		{
		}

		/// <summary>
		/// Creates a Rich Text Format (RTF) string containing formatted content.
		/// </summary>
		public override String ToString()
		{
			var doc = this.Document;
			if (doc == null)
			{
				return base.ToString();
			}
			// Writes this object's RTF into an in-memory buffer through a writer bound to the
			// document found above.
			using (var m = new MemoryStream())
			using (var w = new RtfWriter(doc, m))
			{
				this.WriteRtf(w);
				// The bytes are decoded as ASCII, so any byte above 127 in the output comes back
				// as '?' in the returned string.
				return new string(Encoding.ASCII.GetChars(m.ToArray()));
			}
		}
	}

	/// <summary>
	/// Represents an empty RTF object.
	/// </summary>
	public class RtfEmpty: RtfObject
	{
		/// <summary>
		/// Gets a value indicating whether the object is containing any sense data.
		/// </summary>
		public override bool IsEmpty
		{
			// Marks the placeholder object whose read and write methods all do nothing.
			get
			{
				return true;
			}
		}

		internal override void ReadRtf(RtfReader r)
		{
		}

		internal override void WriteRtf(RtfWriter w)
		{
		}

		internal override void ReadXml(XmlReader r)
		{
		}

		internal override void WriteXml(XmlWriter w)
		{
		}

		internal override void ReadText(TextReader r)
		{
		}

		internal override void WriteText(TextWriter w)
		{
		}


		/// <summary>
		/// Creates a Rich Text Format (RTF) string containing formatted content.
		/// </summary>
		public override String ToString()
		{
			// Returns an empty string directly, without looking up a document or creating a
			// writer.
			return "";
		}
	}

	/// <summary>
	/// Base class for all RtfObject which contains border properties.
	/// </summary>
	public abstract class RtfBorderObject: RtfObject
	{
		#region Private data

		/// <summary>
		/// Widths are in points; ReadBorder divides the RTF twips value by 20 to fill them, and
		/// WriteBorderEntry multiplies it back.
		/// </summary>
		private float _topBorderWidth = 0f;
		private float _leftBorderWidth = 0f;
		private float _rightBorderWidth = 0f;
		private float _bottomBorderWidth = 0f;
		private float _horzGridWidth = 0f;
		private float _vertGridWidth = 0f;

		/// <summary>
		/// Border-to-text spacing. Init does not reset these, so Reset leaves them unchanged, and
		/// no border read or write method in this class touches them.
		/// </summary>
		private float _topSpace = 0;
		private float _leftSpace = 0;
		private float _rightSpace = 0;
		private float _bottomSpace = 0;

		/// <summary>
		/// Default is opaque black, and WriteBorderEntry omits brdrcf for colors that
		/// RtfColor.IsBlack accepts.
		/// </summary>
		private Color _topBorderColor = Color.FromArgb(255,0,0,0);
		private Color _leftBorderColor = Color.FromArgb(255,0,0,0);
		private Color _rightBorderColor = Color.FromArgb(255,0,0,0);
		private Color _bottomBorderColor = Color.FromArgb(255,0,0,0);
		private Color _hzGridColor = Color.FromArgb(255,0,0,0);
		private Color _vertGridColor = Color.FromArgb(255,0,0,0);

		/// <summary>
		/// Undefined style together with zero width is what the Has*Border properties read as no
		/// border on that side.
		/// </summary>
		private RtfBorderStyle _topBorderStyle = RtfBorderStyle.Undefined;
		private RtfBorderStyle _leftBorderStyle = RtfBorderStyle.Undefined;
		private RtfBorderStyle _rightBorderStyle = RtfBorderStyle.Undefined;
		private RtfBorderStyle _bottomBorderStyle = RtfBorderStyle.Undefined;
		private RtfBorderStyle _hzGridStyle = RtfBorderStyle.Undefined;
		private RtfBorderStyle _vertGridStyle = RtfBorderStyle.Undefined;

		#endregion

		#region Ctor

		internal RtfBorderObject(RtfObject ownerObject):base(ownerObject)
		{
			this.Init();
		}
		/// <summary>
		/// Chains implicitly to RtfObject(), so the owner starts as null.
		/// </summary>
		internal RtfBorderObject()
		{
			this.Init();
		}

		/// <summary>
		/// Repeats the field initializers so that Reset can restore the same width, color and style
		/// defaults later.
		/// </summary>
		private void Init()
		{
            _topBorderWidth = 0f ; _leftBorderWidth = 0f ; _rightBorderWidth = 0f ; _bottomBorderWidth = 0f ; _horzGridWidth = 0f ; _vertGridWidth = 0f ;
			_topBorderColor = _leftBorderColor = _rightBorderColor = _bottomBorderColor = _hzGridColor = _vertGridColor = Color.FromArgb(255,0,0,0);
			_topBorderStyle = _leftBorderStyle = _rightBorderStyle = _bottomBorderStyle = _hzGridStyle = _vertGridStyle = RtfBorderStyle.Undefined;
		}
		#endregion
 
		#region Public part

		/// <summary>
		/// Width of top border in points.
		/// </summary>
		public float TopBorderWidth
		{
			get
			{
				return this._topBorderWidth;
			}
			set
			{
				this._topBorderWidth = value;
			}
		}
		/// <summary>
		/// Width of left border in points.
		/// </summary>
		public float LeftBorderWidth
		{
			get
			{
				return this._leftBorderWidth;
			}
			set
			{
				this._leftBorderWidth = value;
			}
		}
		/// <summary>
		/// Width of right border in points.
		/// </summary>
		public float RightBorderWidth
		{
			get
			{
				return _rightBorderWidth;
			}
			set
			{
				_rightBorderWidth = value;
			}
		}
		/// <summary>
		/// Width of bottom border in points.
		/// </summary>
		public float BottomBorderWidth
		{
			get
			{
				return _bottomBorderWidth;
			}
			set
			{
				_bottomBorderWidth = value;
			}
		}
		/// <summary>
		/// Width of horizontal grid in points.
		/// </summary>
		public float HorizontalGridWidth
		{
			get
			{
				return _horzGridWidth;
			}
			set
			{
				_horzGridWidth = value;
			}
		}
		/// <summary>
		/// Width of vertical grid in points.
		/// </summary>
		public float VerticalGridWidth
		{
			get
			{
				return _vertGridWidth;
			}
			set
			{
				_vertGridWidth = value;
			}
		}

		/// <summary>
		/// Space from top border and text.
		/// </summary>
		public float TopSpace
		{
			get
			{
				return this._topSpace;
			}
			set
			{
				this._topSpace = value;
			}
		}
		/// <summary>
		/// Space from left border and text.
		/// </summary>
		public float LeftSpace
		{
			get
			{
				return this._leftSpace;
			}
			set
			{
				this._leftSpace = value;
			}
		}
		/// <summary>
		/// Space from right border and text.
		/// </summary>
		public float RightSpace
		{
			get
			{
				return this._rightSpace;
			}
			set
			{
				this._rightSpace = value;
			}
		}
		/// <summary>
		/// Space from bottom border and text.
		/// </summary>
		public float BottomSpace
		{
			get
			{
				return this._bottomSpace;
			}
			set
			{
				this._bottomSpace = value;
			}
		}

		/// <summary>
		/// Gets or sets color of top border.
		/// </summary>
		public Color TopBorderColor
		{
			get
			{
				return _topBorderColor;
			}
			set
			{
				_topBorderColor = value;
			}
		}
		/// <summary>
		/// Gets or sets color of left border.
		/// </summary>
		public Color LeftBorderColor
		{
			get
			{
				return _leftBorderColor;
			}
			set
			{
				_leftBorderColor = value;
			}
		}
		/// <summary>
		/// Gets or sets color of right border.
		/// </summary>
		public Color RightBorderColor
		{
			get
			{
				return _rightBorderColor;
			}
			set
			{
				_rightBorderColor = value;
			}
		}
		/// <summary>
		/// Gets or sets color of bottom border.
		/// </summary>
		public Color BottomBorderColor
		{
			get
			{
				return _bottomBorderColor;
			}
			set
			{
				_bottomBorderColor = value;
			}
		}
		/// <summary>
		/// Gets or sets color of horizontal grid.
		/// </summary>
		public Color HorizontalGridColor
		{
			get
			{
				return _hzGridColor;
			}
			set
			{
				_hzGridColor = value;
			}
		}
		/// <summary>
		/// Gets or sets color of vertical grid.
		/// </summary>
		public Color VerticalGridColor
		{
			get
			{
				return _vertGridColor;
			}
			set
			{
				_vertGridColor = value;
			}
		}

		/// <summary>
		/// Gets or sets a style of the top border.
		/// </summary>
		public RtfBorderStyle TopBorderStyle
		{
			get
			{
				return _topBorderStyle;
			}
			set
			{
				_topBorderStyle = value;
			}
		}
		/// <summary>
		/// Gets or sets a style of the left border.
		/// </summary>
		public RtfBorderStyle LeftBorderStyle
		{
			get
			{
				return _leftBorderStyle;
			}
			set
			{
				_leftBorderStyle = value;
			}
		}
		/// <summary>
		/// Gets or sets a style of the right border.
		/// </summary>
		public RtfBorderStyle RightBorderStyle
		{
			get
			{
				return _rightBorderStyle;
			}
			set
			{
				_rightBorderStyle = value;
			}
		}
		/// <summary>
		/// Gets or sets a style of the bottom border.
		/// </summary>
		public RtfBorderStyle BottomBorderStyle
		{
			get
			{
				return _bottomBorderStyle;
			}
			set
			{
				_bottomBorderStyle = value;
			}
		}
		/// <summary>
		/// Gets or sets a style of the horizontal grid.
		/// </summary>
		public RtfBorderStyle HorizontalGridStyle
		{
			get
			{
				return _hzGridStyle;
			}
			set
			{
				_hzGridStyle = value;
			}
		}
		/// <summary>
		/// Gets or sets a style of the vertical grid.
		/// </summary>
		public RtfBorderStyle VerticalGridStyle
		{
			get
			{
				return _vertGridStyle;
			}
			set
			{
				_vertGridStyle = value;
			}
		}

		/// <summary>
		/// Sets border of rectangular shape.
		/// </summary>
		/// <param name="style">Style of the border.</param>
		/// <param name="clr">Color of the border.</param>
		/// <param name="width">Width of the border in points.</param>
		public void SetRectBorder(RtfBorderStyle style, Color clr, float width)
		{
			// Sets the four outer sides only; the horizontal and vertical grid settings keep their
			// current values.
			this.RightBorderColor = this.BottomBorderColor = this.TopBorderColor = this.LeftBorderColor = clr;
			this.RightBorderStyle = this.BottomBorderStyle = this.TopBorderStyle = this.LeftBorderStyle = style;
			this.RightBorderWidth = this.BottomBorderWidth = this.TopBorderWidth = this.LeftBorderWidth = width;
		}
		#endregion

		#region Implicit part

		internal bool HasTopBorder
		{
			get
			{
				// Either a positive width or a defined style counts. A style with zero width still
				// reports a border here, although WriteSideBorder writes nothing for it.
				return (this.TopBorderWidth > 0) || (this.TopBorderStyle != RtfBorderStyle.Undefined);
			}
		}

		internal bool HasLeftBorder
		{
			get
			{
				return (this.LeftBorderWidth > 0) || (this.LeftBorderStyle != RtfBorderStyle.Undefined);
			}
		}

		internal bool HasRightBorder
		{
			get
			{
				return (this.RightBorderWidth > 0) || (this.RightBorderStyle != RtfBorderStyle.Undefined);
			}
		}

		internal bool HasBottomBorder
		{
			get
			{
				return (this.BottomBorderWidth > 0) || (this.BottomBorderStyle != RtfBorderStyle.Undefined);
			}
		}

		internal bool HasHorizontalGrid
		{
			get
			{
				return (this.HorizontalGridWidth > 0) || (this.HorizontalGridStyle != RtfBorderStyle.Undefined);
			}
		}

		internal bool HasVerticalGrid
		{
			get
			{
				return (this.VerticalGridWidth > 0) || (this.VerticalGridStyle != RtfBorderStyle.Undefined);
			}
		}

		internal virtual bool HasAnyBorder
		{
			get
			{
				// Covers all six sides including the inner grids; it is virtual, so subclasses may
				// widen the test.
				return this.TopBorderWidth > 0
					|| this.LeftBorderWidth > 0
					|| this.RightBorderWidth > 0
					|| this.BottomBorderWidth > 0
					|| this.HorizontalGridWidth > 0
					|| this.VerticalGridWidth > 0
					|| this.TopBorderStyle != RtfBorderStyle.Undefined
					|| this.LeftBorderStyle != RtfBorderStyle.Undefined
					|| this.RightBorderStyle != RtfBorderStyle.Undefined
					|| this.BottomBorderStyle != RtfBorderStyle.Undefined
					|| this.HorizontalGridStyle != RtfBorderStyle.Undefined
					|| this.VerticalGridStyle != RtfBorderStyle.Undefined;
			}
		}

		internal bool IsOuterBorderless
		{
			get
			{
				// Checks the four outer sides only and requires a width of exactly 0. A side read
				// from brdrnone has width -1 and style Undefined, so it makes this false even
				// though HasTopBorder and its siblings report no border for it.
				return this.TopBorderWidth == 0 &&
					this.TopBorderStyle == RtfBorderStyle.Undefined &&
					this.LeftBorderWidth == 0 &&
					this.LeftBorderStyle == RtfBorderStyle.Undefined &&
					this.RightBorderWidth == 0 &&
					this.RightBorderStyle == RtfBorderStyle.Undefined &&
					this.BottomBorderWidth == 0 &&
					this.BottomBorderStyle == RtfBorderStyle.Undefined;
			}
		}

		/// <summary>
		/// Consumes the keywords that follow a side keyword such as brdrt and stops at the first
		/// one that is not part of a border definition. The collected width, color and style come
		/// back through the out parameters.
		/// </summary>
		internal void ReadBorder(RtfReader r, out float width, out Color c, out RtfBorderStyle bs)
		{
			// Defaults apply for anything the group leaves out: width 0, opaque black, style
			// Single.
			width = 0;
			c = Color.FromArgb(255,0,0,0);
			bs = RtfBorderStyle.Single;
            while (r.ReadControl(false, false))
            {
                if (r.ControlName == "brdrnone")
                {
                    // brdrnone discards anything read before it and ends the group at once; its
                    // width of -1 stays distinct from the default 0.
                    width = -1f;
                    c = Color.FromArgb(0, 0, 0, 0);
                    bs = RtfBorderStyle.Undefined;
                    return;
                }
                if (r.ControlName == "brdrw")
                {
                    ElbeLioDocument.Assert(r.ControlType == RtfTokenType.Number);
                    // brdrw is in twips, and dividing by 20 gives points; for example, brdrw15
                    // gives 0.75.
                    width = ((NumberedKeywordToken)r.Parameter).Value / 20f;
                }
                else if (r.ControlName == "brdrcf")
                {
                    ElbeLioDocument.Assert(r.ControlType == RtfTokenType.Number);
                    // The RTF color number is shifted down by one before lookup, so brdrcf2
                    // resolves document color 1; WriteBorderEntry adds the one back.
                    c = this.Document.ResolveColor(((NumberedKeywordToken)r.Parameter).Value - 1);
                }
                else
                {
                    if (r.ControlType == RtfTokenType.Control)
                    {
                        ElbeLioDocument.Assert(r.ControlType == RtfTokenType.Control);
                        // A bare control that GetBorderStyle maps to a defined style sets the
                        // style and reading continues, so a later style keyword replaces an
                        // earlier one.
                        var b = ElbeLioDocument.GetBorderStyle(r.ControlName);
                        if (b != RtfBorderStyle.Undefined)
                        {
                            bs = b;
                            continue;
                        }
                    }
                    // Any other token belongs to the caller and is pushed back before returning.
                    // For example, after brdrs brdrw10 the following par is left for the caller's
                    // parser.
                    r.Pushback();
                    return;
                }
            }
		}
		internal virtual void ReadBorderKeyword(RtfReader r, string ss)
		{
			Color c;
			float width;
			RtfBorderStyle bs;

			this.ReadBorder(r, out width, out c, out bs);

			// The side is chosen from the last two characters, so brdrt, or any prefixed keyword
			// ending in rt, sets the top side. A keyword shorter than two characters makes
			// Substring throw, and an unknown suffix reads the values and discards them.
			var s = ss.Substring(ss.Length - 2, 2);
			if (s == "rt")
			{
				this._topBorderColor = c;
				this._topBorderWidth = width;
				this._topBorderStyle = bs;
			}
			else if (s == "rl")
			{
				this._leftBorderColor = c;
				this._leftBorderWidth = width;
				this._leftBorderStyle = bs;
			}
			else if (s == "rr")
			{
				this._rightBorderColor = c;
				this._rightBorderWidth = width;
				this._rightBorderStyle = bs;
			}
			else if (s == "rb")
			{
				this._bottomBorderColor = c;
				this._bottomBorderWidth = width;
				this._bottomBorderStyle = bs;
			}
			else if (s == "rh")
			{
				this._hzGridColor = c;
				this._horzGridWidth = width;
				this._hzGridStyle = bs;
			}
			else if (s == "rv")
			{
				this._vertGridColor = c;
				this._vertGridWidth = width;
				this._vertGridStyle = bs;
			}
		}

		internal void WriteBorderEntry(RtfWriter w, float borderWidth, Color borderColor, RtfBorderStyle ds)
		{
			// Style None writes nothing, not even the width; Undefined is not skipped here and
			// goes to GetBorderStyleString like any other style.
			if (ds == RtfBorderStyle.None)
			{
				return;
			}
			w.WriteControl(ElbeLioDocument.GetBorderStyleString(ds));
			// Converts points back to twips with rounding; for example, 0.75 becomes 15, and 0.76
			// becomes 15.2, which rounds to 15.
			w.WriteControl("brdrw", (int)Math.Round(borderWidth * 20f));
            if (!RtfColor.IsBlack(borderColor))
            {
                // Written one-based, matching the minus one in ReadBorder.
                w.WriteControl("brdrcf", 1 + this.Document.IndexOfColor(borderColor));
            }
		}
		internal virtual void WriteSideBorder(RtfWriter aw, string ss)
		{
			// An unrecognised suffix leaves the width at 0, so nothing is written for it unless
			// the keyword starts with ts.
			float width = 0;
			Color c = Color.FromArgb(255,0,0,0);
			RtfBorderStyle bs = RtfBorderStyle.Undefined;

			var s = ss.Substring(ss.Length - 2, 2);

			if (s == "rt")
			{
				c = this._topBorderColor;
				width = this._topBorderWidth;
				bs = this._topBorderStyle;
			}
			else if (s == "rl")
			{
				c = this._leftBorderColor;
				width = this._leftBorderWidth;
				bs = this._leftBorderStyle;
			}
			else if (s == "rr")
			{
				c = this._rightBorderColor;
				width = this._rightBorderWidth;
				bs = this._rightBorderStyle;
			}
			else if (s == "rb")
			{
				c = this._bottomBorderColor;
				width = this._bottomBorderWidth;
				bs = this._bottomBorderStyle;
			}
			else if (s == "rh")
			{
				c = this._hzGridColor;
				width = this._horzGridWidth;
				bs = this._hzGridStyle;
			}
			else if (s == "rv")
			{
				c = this._vertGridColor;
				width = this._vertGridWidth;
				bs = this._vertGridStyle;
			}

			// Only a positive width writes the side, so a style without a width, or the -1 from
			// brdrnone, is dropped. Keywords starting with ts are still written bare, with no
			// width, color or style after them.
			if (width > 0)
			{
				aw.WriteControl(ss);
				this.WriteBorderEntry(aw, width, c, bs);
			}
			else if (ss.StartsWith("ts"))
			{
				aw.WriteControl(ss);
			}
		}
		internal virtual void WriteBorders(RtfWriter aw)
		{
			// Sides go out in the order top, left, bottom, right, then the two inner grids, all
			// using the plain brdr prefix.
			this.WriteSideBorder(aw, "brdrt");
			this.WriteSideBorder(aw, "brdrl");
			this.WriteSideBorder(aw, "brdrb");
			this.WriteSideBorder(aw, "brdrr");
			this.WriteSideBorder(aw, "brdrh");
			this.WriteSideBorder(aw, "brdrv");
		}

		internal override void ReadRtf(RtfReader r)
		{
		}
		internal override void WriteRtf(RtfWriter w)
		{
			this.WriteBorders(w);
		}

		internal override void ReadXml(XmlReader r)
		{
		}
		internal override void WriteXml(XmlWriter w)
		{
		}

		internal override void Reset()
		{
			// Base reset first, then this layer's width, color and style defaults; the space
			// fields keep their values.
			base.Reset();
			this.Init();
		}

		internal override void CollectColors(ElbeLioDocument doc)
		{
			// All six colors are registered whether or not their side has a border, the default
			// black included; the returned indices are discarded.
			doc.IndexOfColor(this._topBorderColor);
			doc.IndexOfColor(this._leftBorderColor);
			doc.IndexOfColor(this._bottomBorderColor);
			doc.IndexOfColor(this._rightBorderColor);
			doc.IndexOfColor(this._hzGridColor);
			doc.IndexOfColor(this._vertGridColor);

			base.CollectColors(doc);
		}
		#endregion
	}

	/// <summary>
	/// Base class for all RtfObject which contains filling color.
	/// </summary>
	public abstract class RtfFilledObject: RtfBorderObject
	{
		#region Private data

		/// <summary>
		/// Pattern plus the two colors it combines; Init sets their defaults.
		/// </summary>
		private RtfPatternType _fillType;
		private Color _foreFillingClr;
		private Color _backFillingClr;

		#endregion

		#region Ctor

		internal RtfFilledObject(RtfObject ownerObject):base(ownerObject)
		{
			this.Init();
		}
		internal RtfFilledObject()
		{
			this.Init();
		}

		/// <summary>
		/// This private Init is separate from RtfBorderObject's private Init. The base constructor
		/// runs that one first, then this one sets the fill defaults.
		/// </summary>
		private void Init()
		{
			_fillType = RtfPatternType.Automatic;
			// Fill colors default to white with alpha 0; WriteColors and WritePattern only prefer
			// a stored value when it is visible (alpha above 0) or non-Automatic.
			_foreFillingClr = Color.FromArgb(0,255,255,255);
			_backFillingClr = Color.FromArgb(0,255,255,255);
		}
		#endregion
 
		#region Public part

		/// <summary>
		/// Gets or sets fore filling color.
		/// </summary>
		public virtual Color ForeFilling
		{
			get
			{
				return _foreFillingClr;
			}
			set
			{
				_foreFillingClr = value;
			}
		}
		/// <summary>
		/// Gets or sets back filling color.
		/// </summary>
		public virtual Color BackFilling
		{
			get
			{
				return _backFillingClr;
			}
			set
			{
				_backFillingClr = value;
			}
		}

		/// <summary>
		/// Gets or sets pattern of filling.
		/// </summary>
		public virtual RtfPatternType Pattern
		{
			get
			{
				return _fillType;
			}
			set
			{
				_fillType = value;
			}
		}
		#endregion

		#region Implicit part

		internal bool HasFilling
		{
			get
			{
				// Returns true as soon as RtfColor.IsTransparent accepts either fill color; only
				// otherwise does a non-Automatic pattern decide.
				if (RtfColor.IsTransparent(_backFillingClr) || RtfColor.IsTransparent(_foreFillingClr))
				{
					return true;
				}
				return _fillType != RtfPatternType.Automatic;
			}
		}
		internal bool ReadFillingColor(RtfReader r, string ss)
		{
			// Handles numbered keywords only. ss is a keyword prefix; for example, with ss set to
			// cl it accepts clcfpat and clcbpat and their raw forms. True means the keyword was
			// consumed, and false lets the caller try other handlers.
			var np = r.Parameter as NumberedKeywordToken;
			if (np != null)
			{
				if (r.ControlName == ss + "cfpat" || r.ControlName == ss + "cfpatraw") 
				{
					// Uses the same one-based color numbering as ReadBorder, subtracting one
					// before resolving.
					this._foreFillingClr = this.Document.ResolveColor(np.Value - 1); 
					return true;
				}
				if (r.ControlName == ss + "cbpat" || r.ControlName == ss + "cbpatraw")
				{
					this._backFillingClr = this.Document.ResolveColor(np.Value - 1); 
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// The arguments come from the virtual ForeFilling and BackFilling properties, but
		/// WriteColors still prefers the stored fields when their alpha is above 0.
		/// </summary>
		internal void WriteFillingColors(RtfWriter w, string ss)
		{
			this.WriteColors(w, ss, this.ForeFilling, this.BackFilling);
		}

		internal void WriteColors(RtfWriter w, string ss, Color foreFilling, Color backFilling)
		{
			// Nothing is written when the passed background is transparent, even if a foreground
			// is set; the test uses the argument, not the stored field.
			if (!RtfColor.IsTransparent(backFilling))
			{
				// The raw suffix applies only with an empty prefix and only when the argument's
				// color is used; a visible stored color replaces the argument and drops the
				// suffix. For example, with ss empty, stored fore alpha 0 and an opaque argument,
				// the keyword is cfpatraw; with an opaque stored color it is cfpat.
				var n = string.IsNullOrEmpty(ss) ? "raw" : string.Empty;
				if (_foreFillingClr.A > 0)
				{
					foreFilling = _foreFillingClr;
					n = string.Empty;
				}
				if (foreFilling.A > 0)
				{
					w.WriteControl(ss + "cfpat" + n, 1 + this.Document.IndexOfColor(foreFilling));
				}
				// The suffix is recomputed so that the background choice does not inherit the
				// foreground's.
				n = string.IsNullOrEmpty(ss) ? "raw" : string.Empty;
				if (_backFillingClr.A > 0)
				{
					backFilling = _backFillingClr;
					n = string.Empty;
				}
				if (backFilling.A > 0)
				{
					w.WriteControl(ss + "cbpat" + n, 1 + this.Document.IndexOfColor(backFilling));
				}
			}
		}

		internal bool ReadFillingPattern(RtfReader r, string ss)
		{
			var np = r.Parameter as NumberedKeywordToken;
			if (np != null)
			{
				// The unprefixed shading keyword is accepted for any ss, alongside ss + shdng and
				// its raw form.
				if (r.ControlName == "shading" || r.ControlName == ss + "shdng" || r.ControlName == ss + "shdngraw")
				{
					// The value is in hundredths of a percent and is snapped to the nearest
					// multiple of 250, so 1240 becomes 1250, which is Percent12_5. Math.Round
					// sends halves to the even neighbour, so 375 gives 500 and 625 also gives 500.
					var n = (int)Math.Round(((double)np.Value) / 250) * 250;
					switch (n)
					{
						case 10000:
							this._fillType = RtfPatternType.Solid;
							break;
						case 250:
							this._fillType = RtfPatternType.Percent2_5;
							break;
						case 500:
							this._fillType = RtfPatternType.Percent5;
							break;
						case 750:
							this._fillType = RtfPatternType.Percent7_5;
							break;
						case 1000:
							this._fillType = RtfPatternType.Percent10;
							break;
						case 1250:
							this._fillType = RtfPatternType.Percent12_5;
							break;
						case 1500:
							this._fillType = RtfPatternType.Percent15;
							break;
						case 1750:
							this._fillType = RtfPatternType.Percent17_5;
							break;
						case 2000:
							this._fillType = RtfPatternType.Percent20;
							break;
						case 2250:
							this._fillType = RtfPatternType.Percent22_5;
							break;
						case 2500:
							this._fillType = RtfPatternType.Percent25;
							break;
						case 2750:
							this._fillType = RtfPatternType.Percent27_5;
							break;
						case 3000:
							this._fillType = RtfPatternType.Percent30;
							break;
						case 3250:
							this._fillType = RtfPatternType.Percent32_5;
							break;
						case 3500:
							this._fillType = RtfPatternType.Percent35;
							break;
						case 3750:
							this._fillType = RtfPatternType.Percent37_5;
							break;
						case 4000:
							this._fillType = RtfPatternType.Percent40;
							break;
						case 4250:
							this._fillType = RtfPatternType.Percent42_5;
							break;
						case 4500:
							this._fillType = RtfPatternType.Percent45;
							break;
						case 4750:
							this._fillType = RtfPatternType.Percent47_5;
							break;
						case 5000:
							this._fillType = RtfPatternType.Percent50;
							break;
						case 5250:
							this._fillType = RtfPatternType.Percent52_5;
							break;
						case 5500:
							this._fillType = RtfPatternType.Percent55;
							break;
						case 5750:
							this._fillType = RtfPatternType.Percent57_5;
							break;
						case 6000:
							this._fillType = RtfPatternType.Percent60;
							break;
						case 6250:
							this._fillType = RtfPatternType.Percent62_5;
							break;
						case 6500:
							this._fillType = RtfPatternType.Percent65;
							break;
						case 6750:
							this._fillType = RtfPatternType.Percent67_5;
							break;
						case 7000:
							this._fillType = RtfPatternType.Percent70;
							break;
						case 7250:
							this._fillType = RtfPatternType.Percent72_5;
							break;
						case 7500:
							this._fillType = RtfPatternType.Percent75;
							break;
						case 7750:
							this._fillType = RtfPatternType.Percent77_5;
							break;
						case 8000:
							this._fillType = RtfPatternType.Percent80;
							break;
						case 8250:
							this._fillType = RtfPatternType.Percent82_5;
							break;
						case 8500:
							this._fillType = RtfPatternType.Percent85;
							break;
						case 8750:
							this._fillType = RtfPatternType.Percent87_5;
							break;
						case 9000:
							this._fillType = RtfPatternType.Percent90;
							break;
						case 9250:
							this._fillType = RtfPatternType.Percent92_5;
							break;
						case 9500:
							this._fillType = RtfPatternType.Percent95;
							break;
						case 9750:
							this._fillType = RtfPatternType.Percent97_5;
							break;
					}
					// Returns true even when no case matched, such as values up to 125 or above
					// 10125; the keyword counts as consumed and the pattern is left unchanged.
					return true;
				}
			}
			else if (r.Parameter is KeywordToken)
			{
				// Hatch patterns are bare keywords without a number, each accepted with or without
				// the raw suffix.
				if (r.ControlName == ss + "bgdkhoriz" || r.ControlName == ss + "bgdkhorizraw")
				{
					this._fillType = RtfPatternType.DarkHorizontal;
					return true;
				}
				if (r.ControlName == ss + "bgdkvert" || r.ControlName == ss + "bgdkvertraw")
				{
					this._fillType = RtfPatternType.DarkVertical;
					return true;
				}
				if (r.ControlName == ss + "bgdkfdiag" || r.ControlName == ss + "bgdkfdiagraw")
				{
					this._fillType = RtfPatternType.DarkForwardDiagonal;
					return true;
				}
				if (r.ControlName == ss + "bgdkbdiag" || r.ControlName == ss + "bgdkbdiagraw")
				{
					this._fillType = RtfPatternType.DarkBackwardDiagonal;
					return true;
				}
				if (r.ControlName == ss + "bgdkcross" || r.ControlName == ss + "bgdkcrossraw")
				{
					this._fillType = RtfPatternType.DarkCross;
					return true;
				}
				if (r.ControlName == ss + "bgdkdcross" || r.ControlName == ss + "bgdkdcrossraw")
				{
					this._fillType = RtfPatternType.DarkDiagonalCross;
					return true;
				}
				if (r.ControlName == ss + "bghoriz" || r.ControlName == ss + "bghorizraw")
				{
					this._fillType = RtfPatternType.Horizontal;
					return true;
				}
				if (r.ControlName == ss + "bgvert" || r.ControlName == ss + "bgvertraw")
				{
					this._fillType = RtfPatternType.Vertical;
					return true;
				}
				if (r.ControlName == ss + "bgfdiag" || r.ControlName == ss + "bgfdiagraw")
				{
					this._fillType = RtfPatternType.ForwardDiagonal;
					return true;
				}
				if (r.ControlName == ss + "bgbdiag" || r.ControlName == ss + "bgbdiagraw")
				{
					this._fillType = RtfPatternType.BackwardDiagonal;
					return true;
				}
				if (r.ControlName == ss + "bgcross" || r.ControlName == ss + "bgcrossraw")
				{
					this._fillType = RtfPatternType.Cross;
					return true;
				}
				if (r.ControlName == ss + "bgdcross" || r.ControlName == ss + "bgdcrossraw")
				{
					this._fillType = RtfPatternType.DiagonalCross;
					return true;
				}
			}
			return false;
		}
		internal void WriteFillingPattern(RtfWriter w, string ss)
		{
			// Pattern is virtual, but WritePattern still prefers the stored field when it is not
			// Automatic.
			this.WritePattern(w, ss, this.Pattern);
		}
		internal void WritePattern(RtfWriter w, string ss, RtfPatternType p)
		{
			if (p != RtfPatternType.Automatic)
			{
				// Uses the same override rule as WriteColors: a stored non-Automatic pattern
				// replaces the argument and drops the raw suffix, which otherwise applies only
				// with an empty prefix.
				var n = string.IsNullOrEmpty(ss) ? "raw" : string.Empty;
				if (_fillType != RtfPatternType.Automatic)
				{
					p = _fillType;
					n = string.Empty;
				}
				// An empty prefix writes percentages under shading, never with raw; a non-empty
				// prefix writes ss + shdng plus the suffix.
				var s = ss.Length > 0 ? ss + "shdng" + n : "shading";
				
				switch (p)
				{
					case RtfPatternType.Automatic:
						break;
					case RtfPatternType.Solid:
						w.WriteControl(s, 10000);
						break;
					case RtfPatternType.Percent5:
					case RtfPatternType.Percent10:
					case RtfPatternType.Percent20:
					case RtfPatternType.Percent25:
					case RtfPatternType.Percent30:
					case RtfPatternType.Percent40:
					case RtfPatternType.Percent50:
					case RtfPatternType.Percent60:
					case RtfPatternType.Percent70:
					case RtfPatternType.Percent75:
					case RtfPatternType.Percent80:
					case RtfPatternType.Percent90:
					case RtfPatternType.Percent2_5:
					case RtfPatternType.Percent7_5:
					case RtfPatternType.Percent12_5:
					case RtfPatternType.Percent15:
					case RtfPatternType.Percent17_5:
					case RtfPatternType.Percent22_5:
					case RtfPatternType.Percent27_5:
					case RtfPatternType.Percent32_5:
					case RtfPatternType.Percent35:
					case RtfPatternType.Percent37_5:
					case RtfPatternType.Percent42_5:
					case RtfPatternType.Percent45:
					case RtfPatternType.Percent47_5:
					case RtfPatternType.Percent52_5:
					case RtfPatternType.Percent55:
					case RtfPatternType.Percent57_5:
					case RtfPatternType.Percent62_5:
					case RtfPatternType.Percent65:
					case RtfPatternType.Percent67_5:
					case RtfPatternType.Percent72_5:
					case RtfPatternType.Percent77_5:
					case RtfPatternType.Percent82_5:
					case RtfPatternType.Percent85:
					case RtfPatternType.Percent87_5:
					case RtfPatternType.Percent92_5:
					case RtfPatternType.Percent95:
					case RtfPatternType.Percent97_5:
						// The percentage is parsed from the enum name after its seven-letter
						// Percent prefix. For example, Percent12_5 gives 12.5 and writes 1250,
						// which ReadFillingPattern maps back to Percent12_5. Renaming these
						// members breaks this parse.
						var percent = Convert.ToSingle(p.ToString().Substring(7).Replace('_', '.'), System.Globalization.CultureInfo.InvariantCulture);
						w.WriteControl(s, (int)Math.Round(percent * 100));
						break;
					case RtfPatternType.DarkHorizontal:
						// For example, Cross with ss empty and no stored pattern writes
						// bgcrossraw; with Cross stored it writes bgcross.
						w.WriteControl(ss + "bgdkhoriz" + n);
						break;
					case RtfPatternType.DarkVertical:
						w.WriteControl(ss + "bgdkvert" + n);
						break;
					case RtfPatternType.DarkForwardDiagonal:
						w.WriteControl(ss + "bgdkfdiag" + n);
						break;
					case RtfPatternType.DarkBackwardDiagonal:
						w.WriteControl(ss + "bgdkbdiag" + n);
						break;
					case RtfPatternType.DarkCross:
						w.WriteControl(ss + "bgdkcross" + n);
						break;
					case RtfPatternType.DarkDiagonalCross:
						w.WriteControl(ss + "bgdkdcross" + n);
						break;
					case RtfPatternType.Horizontal:
						w.WriteControl(ss + "bghoriz" + n);
						break;
					case RtfPatternType.Vertical:
						w.WriteControl(ss + "bgvert" + n);
						break;
					case RtfPatternType.ForwardDiagonal:
						w.WriteControl(ss + "bgfdiag" + n);
						break;
					case RtfPatternType.BackwardDiagonal:
						w.WriteControl(ss + "bgbdiag" + n);
						break;
					case RtfPatternType.Cross:
						w.WriteControl(ss + "bgcross" + n);
						break;
					case RtfPatternType.DiagonalCross:
						w.WriteControl(ss + "bgdcross" + n);
						break;
				}
			}
		}
		#endregion

		internal override void ReadRtf(RtfReader r)
		{
		}

		internal override void WriteRtf(RtfWriter w)
		{
			// Borders first, then the pattern, then the colors, all with the empty prefix.
			base.WriteRtf(w);
			this.WriteFillingPattern(w, "");
			this.WriteFillingColors(w, "");
		}

		internal override void ReadXml(XmlReader r)
		{
		}

		internal override void WriteXml(XmlWriter w)
		{
		}


		internal override void Reset()
		{
			base.Reset();
			this.Init();
		}
		
		internal override void CollectColors(ElbeLioDocument doc)
		{
			// Unlike the border colors, fill colors are registered only when they are not
			// transparent; the border layer then adds its six.
			if (!RtfColor.IsTransparent(_foreFillingClr))
			{
				doc.IndexOfColor(_foreFillingClr);
			}
			if (!RtfColor.IsTransparent(_backFillingClr))
			{
				doc.IndexOfColor(_backFillingClr);
			}
			base.CollectColors(doc);
		}
	}
}
