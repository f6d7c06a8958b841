using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using C1.FenleVel.Localization;
using C1.FenleVel.NativeSerialization;
using ErrorsUnitStrings = C1.FenleVel.Localization.Strings.Unit.Errors;

namespace C1.FenleVel
{
    /// <summary>Represents a length in UI.</summary>
    /// <remarks>
    /// Internally, the <see cref="Unit"/> uses LengthBase object and can contain
    /// expression that contains absolute values, relative values (percents),
    /// or <see cref="ReferenceEnum"/> (the length is taken from element or attribute).
    /// <p>Strings may be converted into the type according to the following format: <code>[&lt;AbsoluteLength&gt;[&lt;UnitType&gt;]]|[&lt;PercentValue&gt;% | Auto]</code></p>
    /// <p>Where <code>&lt;AbsoluteLength&gt;</code> represents a number, <code>&lt;UnitType&gt;</code> can have one of the following values: <b>mm</b>, <b>in</b>, <b>pt</b>, 
    /// <b>px</b>, <b>cm</b>, <b>mil</b>. If there is no unit type, <see cref="UnitTypeEnum.Default"/> unit type is used.</p>
    /// <p><code>&lt;PercentValue&gt;</code> is a number immediately followed by the '%' sign.</p>
    /// <p> Examples:</p>
    /// <code>15mm</code>
    /// <code>Auto</code>
    /// </remarks>
    [Serializable]
    [TypeConverter(typeof(Unit.TypeConverter))]
    public struct Unit : IC1NativeSerializable
    {
        /// <summary>
        /// Converts <see cref="Unit"/> values to and from strings.
        /// </summary>
        public class TypeConverter : TypeConverterBase
        {
            /// <summary>
            /// Parsing is called with its second argument true; in UnitPoint.Parse the same
            /// argument is false and a null result means failure, so here invalid text is expected
            /// to raise an error rather than yield null.
            /// </summary>
            protected override object ObjFromString(ITypeDescriptorContext context, string str)
            {
                return new Unit(LengthBase.Parse(str, true));
            }

            protected override string StringFromObj(ITypeDescriptorContext context, object o)
            {
                // The string form is whatever Unit.ToString produces, so round-tripping through
                // the designer relies on that text being accepted again by LengthBase.Parse.
                return o.ToString();
            }

            public override bool CanConvertTo ( ITypeDescriptorContext context, Type type )
            {
                return type == typeof(InstanceDescriptor) ||
                    base.CanConvertTo(context, type);
            }

            public override object ConvertTo ( ITypeDescriptorContext context, CultureInfo culture, object value, Type type )
            {
                // Designer code serialization emits a call to the Unit(string) constructor with
                // the value's string form, so any Unit, including percentages and Auto, is rebuilt
                // by reparsing its text.
                if (type == typeof(InstanceDescriptor))
                {
                    System.Reflection.ConstructorInfo ci =
                        typeof(Unit).GetConstructor(new Type[] { typeof(string)});
                    // If the string constructor cannot be found by reflection, the base converter
                    // handles the request instead.
                    if (ci != null)
                    {
                        return new InstanceDescriptor(ci, new object[] { value.ToString() });
                    }
                    return base.ConvertTo(context, culture, value, type);
                }
                return base.ConvertTo(context, culture, value, type);
            }

        }

        /// <summary>
        /// It holds LengthBase expression that can contain
        /// absolute values, relative values (percents),
        /// or object references. To convert strings into <see cref="LengthBase"/>
        /// objects, use <see cref="LengthBase.Parse"/> method.
        /// </summary>
        private LengthBase _unit;

        static private Unit s_Empty;
        static private Unit s_Auto;
        static private Unit s_LineWidth;
        static private Unit s_BoldLineWidth;

        /// <summary>
        /// The predefined instances are built once here; since Unit is a struct, each access to
        /// Auto, Empty, LineWidth or BoldLineWidth returns a copy that shares the same LengthBase
        /// object.
        /// </summary>
        static Unit ( )
        {
            s_Auto = new Unit(LengthBase.Auto);
            s_Empty = new Unit(LengthAbs.Predefined.Empty);
            s_LineWidth = new Unit(LengthAbs.Predefined.LineWidth);
            s_BoldLineWidth = new Unit(LengthAbs.Predefined.BoldLineWidth);
        }

        /// <summary>
        /// Create new instance of the <see cref="Unit"/>
        /// </summary>
        /// <param name="str">String that represents the instance.</param>
        /// <remarks>
        /// <p>Strings may be converted into the type according to the following format: <code>[&lt;AbsoluteLength&gt;[&lt;UnitType&gt;]]|[&lt;PercentValue&gt;% | Auto]</code></p>
        /// <p>Where <code>&lt;AbsoluteLength&gt;</code> represents a number, <code>&lt;UnitType&gt;</code> can have one of the following values: <b>mm</b>, <b>in</b>, <b>pt</b>, 
        /// <b>px</b>, <b>cm</b>, <b>mil</b>. If there is no unit type, <see cref="UnitTypeEnum.Default"/> unit type is used.</p>
        /// <p><code>&lt;PercentValue&gt;</code> is a number immediately followed by the '%' sign.</p>
        /// <p> Examples:</p>
        /// <code>15mm</code>
        /// <code>Auto</code>
        /// </remarks>
        public Unit(string str)
        {
            _unit = LengthBase.Parse(str, true);
        }

        /// <summary>
        /// Create new instance of the <see cref="Unit"/>
        /// </summary>
        /// <param name="value">Absolute length value</param>
        /// <param name="unitType">Length unit type</param>
        public Unit(double value, UnitTypeEnum unitType)
        {
            _unit = new LengthAbs(value, unitType);
        }

        /// <summary>
        /// Create new instance of the <see cref="Unit"/>
        /// </summary>
        /// <param name="lengthBase">Length object</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Unit(LengthBase lengthBase)
        {
            // A null length is replaced by the predefined empty length, so a constructed Unit
            // never holds null.
            if (lengthBase == null)
            {
                _unit = LengthAbs.Predefined.Empty;
            }
            else
            {
                _unit = lengthBase;
            }
        }

        /// <summary>
        /// Create new instance of the <see cref="Unit"/>
        /// </summary>
        /// <param name="percent">Length value in percents</param>
        /// <param name="source">Source of the expression</param>
        /// <param name="dimension">Dimension of the expression</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Unit(double percent, ReferenceEnum source, DimensionEnum dimension)
        {
            // The expression lists the percent value, the referenced dimension and the percent
            // operator in that order; for example 50 with Parent and Width expresses half of the
            // parent's width.
            _unit = new LengthExp(
                new object[] { percent, new LengthRef(source, dimension), LengthExp.Percent });
        }

        /// <summary>
        /// Create new instance of the <see cref="Unit"/>
        /// </summary>
        /// <param name="percent">Length value in percents</param>
        /// <param name="dimension">Dimension of the expression</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Unit(double percent, DimensionEnum dimension)
            : this(percent, ReferenceEnum.Parent, dimension)
        {
        }

        /// <summary>
        /// Guards every access to Value and Units: any non-absolute length, such as a percentage or
        /// Auto, raises an exception instead of returning a number.
        /// </summary>
        LengthAbs AbsLength
        {
            get
            {
                LengthAbs u = AsUnit as LengthAbs;
                if (u == null)
                {
                    throw new Exception(string.Format(ErrorsUnitStrings.ValueIsNotNumber, this));
                }
                return u;
            }
        }

        /// <summary>
        /// Reads through AsUnit, so a default-initialized struct with no length assigned is
        /// treated as empty.
        /// </summary>
        internal bool HasPoints => AsUnit.DependsOnAuto;

        /// <summary>
        /// Returns string that represents the <see cref="Unit"/>.
        /// </summary>
        /// <returns>The string.</returns>
        public override string ToString ( )
        {
            return AsUnit.ToString();
        }

        /// <summary>
        /// Checks if units are equal
        /// </summary>
        /// <param name="obj">Object to compare</param>
        /// <returns>True if objects are equal</returns>
        public override bool Equals ( object obj )
        {
            // Boxing as a nullable Unit makes the test succeed for any boxed Unit; equality is
            // then delegated to the LengthBase objects.
            var another = obj as Unit?;
            if (another != null)
            {
                return AsUnit.Equals(another.Value.AsUnit);
            }
            // Reached only for objects that are not a Unit.
            return base.Equals(obj);
        }

        /// <summary>
        /// Calculates hash code of the object
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode ( )
        {
            return AsUnit.GetHashCode();
        }

        /// <summary>
        /// Converts a <see cref="Unit"/> to the specified <see cref="UnitTypeEnum"/>.
        /// </summary>
        /// <param name="destUnitType"><see cref="UnitTypeEnum"/> of destination object.</param>
        /// <returns></returns>
        /// <remarks>
        /// This method is used to convert between <see cref="UnitTypeEnum"/> types.
        /// </remarks>
        public double ConvertUnit(UnitTypeEnum destUnitType)
        {
            // Pixels need a resolution, so this overload rejects them in either direction; the
            // overloads taking dpi handle pixel conversions.
            if (destUnitType == UnitTypeEnum.Pixel)
            {
                throw new Exception(ErrorsUnitStrings.CantConvertToPixels);
            }
            LengthAbs u = AsUnit as LengthAbs;
            if (u == null)
            {
                throw new Exception(ErrorsUnitStrings.UnitIsNotAbs);
            }
            if (u.Units == UnitTypeEnum.Pixel)
            {
                throw new Exception(ErrorsUnitStrings.CantConvertFromPixels);
            }
            // Both dpi arguments are zero because neither side is a pixel unit here.
            return Utils.ConvertUnits(u.Value, u.Units, destUnitType, 0f, 0f);
        }

        /// <summary>
        /// Converts a <see cref="Unit"/> to the specified <see cref="UnitTypeEnum"/>.
        /// </summary>
        /// <param name="destUnitType">The <see cref="UnitTypeEnum"/> of the destination object.</param>
        /// <param name="destDpi">Dpi of the point object.</param>
        /// <returns></returns>
        /// <remarks>
        /// This method is used to convert between <see cref="UnitTypeEnum"/> types.
        /// It is used to convert <see cref="UnitTypeEnum.Pixel"/> types,
        /// which requires explicitly specifying dpi of the display - the
        /// source and on screen target.
        /// </remarks>
        public double ConvertUnit(UnitTypeEnum destUnitType, float destDpi)
        {
            // Converting to pixels is allowed here using destDpi, but the source may not be in
            // pixels because no source dpi is given.
            LengthAbs u = AsUnit as LengthAbs;
            if (u == null)
            {
                throw new Exception(ErrorsUnitStrings.UnitIsNotAbs);
            }
            if (u.Units == UnitTypeEnum.Pixel)
            {
                throw new Exception(ErrorsUnitStrings.CantConvertFromPixels);
            }
            return Utils.ConvertUnits(u.Value, u.Units, destUnitType, 0f, destDpi);
        }

        /// <summary>
        /// Converts a <see cref="Unit"/> to the specified <see cref="UnitTypeEnum"/>.
        /// </summary>
        /// <param name="sourceDpi">The dpi of the source display.</param>
        /// <param name="destUnitType">The <see cref="UnitTypeEnum"/> of the destination object.</param>
        /// <param name="destDpi">The dpi of the destination display.</param>
        /// <returns></returns>
        /// <remarks>
        /// Implicit conversion on this parameter will fail, so the compiler will be
        /// complaining when passing i.e. 96 as destUnit instead of UnitTypeEnum.Pixel.
        /// You have to change your unit type accordingly.
        /// <p>
        /// This method is used to convert between <see cref="UnitTypeEnum"/> types.
        /// It is used to convert <see cref="UnitTypeEnum.Pixel"/> types,
        /// which requires explicitly specifying dpi of the display - the
        /// source and on screen target.</p>
        /// </remarks>
        public double ConvertUnit(float sourceDpi, UnitTypeEnum destUnitType, float destDpi)
        {
            LengthAbs u = AsUnit as LengthAbs;
            if (u == null)
            {
                throw new Exception(ErrorsUnitStrings.UnitIsNotAbs);
            }
            // With both dpi values supplied, pixel units are accepted on either side.
            return Utils.ConvertUnits(u.Value, u.Units, destUnitType, sourceDpi, destDpi);
        }

        #region Public Members

        /// <summary>
        /// Checks if the length is empty (zero value)
        /// </summary>
        public bool IsEmpty => IsAbs && Value == 0.0;

        /// <summary>
        /// Value of absolute length. Can't be used in conjunction with <see cref="IsAbs"/> == false.
        /// </summary>
        public double Value => AbsLength.Value;

        /// <summary>
        /// Units of absolute length. Can't be called if <see cref="IsAbs"/> == false.
        /// </summary>
        public UnitTypeEnum Units => AbsLength.Units;

        /// <summary>
        /// Returns a bool value that indicates if it is an automatic <see cref="Unit"/>.
        /// </summary>
        public bool IsAuto => AsUnit.IsAuto;

        /// <summary>
        /// Returns a bool value that indicates if it is an absolute <see cref="Unit"/> (<see cref="Value"/> and <see cref="Units"/> can be used).
        /// </summary>
        public bool IsAbs => AsUnit is LengthAbs;

        /// <summary>
        /// Returns a bool value that indicates if it is the same unit as parent Width
        /// </summary>
        public bool IsParentWidth
        {
            get
            {
                // Inspects the raw field, so a percentage expression such as 50% of the parent is
                // a LengthExp, not a LengthRef, and yields false here.
                LengthRef lengthRef = _unit as LengthRef;
                if (lengthRef == null)
                {
                    return false;
                }
                return lengthRef.Elements.Length == 1 &&
                    lengthRef.Elements[0].Source == ReferenceEnum.Parent &&
                    lengthRef.Dimension == DimensionEnum.Width;
            }
        }

        /// <summary>
        /// Returns a bool value that indicates if it is the same unit as parent Height
        /// </summary>
        public bool IsParentHeight
        {
            get
            {
                LengthRef lengthRef = _unit as LengthRef;
                if (lengthRef == null)
                {
                    return false;
                }
                return lengthRef.Elements.Length == 1 &&
                    lengthRef.Elements[0].Source == ReferenceEnum.Parent &&
                    lengthRef.Dimension == DimensionEnum.Height;
            }
        }

        /// <summary>
        /// Returns a bool value that indicates if it is the same unit as parent
        /// </summary>
        public bool IsParent
        {
            get
            {
                LengthRef lengthRef = _unit as LengthRef;
                if (lengthRef == null)
                {
                    return false;
                }
                // Matches a parent reference with no specific dimension; references to parent
                // width or height are reported by IsParentWidth and IsParentHeight instead.
                return lengthRef.Elements.Length == 1 &&
                    lengthRef.Elements[0].Source == ReferenceEnum.Parent &&
                    lengthRef.Dimension == DimensionEnum.Default;
            }
        }

        /// <summary>
        /// Length as «LengthBase» object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public LengthBase AsUnit
        {
            get
            {
                // A default(Unit) has a null field; it is lazily replaced by the predefined empty
                // length, so a default value behaves like Unit.Empty. Because this is a struct,
                // the replacement sticks only on the instance being read.
                if (_unit == null)
                {
                    _unit = LengthAbs.Predefined.Empty;
                }

                return _unit;
            }
        }

        /// <summary>
        /// Converts from <see cref="Object"/>
        /// </summary>
        /// <param name="obj">Object to convert</param>
        /// <returns>Returns <see cref="Unit"/></returns>
        public static Unit FromObject(object obj)
        {
            if (obj == null)
            {
                throw new Exception(ErrorsUnitStrings.CantBuildUnitFromNull);
            }
            string str = obj as string;
            if (str != null)
            {
                return new Unit(str);
            }
            // Numbers are taken in the default unit type, so 10 becomes the same as a Unit built
            // from 10.0 with UnitTypeEnum.Default.
            if (Utils.IsNumericValue(obj))
            {
                return new Unit(
                        Utils.ToDoubleValue(obj),
                        UnitTypeEnum.Default);
            }
            LengthBase lengthBase = obj as LengthBase;
            if (lengthBase != null)
            {
                return new Unit(lengthBase);
            }
            // A boxed Unit is rebuilt from its length so that a null field becomes the empty
            // length.
            if (obj is Unit)
            {
                return new Unit(((Unit)obj).AsUnit);
            }
            throw new Exception(string.Format(ErrorsUnitStrings.CantBuildUnitFromType, obj.GetType()));
        }

        /// <summary>
        /// Overload of == operator.
        /// </summary>
        /// <param name="u1">First <see cref="Unit"/></param>
        /// <param name="u2">Second <see cref="Unit"/></param>
        /// <returns>True if equal</returns>
        public static bool operator == ( Unit u1, Unit u2 )
        {
            return u1.AsUnit.Equals(u2.AsUnit);
        }

        /// <summary>
        /// Overload of != operator.
        /// </summary>
        /// <param name="u1">First <see cref="Unit"/></param>
        /// <param name="u2">Second <see cref="Unit"/></param>
        /// <returns>True if not equal</returns>
        public static bool operator != ( Unit u1, Unit u2 )
        {
            return !u1.AsUnit.Equals(u2.AsUnit);
        }

        /// <summary>
        /// Overload of + operator.
        /// </summary>
        /// <param name="u1">First <see cref="Unit"/></param>
        /// <param name="u2">Second <see cref="Unit"/></param>
        /// <returns>New <see cref="Unit"/> - sum of the two</returns>
        public static Unit operator +( Unit u1, Unit u2 )
        {
            // The result keeps the left operand's unit: the right operand is converted into it
            // first, so adding 1in to 10mm gives 35.4mm. Both operands must be absolute, and
            // neither may be in pixels, otherwise an exception is thrown.
            return new Unit(u1.Value + u2.ConvertUnit(u1.Units), u1.Units);
        }

        /// <summary>
        /// Overload of - operator.
        /// </summary>
        /// <param name="u1">First <see cref="Unit"/></param>
        /// <param name="u2">Second <see cref="Unit"/></param>
        /// <returns>New <see cref="Unit"/> - substraction of the two</returns>
        public static Unit operator -( Unit u1, Unit u2 )
        {
            // The same unit rules as in addition apply: the result is in the left operand's unit,
            // and pixels or non-absolute lengths raise an exception.
            return new Unit(u1.Value - u2.ConvertUnit(u1.Units), u1.Units);
        }

        /// <summary>
        /// An implicit conversion of <see cref="Unit"/> to <see cref="double"/>.
        /// <para>The value of <see cref="Units"/> should be equal <see cref="UnitTypeEnum.Default"/> or this will fail.</para>
        /// </summary>
        /// <param name="value"></param>
        /// <returns>Returns <see cref="double"/> value of <see cref="Unit"/>.</returns>
        public static implicit operator double(Unit value)
        {
            // Only absolute lengths in the default unit convert implicitly; 15mm or 50% throw
            // InvalidCastException rather than silently losing the unit.
            LengthAbs u = value.AsUnit as LengthAbs;
            if (u != null && u.Units == UnitTypeEnum.Default)
            {
                return u.Value;
            }
            throw new InvalidCastException(string.Format(ErrorsUnitStrings.ValueIsNotNumber, value.AsUnit));
        }

        /// <summary>
        /// An implicit conversion of <see cref="Unit"/> to <see cref="String"/>.
        /// </summary>
        /// <param name="value"></param>
        /// <returns>Returns <see cref="String"/> value of <see cref="Unit"/>.</returns>
        public static implicit operator string ( Unit value )
        {
            return value.AsUnit.ToString();
        }

        /// <summary>
        /// An implicit conversion of <see cref="double"/> to <see cref="Unit"/>.
        /// <para><see cref="Units"/> of the new object will be equal <see cref="UnitTypeEnum.Default"/>.</para>
        /// </summary>
        /// <param name="value"></param>
        /// <returns>Returns <see cref="Unit"/> value of <see cref="double"/>.</returns>
        public static implicit operator Unit(double value)
        {
            return new Unit(new LengthAbs(value, UnitTypeEnum.Default));
        }

        /// <summary>
        /// An implicit conversion of <see cref="int"/> to <see cref="Unit"/>.
        /// <para><see cref="Units"/> of the new object will be equal <see cref="UnitTypeEnum.Default"/>.</para>
        /// </summary>
        /// <param name="value"></param>
        /// <returns>Returns <see cref="Unit"/> value of <see cref="int"/>.</returns>
        public static implicit operator Unit(int value)
        {
            return new Unit(new LengthAbs(value, UnitTypeEnum.Default));
        }

        /// <summary>
        /// An implicit conversion of «System.String» to <see cref="Unit"/>.
        /// <para><see cref="Units"/> will be set in the same way as in <see cref="Unit(String)"/> constructor.</para>
        /// </summary>
        /// <param name="value"></param>
        /// <returns>Returns <see cref="Unit"/> value of <see cref="String"/>.</returns>
        /// <remarks><see cref="Unit"/> can be assigned by <see cref="String"/> value in designer.</remarks>
        public static implicit operator Unit(string value)
        {
            return new Unit(value);
        }

        /// <summary>
        /// An implicit conversion of <see cref="LengthBase"/> to <see cref="Unit"/>.
        /// </summary>
        /// <param name="value"></param>
        /// <returns>Returns <see cref="Unit"/> value of <see cref="LengthBase"/>.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static implicit operator Unit(LengthBase value)
        {
            return new Unit(value);
        }

        /// <summary>
        /// Returns a predefined instance of the <see cref="Unit"/> class,
        /// which represents automatic measurement.
        /// </summary>
        /// <value>
        /// A predefined instance of the <see cref="Unit"/> class,
        /// which represents automatic measurement.
        /// </value>
        public static Unit Auto => s_Auto;

        /// <summary>
        /// Returns a predefined instance of the <see cref="Unit"/> class,
        /// which represents an empty measurement.
        /// </summary>
        /// <value>
        /// A predefined instance of the <see cref="Unit"/> class,
        /// which represents an empty measurement.
        /// </value>
        public static Unit Empty => s_Empty;

        /// <summary>
        /// Returns a predefined instance of the <see cref="Unit"/> class,
        /// which represents the width of the default line.
        /// </summary>
        /// <value>
        /// A predefined instance of the <see cref="Unit"/> class,
        /// which represents the width of the default line.
        /// </value>
        public static Unit LineWidth => s_LineWidth;
        /// <summary>
        /// Returns a predefined instance of the <see cref="Unit"/> class,
        /// which represents the width of the bold line.
        /// </summary>
        /// <value>
        /// A predefined instance of the <see cref="Unit"/> class,
        /// which represents the width of the bold line.
        /// </value>
        public static Unit BoldLineWidth => s_BoldLineWidth;

        #endregion

        void IC1NativeSerializable.Serialize ( NativeWriter a )
        {
            // Only the length object is written; the predefined instances are not distinguished
            // from equal values.
            a.WriteObject(_unit, false, true);
        }

        void IC1NativeSerializable.Deserialize ( NativeReader a )
        {
            // A null read result leaves the field null, which AsUnit later treats as the empty
            // length.
            _unit = (LengthBase)a.ReadObject(null, null, null);
            a.EndObject();
        }
    }
}
