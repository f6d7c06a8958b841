/*
 * Carries nineteen strings as the Sizer/GridEditor notification. The exported class only names the
 * message and builds a Data from each incoming reader. Data holds the strings behind private
 * setters, requires every one of them when built from values, and moves them across the pipe as
 * nineteen keyed string fields. Adding, removing or renaming a string means changing the property,
 * the constructor, ReadProperties and WriteProperties together, since each of them lists all
 * nineteen by hand.
 */
namespace C1.Win.Design.Protocol.Notifications.Sizer
{
    using System.Composition;
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Notifications;

    [Shared]
    [ExportNotification]
    public class GridEditorNotification : Notification<GridEditorNotification.Data>
    {
        /// <summary>
        /// The name Sizer/GridEditor is fixed and differs from every other notification name in
        /// this group.
        /// </summary>
        public override string Name
        {
            get { return "Sizer/GridEditor"; }
        }

        protected override Data CreateNotificationData(IDataPipeReader reader)
        {
            return new Data(reader);
        }

        /// <summary>
        /// Every property is a string and none has a default, so the parameterless constructor
        /// leaves all nineteen null.
        /// </summary>
        public class Data : NotificationData
        {
            /// <summary>
            /// Insert through Add form six values that pair by name with the six ToolTip values
            /// that follow.
            /// </summary>
            public string Insert { get; private set; }

            public string Delete { get; private set; }

            public string Even { get; private set; }

            public string Clear { get; private set; }

            public string Auto { get; private set; }

            public string Add { get; private set; }

            public string ToolTipInsert { get; private set; }

            public string ToolTipDelete { get; private set; }

            public string ToolTipEven { get; private set; }

            public string ToolTipClear { get; private set; }

            public string ToolTipAuto { get; private set; }

            public string ToolTipAdd { get; private set; }

            /// <summary>
            /// OK, Row, Rows, Column, Columns, Caption and ConfirmClear complete the set; Row and
            /// Column each have a plural counterpart stored on its own.
            /// </summary>
            public string OK { get; private set; }

            public string Row { get; private set; }

            public string Rows { get; private set; }

            public string Column { get; private set; }

            public string Columns { get; private set; }

            public string Caption { get; private set; }

            public string ConfirmClear { get; private set; }

            public Data() {}

            /// <summary>
            /// Takes the nineteen strings in the order the properties are declared and checks each
            /// for null in that order, so the first null argument is the one reported, while an
            /// empty string is accepted.
            /// </summary>
            public Data(string insert, string delete, string even, string clear, string auto, string add, string toolTipInsert, string toolTipDelete, string toolTipEven, string toolTipClear, string toolTipAuto, string toolTipAdd, string oK, string row, string rows, string column, string columns, string caption, string confirmClear)
            {
                Insert = insert ?? throw new System.ArgumentNullException(nameof(insert));
                Delete = delete ?? throw new System.ArgumentNullException(nameof(delete));
                Even = even ?? throw new System.ArgumentNullException(nameof(even));
                Clear = clear ?? throw new System.ArgumentNullException(nameof(clear));
                Auto = auto ?? throw new System.ArgumentNullException(nameof(auto));
                Add = add ?? throw new System.ArgumentNullException(nameof(add));
                ToolTipInsert = toolTipInsert ?? throw new System.ArgumentNullException(nameof(toolTipInsert));
                ToolTipDelete = toolTipDelete ?? throw new System.ArgumentNullException(nameof(toolTipDelete));
                ToolTipEven = toolTipEven ?? throw new System.ArgumentNullException(nameof(toolTipEven));
                ToolTipClear = toolTipClear ?? throw new System.ArgumentNullException(nameof(toolTipClear));
                ToolTipAuto = toolTipAuto ?? throw new System.ArgumentNullException(nameof(toolTipAuto));
                ToolTipAdd = toolTipAdd ?? throw new System.ArgumentNullException(nameof(toolTipAdd));
                // The parameter is spelled oK, so the exception for a null value names oK rather
                // than OK.
                OK = oK ?? throw new System.ArgumentNullException(nameof(oK));
                Row = row ?? throw new System.ArgumentNullException(nameof(row));
                Rows = rows ?? throw new System.ArgumentNullException(nameof(rows));
                Column = column ?? throw new System.ArgumentNullException(nameof(column));
                Columns = columns ?? throw new System.ArgumentNullException(nameof(columns));
                Caption = caption ?? throw new System.ArgumentNullException(nameof(caption));
                ConfirmClear = confirmClear ?? throw new System.ArgumentNullException(nameof(confirmClear));
            }

            public Data(IDataPipeReader reader) : base(reader) {}

            /// <summary>
            /// Reads the keys in declaration order, matching WriteProperties line for line; a key
            /// left out here would leave its property null on a Data built from a reader.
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
            /// Each key is the nameof of its property, so the key equals the property name; for
            /// example, ToolTipClear is stored under the key ToolTipClear.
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
