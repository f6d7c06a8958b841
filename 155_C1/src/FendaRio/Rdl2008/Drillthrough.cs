/*
 * Describes a navigation target for an action: a report name plus a collection of parameters, both
 * read and written as XML elements. The parameter collection is created once with this object as
 * its owner, and later copied into rather than replaced. For scripting, this object reports its
 * host type and keeps the host it is given. It also lists its parameters as children, so the
 * script setup can walk from an action down to each parameter.
 */
using C1.FenleVel;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace C1.FendaRio.Rdl2008
{
    /// <summary>
    /// Used to specify a report to navigate to.
    /// </summary>
    [C1ClassSerialization(true)]
    public class Drillthrough: ICollectionOwner, IScriptHostOwner
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Drillthrough"/> class.
        /// </summary>
        public Drillthrough()
        {
            this._parameters = new Parameters(this);
        }

        internal bool ShouldSerialize()
        {
            // Serialized when there is a report name or at least one parameter. A drillthrough
            // with an empty name and zero parameters is omitted, which is what lets Action skip
            // the whole Drillthrough element.
            return !RdlString.IsNullOrEmpty(_reportName) || _parameters.Count > 0;
        }

        /// <summary>
        /// Assign properties from source object.
        /// </summary>
        public void AssignFrom(Drillthrough source)
        {
            this._reportName = source._reportName;
            // The name is copied as a reference. The parameters are copied into the existing
            // collection through its own AssignFrom.
            this._parameters.AssignFrom(source._parameters);
        }

        /// <summary>
        /// Specifies the URL of the report or Web page to navigate to. 
        /// </summary>
        public RdlString ReportName
        {
            get { return this._reportName; }
            set { this._reportName = value; }
        }

        /// <summary>
        /// Contains a collection of Parameter defined in an Action.
        /// </summary>	
        public Parameters Parameters
        {
            get { return this._parameters; }
        }

        #region ICollectionOwner
        /// <summary>
        /// These callbacks are empty, so changes to the parameter collection need no reaction here.
        /// </summary>
        void ICollectionOwner.OnClear(object sender)
        {
        }
        void ICollectionOwner.OnClearComplete(object sender)
        {
        }
        void ICollectionOwner.OnInsert(object sender, int index, object item)
        {
        }
        void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
        {
        }
        void ICollectionOwner.OnRemove(object sender, int index, object item)
        {
        }
        void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
        {
        }
        void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
        {
        }
        void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
        {
        }
        #endregion

        #region IScriptHostOwner
        System.Type IScriptHostOwner.HostType
        {
            get
            {
                return typeof(DrillthroughHostBase);
            }
        }

        void IScriptHostOwner.SetHost(ExpressionHostBase host)
        {
            // The cast throws if the host passed in is not a DrillthroughHostBase, so the host
            // supplied must match HostType.
            _host = (DrillthroughHostBase)host;
        }

        IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
        {
            // Builds a new array holding a snapshot of the parameters, so later changes to the
            // collection do not alter what the caller received. With zero parameters an empty
            // array is returned.
            var dbgChildren = new IScriptHostOwner[_parameters.Count];
            for (int i = 0; i < _parameters.Count; i++)
            {
                dbgChildren[i] = _parameters[i];
            }
            return dbgChildren;
        }
        #endregion IScriptHostOwner

        [XmlElement("ReportName")]
        private RdlString _reportName;
        [XmlElement("Parameters")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private Parameters _parameters;

        DrillthroughHostBase _host;
    }
}
