using System;
using System.Drawing;
using System.ComponentModel;

using C1.Win.C1Gauge;
using C1.Win.C1Gauge.BulletGraph;
using C1.Win.C1Gauge.Localization;

namespace C1.Win.C1Gauge.BulletGraph
{
	/// <summary>
	/// Specifies frame around the C1BulletGraph that is used to represent ranges.
	/// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class BulletGraphBorder : INotifyPropertyChanged, ICloneable, IEquatable<BulletGraphBorder>
	{
		/// <summary>
		/// Defaults are captured per instance at construction. ShouldSerialize and Reset compare
		/// against them, not against fixed constants.
		/// </summary>
		private Color _color;
		private double _thickness;
        private C1GaugeBorderStyle _lineStyle;
		private Color _defaultColor;
		private double _defaultThickness;
        private C1GaugeBorderStyle _defaultLineStyle;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="BulletGraphBorder"/>.
		/// </summary>
		public BulletGraphBorder()
			: this(Color.Empty, 0.1, C1GaugeBorderStyle.None)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BulletGraphBorder"/>.
		/// </summary>
		public BulletGraphBorder(Color color, double thickness, C1GaugeBorderStyle style)
		{
			_defaultColor = _color = color;
			_defaultThickness = _thickness = thickness;
			_defaultLineStyle = _lineStyle = style;
		}

		/// <summary>
		/// Gets or sets the color of the C1BulletGraph element.
		/// </summary>
		[C1Description("BulletGraphBorderStyle.Color", "Gets or sets the color of the C1BulletGraph element.")]
		public Color Color
		{
			get { return _color; }
			set
			{
				if (_color != value)
				{
					_color = value;
					OnPropertyChanged("Color");
				}
			}
		}
		/// <summary>
		/// Indicates whether the Color property has been changed.
		/// </summary>
		/// <returns>A Boolean with a value that indicates 
		/// whether the Color property has been changed.</returns>
		internal bool ShouldSerializeColor()
		{
			return _color != _defaultColor;
		}
		/// <summary>
		/// Resets the value of the Color property.
		/// </summary>
		internal void ResetColor()
		{
			// Reset methods write the field directly, so they raise no PropertyChanged.
			_color = _defaultColor;
		}

		/// <summary>
		/// Gets or sets the thickness of the C1BulletGraph element.
		/// </summary>
		[C1Description("Style.Thickness", "Gets or sets the thickness of the C1BulletGraph element.")]
		public double Thickness
		{
			get { return _thickness; }
			set
			{
				if (_thickness != value)
				{
					_thickness = value;
					OnPropertyChanged("Thickness");
				}
			}
		}
		/// <summary>
		/// Indicates whether the Thickness property has been changed.
		/// </summary>
		/// <returns>A Boolean with a value that indicates 
		/// whether the Thickness property has been changed.</returns>
		internal bool ShouldSerializeThickness()
		{
			return !(_thickness == _defaultThickness);
		}
		/// <summary>
		/// Resets the value of the Thickness property.
		/// </summary>
		internal void ResetThickness()
		{
			_thickness = _defaultThickness;
		}

		/// <summary>
		/// Gets or sets the style of border line.
		/// </summary>
		[C1Description("C1GaugeBorder.LineStyle", "Specifies the style of lines drawn with a border.")]
        public C1GaugeBorderStyle LineStyle
		{
			get { return _lineStyle; }
			set
			{
				if (_lineStyle != value)
				{
					_lineStyle = value;
					OnPropertyChanged("LineStyle");
				}
			}
		}
		/// <summary>
		/// Indicates whether the LineStyle property has been changed.
		/// </summary>
		/// <returns>A Boolean with a value that indicates 
		/// whether the LineStyle property has been changed.</returns>
		internal bool ShouldSerializeLineStyle()
		{
			return !(_lineStyle == _defaultLineStyle);
		}
		/// <summary>
		/// Resets the value of the LineStyle property.
		/// </summary>
		internal void ResetLineStyle()
		{
			_lineStyle = _defaultLineStyle;
		}

		/// <summary>
		/// Returns a duplicate of the current instance of the <see cref="BulletGraphBorder"/>.
		/// </summary>
		/// <returns>Returns a duplicate of the current instance of the BulletGraphBorder.</returns>
		public virtual object Clone()
		{
			// The parameterless constructor's defaults are overwritten by Copy, so the clone keeps
			// the prototype's defaults too. A derived type is not preserved unless it overrides
			// Clone.
			BulletGraphBorder newOne = new BulletGraphBorder();
			newOne.Copy(this);
			return newOne;
		}
		/// <summary>
		/// Copies the specified BulletGraphBorder settings.
		/// </summary>
		/// <param name="prototype">BulletGraphBorder to be copied</param>
		public virtual void Copy(BulletGraphBorder prototype)
		{
			// Defaults are copied first so that ShouldSerialize on this instance matches the
			// prototype. Values then go through the setters, raising PropertyChanged for each one
			// that differs. A null prototype throws.
			_defaultColor = prototype._defaultColor;
			_defaultThickness = prototype._defaultThickness;
			_defaultLineStyle = prototype._defaultLineStyle;

			LineStyle = prototype.LineStyle;
			Thickness = prototype.Thickness;
			Color = prototype.Color;
		}

        /// <summary>
        /// Compares the border characteristics of the current instance with the given border.
        /// </summary>
        /// <param name="obj">Border to compare</param>
        /// <returns>True if the borders are equal, False if they are different.</returns>
        public bool Equals(BulletGraphBorder obj)
        {
            // Only current values are compared, not defaults. Thickness must match exactly.
            return !ReferenceEquals(obj, null) && Color == obj.Color && Thickness == obj.Thickness && LineStyle == obj.LineStyle;
        }
        /// <summary>
        /// Returns true if the borders are equal.
        /// </summary>
        /// <param name="b1">Border to compare</param>
        /// <param name="b2">Border to compare</param>
        /// <returns>True if the borders are equal</returns>
        public static bool operator == (BulletGraphBorder b1, BulletGraphBorder b2)
        {
            // Two null references compare equal; a null and a non-null reference do not.
            if (ReferenceEquals(b1, null))
                return ReferenceEquals(b2, null);
            return b1.Equals(b2);
        }
        /// <summary>
        /// Returns true if the borders are different.
        /// </summary>
        /// <param name="b1">Border to compare</param>
        /// <param name="b2">Border to compare</param>
        /// <returns>True if the borders are different</returns>
        public static bool operator !=(BulletGraphBorder b1, BulletGraphBorder b2)
        {
            return !(b1 == b2);
        }
        /// <summary>
        /// Compares the border characteristics of the current instance with the given object.
        /// </summary>
        /// <param name="obj">Object to compare</param>
        /// <returns>True if the borders are equal, False if they are different.</returns>
        public override bool Equals(object obj)
        {
            if (obj is BulletGraphBorder)
                return Equals((BulletGraphBorder) obj);
            return base.Equals(obj);
        }
        /// <summary>
        /// Returns the hash code of the current object.
        /// </summary>
        /// <returns>Object hash code</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// Property Changed event handler
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                // Handlers run synchronously on the thread that set the property.
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
	}
}
