/*
 * A named value with an Omit flag. GetValue evaluates the stored value through the report script
 * engine, using the expression host that the scripting side assigns through SetHost. The parameter
 * reports no script children of its own.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;


namespace C1.FendaRio.Rdl2008
{
    [C1ClassSerialization(true)]
    public class Parameter : NamedCollectionItem, IScriptHostOwner
    {
        [XmlElement("Value")]
        private RdlObject _value;

        [XmlElement("Omit")]
        private RdlBool _omit;

        /// <summary>
        /// Assigned only by SetHost, so it is null until the script engine has set up hosts.
        /// </summary>
        private ParameterHostBase _host;
        internal bool GetValue(IScriptContext context, out object v)
        {
            // The engine receives this parameter, the raw value, the context and the host, and its
            // bool result is returned. The evaluated object comes back through v.
            return RdlReportScriptEngine.GetObject(this, _value, context, _host, 0, out v);
        }

        public override void AssignFrom(NamedCollectionItem source)
        {
            // Unlike ReportElement.AssignFrom, there is no base call. Only the value and the omit
            // flag are copied, and a source of another type leaves this item unchanged.
            Parameter data = source as Parameter;
            if (data != null)
            {
                _value = data._value;
                _omit = data._omit;
            }
        }

        public RdlObject Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public RdlBool Omit
        {
            get { return _omit; }
            set { _omit = value; }
        }

        System.Type IScriptHostOwner.HostType
        {
            get { return typeof (ParameterHostBase); }
        }

        void IScriptHostOwner.SetHost(ExpressionHostBase host)
        {
            // Throws if the host is not a ParameterHostBase, which is the type HostType
            // advertises.
            _host = (ParameterHostBase)host;
        }

        IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
        {
            // Returns null rather than an empty sequence, so callers must test for null.
            return null;
        }
    }
}
