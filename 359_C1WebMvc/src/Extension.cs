/*
 * Declares internal contracts for objects that hold child components, extenders or a typed items
 * source. Only ItemsSource can be replaced; the component and extender lists are exposed through
 * getters alone.
 */
using System.Collections.Generic;

namespace C1.Web.Mvc
{
    internal interface IComponentContainer
    {
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        IList<Component> Components { get; }
    }

    internal interface IExtendable
    {
        IList<Extender> Extenders { get; }
    }

    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal interface IItemsSourceContainer<T>
    {
        IItemsSource<T> ItemsSource { get; set; }
    }
}
