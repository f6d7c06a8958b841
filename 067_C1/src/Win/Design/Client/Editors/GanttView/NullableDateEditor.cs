/*
 * Nullable date-time editor whose only change is setting the base class's DateOnly flag to true.
 */
using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Client.Editors;

namespace C1.Win.Design.Client.Editors.GanttView
{
    internal class NullableDateEditor : NullableDateTimeEditor
    {
        #region Properties

        protected override bool DateOnly
        {
            get
            {
                return true;
            }
        }

        #endregion

    }
}
