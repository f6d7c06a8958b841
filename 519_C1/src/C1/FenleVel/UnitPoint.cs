using System;
using System.ComponentModel;
using C1.FenleVel.Localization;
using C1.FenleVel.NativeSerialization;

namespace C1.FenleVel
{
    /// <summary>
    /// Represents the location of a two-dimensional point.
    /// </summary>
    [TypeConverter(typeof(UnitPoint.TypeConverter))]
    public struct UnitPoint : IC1NativeSerializable
    {
        /// <summary>
        /// Converts <see cref="UnitPoint"/> values to and from strings.
        /// </summary>
        public class TypeConverter : TypeConverterBase
        {
            protected override object ObjFromString(ITypeDescriptorContext context, string str)
            {
                UnitPoint p;
                // The parse is asked to throw, so the value returned below is never the empty
                // fallback left by a failed parse.
                UnitPoint.Parse(str, out p, true);
                return p;
            }

            protected override string StringFromObj(ITypeDescriptorContext context, object o)
            {
                UnitPoint p = (UnitPoint)o;
                // The separator must stay a plain comma with no brace wrapper, because Parse
                // splits on ',' and expects exactly two parts; ToString's "{X=…, Y=…}" form is not
                // parseable.
                return string.Format("{0},{1}", p.X.ToString(), p.Y.ToString());
            }
        }


        private Unit _x;
        private Unit _y;

        /// <summary>
        /// Create new instance of the <see cref="UnitPoint"/>
        /// </summary>
        /// <param name="x">X coordinate</param>
        /// <param name="y">Y coordinate</param>
        public UnitPoint(Unit x, Unit y)
        {
            _x = x;
            _y = y;
        }

        /// <summary>
        /// Returns string that represents the <see cref="UnitPoint"/>.
        /// </summary>
        /// <returns>The string.</returns>
        public override string ToString ( )
        {
            return String.Format(
                "{{X={0}, Y={1}}}", _x.ToString(), _y.ToString());
        }

        /// <summary>
        /// Converts strings into <see cref="UnitPoint"/> objects
        /// </summary>
        /// <param name="s">String to convert from</param>
        /// <param name="result">The resulting <see cref="UnitPoint"/></param>
        /// <param name="throwException">True if should throw exception on error</param>
        /// <returns>True if the string was converted</returns>
        public static bool Parse(string s, out UnitPoint result, bool throwException)
        {
            // The result is preset so the out parameter holds Empty whenever false is returned.
            result = Empty;
            // Exactly one comma is required, so a value whose own text contains a comma cannot be
            // parsed; a null string throws here regardless of throwException.
            string[] strs = s.Split(',');
            if (strs.Length != 2)
            {
                if (throwException)
                {
                    throw new Exception(string.Format(Strings.InvalidString, s, typeof(UnitPoint).Name));
                }
                return false;
            }


            // Passing false makes an invalid part return null instead of throwing, so both
            // failures fall through to the single error path below.
            LengthBase l0 = LengthBase.Parse(strs[0], false);
            if (l0 != null)
            {
                LengthBase l1 = LengthBase.Parse(strs[1], false);
                if (l1 != null)
                {
                    result.X = (Unit)l0;
                    result.Y = (Unit)l1;
                    return true;
                }
            }

            if (throwException)
            {
                throw new Exception(string.Format(Strings.InvalidString, s, typeof(UnitPoint).Name));
            }

            return false;
        }

        #region Public Members

        /// <summary>
        /// Horizontal point coordinate
        /// </summary>
        public Unit X
        {
            get
            {
                return _x;
            }
            set
            {
                _x = value;
            }
        }

        /// <summary>
        /// Vertical point coordinate
        /// </summary>
        public Unit Y
        {
            get
            {
                return _y;
            }
            set
            {
                _y = value;
            }
        }

        /// <summary>
        /// Represents empty <see cref="UnitPoint"/>, like Point(0,0)
        /// </summary>
        public static UnitPoint Empty => InternalEmpty;

        /// <summary>
        /// Initialized from Unit.Empty, so the Unit static constructor runs first and both
        /// coordinates hold the empty length.
        /// </summary>
        static UnitPoint InternalEmpty = new UnitPoint(Unit.Empty, Unit.Empty);
        #endregion

        void IC1NativeSerializable.Serialize ( NativeWriter a )
        {
            // X is written before Y, and Deserialize must read them back in the same order.
            a.WriteValue<Unit>(_x);
            a.WriteValue<Unit>(_y);
        }

        void IC1NativeSerializable.Deserialize ( NativeReader a )
        {
            a.ReadValue<Unit>(ref _x);
            a.ReadValue<Unit>(ref _y);
            a.EndObject();
        }
    }
}
