/*
 * Describes a drawn line by width, color, background color, dash style and an optional custom dash
 * pattern. Every constructor that takes a width rejects a non-absolute unit. ToString(context)
 * writes the five fields separated by ';'. Parse reads that form or a shorter comma-separated one,
 * and the nested TypeConverter connects both to System.ComponentModel. Native serialization writes
 * the five fields under fixed property ids, and deserialization reads them back by id. Equals
 * compares width plus the style fields that IsSameStyle checks, and callers can only read fields,
 * never set them.
 */
using System;
using System.Text;
using C1.FenleVelClient.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]	
    [TypeConverter(typeof(LineDef.TypeConverter))]
    internal class LineDef : C1.FenleVelClient.NativeSerialization.IC1NativeSerializable
    {
    #region Public section

        /// <summary>
        /// Shared instances: Empty has an empty width and color, while Default and DefaultBold draw
        /// black at the standard and bold line widths.
        /// </summary>
        private static LineDef s_Empty = new LineDef(Unit.Empty, Color.Empty);
        private static LineDef s_Default = new LineDef(Unit.LineWidth, Color.Black);
        private static LineDef s_DefaultBold = new LineDef(Unit.BoldLineWidth, Color.Black);

        // ctors
        public LineDef()
        {
        }
        /// <summary>
        /// Sets only the color, so the width stays Unit.LineWidth, the back color stays Transparent
        /// and the dash style stays Solid, which is the zero value of DashStyle.
        /// </summary>
        public LineDef(Color color)
        {
            _color = color;
        }
        /// <summary>
        /// Delegates with a transparent back color and a solid dash, so CheckWidth runs in the
        /// four-argument constructor.
        /// </summary>
        public LineDef(Unit width, Color color) :
            this(width, color, Color.Transparent, DashStyle.Solid)
        { }
        public LineDef(Unit width, Color color, DashStyle style) :
            this(width, color, Color.Transparent, style)
        { }
        public LineDef(Unit width, Color color, float[] dashPattern) :
            this(width, color, Color.Transparent, dashPattern)
        { }
        public LineDef(Unit width, Color color, Color backColor, DashStyle style)
        {
            CheckWidth(width);
            _width = width;
            _color = color;
            _backColor = backColor;
            _dashStyle = style;
        }
        /// <summary>
        /// Passing a pattern forces DashStyle.Custom, and the array reference is stored as given.
        /// </summary>
        public LineDef(Unit width, Color color, Color backColor, float[] dashPattern)
        {
            CheckWidth(width);
            _width = width;
            _color = color;
            _backColor = backColor;
            _dashStyle = DashStyle.Custom;
            _dashPattern = dashPattern;
        }

        void C1.FenleVelClient.NativeSerialization.IC1NativeSerializable.Serialize(C1.FenleVelClient.NativeSerialization.C1WriterBase writer)
        {
            NS_Serialize(writer);
        }

        void C1.FenleVelClient.NativeSerialization.IC1NativeSerializable.Deserialize(C1.FenleVelClient.NativeSerialization.C1ReaderBase reader)
        {
            NS_Deserialize(reader);
        }

        internal virtual void NS_Serialize(C1.FenleVelClient.NativeSerialization.C1WriterBase writer)
        {
            // The default passed with each property matches that field's initializer: LineWidth,
            // Solid, Black and Transparent.
            writer.WriteStructProp<Unit>(c_pidWidth, _width, Unit.LineWidth);
            writer.WriteEnumProp(c_pidDashStyle, (long)_dashStyle, (long)DashStyle.Solid);
            // The pattern is the only property written without a default value.
            writer.WriteFloatArrayProp(c_pidDashPattern, _dashPattern);
            writer.WriteColorProp(c_pidColor, _color, Color.Black);
            writer.WriteColorProp(c_pidBackColor, _backColor, Color.Transparent);
        }

        internal virtual void NS_Deserialize(C1.FenleVelClient.NativeSerialization.C1ReaderBase reader)
        {
            while (reader.ReadProp())
            {
                NS_DeserializeProp(reader);
            }
        }

        internal virtual void NS_DeserializeProp(C1.FenleVelClient.NativeSerialization.C1ReaderBase reader)
        {
            switch (reader.PropId)
            {
                case c_pidWidth:
                    // The reader fills the Unit through the ref argument rather than returning a
                    // new one.
                    reader.ReadStruct<Unit>(ref _width);
                    break;
                case c_pidDashStyle:
                    // The stored number is cast back to DashStyle, so it round-trips the (long)
                    // cast in NS_Serialize.
                    _dashStyle = (DashStyle)reader.ReadEnum();
                    break;
                case c_pidDashPattern:
                    _dashPattern = reader.ReadFloatArray();
                    break;
                case c_pidColor:
                    _color = reader.ReadColor();
                    break;
                case c_pidBackColor:
                    _backColor = reader.ReadColor();
                    break;
            }
        }
        #endregion

    #region Private section

        /// <summary>
        /// Shared by the width-taking constructors; it throws a plain Exception that names the
        /// rejected width.
        /// </summary>
        private static void CheckWidth(Unit width)
        {
            if (!width.IsAbs)
                throw new Exception(String.Format("Width of LineDef object defined as [{0}] but it must be specified in absolute units.", width));
        }

        /// <summary>
        /// Looks only at the two colors; width, dash style and pattern do not affect the result.
        /// </summary>
        internal bool IsEmpty()
        {
            return Utils.IsColorEmpty(_color) && Utils.IsColorEmpty(_backColor);
        }

        /// <summary>
        /// Fields are separated by ';' and pattern values by ',', which is why Parse splits this
        /// form on ';'.
        /// </summary>
        internal string ToString(ITypeDescriptorContext context)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(_width.ToString()); sb.Append(';');
            sb.Append(Utils.ColorToString(_color, context)); sb.Append(';');
            sb.Append(Utils.ColorToString(_backColor, context)); sb.Append(';');
            sb.Append(_dashStyle.ToString()); sb.Append(';');
            sb.Append(Utils.FloatArrayToString(_dashPattern, ','));
            return sb.ToString();
        }
        #endregion

        /// <summary>
        /// Width is not compared here; Equals adds the width check on top of this.
        /// </summary>
        public bool IsSameStyle(LineDef line)
        {
            return Color == line.Color &&
                   BackColor == line.BackColor &&
                   DashStyle == line.DashStyle &&
                   Utils.IsArraysEqual(DashPattern, line.DashPattern);
        }
        public override bool Equals(object obj)
        {
            LineDef lined = obj as LineDef;
            if (lined != null)
                return Width.Equals(lined.Width) && IsSameStyle(lined);
            else
                return base.Equals(obj);
        }
        public override int GetHashCode()
        {
            // The pattern is folded as h*31 + element hash, wrapping on overflow in the default
            // unchecked context; for example, {2,1} gives (0*31+h(2))*31+h(1), and a null pattern
            // contributes 0.
            return _color.GetHashCode() ^ _width.GetHashCode() ^ _backColor.GetHashCode() ^
                (int)_dashStyle ^ (_dashPattern == null ? 0 : System.Linq.Enumerable.Aggregate(_dashPattern, 0, (h, f) => h * 31 + f.GetHashCode()));
        }
        public override string ToString()
        {
            return ToString(null);
        }

        public static LineDef Parse(string s, bool throwOnError)
        {
            return Parse(s, throwOnError, null);
        }

        public static LineDef Parse(string s, bool throwOnError, ITypeDescriptorContext context)
        {
            LengthBase width = null;

            // Comma form first: it applies only when there are 2 or 5 parts and the first part
            // parses as an absolute length.
            string[] arr = s.Split(new char[] { ',' });

            if ((arr.Length == 2 || arr.Length == 5))
            {
                double v = 0;
                UnitTypeEnum t = UnitTypeEnum.Default;
                if (LengthBase.ParseLengthAbs(arr[0], false, ref v, ref t))
                    width = new LengthAbs(v, t);
            }
            // Otherwise the string is re-split on ';' and must hold at least a width and a color.
            if (width == null)
            {
                arr = s.Split(new char[] { ';' });
                if (arr.Length < 2)
                {
                    if (throwOnError)
                        throw new Exception(String.Format("String [{0}] does not represent an instance of type [{1}].", s, typeof(LineDef).Name));
                    return null;
                }
                // A width that parses but is not absolute reaches the constructor at the end,
                // whose CheckWidth throws whatever throwOnError says.
                width = LengthBase.Parse(arr[0], false);
                if (width == null)
                {
                    if (throwOnError)
                        throw new Exception(String.Format("String [{0}] does not represent an instance of type [{1}].", s, typeof(LineDef).Name));
                    return null;
                }
            }
            Color color = Color.Empty;
            try
            {
                // A color string that fails to parse becomes an exception or a null result,
                // depending on throwOnError.
                Utils.ColorFromString(arr[1], out color);
            }
            catch
            {
                if (throwOnError)
                    throw new Exception(String.Format("String [{0}] does not represent an instance of type [{1}].", s, typeof(LineDef).Name));
                return null;
            }
            Color backColor = Color.Transparent;
            // Optional fields: a missing back color stays Transparent, a missing style stays Solid
            // and a missing pattern stays null.
            if (arr.Length > 2)
            {
                try
                {
                    Utils.ColorFromString(arr[2], out backColor);
                }
                catch
                {
                    if (throwOnError)
                        throw new Exception(String.Format("String [{0}] does not represent an instance of type [{1}].", s, typeof(LineDef).Name));
                    return null;
                }
            }
            DashStyle style = DashStyle.Solid;
            if (arr.Length > 3)
                style = (DashStyle)Enum.Parse(typeof(DashStyle), arr[3]);
            float[] dashPattern = null;
            // In the five-part comma form, arr[4] is a single comma-free segment, so the pattern
            // can hold only one value.
            if (arr.Length > 4)
                dashPattern = Utils.FloatArrayFromString(arr[4], ',');
            // The initializer runs after the constructor has set Transparent and Solid,
            // overwriting them with the parsed values; CheckWidth still runs inside the
            // constructor.
            return new LineDef(new Unit(width), color) {_backColor = backColor, _dashStyle = style, _dashPattern = dashPattern};
        }

        public Color Color
        {
            get { return _color; }
        }
        public Unit Width
        {
            get { return _width; }
        }
        public Color BackColor
        {
            get { return _backColor; }
        }
        public DashStyle DashStyle
        {
            get { return _dashStyle; }
        }
        public float[] DashPattern
        {
            get { return _dashPattern; }
        }

        public static LineDef Empty
        {
            get { return s_Empty; }
        }

        public static LineDef Default
        {
            get { return s_Default; }
        }
        public static LineDef DefaultBold
        {
            get { return s_DefaultBold; }
        }

        #region Private data

        /// <summary>
        /// Equals the lowest property id used by this class.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal const int c_pidFirst = 1;
        private const int c_pidWidth = 1;
        private const int c_pidDashStyle = 2;
        private const int c_pidDashPattern = 3;
        private const int c_pidColor = 4;
        private const int c_pidBackColor = 5;
        private DashStyle _dashStyle;
        private float[] _dashPattern;
        private Color _color = Color.Black;
        private Color _backColor = Color.Transparent;
        private Unit _width = Unit.LineWidth;
		#endregion

        /// <summary>
        /// ObjFromString parses with throwOnError set to true, so bad text raises an exception
        /// instead of giving null; StringFromObj uses the context-aware ToString for a LineDef and
        /// plain ToString for anything else.
        /// </summary>
        public class TypeConverter : TypeConverterBase
        {
            protected override object ObjFromString(System.ComponentModel.ITypeDescriptorContext context, string str)
            {
                return LineDef.Parse(str, true, context);
            }
            protected override string StringFromObj(System.ComponentModel.ITypeDescriptorContext context, object o)
            {
                LineDef ld = o as LineDef;
                if (ld != null)
                    return ld.ToString(context);
                else
                    return o.ToString();
            }
        }

    }
}
