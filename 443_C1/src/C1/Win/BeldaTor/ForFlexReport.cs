// Written from the callers in 371_C1WinFlexReport (C1.Win.FlexReport.4): the report's assembly derives from the
// library's internal bases (BeldaTorAction.PropsTable<T>, GetPropsTable) as the library's own actions do, and its
// script action (ExecuteScriptAction, "FRESA") registers its type so that a link target carrying it is encoded as
// "CA:" text and parsed back. Needs BeldaTorAction declared partial (BeldaTorAction.cs).
using System;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("C1.Win.FlexReport.4")]

namespace C1.Win.BeldaTor
{
    public abstract partial class BeldaTorAction
    {
        /// <summary>
        /// Registers an action type under the short name and id written in encoded link targets; both must differ
        /// from those registered before.
        /// </summary>
        protected static void RegisterType(Type type, string alias, int id)
        {
            C1LinkTargetBase.TypesTable.RegisterType(type, alias, id);
        }
    }
}
