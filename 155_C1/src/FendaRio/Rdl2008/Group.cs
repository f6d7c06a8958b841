using System;
using System.Xml.Serialization;
using System.Xml;
using System.Collections.Generic;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008
{
    /// <summary>
    /// Defines report group elements.
    /// Grouping is an intrinsic part of report structure. When the data element corresponding to
    /// a group changes value (group instance change), it triggers code in the Tablix to calculate
    /// aggregate values that apply as one or more instances of the group change. The hierarchical
    /// ordering of the groups determines the order in which the code is executed.
    /// </summary>
    [C1ClassSerialization(true)]
    public class Group : ICollectionOwner, IScriptHostOwner
    {
        #region Fields

        private const DataElementOutput c_DefDataElementOutput = DataElementOutput.Output;
        [XmlAttribute("Name")]
        string _name;
        [XmlElement("DocumentMapLabel")]
        RdlString _documentMapLabel;
        [XmlElement("GroupExpressions")]
        [C1CollectionSerialization("GroupExpression", typeof(Value))]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        Values _expressions;
        [XmlElement("PageBreak")]
        [C1TypeSerialization(C1TypeSerializationEnum.None)]
        PageBreak _pageBreak;
        [XmlElement("Filters")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        Filters _filters;
        [XmlElement("Parent")]
        RdlObject _parent;
        [XmlElement("DataElementName")]
        string _dataElementName;
        [XmlElement("DataElementOutput")]
        [DefaultValue(c_DefDataElementOutput)]
        DataElementOutput _dataElementOutput = c_DefDataElementOutput;
        [XmlElement("Variables")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        Variables _variables;

        GroupHostBase _host;

        #endregion Fields

        #region Constructors and disposal

        /// <summary>
        /// Initializes a new instance of the Group class
        /// </summary>
        public Group()
        {
            _expressions = new Values(this);
            _filters = new Filters(this);
            _variables = new Variables(this);
        }

        #endregion Constructors and disposal

        #region Implementation

        /// <summary>
        /// Returns true when any property differs from its default, so an empty group is left out
        /// of the written definition.
        /// </summary>
        internal bool ShouldSerialize()
        {
            return !string.IsNullOrEmpty(_name) ||
                !RdlString.IsNullOrEmpty(_documentMapLabel) ||
                _expressions.Count > 0 ||
                _pageBreak != null ||
                _filters.Count > 0 ||
                !RdlObject.IsNullOrEmpty(_parent) ||
                !string.IsNullOrEmpty(_dataElementName) ||
                (_dataElementOutput != c_DefDataElementOutput) ||
                _variables.Count > 0;
        }
        /// <summary>
        /// The integer argument passed to the script engine differs between Parent (1) and
        /// DocumentMapLabel (0) and must stay as passed.
        /// </summary>
        internal bool GetParent(IScriptContext context, out object parent)
        {
            return RdlReportScriptEngine.GetObject(this, _parent, context, _host, 1, out parent);
        }
        internal bool GetDocumentMapLabel(IScriptContext context, out string documentMapLabel)
        {
            return RdlReportScriptEngine.GetString(this, _documentMapLabel, context, _host, 0,  out documentMapLabel);
        }
        internal string GetDocumentMapLabel(IScriptContext context, string defaultValue)
        {
            return RdlReportScriptEngine.GetString(this, _documentMapLabel, context, _host, 0, defaultValue);
        }

        /// <summary>
        /// A group without a name is the detail group.
        /// </summary>
        internal bool Defined { get { return !string.IsNullOrEmpty(_name); } }

        #endregion Implementation

        #region Interface

        /// <summary>
        /// Initializes item with values from specified one.
        /// </summary>
        /// <param name="source">Specifies group used as source for property values.</param>
        public void AssignFrom(Group source)
        {
            // Every property except Name is copied. The collections are copied through their own
            // AssignFrom, and the other fields are assigned by reference.
            _documentMapLabel = source._documentMapLabel;
            _expressions.AssignFrom(source._expressions);
            _pageBreak = source._pageBreak;
            _filters.AssignFrom(source._filters);
            _parent = source._parent;
            _dataElementName = source._dataElementName;
            _dataElementOutput = source._dataElementOutput;
            _variables.AssignFrom(source._variables);
        }

        /// <summary>
        /// Represents a name of a group defined in GroupTree. When no name is defined, 
        /// the instance represents a detail group, which only occurs at the leaves of the
        /// GroupTree structure (always a child to the ChildGroups element). 
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// Label to use for the group node in the document map.
        /// </summary>
        public RdlString DocumentMapLabel
        {
            get { return _documentMapLabel; }
            set { _documentMapLabel = value; }
        }
        /// <summary>
        /// Expression(s) for evaluating group membership. Two group expressions in a group 
        /// tree means that groups are evaluated over two expressions.
        /// </summary>
        public Values Expressions { get { return _expressions; } }
        /// <summary>
        /// Print section begins on a new page (Boolean, optional)
        /// </summary>
        public PageBreak PageBreak
        {
            get { return _pageBreak; }
            set { _pageBreak = value; }
        }
        /// <summary>
        /// Filters to apply to a group.
        /// </summary>
        public Filters Filters { get { return _filters; } }
        /// <summary>
        /// The parent group is provided as a scoping aid for group expressions. Groups
        /// are scoped by the data regions (that is, the Tablix, Matrix,...) in which the groups are defined.
        /// A data set expression uses the innermost scope for resolving the field name reference.
        /// Sometimes it is necessary to specify a parent grouping. Most common is the case when a 
        /// field name is used in both the group expression and a child group expression.
        /// </summary>
        public RdlObject Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }
        /// <summary>
        /// The name that the developer prefers in the data model. The DataElementName is
        /// used in the data model for any referring element that exposes it. It does not
        /// in any way change the query of the parent data set. 
        /// </summary>
        public string DataElementName
        {
            get { return _dataElementName; }
            set { _dataElementName = value; }
        }
        /// <summary>
        /// The parameter determines whether the grouping that is a parent to
        /// this group is exposed in the data model or not.
        /// </summary>
        public DataElementOutput DataElementOutput
        {
            get { return _dataElementOutput; }
            set { _dataElementOutput = value; }
        }
        /// <summary>
        /// Defines list of variables assigned to a group.
        /// </summary>
        public Variables Variables { get { return _variables; } }

        #endregion Interface

        #region ICollectionOwner implementation

        /// <summary>
        /// These collection change notifications are accepted and ignored, because the group keeps
        /// no state derived from its collections.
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

        #endregion ICollectionOwner implementation

        #region IScriptHostOwner implementation

        Type IScriptHostOwner.HostType { get { return typeof(Scripting.GroupHostBase); } }
        void IScriptHostOwner.SetHost(ExpressionHostBase host)
        {
            // The host must be a GroupHostBase, the type returned by HostType. Any other type
            // throws InvalidCastException.
            _host = (GroupHostBase)host;
        }
        /// <summary>
        /// These children receive their own script hosts. The list covers the filters, the group
        /// expressions and the variables, but not Parent or DocumentMapLabel, which are evaluated
        /// through this group's host.
        /// </summary>
        IEnumerable<Scripting.IScriptHostOwner> IScriptHostOwner.GetChildren()
        {
            List<IScriptHostOwner> result = new List<IScriptHostOwner>();
            foreach (Filter filter in _filters) result.Add(filter);
            foreach (Value expr in _expressions) result.Add(expr);
            foreach (Variable var in _variables) result.Add(var);
            return result;
        }

        #endregion IScriptHostOwner implementation
    }
}
