using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace C1.FenleVel {
	#region form

	/// <summary>Point described by units.</summary>
	[TypeConverter(typeof(UnitPoint.TypeConverter))]
	public struct UnitPoint {
		/// <summary>Initializes a new instance of this class with the specified location.</summary>
		public UnitPoint(Unit x, Unit y) {
			_x = x;
			_y = y;
		}

		static UnitPoint s_Empty = new UnitPoint(Unit.Empty, Unit.Empty);

		Unit _x;
		Unit _y;

		/// <summary>Return string presentation of the point.</summary>
		public override string ToString() {
			// Doubled braces print literal braces, e.g. {X=1, Y=2}; this form is not accepted by
			// Parse.
			return string.Format("{{X={0}, Y={1}}}", _x.ToString(), _y.ToString());
		}

		/// <summary>Parses string to UnitPoint.</summary>
		public static bool Parse(string s, out UnitPoint result, bool throwException) {
			// Result starts as Empty so a failed parse with throwException false still gives a
			// defined point.
			result = Empty;
			// Exactly one comma is allowed, so a length whose text contains a comma cannot be
			// parsed here.
			String[] ss = s.Split(',');
			if (ss.Length != 2) {
				if (throwException) {
					throw new Exception(string.Format(Strings.InvalidString, s, typeof(UnitPoint).Name));
				} else {
					return false;
				}
			}
			// Parses without throwing; a null result from either coordinate is handled by the
			// shared failure path below.
			LengthBase x = LengthBase.Parse(ss[0], false);
			if (x != null) {
				LengthBase y = LengthBase.Parse(ss[1], false);
				if (y != null) {
					// Fields are set only after both coordinates parse, so a half-parsed point is
					// never returned.
					result.X = (Unit)x;
					result.Y = (Unit)y;
					return true;
				}
			}
			if (throwException) {
				throw new Exception(string.Format(Strings.InvalidString, s, typeof(UnitPoint).Name));
			}
            return false;
		}

		/// <summary>Gets or sets x value.</summary>
		public Unit X { get { return _x; } set { _x = value; } }

		/// <summary>Gets or sets y value.</summary>
		public Unit Y { get { return _y; } set { _y = value; } }

		/// <summary>Gets empty instance of the type.</summary>
		public static UnitPoint Empty {
			get {
				return s_Empty;
			}
		}

		#region converter
		/// <summary>Type converter.</summary>
		public class TypeConverter : TypeConverterBase {
			/// <summary>Converts string to object of the class.</summary>
			protected override object ObjFromString(ITypeDescriptorContext context, string str) {
				UnitPoint rv;
				Parse(str, out rv, true);
				return rv;
			}

			/// <summary>Converts object of the class to string.</summary>
			protected override string StringFromObj(ITypeDescriptorContext context, object o) {
				var loc = (UnitPoint)o;
				// Writes "x,y" without the braces used by ToString, so that Parse can read the
				// text back.
				return string.Format("{0},{1}", loc.X.ToString(), loc.Y.ToString());
			}
		}
		#endregion
	}
	#endregion
} // C1.FenleVel
