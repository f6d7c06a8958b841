using System;
using C1.Data;
using System.ComponentModel;
using C1.Util.Localization;
using System.Xml.Serialization;
using C1.Util.Xml.Serialization;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// Represents a table consisting of other tables within a <see cref="C1.Data.SchemaObjects.Schema"/>.
	/// </summary>
	public class CompositeTable : Table, IMemberTypeEncoder
	{
        #region MemberTypeEncoderHelper

        /// <summary>
        /// Short names and full type names both decode to the same member type, so either form is
        /// accepted in XML.
        /// </summary>
        static MemberTypeEncoderHelper _memberTypeEncoderHelper = new MemberTypeEncoderHelper(
            new object[,]
			{
                {typeof(DataSetDef),               "DataSetDef"},
                {typeof(DataSetDef),               "C1.Data.SchemaObjects.DataSetDef"},
                {typeof(CompositeTableDef),        "CompositeTableDef"},
                {typeof(CompositeTableDef),        "C1.Data.SchemaObjects.CompositeTableDef"}
			}
            );

        ///<summary>
        /// Converts member type to XML type attribute value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string TypeToString(object o)
        {
            return _memberTypeEncoderHelper.TypeToString(o);
        }

        ///<summary>
        /// Converts XML type attribute value to member type.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Type StringToType(string str)
        {
            return _memberTypeEncoderHelper.StringToType(str);
        }
		#endregion

		#region Variables
		private CompositeTableDef _compositeTableDef;
		private bool _allowMultipleConnections;
		#endregion

		#region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeTable"/> class with the specified database schema and user prototype.
        /// </summary>
		public CompositeTable(Schema schema, C1DataRow userObjPrototype) : base(schema, userObjPrototype)
		{
			// The definition is created with the table as owner, so it exists for a table that has
			// a schema.
			_compositeTableDef = new CompositeTableDef(this);
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeTable"/> class with the specified database schema.
        /// </summary>
		public CompositeTable(Schema schema) : base(schema)
		{
			_compositeTableDef = new CompositeTableDef(this);
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeTable"/> class.
        /// </summary>
		public CompositeTable() : base()
		{}
		#endregion

		#region Overriding Table

        /// <summary>
        /// Performs actions that should be done immediately after deserialization.
        /// </summary>
        protected internal override void AfterDeserialize(Schema schema)
		{
			// The definition is fixed up before the base restores fields, so the constituent views
			// exist when the fields are processed.
			_compositeTableDef.AfterDeserialize(schema);
			base.AfterDeserialize(schema);
		}
        #endregion

		#region Public Properties

        /// <summary>
        /// Gets the composite table definition diagram.
        /// </summary>
        [LocalizedCategory("Schema"), LocDescription("CompositeTable.CompositeTableDef", "Gets the composite table definition diagram."), Browsable(false), TypeSerializationAttribute(TypeSerialization.Custom)]
		public CompositeTableDef CompositeTableDef
		{
			get{return _compositeTableDef;}
			set{_compositeTableDef = value;}
		}

        /// <summary>
        /// Indicates whether the table allows editing.
        /// </summary>
        [Browsable(false)]
		public override bool EffectiveReadOnly
		{
			get 
			{
				// An explicitly read-only table stays read-only whatever its views allow.
				if(ReadOnly)
					return true;

                // Editable if any constituent view is editable; a definition with no views yields
                // read-only.
                foreach(TableView tableView in this._compositeTableDef.TableViews)
                    if (!tableView.EffectiveReadOnly)
						return false;
				return true;
			}
		}

        /// <summary>
        /// Gets or sets a value indicating whether constituent tables are allowed
        /// to use different connections.
        /// </summary>
        [LocalizedCategory("Data"), DefaultValue(false), LocDescription("CompositeTable.AllowMultipleConnections", "Gets or sets a value indicating whether constituent tables are allowed to use different connections."), XmlAttribute]
		public bool AllowMultipleConnections
		{
			get { return _allowMultipleConnections; }
			// Unlike other settings, changing this does not mark the schema dirty.
			set { _allowMultipleConnections = value; }
		}

        /// <summary>
        /// Gets or sets a value specifying which field values participate in locating the database record for update.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), XmlAttribute, DefaultValue(TableUpdateLocateModeEnum.PrimaryKeyAndChangedFields)]
		public override TableUpdateLocateModeEnum UpdateLocateMode
		{
			// Overridden only to hide the property from the designer and editor; storage and dirty
			// notification stay in the base.
			get { return base.UpdateLocateMode; }
			set { base.UpdateLocateMode = value; }
		}

        /// <summary>
        /// Gets or sets a value specifying how refresh after updating the database is done.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), XmlAttribute, DefaultValue(TableUpdateRefreshModeEnum.IfPossible)]
		public override TableUpdateRefreshModeEnum UpdateRefreshMode
		{
			get { return base.UpdateRefreshMode; }
			set { base.UpdateRefreshMode = value; }
		}

        /// <summary>
        /// Gets or sets a value indicating whether the absence of a record to delete
        /// in the database is interpreted as an error.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), XmlAttribute, DefaultValue(true)]
		public override bool IgnoreDeleteError
		{
			get { return base.IgnoreDeleteError; }
			set { base.IgnoreDeleteError = value;}
		}
		#endregion
	}
}
