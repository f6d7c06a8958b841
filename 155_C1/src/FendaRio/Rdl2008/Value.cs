using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using C1.FenleVel.Localization;
using C1.FendaRio;
using C1.FendaRio.Rdl2008.Scripting;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace C1.FendaRio.Rdl2008
{
    /// <summary>
    /// Represents a user-defined value in IndexLinks and DoubleVarLinks.
    /// </summary>
    [C1ClassSerialization(true)]
    [TypeConverter(typeof(Value.TypeConverter))]
    public class Value : IOwnedCollectionItem, IScriptHostOwner
    {
        /// <summary>
        /// Set by the owning Values collection through IOwnedCollectionItem, not through the public
        /// API.
        /// </summary>
        [C1ParentReference]
        Values _owner;
        RdlObject _v;

        /// <summary>
        /// Initializes a new instance of the <see cref="Value"/> class.
        /// </summary>
        public Value()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Value"/> class.
        /// </summary>
        /// <param name="v">Value of the value.</param>
        public Value(RdlObject v)
            : this()
        {
            _v = v;
        }

        /// <summary>
        /// Evaluates V, which may be an expression, against the given context; the return value
        /// tells whether evaluation worked.
        /// </summary>
        internal bool GetV(IScriptContext context, out Object v)
        {
            return RdlReportScriptEngine.GetObject(this, _v, context, _host, 0, out v);
        }

        /// <summary>
        /// Copies values of specified object into this one.
        /// </summary>
        /// <param name="source">The object to copy from.</param>
        public void AssignFrom(Value source)
        {
            // The RdlObject reference is shared, not cloned.
            _v = source._v;
        }

        #region ** TypeConverter
        /// <summary>
        /// Converts Value items to and from a strings.
        /// </summary>
        public class TypeConverter : TypeConverterBase
        {
            /// <summary>
            /// Converts object from string.
            /// </summary>
            protected override object ObjFromString(ITypeDescriptorContext context, string str)
            {
                // The text is wrapped as is in an RdlObject, so an expression string stays
                // unevaluated here.
                var obj = new Value(new RdlObject(str));
                return obj;
            }
            /// <summary>
            /// Converts object to string.
            /// </summary>
            protected override string StringFromObj(ITypeDescriptorContext context, object o)
            {
                var dab = (Value)o;
                // A null V reference or an RdlObject whose IsNull is true gives an
                // empty string.
                if (dab.V != null && !dab.V.IsNull)
                    return dab.V.ToString();
                return string.Empty;
            }
        }
        #endregion

        /// <summary>
        /// Gets the collection that owns the item.
        /// </summary>
        public Values Owner
        {
            get { return _owner; }
        }

        /// <summary>
        /// Gets or sets value of the item.
        /// </summary>
        public RdlObject V
        {
            get { return _v; }
            set { _v = value; }
        }

        #region ** IOwnedCollectionItem
        object IOwnedCollectionItem.Owner
        {
            get { return _owner; }
            // The cast throws if the item is put into a collection that is not Values.
            set { _owner = (Values)value; }
        }
        #endregion

        #region ** IScriptHostOwner interface
        Type IScriptHostOwner.HostType
        {
            get { return typeof(ValueHostBase); }
        }

        void IScriptHostOwner.SetHost(ExpressionHostBase host)
        {
            // The cast throws if the host is not a ValueHostBase.
            _host = (ValueHostBase)host;
        }

        IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
        {
            return null;
        }
        #endregion
        ValueHostBase _host;
    }
}
