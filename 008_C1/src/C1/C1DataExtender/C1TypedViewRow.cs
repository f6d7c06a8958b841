/*
 * An empty subclass of C1ViewRow whose constructor is open only to derived types and this
 * assembly.
 */
namespace C1.C1DataExtender
{
    public class C1TypedViewRow : C1ViewRow
    {
        protected internal C1TypedViewRow()
        { }
    }
}
