/*
 * Represents one equality between a field of a relation's parent table and a field of its child
 * table. It lives inside a JoinConditionCollection, which ties it to its relation. Fields are kept
 * as objects in memory and as names in XML. AfterDeserialize turns the names back into objects
 * through the owner's relation, so it needs both the owner and its Relation to be set. Setters of
 * the field objects report each change to SchemaManager.
 */
namespace C1.Data.SchemaObjects
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;
    using System.Drawing.Design;
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;
    using C1.Data.Designer;
    using C1.Util.Localization;

	public class JoinCondition
	{
		#region Fields

		private JoinConditionCollection owner;
		private TableField parentField;
		private string parentFieldName = "";
		private TableField childField;
		private string childFieldName = "";

		#endregion
		
		#region Construction and Initialization

		/// <summary>
		/// Adding itself to the owner here means callers must not add the condition again; a null
		/// owner leaves it detached.
		/// </summary>
		public JoinCondition(JoinConditionCollection owner)
		{
			this.owner = owner;
			if(this.owner != null)
				this.owner.Add(this);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public JoinCondition() : base(){}

		#endregion
		
		#region Override

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ToString()
		{
			string d = "";
			if(this.parentField != null) 
			{
				if(this.parentField.Table != null) d = d + this.parentField.Table.ToString() + ".";
				d += this.parentField.Name;
			}
			else d += "<?>"; 
			d += " = ";
			if(this.childField != null)
			{
				if(this.childField.Table != null) d = d + this.childField.Table.ToString() + ".";
				d += this.childField.Name;
			}
			else d += "<?>"; 
			return d;
		}
		#endregion
		#region Virtual functions, event handlers

		/// <summary>
		/// Does not check the owner or its Relation for null, so it must receive a collection
		/// attached to a relation. A name not found in the table leaves that field as it was.
		/// </summary>
		protected internal virtual void AfterDeserialize(JoinConditionCollection owner)
		{
			this.owner = owner;
			// Resolve the fields
			if(this.owner.Relation.Parent != null && this.owner.Relation.Parent.Fields.IndexOf(this.parentFieldName) != -1)
				this.parentField = this.owner.Relation.Parent.Fields[this.parentFieldName];

			if(this.owner.Relation.Child != null && this.owner.Relation.Child.Fields.IndexOf(this.childFieldName) != -1)
				this.childField = this.owner.Relation.Child.Fields[this.childFieldName];
		}

		#endregion Virtual functions, event handlers

		#region Internals
		internal Schema Schema
		{
			get
			{
				// Null when the condition is detached or its collection has no relation.
				if(this.owner == null || this.owner.Relation == null) return null;
				return this.owner.Relation.Schema;
			}
		}
		#endregion

		#region Properties

		#region Read-write

		[Editor(typeof(EntityFieldEditor), typeof(UITypeEditor)), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		LookupSource("Parent"), 
		LocalizedCategory("Data"), LocalizedDescription("JoinCondition.ParentField", "Gets or sets the parent field of the join condition.")]
		public TableField ParentField
		{
			get {return parentField;}
			set {parentField = value; SchemaManager.NotifyJoinParentFieldChanged(this);}
		}

		[XmlAttribute, EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public string ParentFieldName
		{
			// Writes the live field's name, so a renamed field is saved under its new name; the
			// stored parentFieldName is read only by AfterDeserialize, and the same holds for the
			// child side.
			get {return (this.parentField == null)?"":this.parentField.Name;}
			set { this.parentFieldName = value; }
		}

		[Editor(typeof(EntityFieldEditor), typeof(UITypeEditor)), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		LookupSource("Child"), 
		LocalizedCategory("Data"), LocalizedDescription("JoinCondition.ChildField", "Gets or sets the child field of the join condition.")]
		public TableField ChildField
		{
			get {return childField;}
			set {childField = value; SchemaManager.NotifyJoinChildFieldChanged(this);}
		}

		[XmlAttribute, EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public string ChildFieldName
		{
			get {return (this.childField == null)?"":this.childField.Name;}
			set { this.childFieldName = value; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		LocalizedCategory("Schema"), LocalizedDescription("JoinCondition.Owner", "Gets the collection to which the join object belongs.")]
		public JoinConditionCollection Owner
		{
			get {return owner;}
		}

		#endregion
		#endregion

	}
}
