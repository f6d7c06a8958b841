/*
 * Defines a schema table whose structure comes from a CompositeTableDef built over table views,
 * not from a single database table. It reuses Table's fields and update settings and derives its
 * read-only state from those views. After loading, it restores the definition before the base
 * post-deserialization runs. It also acts as a type encoder, so stored type names resolve to
 * DataSetDef and CompositeTableDef.
 */
namespace C1.Data.SchemaObjects {
	using System;
	using System.ComponentModel;
	using System.Xml.Serialization;
	using C1.Util;
	using C1.Util.Xml;
	using C1.Util.Xml.Serialization;
	using C1.Util.Localization;
	using global::C1.Data;

	public class CompositeTable: Table, IMemberTypeEncoder {
		private CompositeTableDef compositeTableDef;
		private bool allowMultipleConnections = false;

		/// <summary>
		/// Each type is listed twice, under a short name and a namespace-qualified name, so a
		/// stored name in either form resolves to the same type.
		/// </summary>
		static private MemberTypeEncoderHelper _encoderHelper = 
			new MemberTypeEncoderHelper(
				new Object[,] {
					{ typeof(DataSetDef), "DataSetDef"},
					{ typeof(DataSetDef), "C1.Data.DataSetDef"},
					{ typeof(CompositeTableDef), "CompositeTableDef"},
					{ typeof(CompositeTableDef), "C1.Data.CompositeTableDef"}
				});
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string TypeToString(object o) {return _encoderHelper.TypeToString(o);}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Type StringToType(string str) {return _encoderHelper.StringToType(str);}

		#region Constructors

		public CompositeTable(Schema schema, C1DataRow userObjPrototype): base(schema, userObjPrototype) {
			compositeTableDef = new CompositeTableDef(this);
		}
		
		public CompositeTable(Schema schema): base(schema) {
			compositeTableDef = new CompositeTableDef(this);
		}

		/// <summary>
		/// Leaves compositeTableDef null, so it must be assigned through the CompositeTableDef
		/// property, as deserialization does, before AfterDeserialize or EffectiveReadOnly runs;
		/// both dereference it.
		/// </summary>
		public CompositeTable() {
		}

		#endregion

		#region Object model

		/// <summary>
		/// The definition is restored before the base call, which sets OwnerSchema and restores
		/// each field.
		/// </summary>
		protected internal override void AfterDeserialize(Schema schema) {
			compositeTableDef.AfterDeserialize(schema);

			base.AfterDeserialize(schema);
		}

		/// <include file="CodeComments/CompositeTable.xml" path="CompositeTable/CompositeTableDef/*" />
		[Browsable(false), TypeSerializationAttribute(TypeSerialization.Custom)]
		[LocalizableDescription("CompositeTable.CompositeTableDef", "Gets the composite table definition diagram.")]
		[LocalizableCategory("Schema")]
		public CompositeTableDef CompositeTableDef {
			get { return compositeTableDef; }
			set { compositeTableDef = value; }
		}

		/// <include file="CodeComments/CompositeTable.xml" path="CompositeTable/Rows/*" />
		[Browsable(false)]
		public override bool EffectiveReadOnly {
			// The table is read-only when it is marked so itself or when every table view is
			// effectively read-only. A single writable view makes the whole table writable. With
			// no views the loop finds nothing, so the result is true.
			get {
				if (this.ReadOnly) {
					return true;
				}
				foreach (TableView tableView in compositeTableDef.TableViews) {
					if (!tableView.EffectiveReadOnly) {
						return false;
					}
				}
				return true;
			}
		}

		/// <include file="CodeComments/CompositeTable.xml" path="CompositeTable/AllowMultipleConnections/*" />
		[XmlAttribute, DefaultValue(false)]
		[LocalizableDescription("CompositeTable.AllowMultipleConnections", "Gets or sets a value indicating whether constituent tables are allowed to use different connections.")]
		[LocalizableCategory("Data")]
		public bool AllowMultipleConnections {
			get { return allowMultipleConnections; }
			set { allowMultipleConnections = value; }
		}

		/// <summary>
		/// These three overrides only delegate to Table. They hide the settings from property grids
		/// and the editor while keeping the same XML attribute and default.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[XmlAttribute, DefaultValue(TableUpdateLocateModeEnum.PrimaryKeyAndChangedFields)]
		public override TableUpdateLocateModeEnum UpdateLocateMode {
			get { return base.UpdateLocateMode; }
			set { base.UpdateLocateMode = value; }
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[XmlAttribute, DefaultValue(TableUpdateRefreshModeEnum.IfPossible)]
		public override TableUpdateRefreshModeEnum UpdateRefreshMode {
			get { return base.UpdateRefreshMode; }
			set { base.UpdateRefreshMode = value; }
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[XmlAttribute, DefaultValue(true)]
		public override bool IgnoreDeleteError {
			get { return base.IgnoreDeleteError; }
			set { base.IgnoreDeleteError = value; }
		}

		#endregion
	}
}
