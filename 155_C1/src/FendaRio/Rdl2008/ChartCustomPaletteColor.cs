using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;
using System.Collections.Generic;

namespace C1.FendaRio.Rdl2008
{
    /// <summary>
    /// A color in <see cref="ChartCustomPaletteColors"/>.
    /// </summary>
    [C1ClassSerialization(true)]
    [TypeConverter(typeof(ChartCustomPaletteColor.TypeConverter))]
    public class ChartCustomPaletteColor : IOwnedCollectionItem, IScriptHostOwner
    {
        /// <summary>
        /// Set by the owning collection through IOwnedCollectionItem.Owner.
        /// </summary>
        [C1ParentReference]
        private ChartCustomPaletteColors _owner;

        /// <summary>
        /// The color value.
        /// </summary>
        private RdlColor _color;

        /// <summary>
        /// Builds an instance.
        /// </summary>
        public ChartCustomPaletteColor()
        {
        }

        /// <summary>
        /// Builds an instance with the given color.
        /// </summary>
        /// <param name="color">The color of this palette item.</param>
        public ChartCustomPaletteColor(RdlColor color) : this()
        {
            // The color is stored as given, null included.
            _color = color;
        }

        /// <summary>
        /// Function to compute the color value, depending on expression
        /// </summary>
        internal bool GetColor(IScriptContext context, out Color value)
        {
            // Evaluates the color, which may be an expression, through slot 0 of the host. The
            // return value reports success, and value is set through the out parameter.
            return RdlReportScriptEngine.GetColor(this, _color, context, _host, 0, out value);
        }

        #region ** RdlBase overrides
        /// <summary>
        /// The color is shared by reference. A null source throws NullReferenceException.
        /// </summary>
        public void AssignFrom(ChartCustomPaletteColor source)
        {
            _color = source._color;
        }
        #endregion ** RdlBase overrides

        #region Object Model
        /// <summary>
        /// Gets a color value.
        /// </summary>
        public RdlColor Color
        {
            get { return _color; }
        }

        /// <summary>
        /// Converts a <see cref="RdlColor"/> to a <see cref="ChartCustomPaletteColor"/> object.
        /// </summary>
        public static implicit operator ChartCustomPaletteColor(RdlColor value)
        {
            // A null color converts to a null item rather than to an item holding null.
            return value != null ? new ChartCustomPaletteColor(value) : null;
        }

        /// <summary>
        /// Converts a <see cref="ChartCustomPaletteColor"/> to a <see cref="RdlColor"/> object.
        /// </summary>
        public static implicit operator RdlColor(ChartCustomPaletteColor value)
        {
            // A null item converts to a null color.
            return value != null ? value.Color : null;
        }
        #endregion Object Model

        #region ICollectionItemOwner
        object IOwnedCollectionItem.Owner
        {
            get { return _owner; }
            // The cast throws InvalidCastException if the item is placed in any collection other
            // than ChartCustomPaletteColors.
            set { _owner = (ChartCustomPaletteColors)value; }
        }
        #endregion ICollectionItemOwner

        #region IScriptHostOwner
        Type IScriptHostOwner.HostType
        {
            get { return typeof(ChartCustomPaletteColorHostBase); }
        }

        ChartCustomPaletteColorHostBase _host;
        void IScriptHostOwner.SetHost(ExpressionHostBase host)
        {
            // The cast throws InvalidCastException if the engine supplies a host of another type.
            _host = (ChartCustomPaletteColorHostBase)host;
        }

        IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
        {
            // A palette color has no nested script host owners.
            return null;
        }
        #endregion IScriptHostOwner

        /// <summary>
        /// Provides methods to convert <see cref="ChartCustomPaletteColor"/> type from and to string representation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class TypeConverter : TypeConverterBase
        {
            #region * TypeConverter's Members overrides
            /// <summary>
            /// Converts the specified string representation of a color to its <see cref="ChartCustomPaletteColor"/> equivalent.
            /// </summary>
            /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a format context.</param>
            /// <param name="str">A string that represents the color to convert.</param>
            /// <returns>A <see cref="ChartCustomPaletteColor"/> object equivalent to the color value specified by str.</returns>
            protected override object ObjFromString(ITypeDescriptorContext context, string str)
            {
                bool hasOpacity;
                string colorName;
                Color val;
                // A string that does not parse yields null instead of an exception.
                if (RdlColor.TryParse(str, out hasOpacity, out val, out colorName))
                    return new ChartCustomPaletteColor(new RdlColor(hasOpacity, val, colorName));
                return null;
            }

            /// <summary>
            /// Converts the specified <see cref="ChartCustomPaletteColor"/> to string representation.
            /// </summary>
            /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a format context.</param>
            /// <param name="o">A <see cref="ChartCustomPaletteColor"/> that represents the color to convert.</param>
            /// <returns>The conversion result.</returns>
            protected override string StringFromObj(ITypeDescriptorContext context, object o)
            {
                // Null converts to the empty string.
                if (o == null)
                    return string.Empty;
                ChartCustomPaletteColor setting = (ChartCustomPaletteColor)o;
                return setting.Color.ToString();
            }
            #endregion * TypeConverter's Members overrides
        }
    }
}
