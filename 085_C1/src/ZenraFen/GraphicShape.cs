/*
 * Holds the state shared by every drawing shape on a worksheet: a rectangle kept as two corner
 * points, rotation, line, fill and opacity settings, text, names and raw data. Subclasses report
 * what kind of shape they are and whether they are empty. ReadProperties and WriteProperties move
 * the shared settings to and from a dictionary keyed by 16-bit property ids, with values stored as
 * ints in fixed-point forms, and subclasses extend both methods. The Sheet link is set when a
 * shape enters a ShapeCollection and cleared on cloning, and GetDrawingData reaches workbook data
 * only through that link.
 */
using System;
using System.Collections;
using System.Drawing;

namespace C1.ZenraFen
{
	internal abstract class GraphicShape : ICloneable
	{
		/// <summary>
		/// The two corners as set; they may be in any order, and GetBounds normalises them.
		/// </summary>
		private Point startPoint;
		private Point endPoint;
		private object tag;
		private float rotation;
		private string name;
		private FlagsType5 text;
		/// <summary>
		/// Zero means no line width is written, and with it no line style or arrow entry.
		/// </summary>
		private float lineWidth = 0;
		private Color lineColor = Color.Black;
		private ValueType7 lineStyle;
		private ae arrowStyle;
		private Color backColor = Color.Transparent;
		private Color foreColor = Color.Transparent;
		internal Worksheet Sheet;
		/// <summary>
		/// Identity used by ShapeCollection lookups; it stays -1 until something sets it.
		/// </summary>
		internal int Id = -1;
		internal int Index;
		internal int ZOrder;
		/// <summary>
		/// Full opacity is 65536. SetOpacity keeps values between 0 and 65536, and WriteProperties
		/// only writes values other than 65536.
		/// </summary>
		private System.Int32 opacity = 65536;
		private string title;
		private string altText;
		private s data;
		private byte[] extraData;
		private FlagsType2 flags = ( ( FlagsType2.a | FlagsType2.b ) | FlagsType2.c ) | FlagsType2.d;
		/// <summary>
		/// -1 means unset, and GetObjectId then derives a value from the shape type.
		/// </summary>
		private long objectId = -1L;

		internal GraphicShape()
		{
		}

		internal GraphicShape(Worksheet sheet)
			: this()
		{
			Sheet = sheet;
		}

		public abstract bool IsEmpty();
		internal abstract ShapeType GetShapeType();
		internal abstract AnchorType GetAnchorType();
		internal abstract bool CanHoldText();
		object ICloneable.Clone()
		{
			return this.CloneShape();
		}

		public int GetId()
		{
			return this.Id;
		}

		public int GetIndex()
		{
			return this.Index;
		}

		public int GetZOrder()
		{
			return this.ZOrder;
		}

		public Worksheet GetSheet()
		{
			return this.Sheet;
		}

		/// <summary>
		/// Returns null while the shape belongs to no sheet, so callers that read through the
		/// result need an attached shape.
		/// </summary>
		public Workbook GetDrawingData()
		{
			if( this.Sheet == null )
			{
				return null;
			}
			return this.Sheet.g();
		}

		/// <summary>
		/// Example: start (10,50) and end (30,20) give X 10, Y 20, width 20 and height 30.
		/// </summary>
		public System.Drawing.Rectangle GetBounds()
		{
			System.Drawing.Point point = new System.Drawing.Point( System.Math.Min( startPoint.X, endPoint.X ), System.Math.Min( startPoint.Y, endPoint.Y ) );
			int num = System.Math.Abs( startPoint.Y - endPoint.Y );
			int num2 = System.Math.Abs( startPoint.X - endPoint.X );
			return new System.Drawing.Rectangle( point.X, point.Y, num2, num );
		}

		/// <summary>
		/// After a change, the start point is the top-left corner and the end point the
		/// bottom-right. If the rectangle equals the current bounds, the stored points keep their
		/// order.
		/// </summary>
		public void SetBounds( System.Drawing.Rectangle bounds )
		{
			if( bounds != this.GetBounds() )
			{
				startPoint = bounds.Location;
				endPoint = new System.Drawing.Point( bounds.Right, bounds.Bottom );
			}
		}

		public float GetRotation()
		{
			return this.rotation;
		}

		public void SetRotation( float value )
		{
			this.rotation = value;
		}

		public float GetLineWidth()
		{
			return this.lineWidth;
		}

		public void SetLineWidth( float value )
		{
			this.lineWidth = value;
		}

		public Color GetLineColor()
		{
			return this.lineColor;
		}

		public void SetLineColor( Color value )
		{
			this.lineColor = value;
		}

		public ValueType7 GetLineStyle()
		{
			return this.lineStyle;
		}

		public void SetLineStyle( ValueType7 value )
		{
			this.lineStyle = value;
		}

		public ae GetArrowStyle()
		{
			return this.arrowStyle;
		}

		public void SetArrowStyle( ae value )
		{
			this.arrowStyle = value;
		}

		internal Color ColorCodec()
		{
			return this.backColor;
		}

		internal void SetBackColor( Color value )
		{
			this.backColor = value;
		}

		internal Color GetForeColor()
		{
			return this.foreColor;
		}

		internal void SetForeColor( Color value )
		{
			this.foreColor = value;
		}

		internal int GetOpacity()
		{
			return this.opacity;
		}

		/// <summary>
		/// Clamps the value, so 70000 becomes 65536 and -5 becomes 0.
		/// </summary>
		internal void SetOpacity( int value )
		{
			this.opacity = System.Math.Max( 0, System.Math.Min( value, 65536 ) );
		}

		/// <summary>
		/// Null is reported as an empty string; GetTitle and GetAltText do the same.
		/// </summary>
		public string GetName()
		{
			if( this.name == null )
			{
				return string.Empty;
			}
			return this.name;
		}

		public void SetName( string value )
		{
			this.name = value;
		}

		internal object GetTag()
		{
			return this.tag;
		}

		internal void SetTag( object value )
		{
			this.tag = value;
		}

		internal System.Drawing.Point GetStartPoint()
		{
			return this.startPoint;
		}

		internal void SetStartPoint( System.Drawing.Point value )
		{
			this.startPoint = value;
		}

		internal System.Drawing.Point GetEndPoint()
		{
			return this.endPoint;
		}

		internal void SetEndPoint( System.Drawing.Point value )
		{
			this.endPoint = value;
		}

		internal string GetTitle()
		{
			if( this.title == null )
			{
				return string.Empty;
			}
			return this.title;
		}

		internal void SetTitle( string value )
		{
			this.title = value;
		}

		internal string GetAltText()
		{
			if( this.altText == null )
			{
				return string.Empty;
			}
			return this.altText;
		}

		internal void SetAltText( string value )
		{
			this.altText = value;
		}

		internal FlagsType5 GetText()
		{
			return this.text;
		}

		internal void SetText( FlagsType5 value )
		{
			this.text = value;
		}

		internal s GetData()
		{
			return this.data;
		}

		internal void SetData( s value )
		{
			this.data = value;
		}

		internal byte[] GetExtraData()
		{
			return this.extraData;
		}

		internal void SetExtraData( byte[] value )
		{
			this.extraData = value;
		}

		internal FlagsType2 GetFlags()
		{
			return this.flags;
		}

		internal void SetFlags( FlagsType2 value )
		{
			this.flags = value;
		}

		/// <summary>
		/// An id set through SetObjectId wins. Otherwise Rectangle, RoundRectangle and TextBox get
		/// one of two constants, depending on whether they are anchored as a comment; PictureFrame
		/// gets a third constant and every other type a fourth.
		/// </summary>
		internal long GetObjectId()
		{
			if( this.objectId != -1L )
			{
				return this.objectId;
			}
			switch( this.GetShapeType() )
			{
				case ShapeType.Rectangle :
				case ShapeType.RoundRectangle :
				case ShapeType.TextBox :
					if( this.GetAnchorType() == AnchorType.Comment )
					{
						return 386220295615153888L;
					}
					return 96906900442913604L;
				case ShapeType.PictureFrame :
					return 19860828L;
			}
			return 19859168L;
		}

		internal void SetObjectId( long value )
		{
			this.objectId = value;
		}

		/// <summary>
		/// MemberwiseClone is shallow, so reference fields such as extraData, data and tag are
		/// shared with the original. Sheet is cleared so the copy counts as detached and can be
		/// inserted into a collection.
		/// </summary>
		public virtual GraphicShape CloneShape()
		{
			GraphicShape x = (GraphicShape)this.MemberwiseClone();
			x.Sheet = null;
			return x;
		}

		/// <summary>
		/// Each value must be a boxed int, as the unboxing cast requires. The top two bits of the
		/// key are masked off (keys &amp; 16383) before matching, and unknown ids are skipped.
		/// Rotation is stored times 65536, so 5898240 reads as 90; line width is stored times 635,
		/// so 635 reads as 1. Colour ids pass only their low 16 bits to CellFormat.a.
		/// </summary>
		protected internal virtual void ReadProperties( IDictionary properties )
		{
			foreach (ushort keys in properties.Keys)
			{
				int num = (int)properties[keys];
				ushort num2 = (ushort)((int) keys & 16383);

				switch(num2)
				{
					case 4:
						this.rotation = (float)num / 65536F;
						continue;
					case 385:
						this.backColor = CellFormat.a(num & 65535);
						continue;
					case 386:
						this.SetOpacity(num & 65535);
						continue;
					case 387:
						this.foreColor = CellFormat.a(num & 65535);
						continue;
					case 448:
						this.lineColor = CellFormat.a(num & 65535);
						continue;
					case 459:
						this.lineWidth = (float)num / 635F;
						continue;
					case 461:
						this.lineStyle = (ValueType7)num;
						continue;
					case 462:
						this.arrowStyle = (ae)num;
						continue;
				}
			}
		}

		/// <summary>
		/// Only values that differ from the defaults are added. Add on dictionaries such as
		/// Hashtable throws for a key that is already present, so the target must not hold these
		/// ids yet. For example, rotation 90 is written as 5898240 and width 2 as 1270.
		/// </summary>
		protected internal virtual void WriteProperties( System.Collections.IDictionary properties )
		{
			if( this.rotation != 0 )
			{
				properties.Add( (System.UInt16)4, (System.Int32)System.Math.Round( (double)( this.rotation * 65536 ), 0 ) );
			}
			if( this.backColor != System.Drawing.Color.Transparent )
			{
				int num = CellFormat.b( this.backColor );
				properties.Add( (System.UInt16)385, (System.Int32)( num | 134217728 ) );
			}
			if( this.opacity != 65536 )
			{
				CellFormat.b( this.foreColor );
				properties.Add( (System.UInt16)386, (System.Int32)this.opacity );
			}
			if( this.foreColor != System.Drawing.Color.Transparent )
			{
				int num2 = CellFormat.b( this.foreColor );
				properties.Add( (System.UInt16)387, (System.Int32)( num2 | 134217728 ) );
				// A fore colour is always written together with a fixed entry under id 447.
				properties.Add( (System.UInt16)447, 1048592 );
			}
			if( this.lineColor != System.Drawing.Color.Black )
			{
				int num3 = CellFormat.b( this.lineColor );
				properties.Add( (System.UInt16)448, (System.Int32)( num3 | 134217728 ) );
			}
			if( this.lineWidth > 0 )
			{
				properties.Add( (System.UInt16)459, (System.Int32)System.Math.Round( (double)( this.lineWidth * 635 ), 0 ) );
			}
			// Line style and arrow style are only written when a line width is set. Arrow style is
			// written even when it has its default value.
			if( this.lineWidth > 0 && this.lineStyle != default(ValueType7) )
			{
				properties.Add( (System.UInt16)461, (System.Int32)this.lineStyle );
			}
			if( this.lineWidth > 0 )
			{
				properties.Add( (System.UInt16)462, (System.Int32)this.arrowStyle );
			}
		}
	}
}
