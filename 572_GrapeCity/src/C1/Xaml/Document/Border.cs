using System;
using System.Diagnostics.CodeAnalysis;
using Windows.UI;
using C1.Xaml.Document.Serialization;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Class representing border.
    /// </summary>
    public class Border : VisualPrimitive,
      IBorder
    {
        Line _left;
        Line _top;
        Line _right;
        Line _bottom;
        CornerRadius _cornerRadius;

        /// <summary>
        /// Initializes a new instance of the <see cref="Border"/> class with default lines.
        /// </summary>
        public Border()
        {
            // Each side gets its own Line and is subscribed, so a change on any side raises a
            // change on the border.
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
        /// Initializes a new instance of the <see cref="Border"/> class with the specified width, color, and dash style.
        /// </summary>
        /// <param name="width">A double representing the width of the new line.</param>
        /// <param name="color">A Windows.UI.Color representing the color of the new line.</param>
        /// <param name="style">A <see cref="DashStyle"/> representing the value of the new line's <see cref="Style"/>property.</param>
        public Border(double width, Color color, DashStyle style)
          : this()
        {
            // These setters fan each value out to all four lines.
            Width = width;
            Color = color;
            Style = style;
        }

        bool ShouldSerializeCornerRadius()
        {
            // Corner radius is written only when it differs from the all-zero default.
            return !_cornerRadius.Equals(CornerRadius.Default);
        }

        void ResetCornerRadius()
        {
            _cornerRadius = CornerRadius.Default;
        }

        bool ShouldSerializeLeft()
        {
            return _left.ShouldSerialize();
        }

        void ResetLeft()
        {
            _left.Reset();
        }

        bool ShouldSerializeTop()
        {
            return _top.ShouldSerialize();
        }

        void ResetTop()
        {
            _top.Reset();
        }

        bool ShouldSerializeRight()
        {
            return _right.ShouldSerialize();
        }

        void ResetRight()
        {
            _right.Reset();
        }

        bool ShouldSerializeBottom()
        {
            return _bottom.ShouldSerialize();
        }

        void ResetBottom()
        {
            _bottom.Reset();
        }

        bool ShouldSerializeStyle()
        {
            var style = Style;
            // A null Style means the sides differ. In that case serialization is required, because
            // no single value represents them.
            return style == null || style != DashStyle.None;
        }

        void ResetStyle()
        {
            Style = DashStyle.None;
        }

        bool ShouldSerializeWidth()
        {
            var width = Width;
            // A null Width means the sides differ, so it must be serialized just as for Style.
            return width == null || width != 0;
        }

        void ResetWidth()
        {
            Width = 0;
        }

        bool ShouldSerializeColor()
        {
            // A mixed color reads as transparent, and that is then compared against the line
            // default.
            return !C1Colors.AreColorsEqual(Color, Line.c_DefColor);
        }

        void ResetColor()
        {
            Color = Line.c_DefColor;
        }

        /// <summary>
        /// Gets a value indicating whether the serialization engine should serialize the instance.
        /// </summary>
        public bool ShouldSerialize()
        {
            // A border with default lines and zero radii is skipped entirely when serializing.
            return _left.ShouldSerialize() ||
              _top.ShouldSerialize() ||
              _right.ShouldSerialize() ||
              _bottom.ShouldSerialize() ||
              !_cornerRadius.Equals(CornerRadius.Default);
        }

        /// <summary>
        /// Resets all properties to default values.
        /// </summary>
        public void Reset()
        {
            _left.Reset();
            _top.Reset();
            _right.Reset();
            _bottom.Reset();
            // Lines are reset in place, not replaced, so their change subscriptions stay attached.
            _cornerRadius = CornerRadius.Default;
        }

        /// <summary>
        /// A single shared table describes how every Border is written and read.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();
        private class PropsTable : PropsTable<Border>
        {
            const string c_Left = "Left";
            const string c_Top = "Top";
            const string c_Right = "Right";
            const string c_Bottom = "Bottom";
            const string c_CornerRadius = "CornerRadius";
            public PropsTable()
            {
                RegisterProp(c_Left,
                  (w, o) =>
                  {
                      // A side is written only when it holds non-default data. On read, an absent
                      // side keeps its current values.
                      if (o._left.ShouldSerialize())
                          w.WriteObject(c_Left, o._left, false, false);
                  },
                  (r, o) =>
                  {
                      // The data is read into the existing Line, so the handler that Border
                      // attached remains in place.
                      r.ReadObject(o._left, null);
                  });

                RegisterProp(c_Top,
                  (w, o) =>
                  {
                      if (o._top.ShouldSerialize())
                          w.WriteObject(c_Top, o._top, false, false);
                  },
                  (r, o) =>
                  {
                      r.ReadObject(o._top, null);
                  });

                RegisterProp(c_Right,
                  (w, o) =>
                  {
                      if (o._right.ShouldSerialize())
                          w.WriteObject(c_Right, o._right, false, false);
                  },
                  (r, o) =>
                  {
                      r.ReadObject(o._right, null);
                  });

                RegisterProp(c_Bottom,
                  (w, o) =>
                  {
                      if (o._bottom.ShouldSerialize())
                          w.WriteObject(c_Bottom, o._bottom, false, false);
                  },
                  (r, o) =>
                  {
                      r.ReadObject(o._bottom, null);
                  });

                RegisterProp(c_CornerRadius,
                  (w, o) => w.WriteCornerRadius(c_CornerRadius, o._cornerRadius, CornerRadius.Default),
                  (r, o) => o._cornerRadius = r.ReadCornerRadius());
            }
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        void LinePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A null property name signals that the border as a whole changed, whichever side
            // raised the event.
            OnPropertyChanged(null);
        }

        /// <summary>
        /// Copies values into this border's own lines instead of adopting the source lines, so the
        /// subscriptions stay intact.
        /// </summary>
        internal void AssignFrom(IBorder source)
        {
            _left.AssignFrom(source.Left);
            _top.AssignFrom(source.Top);
            _right.AssignFrom(source.Right);
            _bottom.AssignFrom(source.Bottom);
            _cornerRadius = source.CornerRadius;
        }

        /// <summary>
        /// Returns int hash code.
        /// </summary>
        /// <returns>The hash code for this instance.</returns>
        public override int GetHashCodeInt()
        {
            // An XOR of the parts. Borders that Compare as equal give equal hashes, provided each
            // part's hash follows its equality.
            return _left.GetHashCodeInt() ^
              _top.GetHashCodeInt() ^
              _right.GetHashCodeInt() ^
              _bottom.GetHashCodeInt() ^
              _cornerRadius.GetHashCode();
        }

        /// <summary>
        /// Creates an instance of <see cref="Border"/> object similar to this one.
        /// </summary>
        /// <returns>A new instance of <see cref="Border"/>.</returns>
        public override VisualPrimitive CreateSame()
        {
            // Returns a default border, not a copy. Use AssignFrom to copy the data.
            return new Border();
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            return "(" + GetType().Name + ")";
        }

        /// <summary>
        /// Assigns the lines and corner radius of the source border to this instance.
        /// </summary>
        /// <param name="source">The source <see cref="VisualPrimitive"/> instance.</param>
        /// <remarks>Nothing is assigned if the source is not a <see cref="Border"/>.</remarks>
        public override void AssignFrom(VisualPrimitive source)
        {
            // A source of another type is ignored silently, without throwing.
            var border = source as Border;
            if (border == null)
                return;
            _left.AssignFrom(border._left);
            _top.AssignFrom(border._top);
            _right.AssignFrom(border._right);
            _bottom.AssignFrom(border._bottom);
            _cornerRadius = border._cornerRadius;
        }

        /// <summary>
        /// Checks whether this instance data is equal to data of the other <see cref="VisualPrimitive"/> instance.
        /// </summary>
        /// <returns><b>true</b> if this instance data is equal to data of the other instance; otherwise <b>false</b>.</returns>
        public override bool Compare(VisualPrimitive v)
        {
            var border = v as Border;
            // Equal only when the other object is a Border with equal sides and equal radii.
            return border != null &&
              VisualPrimitive.Compare(_left, border._left) &&
              VisualPrimitive.Compare(_top, border._top) &&
              VisualPrimitive.Compare(_right, border._right) &&
              VisualPrimitive.Compare(_bottom, border._bottom) &&
              _cornerRadius.Equals(border._cornerRadius);
        }

        /// <summary>
        /// Gets or sets the radius level of the corners.
        /// </summary>
        public CornerRadius CornerRadius
        {
            get { return _cornerRadius; }
            set
            {
                // Assigning an equal value raises no notification.
                if (_cornerRadius.Equals(value))
                    return;
                _cornerRadius = value;
                OnPropertyChanged("CornerRadius");
            }
        }

        /// <summary>
        /// Gets the left line of the <see cref="Border"/>.
        /// </summary>
        /// <remarks>This property always returns non-null value.</remarks>
        public Line Left
        {
            get { return _left; }
            set
            {
                // Null is rejected so that Left never returns null.
                if (value == null)
                    throw new ArgumentException();
                if (_left == value)
                    return;
                // The old line is unsubscribed before the swap. Without this, its later changes
                // would still raise events on this border.
                _left.PropertyChanged -= LinePropertyChanged;
                _left = value;
                _left.PropertyChanged += LinePropertyChanged;
                OnPropertyChanged("Left");
            }
        }

        /// <summary>
        /// Gets the top line of the <see cref="Border"/>.
        /// </summary>
        /// <remarks>This property always returns non-null value.</remarks>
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
        /// Gets the right line of the <see cref="Border"/>.
        /// </summary>
        /// <remarks>This property always returns non-null value.</remarks>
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
        /// Gets the bottom line of the <see cref="Border"/>.
        /// </summary>
        /// <remarks>This property always returns non-null value.</remarks>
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
        /// Gets or sets a <see cref="DashStyle"/> for all lines.
        /// </summary>
        /// <remarks>This property returns null if corresponding properties of lines have different values.
        /// Assigning a value to this property sets the same value for corresponding properties of lines.</remarks>
        public DashStyle? Style
        {
            get
            {
                // Gives a single value only when all four sides share it. Otherwise the result is
                // null.
                if (_left.Style == _top.Style && _left.Style == _right.Style && _left.Style == _bottom.Style)
                    return _left.Style;
                return null;
            }
            // Null is ignored, so mixed styles can be read and written back without change.
            set { if (value != null) _left.Style = _top.Style = _right.Style = _bottom.Style = value.Value; }
        }

        /// <summary>
        /// Gets or sets a width of all the lines.
        /// </summary>
        /// <remarks>This property returns null if corresponding properties of lines have different values.
        /// Assigning a value to this property sets the same value for corresponding properties of lines.</remarks>
        public double? Width
        {
            get
            {
                if (_left.Width == _top.Width && _left.Width == _right.Width && _left.Width == _bottom.Width)
                    return _left.Width;
                return null;
            }
            set { if (value != null) _left.Width = _top.Width = _right.Width = _bottom.Width = value.Value; }
        }

        /// <summary>
        /// Gets or sets a color of all the lines.
        /// </summary>
        /// <remarks>This property returns a transparent color if corresponding properties of lines have different values.
        /// Assigning a value to this property sets the same value for corresponding properties of lines.</remarks>
        public Color Color
        {
            get
            {
                // A mixed color reads as transparent, which makes it indistinguishable from all
                // sides actually being transparent.
                if (C1Colors.AreColorsEqual(_left.Color, _top.Color) &&
                    C1Colors.AreColorsEqual(_left.Color, _right.Color) &&
                    C1Colors.AreColorsEqual(_left.Color, _bottom.Color))
                    return _left.Color;
                return C1Colors.Transparent;
            }
            // Unlike Style and Width, this setter always applies the value to all four sides.
            set { _left.Color = _top.Color = _right.Color = _bottom.Color = value; }
        }

        ILine IBorder.Left
        {
            get
            {
                return _left;
            }
            set
            {
                // A Line instance is adopted by reference through Left. Any other ILine is copied
                // into the existing line.
                var line = value as Line;
                if (line != null)
                    Left = line;
                else
                    _left.AssignFrom(value);
            }
        }

        ILine IBorder.Top
        {
            get
            {
                return _top;
            }
            set
            {
                var line = value as Line;
                if (line != null)
                    Top = line;
                else
                    _top.AssignFrom(value);
            }
        }

        ILine IBorder.Right
        {
            get
            {
                return _right;
            }
            set
            {
                var line = value as Line;
                if (line != null)
                    Right = line;
                else
                    _right.AssignFrom(value);
            }
        }

        ILine IBorder.Bottom
        {
            get
            {
                return _bottom;
            }
            set
            {
                var line = value as Line;
                if (line != null)
                    Bottom = line;
                else
                    _bottom.AssignFrom(value);
            }
        }
    }
}
