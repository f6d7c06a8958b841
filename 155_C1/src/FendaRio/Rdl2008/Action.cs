using C1.FenleVel;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;
using SmartAssembly.Attributes;
using System.Reflection;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace C1.FendaRio.Rdl2008
{
    /// <summary>
    /// Defines an action for a report item.
    /// </summary>
    [C1ClassSerialization(true)]
    public class Action : IOwnedCollectionItem, IScriptHostOwner
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Action"/> class.
        /// </summary>
        public Action()
        {
            _drillthrough = new Drillthrough();
        }

        /// <summary>
        /// Found by name through reflection by the serializer, so it must keep its name.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeDrillthrough()
        {
            return _drillthrough.ShouldSerialize();
        }

        /// <summary>
        /// The numbers 0 and 1 pick which expression of the script host is evaluated, so they must
        /// stay different and match the host.
        /// </summary>
        internal string GetHyperlink(IScriptContext context, string defaultValue)
        {
            return RdlReportScriptEngine.GetString(this, _hyperlink, context, _host, 0, defaultValue);
        }

        internal string GetBookmarkLink(IScriptContext context, string defaultValue)
        {
            return RdlReportScriptEngine.GetString(this, _bookmarkLink, context, _host, 1, defaultValue);
        }

        /// <summary>
        /// Assign properties from source object.
        /// </summary>
        public void AssignFrom(Action source)
        {
            this._hyperlink = source._hyperlink;
            // The drillthrough instance is kept and filled in place, because it is read-only and
            // created in the constructor.
            this._drillthrough.AssignFrom(source._drillthrough);
            this._bookmarkLink = source._bookmarkLink;
        }

        /// <summary>
        /// Returns the collection in which this Action is stored.
        /// </summary>	
        public Actions Actions
        {
            get { return this._actions; }
        }

        /// <summary>
        /// Gets or sets an URL for jump action.
        /// </summary>	
        public RdlString Hyperlink
        {
            get { return this._hyperlink; }
            set { this._hyperlink = value; }
        }

        /// <summary>
        /// Gets a <see cref="Drillthrough"/> object that contains drillthrough action properties.
        /// </summary>	
        public Drillthrough Drillthrough
        {
            get { return this._drillthrough; }
        }

        /// <summary>
        /// Specifies a bookmark to navigate to in the document.
        /// </summary>
        public RdlString BookmarkLink
        {
            get { return this._bookmarkLink; }
            set { this._bookmarkLink = value; }
        }
        #region IOwnedCollectionItem
        /// <summary>
        /// Set by the owning collection when this action is added, which links it back to its
        /// Actions.
        /// </summary>
        object IOwnedCollectionItem.Owner
        {
            get { return this._actions; }
            set { this._actions = (Actions)value; }
        }
        #endregion

        #region IScriptHostOwner
        System.Type IScriptHostOwner.HostType
        {
            get
            {
                return typeof(ActionHostBase);
            }
        }

        void IScriptHostOwner.SetHost(ExpressionHostBase host)
        {
            _host = (ActionHostBase)host;
        }
        IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
        {
            // The drillthrough is always returned, even when it is empty.
            return new IScriptHostOwner[] { _drillthrough };
        }
        #endregion IScriptHostOwner

        #region Private Members
        [C1ParentReference]
        private Actions _actions;
        [XmlElement("Hyperlink")]
        private RdlString _hyperlink;
        [XmlElement("Drillthrough")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private Drillthrough _drillthrough;
        [XmlElement("BookmarkLink")]
        private RdlString _bookmarkLink;

        ActionHostBase _host;

        #endregion
    }
}
