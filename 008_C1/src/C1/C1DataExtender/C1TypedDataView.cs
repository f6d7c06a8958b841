/*
 * An empty public subclass of C1DataView with a parameterless constructor; it adds no members.
 */
using C1.C1DataExtender;

namespace C1.C1DataExtender
{
    public class C1TypedDataView : C1DataView
    {
        public C1TypedDataView()
        { }
    }
}
