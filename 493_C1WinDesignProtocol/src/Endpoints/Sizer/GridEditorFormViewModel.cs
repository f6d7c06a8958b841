/*
 * Makes the grid editor captions, the labels, tooltips and confirmation text held by
 * GridEditorNotification.Data, usable as a data pipe object, so that GridEditorResponse can carry
 * them.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

using C1.Win.Design.Protocol.Notifications.Sizer;

namespace C1.Win.Design.Protocol.Endpoints.Sizer
{
    public class GridEditorFormViewModel : GridEditorNotification.Data, IDataPipeObject
    {
        public GridEditorFormViewModel()
        {
        }

        /// <summary>
        /// All nineteen strings are passed to the base type unchanged.
        /// </summary>
        public GridEditorFormViewModel(string insert, string delete, string even, string clear, string auto, string add, string toolTipInsert, string toolTipDelete, string toolTipEven, string toolTipClear, string toolTipAuto, string toolTipAdd, string oK, string row, string rows, string column, string columns, string caption, string confirmClear)
            : base(insert, delete, even, clear, auto, add, toolTipInsert, toolTipDelete, toolTipEven, toolTipClear, toolTipAuto, toolTipAdd, oK, row, rows, column, columns, caption, confirmClear)
        {
        }

        /// <summary>
        /// These explicit members forward to the inherited read and write methods, so the pipe
        /// handles only the fields the base type serializes.
        /// </summary>
        void IDataPipeObject.ReadProperties(IDataPipeReader reader)
        {
            ReadProperties(reader);
        }

        void IDataPipeObject.WriteProperties(IDataPipeWriter writer)
        {
            WriteProperties(writer);
        }
    }
}
