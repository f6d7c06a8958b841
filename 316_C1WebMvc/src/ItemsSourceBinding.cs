/*
 * At run time the source is dirty when the context yields an entity set name for the model; at
 * design time, when either type is set.
 */
using C1.JsonNet;
using C1.Web.Mvc.Services.Design;
using System.Drawing.Design;

namespace C1.Web.Mvc
{
    internal class ItemsSourceBinding
    {
        public static bool IsItemsSourceDirty(IModelTypeDescription dbContextType, IModelTypeDescription modelType)
        {
            return !ServiceManager.IsDesignTime ? !string.IsNullOrEmpty(ServiceManager.DbContextProvider.GetEntitySetName(dbContextType, modelType))
                                                : dbContextType != null || modelType != null;
        }
    }
}
