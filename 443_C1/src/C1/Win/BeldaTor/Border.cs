/*
 * Describes the four edges of a border, each a Line, plus a corner radius, and lets callers read
 * or set style, width and color on all edges at once. The border subscribes to every edge's
 * PropertyChanged and re-raises it as its own change, so edits made directly on an edge still
 * reach the border's listeners. The nested PropsTable saves and loads the edges and radius by
 * name. The private ShouldSerialize/Reset pairs let the component model decide what to persist and
 * how to restore defaults.
 */
using System;
using System.Drawing;
using C1.Win.BeldaTor.Serialization;
using System.Reflection;
using System.ComponentModel;
using SmartAssembly.Attributes;
using C1.Win.Localization;
using C1.Win.Interop;

namespace C1.Win.BeldaTor
{
	#region Border

	/// <summary>
	/// Defines a border of an enclosing artifact.
	/// </summary>
	[TypeConverter(typeof(BorderConverter))]
	public class Border : VisualPrimitive, IBorder
	{
		#region Properties table

		/// <summary>
		/// Maps each saved property name to a writer and a reader delegate; a single static
		/// instance serves every Border.
		/// </summary>
		private class PropsTable : PropsTable<Border>
		{
			private const string c_Left = "Left";
			private const string c_Top = "Top";
			private const string c_Right = "Right";
			private const string c_Bottom = "Bottom";
			private const string c_CornerRadius = "CornerRadius";

			public PropsTable()
			{
				// An edge is written only when it differs from its defaults. It is read into the
				// existing Line object rather than a new one, so the field keeps its
				// PropertyChanged subscription.
				RegisterProp(c_Left,
					delegate(C1WriterBase w, Border o)
					{
						if (o._left.ShouldSerialize())
							w.WriteObject(c_Left, o._left, false, false);
					},
					delegate(C1ReaderBase r, Border o)
					{
						r.ReadObject(o._left);
					});
				RegisterProp(c_Top,
					delegate(C1WriterBase w, Border o)
					{
						if (o._top.ShouldSerialize())
							w.WriteObject(c_Top, o._top, false, false);
					},
					delegate(C1ReaderBase r, Border o)
					{
						r.ReadObject(o._top);
					});
				RegisterProp(c_Right,
					delegate(C1WriterBase w, Border o)
					{
						if (o._right.ShouldSerialize())
							w.WriteObject(c_Right, o._right, false, false);
					},
					delegate(C1ReaderBase r, Border o)
					{
						r.ReadObject(o._right);
					});
				RegisterProp(c_Bottom,
					delegate(C1WriterBase w, Border o)
					{
						if (o._bottom.ShouldSerialize())
							w.WriteObject(c_Bottom, o._bottom, false, false);
					},
					delegate(C1ReaderBase r, Border o)
					{
						r.ReadObject(o._bottom);
					});
				RegisterProp(c_CornerRadius,
					delegate(C1WriterBase w, Border o)
					{
						// Unlike the edges, the radius has no explicit check here;
						// CornerRadius.Default is passed to the writer as the default value.
						w.WriteCornerRadius(c_CornerRadius, o._cornerRadius, CornerRadius.Default);
					},
					delegate(C1ReaderBase r, Border o)
					{
						o._cornerRadius = r.ReadCornerRadius();
					});
			}
		}

		/// <summary>
		/// Shared by all instances and returned by GetPropsTable.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();

		#endregion

		private Line _left;
		private Line _top;
		private Line _right;
		private Line _bottom;
		private CornerRadius _cornerRadius;

		///<summary>
		///Constructor
		///</summary>
		public Border()
		{
			// Each edge gets its own Line, and each is wired to LinePropertyChanged so edge edits
			// surface as border changes.
			_left = new Line();
			_left.PropertyChanged += LinePropertyChanged;
			_top = new Line();
			_top.PropertyChanged += LinePropertyChanged;
			_right = new Line();
			_right.PropertyChanged += LinePropertyChanged;
			_bottom = new Line();
			_bottom.PropertyChanged += LinePropertyChanged;
		}

		///<summary>
		///Constructor of the Border with specific width color and style
		///</summary>
		public Border(double width, Color color, DashStyle style)
			: this()
		{
			// The chained this() call must run first: these aggregate setters fan the value out to
			// all four edges, which must already exist.
			Width = width;
			Color = color;
			Style = style;
		}

		#region Misc Nullable-hacks

		#region CornerRadius
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeCornerRadius()
		{
			// These private ShouldSerializeX/ResetX methods are found by name through reflection
			// by the component model, so their names must keep matching the public properties.
			return !_cornerRadius.Equals(CornerRadius.Default);
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private void ResetCornerRadius()
		{
			_cornerRadius = CornerRadius.Default;
		}
		#endregion

		#region Left
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeLeft()
		{
			return _left.ShouldSerialize();
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private void ResetLeft()
		{
			_left.Reset();
		}
		#endregion

		#region Top
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeTop()
		{
			return _top.ShouldSerialize();
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private void ResetTop()
		{
			_top.Reset();
		}
		#endregion

		#region Right
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeRight()
		{
			return _right.ShouldSerialize();
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private void ResetRight()
		{
			_right.Reset();
		}
		#endregion

		#region Bottom
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeBottom()
		{
			return _bottom.ShouldSerialize();
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private void ResetBottom()
		{
			_bottom.Reset();
		}
		#endregion

		#region Style
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeStyle()
		{
			DashStyle? sty = Style;
			// Style is null when the edges differ, which counts as non-default. For example, all
			// edges None gives false, but Left Solid with the rest None gives null and therefore
			// true.
			return (sty != null) ? (sty != DashStyle.None) : true;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private void ResetStyle()
		{
			// Goes through the Style setter, so all four edges become None.
			Style = DashStyle.None;
		}
		#endregion

		#region Width
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeWidth()
		{
			// Same pattern as Style: mixed widths give null and are saved, while all four at
			// exactly 0 are not.
			double? width = Width;
			if (width != null)
				return width != 0;
			else
				return true;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private void ResetWidth()
		{
			// Sets every edge to width 0 through the aggregate setter.
			Width = 0;
		}
		#endregion

		#region Color
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeColor()
		{
			// The Color getter yields Color.Empty when the edges disagree; that value is compared
			// against the Line default like any other.
			return !C1Colors.AreColorsEqual(Color, Line.c_DefColor);
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private void ResetColor()
		{
			Color = Line.c_DefColor;
		}
		#endregion

		#endregion

		#region Methods

		///<summary>
		/// Says if user changed the object.
		///</summary>
		public bool ShouldSerialize()
		{
			// True as soon as any one edge or the radius differs from its default; the edges are
			// asked in order, and the check stops at the first true result.
			return _left.ShouldSerialize()
				|| _top.ShouldSerialize()
				|| _right.ShouldSerialize()
				|| _bottom.ShouldSerialize()
				|| !_cornerRadius.Equals(CornerRadius.Default);
		}

		///<summary>
		/// Resets the object state to the default.
		///</summary>
		public void Reset()
		{
			_left.Reset();
			_top.Reset();
			_right.Reset();
			_bottom.Reset();
			// Writes the field directly, so this step raises no "CornerRadius" notification of its
			// own.
			_cornerRadius = CornerRadius.Default;
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		private void LinePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Passes null rather than an edge name, because one edge change can also alter the
			// aggregate Style, Width and Color values.
			OnPropertyChanged(null);
		}

		internal void AssignFrom(IBorder source)
		{
			// Copies values into the existing Line objects instead of adopting the source's
			// instances, so the subscriptions stay in place. The radius is assigned to the field
			// without a notification.
			_left.AssignFrom(source.Left);
			_top.AssignFrom(source.Top);
			_right.AssignFrom(source.Right);
			_bottom.AssignFrom(source.Bottom);
			_cornerRadius = source.CornerRadius;
		}

		/// <summary>
		/// Calculates the hash code of the object.
		/// </summary>
		public override int GetHashCodeInt()
		{
			// Combines the parts with XOR, so the result does not depend on the order of the
			// edges. For example, swapping the values of Left and Right gives the same hash.
			return _left.GetHashCodeInt() ^ _top.GetHashCodeInt() ^ _right.GetHashCodeInt() ^ _bottom.GetHashCodeInt() ^ _cornerRadius.GetHashCode();
		}

		/// <summary>
		/// Creates a new object of the same class.
		/// </summary>
		public override VisualPrimitive CreateSame()
		{
			// Returns a Border with default settings only; nothing is copied from this instance.
			return new Border();
		}

		/// <summary>
		/// Returns string represntation of the object.
		/// </summary>
		/// <returns>String represntation of the object of the class.</returns>
		public override string ToString()
		{
			// Shows only the runtime type name, such as "(Border)", not the edge values.
			return "(" + GetType().Name + ")";
		}

		/// <summary>
		/// Assigns all settings from another Border object.
		/// </summary>
		/// <param name="source">Source of settings.</param>
		public override void AssignFrom(VisualPrimitive source)
		{
			// A source that is not a Border is silently ignored and leaves this object unchanged.
			Border src = source as Border;
			if (src == null)
				return;
			_left.AssignFrom(src._left);
			_top.AssignFrom(src._top);
			_right.AssignFrom(src._right);
			_bottom.AssignFrom(src._bottom);
			_cornerRadius = src._cornerRadius;
		}

		/// <summary>
		/// Compares this object with another visual primitive.
		/// </summary>
		/// <param name="v">Visual primitive to compare with.</param>
		/// <returns>True if the objects exactly the same.</returns>
		public override bool Compare(VisualPrimitive v)
		{
			Border b = v as Border;
			// False for null or for a non-Border. Otherwise each edge is compared with the base
			// Compare helper, and the radius with Equals.
			return b != null
				&& Compare(_left, b._left)
				&& Compare(_top, b._top)
				&& Compare(_right, b._right)
				&& Compare(_bottom, b._bottom)
				&& _cornerRadius.Equals(b._cornerRadius);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Defines the corners' radii of the rounded border or zero radii for an ordinary border.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Border.CornerRadius", "Defines the corners' radii of the rounded border.")]
		public CornerRadius CornerRadius
		{
			get { return _cornerRadius; }
			set
			{
				// Assigning an equal radius returns early, so no redundant change is raised.
				if (_cornerRadius.Equals(value))
					return;
				_cornerRadius = value;
				OnPropertyChanged("CornerRadius");
			}
		}

		/// <summary>
		/// Defines left edge of the border.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Border.Left", "Defines left edge of the border.")]
		public Line Left
		{
			get { return _left; }
			set
			{
				// A border never holds a null edge; a null value throws ArgumentException.
				if (value == null)
					throw new ArgumentException();
				if (_left == value)
					return;
				// Unsubscribes from the old line before the swap so its later edits no longer
				// reach this border. If the same Line is given to two borders, both receive its
				// changes.
				_left.PropertyChanged -= LinePropertyChanged;
				_left = value;
				_left.PropertyChanged += LinePropertyChanged;
				OnPropertyChanged("Left");
			}
		}

		/// <summary>
		/// Defines top edge of the border.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Border.Top", "Defines top edge of the border.")]
		public Line Top
		{
			get { return _top; }
			set
			{
				if (value == null)
					throw new ArgumentException();
				if (_top == value)
					return;
				_top.PropertyChanged -= LinePropertyChanged;
				_top = value;
				_top.PropertyChanged += LinePropertyChanged;
				OnPropertyChanged("Top");
			}
		}

		/// <summary>
		/// Defines right edge of the border.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Border.Right", "Defines right edge of the border.")]
		public Line Right
		{
			get { return _right; }
			set
			{
				if (value == null)
					throw new ArgumentException();
				if (_right == value)
					return;
				_right.PropertyChanged -= LinePropertyChanged;
				_right = value;
				_right.PropertyChanged += LinePropertyChanged;
				OnPropertyChanged("Right");
			}
		}

		/// <summary>
		/// Defines bottom edge of the border.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Border.Bottom", "Defines bottom edge of the border.")]
		public Line Bottom
		{
			get { return _bottom; }
			set
			{
				if (value == null)
					throw new ArgumentException();
				if (_bottom == value)
					return;
				_bottom.PropertyChanged -= LinePropertyChanged;
				_bottom = value;
				_bottom.PropertyChanged += LinePropertyChanged;
				OnPropertyChanged("Bottom");
			}
		}

		/// <summary>
		/// Specifies the style of all sides of the border.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Border.Style", "Specifies the style of all sides of the border.")]
		public DashStyle? Style
		{
			get
			{
				// Returns the shared style only when all four edges match; otherwise null, meaning
				// "mixed".
				if (_left.Style == _top.Style
					&& _left.Style == _right.Style
					&& _left.Style == _bottom.Style)
					return _left.Style;
				return null;
			}
			set
			{
				// A null value is ignored. The chained assignment sets each edge in turn, and each
				// edge may raise its own change, which LinePropertyChanged forwards.
				if (value != null)
					_left.Style = _top.Style = _right.Style = _bottom.Style = value.Value;
			}
		}

		/// <summary>
		/// Specifies the width of all sides of the border.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Border.Width", "Specifies the width of all sides of the border.")]
		public double? Width
		{
			get
			{
				// Widths are compared for exact double equality, so values like 1.0 and 1.0000001
				// count as mixed and give null.
				if (_left.Width == _top.Width
					&& _left.Width == _right.Width
					&& _left.Width == _bottom.Width)
					return _left.Width;
				return null;
			}
			set
			{
				if (value != null)
					_left.Width = _top.Width = _right.Width = _bottom.Width = value.Value;
			}
		}

		/// <summary>
		/// Specifies the color of all sides of the border.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Border.Color", "Specifies the color of all sides of the border.")]
		public Color Color
		{
			get
			{
				// Colors are compared with C1Colors.AreColorsEqual rather than ==. If they differ,
				// Color.Empty stands for "mixed".
				if (C1Colors.AreColorsEqual(_left.Color, _top.Color)
					&& C1Colors.AreColorsEqual(_left.Color, _right.Color)
					&& C1Colors.AreColorsEqual(_left.Color, _bottom.Color))
					return _left.Color;
				else
					return Color.Empty;
			}
			set
			{
				// Color.Empty is treated as "no value" and ignored, so it can never be pushed to
				// the edges through this property.
				if (!value.IsEmpty)
					_left.Color = _top.Color =
					_right.Color = _bottom.Color = value;
			}
		}
		#endregion

		#region IBorder implementations
		/// <summary>
		/// IBorder.Left implementations
		/// </summary>
		ILine IBorder.Left
		{
			get { return _left; }
			set
			{
				// A Line instance is adopted as the edge through the Left setter, which rewires
				// the subscription. Any other ILine implementation has its values copied into the
				// existing edge instead.
				Line line = value as Line;
				if (line != null)
					Left = line;
				else
					_left.AssignFrom(value);
			}
		}

		/// <summary>
		/// IBorder.Top implementations
		/// </summary>
		ILine IBorder.Top
		{
			get { return _top; }
			set
			{
				// Same adopt-or-copy rule as IBorder.Left, applied to the top edge.
				Line line = value as Line;
				if (line != null)
					Top = line;
				else
					_top.AssignFrom(value);
			}
		}

		/// <summary>
		/// IBorder.Right implementations
		/// </summary>
		ILine IBorder.Right
		{
			get { return _right; }
			set
			{
				// Same adopt-or-copy rule as IBorder.Left, applied to the right edge.
				Line line = value as Line;
				if (line != null)
					Right = line;
				else
					_right.AssignFrom(value);
			}
		}

		/// <summary>
		/// IBorder.Bottom implementations
		/// </summary>
		ILine IBorder.Bottom
		{
			get { return _bottom; }
			set
			{
				// Same adopt-or-copy rule as IBorder.Left, applied to the bottom edge.
				Line line = value as Line;
				if (line != null)
					Bottom = line;
				else
					_bottom.AssignFrom(value);
			}
		}
		#endregion
	}

	#endregion
}
