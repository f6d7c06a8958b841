/*
 * Border groups four Line sides and a CornerRadius into one style object, and builds each part
 * from the matching part of an optional base border and parent border. It registers itself through
 * SetNotify on every part, so a change inside a part can reach it. Style, Width and Color act on
 * all four sides together. Their getter returns a value only when all sides agree, and their
 * setter writes the same value to every side. SetParent, ShouldSerialize and Reset pass through
 * the same five parts, so the parts stay wired to, and judged alongside, the parent border's
 * parts.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.Map
{
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Border : StyleObject
	{
		#region Constants
		private const DashStyle DefDashStyle = DashStyle.Solid;
		private const float DefWidth = 0f;
		private static readonly Color DefColor = Color.Black;
		#endregion

		#region Fields
		private Line _left;
		private Line _top;
		private Line _right;
		private Line _bottom;
		private CornerRadius _roundRadius;
		#endregion

		#region Ctor
		/// <summary>
		/// A null base border is passed on, so each Line and CornerRadius falls back to its own
		/// static default base through the ?? in its constructor.
		/// </summary>
		internal Border(Border parentBorder) :
			this(null, parentBorder) { }

		internal Border(Border baseBorder, Border parentBorder) :
			base(baseBorder, parentBorder)
		{
			// Each side takes the same side of the base and parent borders; a null border gives a
			// null base or parent for that side only.
			_left = new Line(
				baseBorder == null ? null : baseBorder.Left,
				parentBorder == null ? null : parentBorder.Left);
			_top = new Line(
				baseBorder == null ? null : baseBorder.Top,
				parentBorder == null ? null : parentBorder.Top);
			_right = new Line(
				baseBorder == null ? null : baseBorder.Right,
				parentBorder == null ? null : parentBorder.Right);
			_bottom = new Line(
				baseBorder == null ? null : baseBorder.Bottom,
				parentBorder == null ? null : parentBorder.Bottom);
			_roundRadius = new CornerRadius(
				baseBorder == null ? null : baseBorder.RoundRadius,
				parentBorder == null ? null : parentBorder.RoundRadius);

			// Registration happens after all five parts exist, so that every part points at this
			// border before anything can change them.
			_left.SetNotify(this);
			_top.SetNotify(this);
			_right.SetNotify(this);
			_bottom.SetNotify(this);
			_roundRadius.SetNotify(this);
		}
		#endregion

		#region Overrides
		#region Properties
		[C1Description("Border.Style", "Gets or sets the dash style of all sides of the border.")]
		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DashStyle? Style
		{
			get
			{
				// A mixed state reads as null; for example, Solid on the left and Dash on top
				// gives null even if the other sides match.
				if (_left.Style == _top.Style &&
					_left.Style == _right.Style &&
					_left.Style == _bottom.Style)
					return _left.Style;
				return null;
			}
			set
			{
				// Null leaves every side untouched, so writing back a mixed (null) reading changes
				// nothing; otherwise the chained assignment puts the same value into all four
				// sides.
				if (value != null)
					_left.Style =
						_top.Style =
						_right.Style =
						_bottom.Style =
						value.Value;
			}
		}
		public bool ShouldSerializeStyle()
		{
			// This is true as soon as any single side holds its own "LineStyle" attribute, the
			// same key that Line uses for Style.
			return _left.HasAttribute("LineStyle") ||
				_top.HasAttribute("LineStyle") ||
				_right.HasAttribute("LineStyle") ||
				_bottom.HasAttribute("LineStyle");
		}
		public void ResetStyle()
		{
			// Clears the attribute on each side, so each side is left without its own "LineStyle"
			// attribute.
			_left.RemoveAttribute("LineStyle");
			_top.RemoveAttribute("LineStyle");
			_right.RemoveAttribute("LineStyle");
			_bottom.RemoveAttribute("LineStyle");
		}

		[C1Description("Border.Width", "Gets or sets the width of all sides of the border.")]
		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public float? Width
		{
			get
			{
				// Floats are compared exactly, so widths 1, 1, 1 and 1.0001 read as null.
				if (_left.Width == _top.Width &&
					_left.Width == _right.Width &&
					_left.Width == _bottom.Width)
					return _left.Width;
				return null;
			}
			set
			{
				if (value != null)
					_left.Width =
						_top.Width =
						_right.Width =
						_bottom.Width =
						value.Value;
			}
		}
		public bool ShouldSerializeWidth()
		{
			return _left.HasAttribute("LineWidth") ||
				_top.HasAttribute("LineWidth") ||
				_right.HasAttribute("LineWidth") ||
				_bottom.HasAttribute("LineWidth");
		}
		public void ResetWidth()
		{
			_left.RemoveAttribute("LineWidth");
			_top.RemoveAttribute("LineWidth");
			_right.RemoveAttribute("LineWidth");
			_bottom.RemoveAttribute("LineWidth");
		}

		[C1Description("Border.Color", "Gets or sets the color of all sides of the border.")]
		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color Color
		{
			get
			{
				// Color.Empty stands for mixed colours here, and the setter ignores Empty, so a
				// mixed reading written back is a no-op.
				if (_left.Color == _top.Color &&
					_left.Color == _right.Color &&
					_left.Color == _bottom.Color)
					return _left.Color;
				return Color.Empty;
			}
			set
			{
				if (!value.IsEmpty)
					_left.Color =
						_top.Color =
						_right.Color =
						_bottom.Color =
						value;
			}
		}
		public bool ShouldSerializeColor()
		{
			return _left.HasAttribute("LineColor") ||
				_top.HasAttribute("LineColor") ||
				_right.HasAttribute("LineColor") ||
				_bottom.HasAttribute("LineColor");
		}
		public void ResetColor()
		{
			_left.RemoveAttribute("LineColor");
			_top.RemoveAttribute("LineColor");
			_right.RemoveAttribute("LineColor");
			_bottom.RemoveAttribute("LineColor");
		}

		[C1Category("Appearance")]
		[C1Description("Border.Left", "Gets or sets the left border line.")]
		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Line Left
		{
			get { return _left; }
			// Null is rejected. The old line is detached from this border before the swap and the
			// new one is attached after it, so only the current line reports here. NotifyChanges
			// then reports the swap itself.
			set
			{
				if (value == null)
					throw new ArgumentNullException();
				_left.SetNotify(null);
				_left = value;
				_left.SetNotify(this);
				NotifyChanges();
			}
		}
		public bool ShouldSerializeLeft()
		{
			return _left.ShouldSerialize();
		}
		/// <summary>
		/// Resets the existing line object in place instead of replacing it, so its notify link and
		/// parent stay as they are.
		/// </summary>
		public void ResetLeft()
		{
			_left.Reset();
			NotifyChanges();
		}

		[C1Category("Appearance")]
		[C1Description("Border.Top", "Gets or sets the top border line.")]
		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Line Top
		{
			get { return _top; }
			// Same detach, swap and attach order as Left.
			set
			{
				if (value == null)
					throw new ArgumentNullException();
				_top.SetNotify(null);
				_top = value;
				_top.SetNotify(this);
				NotifyChanges();
			}
		}
		public bool ShouldSerializeTop()
		{
			return _top.ShouldSerialize();
		}
		public void ResetTop()
		{
			_top.Reset();
			NotifyChanges();
		}

		[C1Category("Appearance")]
		[C1Description("Border.Right", "Gets or sets the right border line.")]
		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Line Right
		{
			get { return _right; }
			// Same detach, swap and attach order as Left.
			set
			{
				if (value == null)
					throw new ArgumentNullException();
				_right.SetNotify(null);
				_right = value;
				_right.SetNotify(this);
				NotifyChanges();
			}
		}
		public bool ShouldSerializeRight()
		{
			return _right.ShouldSerialize();
		}
		public void ResetRight()
		{
			_right.Reset();
			NotifyChanges();
		}

		[C1Category("Appearance")]
		[C1Description("Border.Bottom", "Gets or sets the bottom border line.")]
		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Line Bottom
		{
			get { return _bottom; }
			// Same detach, swap and attach order as Left.
			set
			{
				if (value == null)
					throw new ArgumentNullException();
				_bottom.SetNotify(null);
				_bottom = value;
				_bottom.SetNotify(this);
				NotifyChanges();
			}
		}
		public bool ShouldSerializeBottom()
		{
			return _bottom.ShouldSerialize();
		}
		public void ResetBottom()
		{
			_bottom.Reset();
			NotifyChanges();
		}

		[C1Category("Appearance")]
		[C1Description("Border.RoundRadius", "Gets or sets the round radius of each corner.")]
		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CornerRadius RoundRadius
		{
			get { return _roundRadius; }
			// Same detach, swap and attach order as the sides: null is rejected, the old radius is
			// detached and the new one is attached before notifying.
			set
			{
				if (value == null)
					throw new ArgumentNullException();
				_roundRadius.SetNotify(null);
				_roundRadius = value;
				_roundRadius.SetNotify(this);
				NotifyChanges();
			}
		}
		public bool ShouldSerializeRoundRadius()
		{
			return _roundRadius.ShouldSerialize();
		}
		public void ResetRoundRadius()
		{
			_roundRadius.Reset();
			NotifyChanges();
		}
		#endregion

		#region Methods
		/// <summary>
		/// A parent that is not a Border becomes null here, which also clears the parent of every
		/// part. Otherwise each part is linked to the same part of the parent border.
		/// </summary>
		internal override void SetParent(StyleObject parent)
		{
			var parentBorder = parent as Border;
			base.SetParent(parentBorder);
			_left.SetParent(parentBorder == null ? null : parentBorder._left);
			_top.SetParent(parentBorder == null ? null : parentBorder._top);
			_right.SetParent(parentBorder == null ? null : parentBorder._right);
			_bottom.SetParent(parentBorder == null ? null : parentBorder._bottom);
			_roundRadius.SetParent(parentBorder == null ? null : parentBorder._roundRadius);
		}
		/// <summary>
		/// Short-circuits: the first of the base or the five parts that has something to write
		/// makes the whole border serializable.
		/// </summary>
		internal override bool ShouldSerialize()
		{
			return base.ShouldSerialize() ||
				_left.ShouldSerialize() ||
				_top.ShouldSerialize() ||
				_right.ShouldSerialize() ||
				_bottom.ShouldSerialize() ||
				_roundRadius.ShouldSerialize();

		}
		/// <summary>
		/// Resets the base state first, then each part in place, keeping the existing objects and
		/// their links.
		/// </summary>
		internal override void Reset()
		{
			base.Reset();
			_left.Reset();
			_top.Reset();
			_right.Reset();
			_bottom.Reset();
			_roundRadius.Reset();
		}
		#endregion
		#endregion
	}
}
