/*
 * Keeps four Line objects (left, top, right, bottom) and a corner radius, and turns any change in
 * a line into a change notification on the Border. Each line's PropertyChanged goes through
 * LinePropertyChanged, and the setters that replace a line move that subscription to the new
 * instance. The combined Style, Width and Color properties write one value to all four lines, and
 * read back a single value only when all four agree. Serialization uses one static PropsTable that
 * writes a line only when it differs from its defaults.
 */
using System;
using System.ComponentModel;
using C1.Xaml.Document.Serialization;
using Windows.UI;

namespace C1.Xaml.Document
{
	/// <summary>
	/// Represents the line styles (width, color, and dash style) of 4 table borders. 
	/// </summary>
	public class Border : VisualPrimitive, IBorder
	{
		/// <summary>
		/// One table shared by every Border, returned by GetPropsTable; it maps each serialized
		/// name to a writer and a reader delegate.
		/// </summary>
		static private readonly PropsTable s_PropsTable = new PropsTable();
		private Line _left;
		private Line _top;
		private Line _right;
		private Line _bottom;
		/// <summary>
		/// Neither constructor sets this field, so a new Border starts with the struct's default
		/// value.
		/// </summary>
		private CornerRadius _cornerRadius;

		/// <summary>
		/// Creates an instance of <see cref="Border"/> class.
		/// </summary>
		public Border()
		{
			// Each line is subscribed at construction, so an edit to any line also raises a change
			// on this Border.
			_left = new Line();
			_left.PropertyChanged += LinePropertyChanged;

			_top = new Line();
			_top.PropertyChanged += LinePropertyChanged;

			_right = new Line();
			_right.PropertyChanged += LinePropertyChanged;

			_bottom = new Line();
			_bottom.PropertyChanged += LinePropertyChanged;
		}

		/// <summary>
		/// Creates an instance of <see cref="Border"/> class.
		/// </summary>
		/// <param name="width">Border width.</param>
		/// <param name="color">Border color.</param>
		/// <param name="style">Dash style.</param>
		public Border(double width, Color color, DashStyle style)
			: this()
		{
			// Runs after the parameterless constructor, so all four lines exist; each combined
			// setter spreads its value to every line.
			Width = width;
			Color = color;
			Style = style;
		}

		/// <summary>
		/// Gets or sets border corner radius.
		/// </summary>
		public CornerRadius CornerRadius
		{
			get { return _cornerRadius; }
			set
			{
				// Equal values return early, so no CornerRadius notification is raised.
				if (_cornerRadius.Equals(value))
					return;

				_cornerRadius = value;

				OnPropertyChanged("CornerRadius");
			}
		}

		/// <summary>
		/// Gets or sets left border line.
		/// </summary>
		public Line Left
		{
			get { return _left; }
			set
			{
				// Null is rejected because the field must always hold a line; the getters,
				// combined properties and serialization use it without null checks.
				if (value == null)
					throw new ArgumentException();

				// Assigning the same instance returns before the subscription is touched, so no
				// change notification is raised.
				if (_left == value)
					return;

				// Unsubscribing the old line stops its later edits from notifying this Border.
				_left.PropertyChanged -= LinePropertyChanged;

				_left = value;

				_left.PropertyChanged += LinePropertyChanged;

				OnPropertyChanged("Left");
			}
		}

		/// <summary>
		/// Gets or sets top border line.
		/// </summary>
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
		/// Gets or sets right border line.
		/// </summary>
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
		/// Gets or sets bottom border line.
		/// </summary>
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
		/// Gets or sets dash style of all border lines.
		/// </summary>
		public DashStyle? Style
		{
			get
			{
				// If, for example, only the bottom style differs from the other three, the result
				// is null, meaning the styles are mixed.
				if (_left.Style == _top.Style &&
					_left.Style == _right.Style &&
					_left.Style == _bottom.Style)
				{
					return _left.Style;
				}
				return null;
			}
			set
			{
				// A null value is ignored and the lines keep their styles; otherwise each of the
				// four assignments can raise a line change, which is forwarded here.
				if (value != null)
					_bottom.Style = _right.Style = _top.Style = _left.Style = value.Value;
			}
		}

		/// <summary>
		/// Gets or sets width of all border lines.
		/// </summary>
		public double? Width
		{
			get
			{
				// Uses exact double equality, so widths of 1 and 1.0000001 count as mixed and the
				// result is null.
				if (_left.Width == _top.Width &&
					_left.Width == _right.Width &&
					_left.Width == _bottom.Width)
				{
					return _left.Width;
				}
				return null;
			}
			set
			{
				if (value != null)
					_bottom.Width = _right.Width = _top.Width = _left.Width = value.Value;
			}
		}

		/// <summary>
		/// Gets or sets color of all border lines.
		/// </summary>
		public Color Color
		{
			get
			{
				// Mixed colors are reported as Transparent, so this getter cannot tell mixed
				// colors from four transparent lines.
				if (C1Colors.AreColorsEqual(_left.Color, _top.Color)
					&& C1Colors.AreColorsEqual(_left.Color, _right.Color)
					&& C1Colors.AreColorsEqual(_left.Color, _bottom.Color))
				{
					return _left.Color;
				}
				return C1Colors.Transparent;
			}
			set
			{
				// There is no null case; all four lines always receive the value.
				_bottom.Color = _right.Color = _top.Color = _left.Color = value;
			}
		}

		ILine IBorder.Left
		{
			get { return _left; }
			set
			{
				// A Line instance is adopted by reference through the public setter; any other
				// ILine is copied into the existing line, which keeps its subscription.
				var line = value as Line;
				if (line != null)
				{
					Left = line;
				}
				else
				{
					_left.AssignFrom(value);
				}
			}
		}

		ILine IBorder.Top
		{
			get { return _top; }
			set
			{
				var line = value as Line;
				if (line != null)
				{
					Top = line;
				}
				else
				{
					_top.AssignFrom(value);
				}
			}
		}

		ILine IBorder.Right
		{
			get { return _right; }
			set
			{
				var line = value as Line;
				if (line != null)
				{
					Right = line;
				}
				else
				{
					_right.AssignFrom(value);
				}
			}
		}

		ILine IBorder.Bottom
		{
			get { return _bottom; }
			set
			{
				var line = value as Line;
				if (line != null)
				{
					Bottom = line;
				}
				else
				{
					_bottom.AssignFrom(value);
				}
			}
		}

		#region Serialization

		private class PropsTable : PropsTable<Border>
		{
			private const string c_Left = "Left";
			private const string c_Top = "Top";
			private const string c_Right = "Right";
			private const string c_Bottom = "Bottom";
			private const string c_CornerRadius = "CornerRadius";

			public PropsTable()
			{
				RegisterProp(c_Left, (w, o) =>
					{
						// Lines still at their defaults are left out of the output.
						if (o._left.ShouldSerialize())
							w.WriteObject(c_Left, o._left);
					}, (r, o) =>
					{
						// Reads into the existing line object, so the instance and its
						// subscription stay in place.
						r.ReadObject(o._left);
					});
				RegisterProp(c_Top, (w, o) =>
					{
						if (o._top.ShouldSerialize())
							w.WriteObject(c_Top, o._top);
					}, (r, o) =>
					{
						r.ReadObject(o._top);
					});
				RegisterProp(c_Right, (w, o) =>
					{
						if (o._right.ShouldSerialize())
							w.WriteObject(c_Right, o._right);
					}, (r, o) =>
					{
						r.ReadObject(o._right);
					});
				RegisterProp(c_Bottom, (w, o) =>
					{
						if (o._bottom.ShouldSerialize())
							w.WriteObject(c_Bottom, o._bottom);
					}, (r, o) =>
					{
						r.ReadObject(o._bottom);
					});
				RegisterProp(c_CornerRadius, (w, o) =>
					{
						w.WriteCornerRadius(c_CornerRadius, o._cornerRadius, CornerRadius.Default);
					}, (r, o) =>
					{
						// Assigned to the field, not the property, so reading raises no
						// CornerRadius notification.
						o._cornerRadius = r.ReadCornerRadius();
					});
			}
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		#endregion Serialization

		#region Property support

		private bool ShouldSerializeCornerRadius()
		{
			return !_cornerRadius.Equals(CornerRadius.Default);
		}

		private void ResetCornerRadius()
		{
			_cornerRadius = CornerRadius.Default;
		}

		private bool ShouldSerializeLeft()
		{
			return _left.ShouldSerialize();
		}
		private void ResetLeft()
		{
			_left.Reset();
		}
		private bool ShouldSerializeTop()
		{
			return _top.ShouldSerialize();
		}
		private void ResetTop()
		{
			_top.Reset();
		}
		private bool ShouldSerializeRight()
		{
			return _right.ShouldSerialize();
		}
		private void ResetRight()
		{
			_right.Reset();
		}
		private bool ShouldSerializeBottom()
		{
			return _bottom.ShouldSerialize();
		}
		private void ResetBottom()
		{
			_bottom.Reset();
		}
		private bool ShouldSerializeStyle()
		{
			// Mixed styles (null) count as non-default and must be saved; ResetStyle sets all four
			// lines to None.
			return Style == null || Style != DashStyle.None;
		}
		private void ResetStyle()
		{
			Style = DashStyle.None;
		}

		private bool ShouldSerializeWidth()
		{
			// Mixed widths (null) must be saved; any shared width other than 0 must be saved too.
			return Width == null || Width != 0;
		}
		private void ResetWidth()
		{
			Width = 0;
		}
		private bool ShouldSerializeColor()
		{
			// Mixed colors read as Transparent here, so they are saved unless Transparent equals
			// Line.c_DefColor.
			return !C1Colors.AreColorsEqual(Color, Line.c_DefColor);
		}
		private void ResetColor()
		{
			Color = Line.c_DefColor;
		}

		internal bool ShouldSerialize()
		{
			// True when any line or the corner radius differs from its default.
			return _left.ShouldSerialize()
				|| _top.ShouldSerialize()
				|| _right.ShouldSerialize()
				|| _bottom.ShouldSerialize()
				|| !_cornerRadius.Equals(CornerRadius.Default);
		}

		internal void Reset()
		{
			_left.Reset();
			_top.Reset();
			_right.Reset();
			_bottom.Reset();
			_cornerRadius = CornerRadius.Default;
		}

		private void LinePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// A null property name tells listeners that the Border changed without naming a
			// property; which line sent the change is not passed on.
			OnPropertyChanged(null);
		}

		#endregion Property support

		#region Internals

		internal override VisualPrimitive CreateSame()
		{
			return new Border();
		}

		internal void AssignFrom(IBorder source)
		{
			// Copies into the existing lines rather than replacing them, so the subscriptions made
			// in the constructor stay in place.
			_left.AssignFrom(source.Left);
			_top.AssignFrom(source.Top);
			_right.AssignFrom(source.Right);
			_bottom.AssignFrom(source.Bottom);
			// Set on the field directly, so no CornerRadius notification is raised.
			_cornerRadius = source.CornerRadius;
		}

		internal int GetHashCodeInt()
		{
			// XOR does not depend on order, so swapping two lines gives the same hash, and two
			// lines with equal hashes cancel to zero.
			return _left.GetHashCodeInt()
				^ _top.GetHashCodeInt()
				^ _right.GetHashCodeInt()
				^ _bottom.GetHashCodeInt()
				^ _cornerRadius.GetHashCode();
		}

		#endregion Internals

		#region C1VisualisPrimitive overrides

		/// <summary>
		/// Produces a string representation of the object.
		/// </summary>
		/// <returns>String representation of the object</returns>
		public override string ToString()
		{
			// Only the type name is returned, for example "(Border)", with no line values.
			return "(" + GetType().Name + ")";
		}

		/// <summary>
		/// Assignes to the current object the properties (serializable) of the given object.
		/// </summary>
		/// <param name="source">An object which properties must be assigned to the current one</param>
		public override void AssignFrom(VisualPrimitive source)
		{
			var border = source as Border;
			// A source that is not a Border is ignored without an error.
			if (border == null)
				return;
			// Line values are copied into this Border's own lines, so the two Borders do not share
			// Line instances afterwards.
			_left.AssignFrom(border._left);
			_top.AssignFrom(border._top);
			_right.AssignFrom(border._right);
			_bottom.AssignFrom(border._bottom);
			_cornerRadius = border._cornerRadius;
		}

		/// <summary>
		/// Compares the properties (serializable) of the current object with those of the given one.
		/// </summary>
		/// <param name="v">An object which properties must be compared with those of the current one</param>
		/// <returns>The result</returns>
		public override bool Compare(VisualPrimitive v)
		{
			var border = v as Border;
			// Each line is compared with the inherited Compare overload; a non-Border argument or
			// any differing line or radius gives false.
			if (border != null
				&& Compare(_left, border._left)
				&& Compare(_top, border._top)
				&& Compare(_right, border._right)
				&& Compare(_bottom, border._bottom)
				&& _cornerRadius.Equals(border._cornerRadius))
				return true;
			return false;
		}

		#endregion C1VisualisPrimitive overrides
	}
}
