/*
 * Abstract base that adds nothing to Table. Its three protected constructors only forward their
 * arguments, so subclasses choose which base constructor runs.
 */
namespace C1.Data.SchemaObjects
{
    using C1.Data;
    using System.CodeDom;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;

    public abstract class SimpleTable : Table
    {
        protected SimpleTable(Schema schema, C1DataRow userObjPrototype) : base(schema, userObjPrototype)
        {
        }

        protected SimpleTable(Schema schema) : base(schema)
        {
        }

        protected SimpleTable()
        {
        }
    }
}
