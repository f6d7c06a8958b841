using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;

namespace C1.FenleVel {
	/// <summary>Absolute or relative report or document length.</summary>
	[Serializable]
	[System.ComponentModel.TypeConverterAttribute(typeof(Unit.TypeConverter))]
	public struct Unit {
		LengthBase _unit;

		static Unit s_Auto;
		static Unit s_Empty;
		static Unit s_LineWidth;
		static Unit s_BoldLineWidth;
		/// <summary>
		/// Predefined values are built once and shared; they share the same length objects.
		/// </summary>
		static Unit() {
			s_Auto = new Unit(LengthBase.Auto);
			s_Empty = new Unit(LengthAbs.Predefined.Empty);
			s_LineWidth = new Unit(LengthAbs.Predefined.LineWidth);
			s_BoldLineWidth = new Unit(LengthAbs.Predefined.BoldLineWidth);
		}

		/// <summary>Parses string to Unit.</summary>
		public Unit(string str) {
			_unit = LengthBase.Parse(str, true);
		}

		/// <summary>Creates new instance of Unit.</summary>
		public Unit(double value, UnitTypeEnum unitType) {
			_unit = new LengthAbs(value, unitType);
		}

		/// <summary>Internal constructor.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Unit(LengthBase lengthBase) {
			// Null maps to the predefined empty length so a Unit built from null behaves like
			// Unit.Empty rather than failing later.
			if (lengthBase == null) {
				_unit = LengthAbs.Predefined.Empty;
			} else {
				_unit = lengthBase;
			}
		}

		/// <summary>Internal constructor.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Unit(double percent, ReferenceEnum source, DimensionEnum dimension) {
			_unit = new LengthExp(percent, new LengthRef(source, dimension), LengthExp.Percent);
		}

		/// <summary>Internal constructor.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Unit(double percent, DimensionEnum dimension)
			: this(percent, ReferenceEnum.Parent, dimension) {
		}

		LengthAbs AsAbs {
			get {
				// Value, Units and IsEmpty only work for absolute lengths; auto, reference and
				// expression lengths throw here.
				var res = AsUnit as LengthAbs;
				if (res == null) {
					throw new Exception(string.Format(Strings.Unit.Errors.ValueIsNotNumber, this));
				}
				return res;
			}
		}

		internal bool DependsOnAuto {
			get {
				// Reads through AsUnit, so a default Unit with a null field is treated as empty.
				return AsUnit.DependsOnAuto;
			}
		}

		#region to string
		/// <summary>Convert to string.</summary>
		public override string ToString() {
			return AsUnit.ToString();
		}

		/// <summary>Determines whether the specified Object is equal to the current Object.</summary>
		public override bool Equals(object obj) {
			if (obj is Unit) {
				return AsUnit.Equals(((Unit)obj).AsUnit);
			}
			// Not a Unit, so the comparison falls back to the default struct equality, which is
			// false for any other type.
			return base.Equals(obj);
		}

		/// <summary>Serves as a hash function for a particular type.</summary>
		public override int GetHashCode() {
			return AsUnit.GetHashCode();
		}
		#endregion

		#region ConvertUnit
		/// <summary>Converts current unit value to specified destinaton unit type.</summary>
		public double ConvertUnit(UnitTypeEnum destUnitType) {
			// Pixel conversion needs a DPI, and this overload passes zero for both DPIs, so pixels
			// are refused in either direction.
			if (destUnitType == UnitTypeEnum.Pixel) {
				throw new Exception(Strings.Unit.Errors.CantConvertToPixels);
			}
			var u = AsUnit as LengthAbs;
			if (u == null) {
				throw new Exception(Strings.Unit.Errors.UnitIsNotAbs);
			}
			// A pixel source would need a source DPI, which this overload does not take.
			if (u.Units == UnitTypeEnum.Pixel) {
				throw new Exception(Strings.Unit.Errors.CantConvertFromPixels);
			}
			return Utils.ConvertUnits(u.Value, u.Units, destUnitType, 0, 0);
		}

		/// <summary>Converts current unit value to specified destinaton unit type.</summary>
		public double ConvertUnit(UnitTypeEnum destUnitType, float destDpi) {
			var u = AsUnit as LengthAbs;
			if (u == null) {
				throw new Exception(Strings.Unit.Errors.UnitIsNotAbs);
			}
			if (u.Units == UnitTypeEnum.Pixel) {
				throw new Exception(Strings.Unit.Errors.CantConvertFromPixels);
			}
			return Utils.ConvertUnits(u.Value, u.Units, destUnitType, 0, destDpi);
		}

		/// <summary>Converts current unit value to specified destinaton unit type.</summary>
		public double ConvertUnit(float sourceDpi, UnitTypeEnum destUnitType, float destDpi) {
			var u = AsUnit as LengthAbs;
			if (u == null) {
				throw new Exception(Strings.Unit.Errors.UnitIsNotAbs);
			}
			// Only this overload accepts pixels on both sides, since both DPIs are supplied by the
			// caller.
			return Utils.ConvertUnits(u.Value, u.Units, destUnitType, sourceDpi, destDpi);
		}
		#endregion

		#region null
		/// <summary>Is value zero? Return true if value is empty (zero).</summary>
		public bool IsEmpty {
			get {
				// IsAbs is checked first because Value throws for non-absolute lengths; an auto or
				// relative length is therefore never empty.
				return IsAbs && Value == 0;
			}
		}
		#endregion

		#region double,units

		/// <summary>Gets absolute value.</summary>
		public double Value {
			get {
				return AsAbs.Value;
			}
		}

		/// <summary>Gets absolute value units.</summary>
		public UnitTypeEnum Units {
			get {
				return AsAbs.Units;
			}
		}
		#endregion

		#region auto, isAbs, isPercent
		/// <summary>Is value auto?</summary>
		public bool IsAuto {
			get {
				return AsUnit.IsAuto;
			}
		}

		/// <summary>Is absolute value?</summary>
		public bool IsAbs {
			get {
				return AsUnit is LengthAbs;
			}
		}

		/// <summary>"Is the parent's width (100%w) sized by the parent's width."</summary>
		public bool IsParentWidth {
			get {
				// These checks read the field directly, so a default Unit simply reports false.
				var l = _unit as LengthRef;
				if (l == null) return false;
				// Only a single-element reference to the parent counts; a percentage of the parent
				// is built as an expression, not a reference, and so is not matched.
				return
					l.Elements.Length == 1
					&& l.Elements[0].Source == ReferenceEnum.Parent
					&&  l.Dimension == DimensionEnum.Width;
			}
		}
		
		/// <summary>"Is the parent's height (100%h) sized by the parent's height."</summary>
		public bool IsParentHeight {
			get {
				var l = _unit as LengthRef;
				if (l == null) return false;
				return
					l.Elements.Length == 1
					&& l.Elements[0].Source == ReferenceEnum.Parent
					&&  l.Dimension == DimensionEnum.Height;
			}
		}

		/// <summary>"Is the parent sized by the parent's width/height."</summary>
		public bool IsParent {
			get {
				var l = _unit as LengthRef;
				if (l == null) return false;
				return
					l.Elements.Length == 1
					&& l.Elements[0].Source == ReferenceEnum.Parent
					&& l.Dimension == DimensionEnum.Default;
			}
		}

		/// <summary>Internal property.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public LengthBase AsUnit {
			get {
				// A default struct has a null field, so the first read substitutes the predefined
				// empty length; every member that goes through AsUnit therefore never sees null.
				if (_unit == null) {
					_unit = LengthAbs.Predefined.Empty;
				}
				return _unit;
			}
		}
		#endregion

		#region constructors
		/// <summary>Factory method.</summary>
		public static Unit FromObject(object obj) {
			if (obj == null) {
				throw new Exception(Strings.Unit.Errors.CantBuildUnitFromNull);
			}

			var s = obj as string;
			if (s != null) {
				return new Unit(s);
			}

			// Bare numbers become unitless absolute lengths, the same as the implicit conversion
			// from double.
			if (Utils.IsNumber(obj)) {
				return new Unit(Utils.AsNumber(obj), UnitTypeEnum.Default);
			}

			var lb = obj as LengthBase;
			if (lb != null) {
				return new Unit(lb);
			}

			if (obj is Unit) {
				// Copies the wrapped length, so a default Unit yields the predefined empty length.
				return new Unit(((Unit)obj).AsUnit);
			}

			// Any other type is rejected rather than converted via ToString.
			throw new Exception(string.Format(Strings.Unit.Errors.CantBuildUnitFromType, obj.GetType()));
		}
		#endregion

		#region operators
		/// <summary>Is equal.</summary>
		public static bool operator ==(Unit u1, Unit u2) {
			return u1.AsUnit.Equals(u2.AsUnit);
		}

		/// <summary>Is not equal.</summary>
		public static bool operator !=(Unit u1, Unit u2) {
			return !u1.AsUnit.Equals(u2.AsUnit);
		}

		/// <summary>Converting operator.</summary>
		public static implicit operator double(Unit value) {
			var l = value.AsUnit as LengthAbs;
			// Only unitless absolute values convert silently; a value with explicit units such as
			// inches throws instead of losing its unit.
			if (l != null && l.Units == UnitTypeEnum.Default) {
				return l.Value;
			}
			throw new InvalidCastException(string.Format(Strings.Unit.Errors.ValueIsNotNumber, value.AsUnit));
		}

		/// <summary>Converting operator.</summary>
		public static implicit operator string(Unit value) {
			return value.AsUnit.ToString();
		}

		/// <summary>Converting operator.</summary>
		public static implicit operator Unit(double value) {
			return new Unit(new LengthAbs(value, UnitTypeEnum.Default));
		}

		/// <summary>Converting operator.</summary>
		public static implicit operator Unit(int value) {
			return new Unit(new LengthAbs(value, UnitTypeEnum.Default));
		}

		/// <summary>Converting operator.</summary>
		public static implicit operator Unit(string value) {
			return new Unit(value);
		}

		/// <summary>Converting operator.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static implicit operator Unit(LengthBase value) {
			return new Unit(value);
		}
		#endregion

		#region Predefined
		/// <summary>Gets Auto unit.</summary>
		public static Unit Auto {
			get {
				return s_Auto;
			}
		}

		/// <summary>Gets Empty unit (zero).</summary>
		public static Unit Empty {
			get {
				return s_Empty;
			}
		}

		/// <summary>Gets LineWidth unit value (usual line width).</summary>
		public static Unit LineWidth {
			get {
				return s_LineWidth;
			}
		}

		/// <summary>Gets BoldLineWidth unit value (usual bold line width).</summary>
		public static Unit BoldLineWidth {
			get {
				return s_BoldLineWidth;
			}
		}
		#endregion
		
		#region converter
		/// <summary>Type converter.</summary>
		public class TypeConverter : TypeConverterBase {
			/// <summary>Converts string to object.</summary>
			protected override object ObjFromString(ITypeDescriptorContext context, string str) {
				// Parses with the same flag as the string constructor, so text from the property
				// grid and from code is read alike.
				return new Unit(LengthBase.Parse(str, true));
			}

			/// <summary>Converts object to string.</summary>
			protected override string StringFromObj(ITypeDescriptorContext context, object o) {
				return o.ToString();
			}

			///<summary>Overrides <see cref="System.ComponentModel.TypeConverter.CanConvertTo"/>.</summary>
			public override bool CanConvertTo(ITypeDescriptorContext context, Type type) {
				return type == typeof(InstanceDescriptor) || base.CanConvertTo(context, type);
			}

			///<summary>Overrides <see cref="System.ComponentModel.TypeConverter.ConvertTo"/>.</summary>
			public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type type) {
				if (type == typeof(InstanceDescriptor)) {
					// The designer serializes a Unit as a call to the string constructor, so
					// ToString output must parse back to the same length.
					ConstructorInfo ci = typeof(Unit).GetConstructor(new Type[] { typeof(string) });
					if (ci != null) {
						return new InstanceDescriptor(ci, new object[] { value.ToString() });
					}
				}
				return base.ConvertTo(context, culture, value, type);
			}
		}
		#endregion
	}
} // C1.FenleVel
