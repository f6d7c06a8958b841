using System;
using System.Collections.Generic;
using System.Reflection;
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
    /// Defines the document map entries that are displayed.
    /// </summary>
    [C1ClassSerialization(true)]
    public class Visibility : IScriptHostOwner
    {
        /// <summary>
        /// Shared default instance; ShouldSerializeHidden compares by reference, so only a Hidden
        /// still pointing at this exact object counts as unset.
        /// </summary>
        static readonly RdlBool c_DefHidden = new RdlBool(false);

        [XmlElement("Hidden")]
        RdlBool _hidden = c_DefHidden;
        [XmlElement("ToggleItem")]
        string _toggleItem;

        // assignments
        #region assignments
        internal bool ShouldSerialize()
        {
            // Nothing is written when Hidden is still the shared default and no toggle item name
            // is set.
            return ShouldSerializeHidden() || !string.IsNullOrEmpty(_toggleItem);
        }

        /// <summary>
        /// Kept under this exact name because serialization finds ShouldSerialize methods by name
        /// through reflection.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        bool ShouldSerializeHidden()
        {
            // Reference comparison: a new RdlBool holding false still differs from the default and
            // is serialized.
            return _hidden != c_DefHidden;
        }

        internal bool Defined
        {
            get
            {
                // Only false after Hidden has been set to null, since the field starts at the
                // shared default.
                return _hidden != null;
            }
        }

        /// <summary>
        /// Returns whether Hidden could be evaluated; the result is passed back in value.
        /// </summary>
        internal bool GetHidden(IScriptContext context, out bool value)
        {
            return RdlReportScriptEngine.GetBool(this, _hidden, context, _host, 0, out value);
        }

        /// <summary>
        /// Overload that falls back to defaultValue when Hidden cannot be evaluated.
        /// </summary>
        internal bool GetHidden(IScriptContext context, bool defaultValue)
        {
            return RdlReportScriptEngine.GetBool(this, _hidden, context, _host, 0, defaultValue);
        }

        /// <summary>
        /// Copies references, so both instances share the same RdlBool.
        /// </summary>
        public void AssignFrom(Visibility source)
        {
            _hidden = source._hidden;
            _toggleItem = source._toggleItem;
        }
        #endregion

        /// <summary>
        /// Gets or sets if the document map or table of contents entry should be displayed. This element
        /// can be defined by a simple high level function.
        /// </summary>
        public RdlBool Hidden
        {
            get { return _hidden; }
            set { _hidden = value; }
        }

        /// <summary>
        /// Gets or sets the name of the text box used to determine the visibility of the table of contents
        /// entry. When clicked the toggle state will update. This element is only applicable to table of contents entries.
        /// </summary>
        public string ToggleItem
        {
            get { return _toggleItem; }
            set { _toggleItem = value; }
        }

        #region ** IScriptHostOwner interface
        Type IScriptHostOwner.HostType
        {
            get { return typeof(VisibilityHostBase); }
        }

        void IScriptHostOwner.SetHost(ExpressionHostBase host)
        {
            // The cast throws if the engine passes a host of another type than HostType reports.
            _host = (VisibilityHostBase)host;
        }

        IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
        {
            // Null means this owner has no child script hosts.
            return null;
        }
        #endregion
        VisibilityHostBase _host;
    }
}
