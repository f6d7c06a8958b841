namespace C1.Data.SchemaObjects {
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Windows.Forms.Design;
    using System.Xml.Serialization;
    using C1.Util.Localization;
    using System.ComponentModel.Design.Serialization;
    using C1.Data.Designer;
    using C1.Data;

    /// <summary>
    /// Represents a designer schema editor view relation. View relations are used in a <see cref="C1.Data.C1DataSet"/> to define the relationship between two <see cref="TableView"/> objects in a parent-child relationship. The view relation is based on a relation defined between schema tables (see <see cref="Relation"/>), which is inverted when the parent table view is based on the child table of that relation.
    /// </summary>
    public class ViewRelation {
        private Diagram _diag;
        private Relation _sRel;
        private TableView _parent;
        private string _parentName = "";
        private TableView _child;
        private string _childName = "";
        private string _relDefName = "";
        private string _name = "";
        private bool _allowOuterParent = true;
        private bool _bGetRowsEvent;
        private bool _bOneWay;
        private bool _exposedInBinding = true;
        private string _description = "";
        
        /// <overload>Initializes a new instance of the <see cref="ViewRelation"/> class.</overload>
        /// <summary>
        /// Initializes a new instance of the <see cref="ViewRelation"/> class with the specified parent C1 diagram and underlying schema relation.
        /// </summary>
        /// <param name="diagram">Parent C1 diagram.</param>
        /// <param name="relation">Underlying schema relation.</param>
        public ViewRelation(Diagram diagram, Relation relation) {
            this._diag = diagram;
            this._sRel = relation;
            // Registration with the diagram happens only in this constructor; a deserialized
            // relation is expected to be added by the caller.
            if (_diag != null)
                _diag.ViewRelations.Add(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewRelation"/> class without any information specified.
        /// </summary>
        public ViewRelation() {
            // for deserialization
        }

        /// <summary>
        /// Invoked after an instance of the class is deserialized from an XML document.
        /// </summary>
        /// <param name="diagram">Parent of diagram.</param>
        protected internal virtual void AfterDeserialize(Diagram diagram)
        {
            _diag = diagram;
            // Names stored during deserialization are resolved in this order: relation, then
            // parent, then child. Names that are not found leave the current references as they
            // are.
            if(_diag.Schema != null && _diag.Schema.Relations.IndexOf(_relDefName) != -1)
                _sRel = _diag.Schema.Relations[_relDefName];
            if (_diag.TableViews.IndexOf(_parentName) != -1)
                this.Parent = this._diag.TableViews[_parentName];
            if (_diag.TableViews.IndexOf(_childName) != -1)
                this.Child = this._diag.TableViews[_childName];
        }

        /// <summary>
        /// Gets a string containing the name of the view relation.
        /// </summary>
        /// <returns>A string containing the name of the view relation.</returns>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public override string ToString() {
            return this._name;
        }

        /// <summary>
        /// Returns join conditions oriented from the parent view to the child view. When the parent
        /// view sits on the relation's parent table, the relation's own joins are returned as is.
        /// </summary>
        internal JoinConditionCollection BuildJoinConditions() {
            SimpleRelation sr = _sRel as SimpleRelation;
            // Relations that are not SimpleRelation give an empty collection with no relation
            // attached.
            if(sr == null) {
                return new JoinConditionCollection((Relation)null);
            }
            if(this._parent.Table == sr.Parent) 
                return sr.Joins;

            // For an inverted relation, each join is copied with parent and child fields swapped;
            // each new JoinCondition is constructed with the keys collection as owner, so it is
            // not added explicitly.
            JoinConditionCollection keys = new JoinConditionCollection((Relation)sr, true);
            foreach(JoinCondition key in sr.Joins) {
                JoinCondition jk = new JoinCondition(keys);
                jk.ParentField = key.ChildField;
                jk.ChildField = key.ParentField;
            }
            return keys;
        }

        /// <summary>
        /// Gets the C1 schema to which this designer view relation belongs.
        /// </summary>
        internal Schema OwnerSchema {
            get {
                if(_diag == null) return null;
                return _diag.Schema;
            }
        }

        /// <summary>
        /// Gets the diagram this view relation belongs to.
        /// </summary>
        [Browsable(false)]
        [LocalizedDescription("ViewRelation.Diagram", "Gets the diagram this view relation belongs to.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [LocalizedCategory("Schema")]
        public Diagram Diagram {
            get {
                return _diag;
            }
        }

        /// <summary>
        /// Gets or sets the relation between tables this view relation is based on.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [LocalizedDescription("ViewRelation.Relation", "Gets or sets the relation between tables this view relation is based on.")]
        [LocalizedCategory("Schema")]
        [Editor(typeof(RelationshipEditor), typeof(UITypeEditor))]
        public Relation Relation {
            get {
                return _sRel;
            }
            set {
                _sRel = value;
                // The relation setter does not call ProcessChanges itself, unlike most setters
                // here.
                SchemaManager.NotifyViewRelationChanged(this);
            }
        }

        /// <summary>
        /// For serialization of the underlying static relation name.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [XmlAttribute]
        public string RelDefName {
            // The getter reports the resolved relation's name, while the setter stores a pending
            // name used only by AfterDeserialize.
            get {
                if(_sRel != null)
                    return _sRel.Name;
                return "";
            }
            set {
                this._relDefName = value;
                if(_diag != null)
                    SchemaManager.NotifyDirty(_diag.Schema);
            }
        }

        /// <summary>
        /// Gets or sets the name of the view relation.
        /// </summary>
        [LocalizedDescription("ViewRelation.Name", "Gets or sets the name of the view relation.")]
        [XmlAttribute]
        [DefaultValue("")]
        [LocalizedCategory("Schema")]
        public string Name {
            get { return _name; }
            set {
                _name = value;
                SchemaManager.NotifyDirty(this.OwnerSchema);
            }
        }

        /// <summary>
        /// Gets or sets the parent table view.
        /// </summary>
        [LocalizedDescription("ViewRelation.Parent", "Gets or sets the parent table view.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [LocalizedCategory("Schema")]
        public TableView Parent {
            get { return this._parent; }
            set {
                this._parent = value;
                // The diagram is refreshed before the parent links are updated and changes are
                // processed.
                if(_diag != null)
                    _diag.RefreshTableViews();
                SchemaManager.NotifyViewRelationParentChanged(this);
                if(_diag != null)
                    SchemaManager.NotifyDirty(_diag.Schema);
            }
        }

        /// <summary>
        /// For serialization of the parent table name.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlAttribute]
        [DefaultValue("")]
        [Browsable(false)]
        public string ParentName {
            get { if(this._parent != null) return this._parent.Name; return ""; }
            set { _parentName = value; }
        }

        /// <summary>
        /// Gets or sets the child table view.
        /// </summary>
        [LocalizedDescription("ViewRelation.Child", "Gets or sets the child table view.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [LocalizedCategory("Schema")]
        public TableView Child {
            get { return this._child; }
            set {
                this._child = value;
                // Unlike Parent, this setter does not call ProcessChanges after updating the child
                // links.
                if(_diag != null)
                    _diag.RefreshTableViews();
                SchemaManager.NotifyViewRelationChildChanged(this);
            }
        }

        /// <summary>
        /// For serialization of the child table name.
        /// </summary>
        [DefaultValue("")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [XmlAttribute]
        public string ChildName {
            get { if(this._child != null) return this._child.Name; return ""; }
            set { _childName = value;}
        }

        /// <summary>
        /// Gets or sets a value indicating whether relation is used to outer-join parent rows in a many-to-one relationship during the data fill operation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DefaultValue(true)]
        [XmlAttribute]
        public virtual bool OuterJoinInManyToOne {
            get { return this._allowOuterParent; }
            set {
                this._allowOuterParent = value;
                SchemaManager.NotifyDirty(this.OwnerSchema);
            }
        }

        /// <summary>
        /// Gets view relation cardinality, which is determined by the relation cardinality with possible inversion.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [LocalizedDescription("ViewRelation.Cardinality", "Gets view relation cardinality, which is determined by the relation cardinality with possible inversion.")]
        [LocalizedCategory("Data")]
        public RelationCardinalityEnum Cardinality {
            get {
                // Missing views or relation default to OneToMany.
                if(_parent == null || _child == null || _sRel == null) {
                    return RelationCardinalityEnum.OneToMany;
                }
                // When the parent view is on the relation's child table, the direction is
                // inverted: OneToMany becomes ManyToOne, and every other cardinality is reported
                // as OneToMany.
                if(this._parent.Table == _sRel.Parent)
                    return _sRel.Cardinality;
                if(_sRel.Cardinality != RelationCardinalityEnum.OneToMany)
                    return RelationCardinalityEnum.OneToMany;
                return RelationCardinalityEnum.ManyToOne;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether relation is specified in code in GetChildRows and GetParentRow event (and not based on a Relation between tables).
        /// </summary>
        [DefaultValue(false)]
        [LocalizedDescription("ViewRelation.GetRowsEvent", "Gets or sets a value indicating whether relation is specified in code in GetChildRows and GetParentRow event (and not based on a Relation between tables).")]
        [XmlAttribute]
        [LocalizedCategory("Misc")]
        public virtual bool GetRowsEvent {
            get { return _bGetRowsEvent; }
            set {
                _bGetRowsEvent = value;
                SchemaManager.NotifyDirty(this.OwnerSchema);
            }
        }

        /// <summary>
        /// For a relation specified in code in GetChildRows event, indicates whether GetParentRow is not available.
        /// </summary>
        [LocalizedDescription("ViewRelation.OneWay", "For a relation specified in code in GetChildRows event, indicates whether GetParentRow is not available.")]
        [XmlAttribute]
        [DefaultValue(false)]
        [LocalizedCategory("Misc")]
        public virtual bool OneWay {
            get { return _bOneWay; }
            set {
                this._bOneWay = value;
                SchemaManager.NotifyDirty(this.OwnerSchema);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether relation is used for data binding (shown in the DataMember property of bound controls).
        /// </summary>
        [LocalizedDescription("ViewRelation.ExposedInBinding", "Gets or sets a value indicating whether relation is used for data binding (shown in the DataMember property of bound controls).")]
        [DefaultValue(true)]
        [XmlAttribute]
        [LocalizedCategory("Misc")]
        public virtual bool ExposedInBinding {
            get { return _exposedInBinding; }
            set {
                this._exposedInBinding = value;
                SchemaManager.NotifyDirty(this.OwnerSchema);
            }
        }

        /// <summary>
        /// Gets or sets a description for the view relation. 
        /// </summary>
        [XmlAttribute]
        [LocalizedCategory("Misc")]
        [DefaultValue("")]
        [LocalizedDescription("ViewRelation.Description", "Gets or sets a description for the view relation.")]
        public string Description {
            get { return this._description; }
            set {
                this._description = value;
                SchemaManager.NotifyDirty(this.OwnerSchema);
            }
        }
    }
}
