using System;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.FenleVel.Serialization;
using Strings = C1.FenleVel.Localization.Strings.RenderObject;

namespace C1.FenleVel
{
	/// <summary>
	/// Defines rectangular area in a render document.
	/// </summary>
	public partial class RectangleProps : ShapeProps
	{
		#region ** fields

		[XmlAttribute("X")]
		private Unit _x;
		[XmlAttribute("Y")]
		private Unit _y;
		[XmlAttribute("Width")]
		private Unit _width;
		[XmlAttribute("Height")]
		private Unit _height;
		[XmlAttribute("ResolvedBounds")]
		private RectangleD _resolvedBounds;

		/// <summary>
		/// Protected so that derived props can check coordinates against the same set of allowed
		/// types.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected static Type[] s_PossibleLengthTypes = new Type[]{typeof(LengthAbs), typeof(LengthRef), typeof(LengthExp)};

		#endregion

		#region ** ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="RectangleProps"/> class.
		/// </summary>
		public RectangleProps()
		{
			_x = Unit.Empty;
			_y = Unit.Empty;
			// By default the rectangle covers the whole box of its render object.
			_width = new Unit(LengthRef.Predefined.SelfWidth);
			_height = new Unit(LengthRef.Predefined.SelfHeight);
		}
		#endregion //** ctor

		/// <exclude/>
		public override void AssignFrom(ShapeProps source)
		{
			base.AssignFrom (source);
			RectangleProps rectProps = source as RectangleProps;
			// A source of any other props type is ignored, and the current values are kept.
			if (rectProps != null)
			{
				_x = rectProps._x;
				_y = rectProps._y;
				_width = rectProps._width;
				_height = rectProps._height;
				// The resolved bounds are copied as well, so the copy needs no new layout to have
				// them.
				_resolvedBounds = rectProps._resolvedBounds;
			}
		}

		/// <summary>
		/// Gets or sets the X coordinate of the upper-left corner of the rectangle.
		/// </summary>
		public Unit X
		{
			get
			{
				return _x;
			}
			set
			{
				// A disallowed type throws before the field is changed, so the old value stays.
				CheckCoord(value.AsUnit, s_PossibleLengthTypes);
				_x = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the Y coordinate of the upper-left corner of the rectangle.
		/// </summary>
		public Unit Y
		{
			get
			{
				return _y;
			}
			set
			{
				CheckCoord(value.AsUnit, s_PossibleLengthTypes);
				_y = value;
			}
		}

		/// <summary>
		/// Gets or sets the width of the rectangle.
		/// </summary>
		public Unit Width
		{
			get
			{
				return _width;
			}
			set
			{
				CheckCoord(value.AsUnit, s_PossibleLengthTypes);
				_width = value;
			}
		}

		/// <summary>
		/// Gets or sets the height of the rectangle.
		/// </summary>
		public Unit Height
		{
			get
			{
				return _height;
			}
			set
			{
				CheckCoord(value.AsUnit, s_PossibleLengthTypes);
				_height = value;
			}
		}

		/// <exclude/>
		internal RectangleD ResolvedBounds
		{
			get { return _resolvedBounds; }
			set { _resolvedBounds = value; }
		}
	}
}
