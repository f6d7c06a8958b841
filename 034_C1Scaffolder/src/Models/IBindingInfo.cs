/*
 * Describes a binding: the available db context and model types, the current choice of each, the
 * chosen model's properties and its entity set name.
 */
using System.Collections.Generic;

namespace C1.Scaffolder.Models
{
    public interface IBindingInfo
    {
        IEnumerable<ModelType> DbContextTypes { get; }
        ModelType SelectedDbContextType { get; }
        IEnumerable<ModelType> ModelTypes { get; }
        IList<string> ModelTypeDisplayNames { get; }
        ModelType SelectedModelType { get; }
        IList<PropertyDescription> SelectedModelProperties { get; }
        string EntitySetName { get; }
    }
}
