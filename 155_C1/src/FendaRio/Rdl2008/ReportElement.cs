/*
 * Base for report elements that own a Style and sit under an IReportElementOwner. The style is
 * created in the parameterless constructor and assigned nowhere else, so AssignFrom and Clear act
 * on it in place. The script-host contract is implemented through virtual hooks. GetChildren
 * builds a fresh list on each call from ScriptHostOwnerGetChildren, which always puts the style
 * first. HostType comes from ScriptContextHostType and SetHost goes to ScriptHostOwnerSetHost, and
 * by default these give null and do nothing. Default style colors are black for text and border
 * and transparent for backgrounds.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;


namespace C1.FendaRio.Rdl2008
{
    [C1ClassSerialization(true)]
    public abstract class ReportElement : IStyleOwner, IScriptHostOwner
    {
        /// <summary>
        /// Null when built through the parameterless constructor until Owner is set.
        /// </summary>
        [C1ParentReference]
        private IReportElementOwner _owner;
        [XmlElement("Style")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private Style _style;

        public ReportElement()
        {
            // The style receives this element, which supplies the default colors below through
            // IStyleOwner.
            _style = new Style(this);
        }
        /// <summary>
        /// Chaining to this() makes sure the style exists before the owner is stored.
        /// </summary>
        internal ReportElement(IReportElementOwner owner)
            : this()
        {
            _owner = owner;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeStyle()
        {
            return _style.ShouldSerialize();
        }

        protected virtual void ScriptHostOwnerGetChildren(List<IScriptHostOwner> children)
        {
            // Overrides must call this base so the style stays in the list, as Page does.
            children.Add(_style);   // should always get style
        }
        protected virtual void ScriptHostOwnerSetHost(ExpressionHostBase host)
        {
        }
        protected virtual System.Type ScriptContextHostType
        {
            // Null by default, so an element that does not override this advertises no host type.
            get { return null; }
        }

        internal IReportElementOwner Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        public virtual void AssignFrom(ReportElement source)
        {
            // The source must not be null, because its style is read directly.
            _style.AssignFrom(source._style);
        }
        public virtual void Clear()
        {
            _style.Clear();
        }

        public Style Style
        {
            get { return _style; }
        }

        RdlColor IStyleOwner.DefBorderColor
        {
            get { return RdlColor.Predefined.Black; }
        }
        RdlColor IStyleOwner.DefColor
        {
            get { return RdlColor.Predefined.Black; }
        }
        RdlColor IStyleOwner.DefBackgroundColor
        {
            get { return RdlColor.Predefined.Transparent; }
        }
        RdlColor IStyleOwner.DefBackgroundGradientEndColor
        {
            get { return RdlColor.Predefined.Transparent; }
        }

        System.Type IScriptHostOwner.HostType
        {
            get { return ScriptContextHostType; }
        }
        void IScriptHostOwner.SetHost(ExpressionHostBase host)
        {
            ScriptHostOwnerSetHost(host);
        }
        IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
        {
            // A new list on each call, so callers may keep or change it without affecting the
            // element.
            List<IScriptHostOwner> children = new List<IScriptHostOwner>();
            ScriptHostOwnerGetChildren(children);
            return children;
        }
    }
}
