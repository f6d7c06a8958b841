/*
 * Holds one named parameter of a derived series formula: a constant Value and a Source string,
 * both copied by AssignFrom and exposed as plain properties. For scripting it reports
 * ChartFormulaParameterHostBase as its host type, keeps the host it is given, and has no children.
 */
using System;
using System.Xml.Serialization;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;
using System.Collections.Generic;

namespace C1.FendaRio.Rdl2008
{
    /// <summary>
    /// Parameter for the expression that represents a formula for a <see cref="ChartDerivedSeries"/>.
    /// </summary>
    [C1ClassSerialization(true)]
    public class ChartFormulaParameter : NamedCollectionItem, IScriptHostOwner
    {
        private static readonly RdlObject c_DefValue = null;

        /// <summary>
        /// A constant value.
        /// </summary>
        [XmlElement("Value")]
        private RdlObject _value = c_DefValue;

        /// <summary>
        /// Written as the Source element; no ShouldSerialize method in this class governs it.
        /// </summary>
        [XmlElement("Source")]
        private string _source;

        /// <summary>
        /// Builds an instance.
        /// </summary>
        public ChartFormulaParameter()
        {
        }

        #region ** RdlBase overrides
        #region ** ShouldSerialize methods
        /// <summary>
        /// Value is written only when it differs from c_DefValue, which is null, so an unset value
        /// is omitted.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeValue()
        {
            return _value != c_DefValue;
        }
        #endregion ** ShouldSerialize methods

        /// <summary>
        /// Only _value and _source are copied, and the series name is not copied here; a source
        /// that is not a ChartFormulaParameter leaves this instance unchanged.
        /// </summary>
        public override void AssignFrom(NamedCollectionItem source)
        {
            ChartFormulaParameter ffp = source as ChartFormulaParameter;
            if (ffp != null)
            {
                _value = ffp._value;
                _source = ffp._source;
            }
        }
        #endregion ** RdlBase overrides

        /// <summary>
        /// The value of the parameter.
        /// </summary>
        public RdlObject Value
        {
            get { return _value; }
            // Null maps to c_DefValue, which is itself null, so clearing the value stores null.
            set { _value = value == null ? c_DefValue : value; }
        }

        /// <summary>
        /// Defines the source of the formula parameter value.
        /// </summary>
        public string Source
        {
            get { return _source; }
            set { _source = value; }
        }

        #region IScriptHostOwner
        Type IScriptHostOwner.HostType
        {
            get { return typeof(ChartFormulaParameterHostBase); }
        }

        ChartFormulaParameterHostBase _host;
        void IScriptHostOwner.SetHost(ExpressionHostBase host)
        {
            _host = (ChartFormulaParameterHostBase)host;
        }

        IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
        {
            return null;
        }
        #endregion IScriptHostOwner
    }
}
