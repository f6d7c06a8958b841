/*
 * Defines a relation built directly from join conditions between fields of its parent and child
 * tables. It also carries the rules for enforcing constraints and for cascading updates and
 * deletes. Every constructor creates the join collection, and Joins also creates it on demand, so
 * reading that property never yields null. After the base AfterDeserialize resolves the tables,
 * each join condition resolves its field names against them.
 */
namespace C1.Data.SchemaObjects
{
    using System.ComponentModel;
    using System.Xml.Serialization;
    using C1.Util.Localization;
    using C1.Util.Xml.Serialization;

	public class SimpleRelation : Relation
	{
		#region Fields

		private JoinConditionCollection joins;
		private bool overridable;
		private bool enforceConstraints = true;
		private ReferentialIntegrityRuleEnum deleteCascadeRule = ReferentialIntegrityRuleEnum.None;
		private ReferentialIntegrityRuleEnum updateCascadeRule = ReferentialIntegrityRuleEnum.Cascade;
		private bool updateCascadeServer = true;

		#endregion

		#region Construction and Initialization

		/// <summary>
		/// parentTable must not be null, since its schema is read before the base constructor runs;
		/// childTable may be null, which skips the base schema check.
		/// </summary>
		public SimpleRelation(Table parentTable, Table childTable) : base(parentTable.Schema, parentTable, childTable)
		{
			this.Init();
		}
		public SimpleRelation(Schema schema) : base(schema, null, null)
		{
			this.Init();
		}
		public SimpleRelation() : base() {this.Init();}

		/// <summary>
		/// The null guard keeps an existing collection from being replaced.
		/// </summary>
		private void Init()
		{
			if(this.joins == null) this.joins = new JoinConditionCollection(this);
		}

		#endregion

		#region Events handlers

		/// <summary>
		/// Tables must be resolved first because each condition looks up its fields in Parent and
		/// Child; passing this.joins also gives every condition its owner.
		/// </summary>
		protected internal override void AfterDeserialize(Schema schema)
		{
			base.AfterDeserialize(schema);
			foreach(JoinCondition c in this.joins)
			{
				c.AfterDeserialize(this.joins);
			}
		}

		#endregion

		#region Properties

		#region Read-write

		[Browsable(false), CollectionElementType(typeof(JoinCondition)), 
		LocalizedCategory("Data"), 
		LocalizedDescription("SimpleRelation.Joins", "Gets the joins collection of the relation.")]
		public JoinConditionCollection Joins
		{
			get
			{
				if(this.joins == null) this.joins = new JoinConditionCollection(this);
				return this.joins;
			}
		}

		/// <summary>
		/// Unlike the other settings, changing this does not mark the schema dirty.
		/// </summary>
		[XmlAttribute, EditorBrowsable(EditorBrowsableState.Never), Browsable(false), 
		DefaultValue(false)]
		public bool Overridable
		{
			get {return overridable;}
			set {overridable = value;}
		}

		[LocalizedCategory("Data"), DefaultValue(true), 
		LocalizedDescription("SimpleRelation.EnforceConstraints", "Gets or sets a value indicating whether the rule prohibiting child rows without parent is enforced.")]
		public bool EnforceConstraints
		{
			get {return enforceConstraints;}
			set {enforceConstraints = value; SchemaManager.NotifyDirty(this.Schema);}
		}

		/// <summary>
		/// The field starts at Cascade, matching the attribute default, so a value omitted when
		/// saving comes back as Cascade on load.
		/// </summary>
		[LocalizedCategory("Update"), XmlAttribute, DefaultValue(ReferentialIntegrityRuleEnum.Cascade), 
		LocalizedDescription("SimpleRelation.UpdateCascadeRule", "Gets or sets a value specifying the action applied to child rows when their parent key is modified.")]
		public ReferentialIntegrityRuleEnum UpdateCascadeRule
		{
			get {return updateCascadeRule;}
			set {updateCascadeRule = value; SchemaManager.NotifyDirty(this.Schema);}
		}

		/// <summary>
		/// The initial None matches the DefaultValue, so an omitted value comes back as None on
		/// load.
		/// </summary>
		[LocalizedCategory("Update"), XmlAttribute, DefaultValue(ReferentialIntegrityRuleEnum.None), 
		LocalizedDescription("SimpleRelation.DeleteCascadeRule", "Gets or sets a value specifying the action applied to child rows when their parent key is deleted.")]
		public ReferentialIntegrityRuleEnum DeleteCascadeRule
		{
			get {return deleteCascadeRule;}
			set {deleteCascadeRule = value; SchemaManager.NotifyDirty(this.Schema);}
		}

		[LocalizedCategory("Update"), XmlAttribute, DefaultValue(true), 
		LocalizedDescription("SimpleRelation.UpdateCascadeServer", "Gets or sets a value indicating whether the database performs cascade update of child key values when their parent key value is modified.")]
		public bool UpdateCascadeServer
		{
			get {return updateCascadeServer;}
			set {updateCascadeServer = value; SchemaManager.NotifyDirty(this.Schema);}
		}
		#endregion

		#region Read only

		/// <summary>
		/// Returns this instance, so asking any relation for its BaseRelation ends here for a
		/// simple relation.
		/// </summary>
		protected internal override SimpleRelation BaseRelation
		{
			get {return this;}
		}

		#endregion

		#endregion
	}
}
