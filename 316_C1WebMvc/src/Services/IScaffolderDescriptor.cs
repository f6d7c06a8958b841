/*
 * Describes a scaffolding run through read-only flags and a dictionary of named template
 * parameters.
 */
using System.Collections.Generic;

namespace C1.Web.Mvc.Services
{
    public interface IScaffolderDescriptor
    {
        bool IsInsert { get; }

        bool ShouldSerializeGenericParameter { get; }

        Dictionary<string, object> TemplateParameters { get; }

        bool IsUpdate { get; }
    }
}
