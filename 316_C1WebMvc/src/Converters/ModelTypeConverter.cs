/*
 * Supplies the model types listed by the DbContext provider to the shared base converter as its
 * candidate list.
 */
using System.Collections.Generic;

namespace C1.Web.Mvc.Converters
{
    internal class ModelTypeConverter : ModelTypeConverterBase
    {
        protected override IList<IModelTypeDescription> GetModelTypes()
        {
            return ServiceManager.DbContextProvider.ModelTypes;
        }
    }
}
