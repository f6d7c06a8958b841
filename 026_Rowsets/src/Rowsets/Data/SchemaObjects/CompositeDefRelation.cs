/*
 * Adapts a view relation for composite definitions by re-declaring four inherited flags only to
 * change their metadata. Each getter and setter forwards to the base, so behaviour is unchanged
 * while designers, IntelliSense and XML serialization see different attributes.
 */
namespace C1.Data.SchemaObjects
{
    using System.CodeDom;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Xml.Serialization;

    // Represents a composite defined relation
    public class CompositeDefRelation : ViewRelation
    {
        public CompositeDefRelation(Diagram diagram, Relation relation) : base(diagram, relation)
        {
        }

        /// <summary>
        /// A public parameterless constructor is what XmlSerializer needs to recreate the object
        /// when reading it back.
        /// </summary>
        public CompositeDefRelation()
        {
        }

        /// <summary>
        /// XmlSerializer writes this as an attribute and leaves it out when it equals true.
        /// DefaultValue does not set the value, which still comes from the base.
        /// </summary>
        [XmlAttribute, DefaultValue(true), EditorBrowsable(EditorBrowsableState.Always), Browsable(true), C1.Util.Localization.LocalizedDescription("CompositeDefRelation.OuterJoinInManyToOne", "Gets or sets a value indicating whether to use outer join in generated SQL, if Cardinality=ManyToOne."), C1.Util.Localization.LocalizedCategory("Data")]
        public override bool OuterJoinInManyToOne
        {
            get
            {
                return base.OuterJoinInManyToOne;
            }
            set
            {
                base.OuterJoinInManyToOne = value;
            }
        }
        /// <summary>
        /// This and the next two overrides only forward to the base, and are hidden from the
        /// property grid and IntelliSense.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override bool GetRowsEvent
        {
            get
            {
                return base.GetRowsEvent;
            }
            set
            {
                base.GetRowsEvent = value;
            }
        }
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override bool OneWay
        {
            get
            {
                return base.OneWay;
            }
            set
            {
                base.OneWay = value;
            }
        }
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override bool ExposedInBinding
        {
            get
            {
                return base.ExposedInBinding;
            }
            set
            {
                base.ExposedInBinding = value;
            }
        }
    }
}
