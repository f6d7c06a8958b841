/*
 * Specialises Field for a field owned by a Table. It keeps its own table reference, registers
 * itself in the table's Fields collection when constructed with a table, stores PrimaryKey
 * locally, and derives Unique and AllowDbNull from it. CloneIntoTable copies a field by an XML
 * serialize and deserialize round trip and attaches the copy to another table.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using C1.Util.Xml.Serialization;
using C1.Data;

namespace C1.Data.SchemaObjects {

	public abstract class TableField : Field
	{
		protected TableField(Table table) : base(table)
		{
			setTable(table);
		}

		protected TableField() {
		}
		internal TableField(Table table, string fieldName) : base(table)
		{
			Name = fieldName;
			setTable(table);
		}

		/// <summary>
		/// The base constructor has already set OwningTable; this adds the schema and appends the
		/// field to the table's Fields.
		/// </summary>
		private void setTable(Table table) {
			mTable = table;
			if (mTable != null) {
				OwningSchema = mTable.Schema;
				mTable.Fields.Add(this);
			}
		}

		/// <summary>
		/// Unlike setTable, this also sets OwningTable and does not add the field to any Fields
		/// collection.
		/// </summary>
		internal void AssignTable(Table table) {
			mTable = table;
			OwningTable = mTable;
			if (mTable != null) {
				OwningSchema = mTable.Schema;
			}
		}

		/// <summary>
		/// The copy is deserialized as the same runtime type, attached with AfterDeserialize, and
		/// only then added to the target's Fields.
		/// </summary>
		internal TableField CloneIntoTable(Table targetTable) {
			MemoryStream ms = new MemoryStream();
			XmlTextWriter xmlWriter;
			Serializer ser = new Serializer();
			
			ser.Serialize(ms, this, /* ns */null, out xmlWriter);
			Type type = GetType();

			ms.Position = 0;
			Object o = ser.Deserialize(ms, type);
	
			TableField result = (TableField)o;

			xmlWriter.Close();

			result.AfterDeserialize(targetTable);
			targetTable.Fields.Add(result);
			return result;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ToString() {
			if (mTable != null) {
				return mTable.Name + "." + Name;
			}
			return Name;
		}

		protected internal virtual void AfterDeserialize(Table entity) {
			this.AssignTable(entity);
		}
	
		private Table mTable;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		[C1.Util.Localization.H("TableField.Table", "Gets the table to which the field belongs.")]
		[C1.Util.Localization.I("Data")]
		public Table Table { get { return mTable; } }

		[XmlAttribute()]
		[DefaultValue(false)]
		public override bool PrimaryKey {
			get { return mPrimaryKey; }
			set {
				if (AllowSetRefField && RefField != null) {
					RefField.PrimaryKey = value;
				}
				mPrimaryKey = value;
				SchemaManager.PQ(this);
			}
		}

		/// <summary>
		/// Exactly one primary key field implies uniqueness, e.g. key Id alone gives true. With
		/// OrderId and LineNo both keys, each field reports base.Unique.
		/// </summary>
		public override bool Unique {
			get {
				if (PrimaryKey) {
					if (mTable == null) {
						return true;
					}
					// if there are more primary key fields, even field does not have Unique
					// = true, multi key is unique
					int c = 0;
					TableFieldCollection fields =  mTable.Fields;
					for (int i = 0; i < fields.Count; i++) {
						if (fields[i].PrimaryKey) {
							c ++;
						}
					}
					if (c == 1) {
						return true;
					}
				}
				return base.Unique;
			}
			set {
				base.Unique = value;
			}
		}

		[XmlAttribute()]
		[DefaultValue(true)]
		public override bool AllowDbNull {
			get { 
				// Primary key fields never accept nulls, whatever was stored.
				if (PrimaryKey) {
					return false;
				}
				return base.AllowDbNull;
			}
			set {
				base.AllowDbNull = value;
			}
		}
	
		[EditorBrowsable(EditorBrowsableState.Never),Browsable(false)]
		public override Connection Connection {
			get {
				DbTable et = mTable as DbTable;
				if (et != null) {
					return et.Connection; 
				}
				return null; 
			}
		}

		private bool mPrimaryKey = false;
	}
}
