using System.ComponentModel;
using C1.DataFilter;

// The other half of FilterFactoryBase, written from its caller (the constructor's string branch): no part holds it.
// A string property gets a checklist of the values it takes.
internal abstract partial class FilterFactoryBase
{
    protected abstract ChecklistFilterBase CreateChecklistFilter(PropertyDescriptor pd);

    private Filter GetStringFilter(PropertyDescriptor pd)
    {
        return CreateChecklistFilter(pd);
    }
}
