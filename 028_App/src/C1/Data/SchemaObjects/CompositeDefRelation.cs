/*
 * Specializes ViewRelation for relations inside a composite table definition. It overrides four
 * inherited properties only to change how designers and serialization treat them. Every getter and
 * setter passes straight through to the base, so runtime behavior is unchanged.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using C1.Util.Localization;

namespace C1.Data.SchemaObjects
{
	public class CompositeDefRelation : ViewRelation
	{
		public CompositeDefRelation(Diagram diagram, Relation relation) : base(diagram, relation)
		{
		}
		public CompositeDefRelation()
		{
		}

		/// <summary>
		/// This property stays visible in the property grid and is written as an XML attribute.
		/// XmlSerializer omits the attribute when the value is true, so a missing attribute reads
		/// back as whatever the base holds after construction.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Always), XmlAttribute, DefaultValue(true), Browsable(true)]
		[LocalizedDescription("CompositeDefRelation.OuterJoinInManyToOne", "Gets or sets a value indicating whether to use outer join in generated SQL, if Cardinality=ManyToOne.")]
		[LocalizedCategory("Data")]
		public override bool OuterJoinInManyToOne
		{
			get { return base.OuterJoinInManyToOne; }
			set { base.OuterJoinInManyToOne = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public override bool GetRowsEvent
		{
			get { return base.GetRowsEvent; }
			set { base.GetRowsEvent = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public override bool OneWay
		{
			get { return base.OneWay; }
			set { base.OneWay = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public override bool ExposedInBinding
		{
			get { return base.ExposedInBinding; }
			set { base.ExposedInBinding = value; }
		}

	}
}
