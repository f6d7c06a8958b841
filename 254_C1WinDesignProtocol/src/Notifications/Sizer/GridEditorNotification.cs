/*
 * Carries nineteen strings under the notification key "Sizer/GridEditor". Six of them are named
 * Insert through Add, each of those six has a ToolTip counterpart, and seven more cover OK,
 * singular and plural row and column wording, a caption and a clear confirmation. The full
 * constructor requires every string to be non-null, while the reader constructor fills them
 * through ReadProperties. WriteProperties and ReadProperties list the strings in the same order
 * under their property names. Adding a string therefore means touching the constructor, a property
 * and both methods.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.Notifications;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Notifications.Sizer
{
    [Shared]
    [ExportNotification]
    public class GridEditorNotification : Notification<GridEditorNotification.Data>
    {
        public override string Name => "Sizer/GridEditor";

        protected override Data CreateNotificationData(IDataPipeReader reader) => new Data(reader);

        public class Data : NotificationData
        {
            public Data()
                : base()
            {
            }

            /// <summary>
            /// All nineteen parameters are positional strings of the same type. Swapping two
            /// arguments still compiles and is sent without any error, so callers must keep exactly
            /// this order.
            /// </summary>
            public Data(string insert,
                        string delete,
                        string even,
                        string clear,
                        string auto,
                        string add,
                        string toolTipInsert,
                        string toolTipDelete,
                        string toolTipEven,
                        string toolTipClear,
                        string toolTipAuto,
                        string toolTipAdd,
                        string oK,
                        string row,
                        string rows,
                        string column,
                        string columns,
                        string caption,
                        string confirmClear)
            {
                // Each assignment throws ArgumentNullException on null, so a partly filled Data is
                // never returned. The exception names the first null argument in this order, and
                // later arguments are not checked.
                Insert = insert ?? throw new ArgumentNullException(nameof(insert));
                Delete = delete ?? throw new ArgumentNullException(nameof(delete));
                Even = even ?? throw new ArgumentNullException(nameof(even));
                Clear = clear ?? throw new ArgumentNullException(nameof(clear));
                Auto = auto ?? throw new ArgumentNullException(nameof(auto));
                Add = add ?? throw new ArgumentNullException(nameof(add));
                ToolTipInsert = toolTipInsert ?? throw new ArgumentNullException(nameof(toolTipInsert));
                ToolTipDelete = toolTipDelete ?? throw new ArgumentNullException(nameof(toolTipDelete));
                ToolTipEven = toolTipEven ?? throw new ArgumentNullException(nameof(toolTipEven));
                ToolTipClear = toolTipClear ?? throw new ArgumentNullException(nameof(toolTipClear));
                ToolTipAuto = toolTipAuto ?? throw new ArgumentNullException(nameof(toolTipAuto));
                ToolTipAdd = toolTipAdd ?? throw new ArgumentNullException(nameof(toolTipAdd));
                // The parameter is named oK, but the property and its key on the pipe are OK,
                // taken from nameof(OK).
                OK = oK ?? throw new ArgumentNullException(nameof(oK));
                Row = row ?? throw new ArgumentNullException(nameof(row));
                Rows = rows ?? throw new ArgumentNullException(nameof(rows));
                Column = column ?? throw new ArgumentNullException(nameof(column));
                Columns = columns ?? throw new ArgumentNullException(nameof(columns));
                Caption = caption ?? throw new ArgumentNullException(nameof(caption));
                ConfirmClear = confirmClear ?? throw new ArgumentNullException(nameof(confirmClear));
            }

            /// <summary>
            /// The null checks in the full constructor do not run on this path, and the properties
            /// hold whatever ReadProperties reads.
            /// </summary>
            public Data(IDataPipeReader reader)
                : base(reader)
            {
            }

            /// <summary>
            /// These are six texts whose ToolTip counterparts follow in the same order, pairing
            /// Insert with ToolTipInsert and so on through Add with ToolTipAdd.
            /// </summary>
            public string Insert { get; private set; }
            public string Delete { get; private set; }
            public string Even { get; private set; }
            public string Clear { get; private set; }
            public string Auto { get; private set; }
            public string Add { get; private set; }
            /// <summary>
            /// Each tooltip pairs with the text of the same suffix above, and both are required by
            /// the constructor.
            /// </summary>
            public string ToolTipInsert { get; private set; }
            public string ToolTipDelete { get; private set; }
            public string ToolTipEven { get; private set; }
            public string ToolTipClear { get; private set; }
            public string ToolTipAuto { get; private set; }
            public string ToolTipAdd { get; private set; }
            /// <summary>
            /// These are the remaining seven texts, which have no ToolTip partner.
            /// </summary>
            public string OK { get; private set; }
            public string Row { get; private set; }
            public string Rows { get; private set; }
            public string Column { get; private set; }
            public string Columns { get; private set; }
            public string Caption { get; private set; }
            public string ConfirmClear { get; private set; }

            /// <summary>
            /// Reads all nineteen strings in the order that WriteProperties writes them, each under
            /// its property name. Every string uses plain ReadString, with none of the OrNull or
            /// OrDefault variants used elsewhere in these notifications.
            /// </summary>
            protected override void ReadProperties(IDataPipeReader reader)
            {
                Insert = reader.ReadString(nameof(Insert));
                Delete = reader.ReadString(nameof(Delete));
                Even = reader.ReadString(nameof(Even));
                Clear = reader.ReadString(nameof(Clear));
                Auto = reader.ReadString(nameof(Auto));
                Add = reader.ReadString(nameof(Add));
                ToolTipInsert = reader.ReadString(nameof(ToolTipInsert));
                ToolTipDelete = reader.ReadString(nameof(ToolTipDelete));
                ToolTipEven = reader.ReadString(nameof(ToolTipEven));
                ToolTipClear = reader.ReadString(nameof(ToolTipClear));
                ToolTipAuto = reader.ReadString(nameof(ToolTipAuto));
                ToolTipAdd = reader.ReadString(nameof(ToolTipAdd));
                OK = reader.ReadString(nameof(OK));
                Row = reader.ReadString(nameof(Row));
                Rows = reader.ReadString(nameof(Rows));
                Column = reader.ReadString(nameof(Column));
                Columns = reader.ReadString(nameof(Columns));
                Caption = reader.ReadString(nameof(Caption));
                ConfirmClear = reader.ReadString(nameof(ConfirmClear));
            }

            /// <summary>
            /// Writes every string unconditionally. Renaming a property changes its key through
            /// nameof, so both ends must be built from the same class definition.
            /// </summary>
            protected override void WriteProperties(IDataPipeWriter writer)
            {
                writer.Write(nameof(Insert), Insert);
                writer.Write(nameof(Delete), Delete);
                writer.Write(nameof(Even), Even);
                writer.Write(nameof(Clear), Clear);
                writer.Write(nameof(Auto), Auto);
                writer.Write(nameof(Add), Add);
                writer.Write(nameof(ToolTipInsert), ToolTipInsert);
                writer.Write(nameof(ToolTipDelete), ToolTipDelete);
                writer.Write(nameof(ToolTipEven), ToolTipEven);
                writer.Write(nameof(ToolTipClear), ToolTipClear);
                writer.Write(nameof(ToolTipAuto), ToolTipAuto);
                writer.Write(nameof(ToolTipAdd), ToolTipAdd);
                writer.Write(nameof(OK), OK);
                writer.Write(nameof(Row), Row);
                writer.Write(nameof(Rows), Rows);
                writer.Write(nameof(Column), Column);
                writer.Write(nameof(Columns), Columns);
                writer.Write(nameof(Caption), Caption);
                writer.Write(nameof(ConfirmClear), ConfirmClear);
            }
        }
    }
}
