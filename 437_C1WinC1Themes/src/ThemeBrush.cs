using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.C1Themes.Serialization;
using C1.Win.C1Themes.Utils;
using System.Collections.Generic;
using System.Globalization;

namespace C1.Win.C1Themes {
	/// <summary>
	/// Base class for Theme Brush objects.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class ThemeBrushBase : ICloneable, ISerializable
	{
        #region inheritance control

        private delegate ThemeBrushBase NewBrushDelegate();

        private static Dictionary<Type, string> _BrushesDict;
        private static Dictionary<string, NewBrushDelegate> _NewBrushesDict;

        /// <summary>
        /// Registers every concrete brush under a fixed name used in the encoded string. Renaming a
        /// key breaks strings that were already stored. A new brush must be added here or it cannot
        /// be encoded or decoded.
        /// </summary>
        static ThemeBrushBase()
        {
            _BrushesDict = new Dictionary<Type, string>();
            _NewBrushesDict = new Dictionary<string, NewBrushDelegate>();

            AddBrush(typeof(ThemeSolidBrush), "ThemeSolidBrush",            delegate { return new ThemeSolidBrush(); });
            AddBrush(typeof(ThemeTwoColorLinearBrush), "ThemeTwoColorLinearBrush", delegate { return new ThemeTwoColorLinearBrush(); });
            AddBrush(typeof(ThemeMultiColorLinearBrush), "ThemeMultiColorLinearBrush", delegate { return new ThemeMultiColorLinearBrush(); });
            AddBrush(typeof(ThemeTwoColorRadialBrush), "ThemeTwoColorRadialBrush",  delegate { return new ThemeTwoColorRadialBrush(); });
            AddBrush(typeof(ThemeMultiColorRadialBrush), "ThemeMultiColorRadialBrush", delegate { return new ThemeMultiColorRadialBrush(); });
        }

        static void AddBrush(Type brushType, string typeName, NewBrushDelegate newBrushDelegate)
        {
            // Dictionary.Add throws if a type or name is registered twice.
            _BrushesDict.Add(brushType, typeName);
            _NewBrushesDict.Add(typeName, newBrushDelegate);
        }
        #endregion

        /// <summary>
        /// Clones the instance of Theme Brush object.
        /// </summary>
        /// <returns>Cloned object copy.</returns>
        public ThemeBrushBase Clone()
		{
            // The brush type must have a public parameterless constructor, or CreateInstance
            // throws.
            ThemeBrushBase tb = (ThemeBrushBase)Activator.CreateInstance(GetType());
            tb.AssignFrom(this);
            return tb;
		}	

        /// <summary>
		/// Serializes & encodes the Brush object to the string.
		/// </summary>
		/// <returns>String encoded serialization of the Brush object.</returns>
		public string EncodeToString()
		{
            ValuesStore store = new ValuesStore();
            // The type name is written first; TryDecodeFromString reads it to pick which brush to
            // create. A subclass that is not registered in the static constructor throws
            // KeyNotFoundException here.
            store.Add(_BrushesDict[GetType()]);
            EncodeValues(store);
            return store.GetData();
		}
	
		/// <summary>
		/// Deserialize the specified string to create specific theme Brush object.
		/// </summary>
		/// <param name="s">String containing serialized theme Brush object.</param>
		/// <param name="value">Deserialized theme brush.</param>
		/// <returns>True if ThmeBrush object succesfully deserialized otherwise false.</returns>
		public static bool TryDecodeFromString(string s, out ThemeBrushBase value)
		{
            value = null;

            ValuesStore values = new ValuesStore(s);
            // An empty string has no type token, so decoding fails.
            if (!values.Next())
                return false;

            NewBrushDelegate _newBrushDelegate;
            // An unknown type name makes decoding fail instead of throwing.
            if (!_NewBrushesDict.TryGetValue(values.Value, out _newBrushDelegate))
                return false;

            ThemeBrushBase brush = _newBrushDelegate();
            // DecodeValues may fill fields partly before it fails. That half-built brush is thrown
            // away and value stays null.
            if (!brush.DecodeValues(values))
                return false;

            value = brush;
            return true;
		}

        /// <summary>
		/// Compare two Theme Brush object whether their content are equal or not.
		/// </summary>
		/// <param name="tb1">The first Brush object.</param>
		/// <param name="tb2">The second Brush object.</param>
		/// <returns>True if Theme brush objects are equal, otherwise false.</returns>
		public static bool IsBrushesEqual(ThemeBrushBase tb1, ThemeBrushBase tb2)
		{
            // Two nulls count as equal; one null and one non-null do not.
            if (tb1 == null && tb2 == null)
                return true;

            if (tb1 == null && tb2 != null || tb1 != null && tb2 == null)
                return false;

            return tb1.Equals(tb2);
		}

        #region abstract

        /// <summary>
        /// Override to reset serialization properties.
        /// </summary>
        protected abstract void SerializeReset();

        /// <summary>
        /// Override to read Brush properties.
        /// </summary>
        protected abstract void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName);

        /// <summary>
        /// Override to write Brush properties.
        /// </summary>
        protected abstract void SerializeWrite(Serializer serializer);

        /// <summary>
        /// Override to write additional data in ThemeBrush string.
        /// </summary>
        protected abstract void EncodeValues(ValuesStore store);

        /// <summary>
        /// Override to read additional data from ThemeBrush string.
        /// </summary>
        protected abstract bool DecodeValues(ValuesStore store);
        #endregion

        /// <summary>
        /// Copy background Brush object data from another ThemeBrushBase object.
        /// </summary>
        /// <param name="source">Theme Brush object from which to copy the Brush content.</param>
        public abstract void AssignFrom(ThemeBrushBase source);

        /// <summary>
        /// Get the background brush object depending the current brush type.
        /// </summary>
        /// <param name="brushRect">Background brush drawing rectangle.</param>
        /// <returns>Theme brush object references.</returns>
        public abstract Brush GetBrush(Rectangle brushRect);

        /// <summary>
        /// Indicates brush is requires rectangle for drawing.
        /// </summary>
        /// <returns>True if brush requires rectancle, otherwise false.</returns>
        public abstract bool DependOnRect();
		#region ICloneable Members

		object ICloneable.Clone()
		{
			return Clone();
		}

		#endregion

        #region ISerializable Members

        void ISerializable.Reset()
        {
            SerializeReset();
        }

        void ISerializable.ReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            SerializeReadProp(serializer, propName, type, objectName);
        }

        void ISerializable.Write(Serializer serializer)
        {
            SerializeWrite(serializer);
        }

        void ISerializable.AfterDeserialization(Serializer serializer)
        {
        }

        #endregion
    }

	/// <summary>
	/// Represents the plain(solid) color brush.
	/// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ThemeSolidBrush : ThemeBrushBase
	{
        #region properties
		private static readonly Color _DefaultColor = Color.Transparent;

        private const string SERIALIZE_COLOR_PROP = "Color";

        private Color _color = _DefaultColor;

		/// <summary>
		/// Get or sets the <see cref="Color"/> value.
		/// </summary>
		public Color Color
		{
            get { return _color; }
			set 
            {
                _color = value;
            }
		}
        #endregion

        /// <summary>
        /// Constructs a new instance of ThemeSolidBrush class.
        /// </summary>
		public ThemeSolidBrush()
		{
		}

        /// <summary>
        /// Constructs a new instance of ThemeSolidBrush class.
        /// </summary>
        /// <param name="color">Specified solid color.</param>
        public ThemeSolidBrush(Color color)
		{
            _color = color;
		}

        #region ISerializable implementation
        
        /// <summary>
        /// Does nothing, so a color already set survives a read that lacks the Color property.
        /// </summary>
        protected override void SerializeReset()
        {
        }

        protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            if (propName == SERIALIZE_COLOR_PROP)
            {
                _color = serializer.ReadColor();
            }
        }

        protected override void SerializeWrite(Serializer serializer)
        {
            // The default color is left out of the written output. On reading, the field keeps
            // whatever it had, because SerializeReset does nothing here.
            if (_color != _DefaultColor)
            {
                serializer.WriteColorProp(SERIALIZE_COLOR_PROP, _color);
            }
        }
        
        #endregion

        #region IThemeBrushBase Members

        protected override void EncodeValues(ValuesStore store)
        {
            store.Add(Utils.Utils.ColorToString(_color));
        }

        protected override bool DecodeValues(ValuesStore store)
        {
            if (!store.Next() || !Utils.Utils.TryColorFromString(store.Value, out _color))
                return false;

            return true;
        }

        /// <summary>
        /// Copy background Brush object data from another ThemeBrushBase object.
        /// </summary>
        /// <param name="source">Theme Brush object from which to copy the Brush content.</param>
		public override void AssignFrom(ThemeBrushBase source)
		{
			ThemeSolidBrush tsb = source as ThemeSolidBrush;
			// A source of another type is ignored and this brush stays unchanged.
			if (tsb == null) return;
            _color = tsb._color;
		}

        /// <summary>
        /// Get the background brush object depending the current brush type.
        /// </summary>
        /// <param name="brushRect">Background brush drawing rectangle.</param>
        /// <returns>Theme brush object references.</returns>
        public override Brush GetBrush(Rectangle brushRect)
		{
			// Empty or transparent colors give no brush at all, so callers must accept null and
			// skip filling.
			if (_color.IsEmpty || _color == Color.Transparent)
				return null;

			return new SolidBrush(Color);
		}

        /// <summary>
        /// Indicates brush is requires rectangle for drawing.
        /// </summary>
        /// <returns>True if brush requires rectancle, otherwise false.</returns>
        public override bool DependOnRect()
        {
            // A solid color looks the same at any size, so the brush does not depend on the
            // rectangle.
            return false;
        }
        #endregion

		#region Object Model

		/// <summary>
		/// Returns the HashCode value corresponding to ThemeSolidBrush instance.
		/// </summary>
		/// <returns>Hash Code value</returns>
		public override int GetHashCode()
		{
            return _color.GetHashCode();
		}

		/// <summary>
		/// Returns true if the object specified is equal to current <see cref="ThemeSolidBrush"/> object otherwise false.
		/// </summary>
		/// <param name="obj">Object to be tested for equality.</param>
		/// <returns>True | False.</returns>
		public override bool Equals(object obj)
		{
			ThemeSolidBrush tb = obj as ThemeSolidBrush;
			// Compares by ARGB value, so Color.Empty and Color.Transparent (both ARGB zero) count
			// as equal.
			return tb != null && _color.ToArgb() == tb._color.ToArgb();
		}
		
		#endregion
	}

    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ThemeGradientBrush : ThemeBrushBase
    {
        /// <summary>
        /// Gradients stretch across the rectangle they are given, so a new brush is needed whenever
        /// the area changes size or position.
        /// </summary>
        public override bool DependOnRect()
        {
            return true;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ThemeLinearBrush : ThemeGradientBrush
    {
        #region props

        private const bool _DefaultGammaCorrection = true;
        private bool _gammaCorrection = _DefaultGammaCorrection;

        private const float _DefaultAngle = 0.0f;
        private float _angle = _DefaultAngle;

        private const string SERIALIZE_GAMMACORRECTION_PROP = "GammaCorrection";
        private const string SERIALIZE_ANGLE_PROP = "Angle";

        /// <summary>
        /// Indicates whether performing gamma correction on colors.
        /// </summary>
        public bool GammaCorrection
        {
            get { return _gammaCorrection; }
            set 
            { 
                _gammaCorrection = value;
            }
        }

        /// <summary>
        /// Gets or sets the angle of the linear gradient.
        /// </summary>
        public float Angle
        {
            get { return _angle; }
            set 
            {
                _angle = value;
            }
        }
        #endregion

        #region ISerializable implementation

        protected override void SerializeReset()
        {
            _gammaCorrection = _DefaultGammaCorrection;
            _angle = _DefaultAngle;
        }

        protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            switch (propName)
            {
                case SERIALIZE_GAMMACORRECTION_PROP:
                    _gammaCorrection = serializer.ReadBool();
                    break;
                case SERIALIZE_ANGLE_PROP:
                    _angle = serializer.ReadFloat();
                    break;
            }
        }

        protected override void SerializeWrite(Serializer serializer)
        {
            // Only values that differ from the defaults are written. Readers depend on
            // SerializeReset having restored the defaults first.
            if (_gammaCorrection != _DefaultGammaCorrection)
            {
                serializer.WriteBoolProp(SERIALIZE_GAMMACORRECTION_PROP, _gammaCorrection);
            }
            if (_angle != _DefaultAngle)
            {
                serializer.WriteFloatProp(SERIALIZE_ANGLE_PROP, _angle);
            }
        }

        #endregion

        #region IThemeBrushBase Members

        protected override void EncodeValues(ValuesStore store)
        {
            store.Add(Utils.Utils.BoolToString(_gammaCorrection));
            // The invariant culture keeps the decimal separator the same on every machine, so
            // DecodeValues can parse it back.
            store.Add(_angle.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        protected override bool DecodeValues(ValuesStore store)
        {
            if (!store.Next() || !Utils.Utils.TryBoolFromString(store.Value, out _gammaCorrection))
                return false;

            // Parsing must use the same invariant culture that EncodeValues used.
            if (!store.Next() || !float.TryParse(store.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out _angle))
                return false;

            return true;
        }

        /// <summary>
        /// Copy background Brush object data from another ThemeBrushBase object.
        /// </summary>
        /// <param name="source">Theme Brush object from which to copy the Brush content.</param>
        public override void AssignFrom(ThemeBrushBase source)
        {
            ThemeLinearBrush brush = source as ThemeLinearBrush;
            if (brush == null) return;
            _gammaCorrection = brush._gammaCorrection;
            _angle = brush._angle;
        }


        #endregion
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ThemeTwoColorLinearBrush : ThemeLinearBrush
    {
        #region props
        private static readonly Color _DefaultStartColor = Color.Transparent;
        private Color _startColor = _DefaultStartColor;

        private static readonly Color _DefaultEndColor = Color.Transparent;
        private Color _endColor = _DefaultEndColor;

        private Blend _blend;

        private const string SERIALIZE_STARTCOLOR_PROP = "StartColor";
        private const string SERIALIZE_ENDCOLOR_PROP = "EndColor";
        private const string SERIALIZE_BLEND_PROP = "Blend";

        /// <summary>
        /// Gets or sets the starting <see cref="Color"/> value.
        /// </summary>
        public Color StartColor
        {
            get { return _startColor; }
            set 
            {
                _startColor = value;                
            }
        }

        /// <summary>
        /// Gets or sets the ending <see cref="Color"/> value.
        /// </summary>
        public Color EndColor
        {
            get { return _endColor; }
            set 
            {
                _endColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Blend"/> object value.
        /// </summary>
        public Blend Blend
        {
            get { return _blend; }
            set 
            { 
                _blend = value;
            }
        }

        #endregion

        #region ISerializable implementation

        /// <summary>
        /// Resets only this class's fields. Gamma correction and angle are not reset here.
        /// </summary>
        protected override void SerializeReset()
        {
            _startColor = _DefaultStartColor;
            _endColor = _DefaultEndColor;
            _blend = null;
        }

        protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            switch (propName)
            {
                case SERIALIZE_STARTCOLOR_PROP:
                    _startColor = serializer.ReadColor();
                    break;
                case SERIALIZE_ENDCOLOR_PROP:
                    _endColor = serializer.ReadColor();
                    break;
                case SERIALIZE_BLEND_PROP:
                    _blend = serializer.ReadBlend();
                    break;
                default:
                    // Unknown names are passed to the base class so gamma correction and angle are
                    // still read.
                    base.SerializeReadProp(serializer, propName, type, objectName);
            break;
            }
        }

        /// <summary>
        /// Writes gamma correction and angle through the base class, then this class's fields.
        /// </summary>
        protected override void SerializeWrite(Serializer serializer)
        {
            base.SerializeWrite(serializer);
            if (_startColor != _DefaultStartColor)
            {
                serializer.WriteColorProp(SERIALIZE_STARTCOLOR_PROP, _startColor);
            }
            if (_endColor != _DefaultEndColor)
            {
                serializer.WriteColorProp(SERIALIZE_ENDCOLOR_PROP, _endColor);
            }
            if (_blend != null)
            {
                serializer.WriteBlendProp(SERIALIZE_BLEND_PROP, _blend);
            }
        }

        #endregion

        #region IThemeBrushBase Members

        protected override void EncodeValues(ValuesStore store)
        {
            // Base values (gamma correction, angle) come first. DecodeValues must read fields in
            // exactly this order.
            base.EncodeValues(store);
            store.Add(Utils.Utils.ColorToString(_startColor));
            store.Add(Utils.Utils.ColorToString(_endColor));
            store.Add(Utils.Utils.BlendToString(_blend));
        }

        protected override bool DecodeValues(ValuesStore store)
        {
            // Reads the base fields first, matching the write order in EncodeValues.
            if (!base.DecodeValues(store))
                return false;

            if (!store.Next() || !Utils.Utils.TryColorFromString(store.Value, out _startColor))
                return false;

            if (!store.Next() || !Utils.Utils.TryColorFromString(store.Value, out _endColor))
                return false;

            if (!store.Next() || !Utils.Utils.TryBlendFromString(store.Value, out _blend))
                return false;

            return true;
        }

        /// <summary>
        /// Copy background Brush object data from another ThemeBrushBase object.
        /// </summary>
        /// <param name="source">Theme Brush object from which to copy the Brush content.</param>
        public override void AssignFrom(ThemeBrushBase source)
        {
            // Copies gamma correction and angle even when the source is another linear brush type.
            base.AssignFrom(source);

			// A source of another type leaves these fields unchanged and does not throw.
			ThemeTwoColorLinearBrush ttlb = source as ThemeTwoColorLinearBrush;
			if (ttlb == null) return;

			_startColor = ttlb._startColor;
			_endColor = ttlb._endColor;
			// The Blend object is shared, not copied, so changing it later affects both brushes.
			_blend = ttlb._blend;
        }

        /// <summary>
        /// Get the background brush object depending the current brush type.
        /// </summary>
        /// <param name="brushRect">Background brush drawing rectangle.</param>
        /// <returns>Theme brush object references.</returns>
        public override Brush GetBrush(Rectangle brushRect)
		{
			// A zero width or height gives no brush and null is returned. Negative sizes are not
			// caught here.
			if (brushRect.Width == 0 || brushRect.Height == 0)
				return null;

			LinearGradientBrush linearGradientBrush = new LinearGradientBrush(
				brushRect, 
				_startColor, 
				_endColor, 
				Angle);


			linearGradientBrush.GammaCorrection = GammaCorrection;

			if (_blend != null)
				linearGradientBrush.Blend = _blend;

			return linearGradientBrush;
		}
        #endregion
		
		#region Object Model

		/// <summary>
		/// Returns the HashCode value corresponding to ThemeTwoColorLinearBrush instance.
		/// </summary>
		/// <returns>Hash Code value</returns>
		public override int GetHashCode()
		{
			// Angle is truncated to int, so angles that differ only in the fraction hash the same.
			// That still agrees with Equals, which compares the exact float.
			return (int)Angle ^ 
				   (GammaCorrection ? 1 : 0) ^
				   _startColor.GetHashCode() ^ 
				   _endColor.GetHashCode() ^ 
				   (_blend == null ? 0 : _blend.GetHashCode());
		}

		/// <summary>
		/// Returns true if the object specified is equal to current <see cref="ThemeTwoColorLinearBrush"/> object otherwise false.
		/// </summary>
		/// <param name="obj">Object to be tested for equality.</param>
		/// <returns>True | False.</returns>
		public override bool Equals(object obj)
		{
			ThemeTwoColorLinearBrush tb = obj as ThemeTwoColorLinearBrush;
			// Colors are compared by ARGB value, so a named color and an unnamed color with the
			// same components are equal. The hash uses Color.GetHashCode, which does not follow
			// that rule, so equal brushes can hash differently.
			return tb != null &&					
					GammaCorrection == tb.GammaCorrection &&
					Angle == tb.Angle &&
					_startColor.ToArgb() == tb._startColor.ToArgb() &&
					_endColor.ToArgb() == tb._endColor.ToArgb() &&
					Utils.Utils.IsBlendEqual(_blend, tb._blend);
		}
		#endregion
	}

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ThemeMultiColorLinearBrush : ThemeLinearBrush
    {
        #region props

        private const string SERIALIZE_INTRPCOLORS_PROP = "InterpolationColors";

        private ColorBlend _interpolationColors;

		/// <summary>
		/// Gets or sets the <see cref="ColorBlend"/> object value.
		/// </summary>
		public ColorBlend InterpolationColors
		{
			get { return _interpolationColors; }
			set 
            { 
                _interpolationColors = value;
            }
		}
        #endregion

        #region ISerializable implementation

        /// <summary>
        /// Resets only the interpolation colors. The base fields keep their values.
        /// </summary>
        protected override void SerializeReset()
        {
            _interpolationColors = null;
        }

        protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            if (propName == SERIALIZE_INTRPCOLORS_PROP)
            {
                _interpolationColors = serializer.ReadColorBlend();
            }
            else
                base.SerializeReadProp(serializer, propName, type, objectName);
        }

        /// <summary>
        /// Writes the base fields, then the interpolation colors.
        /// </summary>
        protected override void SerializeWrite(Serializer serializer)
        {
            base.SerializeWrite(serializer);
            if (_interpolationColors != null)
            {
                serializer.WriteColorBlendProp(SERIALIZE_INTRPCOLORS_PROP, _interpolationColors);
            }
        }

        #endregion

        #region IThemeBrushBase Members

        protected override void EncodeValues(ValuesStore store)
        {
            base.EncodeValues(store);
            store.Add(Utils.Utils.ColorBlendToString(_interpolationColors));
        }

        protected override bool DecodeValues(ValuesStore store)
        {
            if (!base.DecodeValues(store))
                return false;

            if (!store.Next() || !Utils.Utils.TryColorBlendFromString(store.Value, out _interpolationColors))
                return false;

            return true;
        }

        /// <summary>
        /// Copy background Brush object data from another ThemeBrushBase object.
        /// </summary>
        /// <param name="source">Theme Brush object from which to copy the Brush content.</param>
        public override void AssignFrom(ThemeBrushBase source)
        {
            base.AssignFrom(source);
            ThemeMultiColorLinearBrush brush = source as ThemeMultiColorLinearBrush;
            if (brush == null) return;
            // The ColorBlend instance is shared with the source.
            _interpolationColors = brush._interpolationColors;
        }

        /// <summary>
        /// Get the background brush object depending the current brush type.
        /// </summary>
        /// <param name="brushRect">Background brush drawing rectangle.</param>
        /// <returns>Theme brush object references.</returns>
        public override Brush GetBrush(Rectangle brushRect)
		{
			if (brushRect.Width == 0 || brushRect.Height == 0)
				return null;

			// White and Black are placeholders that the constructor requires. When
			// InterpolationColors is set it replaces them; otherwise the brush fades from white to
			// black.
			LinearGradientBrush linearGradientBrush = new LinearGradientBrush(
				brushRect,
				Color.White,
				Color.Black,
				Angle);

			linearGradientBrush.GammaCorrection = GammaCorrection;

            if (_interpolationColors != null)
                linearGradientBrush.InterpolationColors = _interpolationColors;

			return linearGradientBrush;
		}

        #endregion

		#region Object Model

		/// <summary>
		/// Returns the HashCode value corresponding to ThemeMultiColorLinearBrush instance.
		/// </summary>
		/// <returns>Hash Code value</returns>
		public override int GetHashCode()
		{
			return (GammaCorrection ? 1 : 0) ^ 
				   (int)Angle ^
				   (_interpolationColors == null ? 0 : _interpolationColors.GetHashCode());
		}

		/// <summary>
		/// Returns true if the object specified is equal to current <see cref="ThemeMultiColorLinearBrush"/> object otherwise false.
		/// </summary>
		/// <param name="obj">Object to be tested for equality.</param>
		/// <returns>True | False.</returns>
		public override bool Equals(object obj)
		{
			ThemeMultiColorLinearBrush tb = obj as ThemeMultiColorLinearBrush;
			return tb != null && 
					GammaCorrection == tb.GammaCorrection &&
					Angle == tb.Angle &&
					Utils.Utils.IsColorBlendEqual(_interpolationColors, tb._interpolationColors);
		}
        #endregion
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ThemeRadialBrush : ThemeBrushBase
    {
        #region props
        private const string SERIALIZE_CENTER_PROP = "Center";

        private static readonly Point _DefaultCenter = new Point(50, 50);
        private Point _center = _DefaultCenter;

        /// <summary>
        /// Center goes back to the 50,50 default, the middle of the area.
        /// </summary>
        protected override void SerializeReset()
        {
            _center = _DefaultCenter;
        }

        protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            if (propName == SERIALIZE_CENTER_PROP)
            {
                _center = serializer.ReadPoint();
            }
        }

        protected override void SerializeWrite(Serializer serializer)
        {
            if (_center != _DefaultCenter)
            {
                serializer.WritePointProp(SERIALIZE_CENTER_PROP, _center);
            }
        }

        /// <summary>
        /// Gets or sets the center point of the path gradient. 
        /// Each point is represented as a percentage of rect width and height.
        /// </summary>
        /// <remarks>
        /// If Center and CenterPoint values are differs in <see cref="PathGradientBrush"/> gradient.
        /// </remarks>
        public Point Center
        {
            get { return _center; }
            set 
            {
                _center = value;
            }
        }


        protected PathGradientBrush CreateBrush(Rectangle brushRect)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			// Grows the rectangle by a quarter of its size on each side so the ellipse reaches
			// past the corners and the whole rectangle is covered. Example: a 100x40 rectangle at
			// (0,0) becomes 150x60 at (-25,-10).
			brushRect.Inflate(brushRect.Width / 4, brushRect.Height / 4);
			graphicsPath.AddEllipse(brushRect);

			var pathGradientBrush = new PathGradientBrush(graphicsPath);
			// Center is read as percentages of the grown rectangle, not of the rectangle passed
			// in. Example: with the grown 150x60 rectangle at (-25,-10) and Center (50,50), the
			// center point is (-25+75, -10+30) = (50,20). Values outside 0..100 are not clamped.
			pathGradientBrush.CenterPoint = new Point(brushRect.Left + (int)(_center.X * brushRect.Width / 100.0f), brushRect.Top + (int)(_center.Y * brushRect.Height / 100.0f));

			// The brush is built from the path's points, so the path can be disposed as soon as
			// the brush exists.
			graphicsPath.Dispose();
			graphicsPath = null;

		    return pathGradientBrush;
		}
        #endregion

        #region IThemeBrushBase Members

        protected override void EncodeValues(ValuesStore store)
        {
            store.Add(Utils.Utils.PointToString(_center));
        }

        protected override bool DecodeValues(ValuesStore store)
        {
            if (!store.Next() || !Utils.Utils.TryPointFromString(store.Value, out _center))
                return false;

            return true;
        }

        /// <summary>
        /// Copy background Brush object data from another ThemeBrushBase object.
        /// </summary>
        /// <param name="source">Theme Brush object from which to copy the Brush content.</param>
        public override void AssignFrom(ThemeBrushBase source)
        {
            ThemeRadialBrush brush = source as ThemeRadialBrush;
            if (brush == null) return;
            _center = brush._center;
        }

        /// <summary>
        /// Indicates brush is requires rectangle for drawing.
        /// </summary>
        /// <returns>True if brush requires rectancle, otherwise false.</returns>
        public override bool DependOnRect()
        {
            return true;
        }
    
    #endregion
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ThemeTwoColorRadialBrush : ThemeRadialBrush
    {
        #region props

        private static readonly Color _DefaultCenterColor = Color.Transparent;
        private Color _centerColor = _DefaultCenterColor;
    
        private static readonly Color _DefaultSurroundColor = Color.Transparent;
        private Color _surroundColor = _DefaultSurroundColor;

        private Blend _blend;

        private const string SERIALIZE_CENTERCOLOR_PROP = "CenterColor";
        private const string SERIALIZE_SURROUNDCOLOR_PROP = "SurroundColor";
        private const string SERIALIZE_BLEND_PROP = "Blend";

        /// <summary>
		/// Gets or sets the center <see cref="Color"/> value.
		/// </summary>
		public Color CenterColor
		{
			get { return _centerColor; }
			set 
			{
				_centerColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the surrounding <see cref="Color"/> value.
		/// </summary>
        public Color SurroundColor
		{
			get { return _surroundColor; }
			set 
			{
                _surroundColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="Blend"/> object value.
		/// </summary>
		public Blend Blend
		{
			get { return _blend; }
			set { _blend = value; }
		}
		#endregion

        #region ISerializable implementation

        /// <summary>
        /// Resets only this class's fields. Center is not reset here.
        /// </summary>
        protected override void SerializeReset()
        {
            _centerColor = _DefaultCenterColor;
            _surroundColor = _DefaultSurroundColor;
            _blend = null;
        }

        protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            switch (propName)
            {
                case SERIALIZE_CENTERCOLOR_PROP:
                    _centerColor = serializer.ReadColor();
                    break;
                case SERIALIZE_SURROUNDCOLOR_PROP:
                    _surroundColor = serializer.ReadColor();
                    break;
                case SERIALIZE_BLEND_PROP:
                    _blend = serializer.ReadBlend();
                    break;
                default:
                    base.SerializeReadProp(serializer, propName, type, objectName);
                    break;
            }
        }

        /// <summary>
        /// Center is written by the base class first.
        /// </summary>
        protected override void SerializeWrite(Serializer serializer)
        {
            base.SerializeWrite(serializer);
            if (_centerColor != _DefaultCenterColor)
            {
                serializer.WriteColorProp(SERIALIZE_CENTERCOLOR_PROP, _centerColor);
            }
            if (_surroundColor != _DefaultSurroundColor)
            {
                serializer.WriteColorProp(SERIALIZE_SURROUNDCOLOR_PROP, _surroundColor);
            }
            if (_blend != null)
            {
                serializer.WriteBlendProp(SERIALIZE_BLEND_PROP, _blend);
            }
        }
        #endregion

        #region IThemeBrushBase Members

        /// <summary>
        /// Center comes first, and DecodeValues reads it back in that same order.
        /// </summary>
        protected override void EncodeValues(ValuesStore store)
        {
            base.EncodeValues(store);
            store.Add(Utils.Utils.ColorToString(_centerColor));
            store.Add(Utils.Utils.ColorToString(_surroundColor));
            store.Add(Utils.Utils.BlendToString(_blend));
        }

        protected override bool DecodeValues(ValuesStore store)
        {
            if (!base.DecodeValues(store))
                return false;

            if (!store.Next() || !Utils.Utils.TryColorFromString(store.Value, out _centerColor))
                return false;

            if (!store.Next() || !Utils.Utils.TryColorFromString(store.Value, out _surroundColor))
                return false;

            if (!store.Next() || !Utils.Utils.TryBlendFromString(store.Value, out _blend))
                return false;

            return true;
        }

        /// <summary>
        /// Copy background Brush object data from another ThemeBrushBase object.
        /// </summary>
        /// <param name="source">Theme Brush object from which to copy the Brush content.</param>
        public override void AssignFrom(ThemeBrushBase source)
        {
            base.AssignFrom(source);
            ThemeTwoColorRadialBrush brush = source as ThemeTwoColorRadialBrush;
            if (brush == null) return;
            _centerColor = brush._centerColor;
            _surroundColor = brush._surroundColor;
            // The Blend instance is shared with the source.
            _blend = brush._blend;
        }

        /// <summary>
        /// Get the background brush object depending the current brush type.
        /// </summary>
        /// <param name="brushRect">Background brush drawing rectangle.</param>
        /// <returns>Theme brush object references.</returns>
        public override Brush GetBrush(Rectangle brushRect)
		{
			if (brushRect.Width == 0 || brushRect.Height == 0)
				return null;

			var pathGradientBrush = CreateBrush(brushRect);
            pathGradientBrush.CenterColor = _centerColor;
            // A single surround color is applied to the whole ellipse edge.
            pathGradientBrush.SurroundColors = new Color[] {_surroundColor};

            if (_blend != null)
                pathGradientBrush.Blend = _blend;

			return pathGradientBrush;
		}
	#endregion
		
		#region Object Model

		/// <summary>
		/// Returns true if the object specified is equal to current <see cref="ThemeTwoColorRadialBrush"/> object otherwise false.
		/// </summary>
		/// <param name="obj">Object to be tested for equality.</param>
		/// <returns>True | False.</returns>
		public override bool Equals(object obj)
		{
			ThemeTwoColorRadialBrush tb = obj as ThemeTwoColorRadialBrush;
			// Only Center and the radial fields are compared. Fields of the base class are not
			// part of equality.
			return tb != null && 
					Center == tb.Center &&
					_centerColor.ToArgb() == tb._centerColor.ToArgb() &&
					_surroundColor.ToArgb() == tb._surroundColor.ToArgb() &&
					Utils.Utils.IsBlendEqual(_blend, tb._blend);
		}

		/// <summary>
		/// Returns the HashCode value corresponding to ThemeTwoColorRadialBrush instance.
		/// </summary>
		/// <returns>Hash Code value</returns>
		public override int GetHashCode()
		{
			// X and Y are combined with XOR, so (a,b) and (b,a) hash the same. This still agrees
			// with Equals.
			return Center.X ^ 
				   Center.Y ^
				   _centerColor.GetHashCode() ^ 
				   _surroundColor.GetHashCode() ^ 
				   (_blend == null ? 0 : _blend.GetHashCode());
		}
		#endregion
	}

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ThemeMultiColorRadialBrush : ThemeRadialBrush
    {
        #region props

        private const string SERIALIZE_INTRPCOLORS_PROP = "InterpolationColors";

        private ColorBlend _interpolationColors;

		/// <summary>
		/// Gets or sets the <see cref="ColorBlend"/> object value.
		/// </summary>
		public ColorBlend InterpolationColors
		{
			get { return _interpolationColors; }
			set 
            { 
                _interpolationColors = value;
            }
		}
        #endregion

        #region ISerializable implementation

        /// <summary>
        /// Center is not reset here.
        /// </summary>
        protected override void SerializeReset()
        {
            _interpolationColors = null;
        }

        protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            if (propName == SERIALIZE_INTRPCOLORS_PROP)
            {
                _interpolationColors = serializer.ReadColorBlend();
            }
            else
                base.SerializeReadProp(serializer, propName, type, objectName);
        }

        /// <summary>
        /// Center is written by the base class first.
        /// </summary>
        protected override void SerializeWrite(Serializer serializer)
        {
            base.SerializeWrite(serializer);
            if (_interpolationColors != null)
            {
                serializer.WriteColorBlendProp(SERIALIZE_INTRPCOLORS_PROP, _interpolationColors);
            }
        }
        #endregion

        #region IThemeBrushBase Members

        /// <summary>
        /// Center comes first, followed by the interpolation colors.
        /// </summary>
        protected override void EncodeValues(ValuesStore store)
        {
            base.EncodeValues(store);
            store.Add(Utils.Utils.ColorBlendToString(_interpolationColors));
        }

        protected override bool DecodeValues(ValuesStore store)
        {
            if (!base.DecodeValues(store))
                return false;

            if (!store.Next() || !Utils.Utils.TryColorBlendFromString(store.Value, out _interpolationColors))
                return false;

            return true;
        }

        /// <summary>
        /// Copy background Brush object data from another ThemeBrushBase object.
        /// </summary>
        /// <param name="source">Theme Brush object from which to copy the Brush content.</param>
        public override void AssignFrom(ThemeBrushBase source)
        {
            base.AssignFrom(source);
            ThemeMultiColorRadialBrush brush = source as ThemeMultiColorRadialBrush;
            if (brush == null) return;
            // The ColorBlend instance is shared with the source.
            _interpolationColors = brush._interpolationColors;
        }

        /// <summary>
        /// Get the background brush object depending the current brush type.
        /// </summary>
        /// <param name="brushRect">Background brush drawing rectangle.</param>
        /// <returns>Theme brush object references.</returns>
        public override Brush GetBrush(Rectangle brushRect)
		{
			if (brushRect.Width == 0 || brushRect.Height == 0)
				return null;

			// With no interpolation colors the brush keeps the default colors of
			// PathGradientBrush.
			var pathGradientBrush = CreateBrush(brushRect);
            if (_interpolationColors != null)
                pathGradientBrush.InterpolationColors = _interpolationColors;
			return pathGradientBrush;
		}
	#endregion
		
		#region Object Model

		/// <summary>
		/// Returns true if the object specified is equal to current <see cref="ThemeMultiColorRadialBrush"/> object otherwise false.
		/// </summary>
		/// <param name="obj">Object to be tested for equality.</param>
		/// <returns>True | False.</returns>
		public override bool Equals(object obj)
		{
			ThemeMultiColorRadialBrush tb = obj as ThemeMultiColorRadialBrush;
			// Equality covers Center and the interpolation colors only.
			return tb != null && 
					Center == tb.Center &&					
					Utils.Utils.IsColorBlendEqual(_interpolationColors, tb._interpolationColors);
		}

		/// <summary>
		/// Returns the HashCode value corresponding to ThemeMultiColorRadialBrush instance.
		/// </summary>
		/// <returns>Hash Code value</returns>
		public override int GetHashCode()
		{
			return Center.X ^
				   Center.Y ^
				   (_interpolationColors == null ? 0 : _interpolationColors.GetHashCode());
		}
		#endregion
	}
}
