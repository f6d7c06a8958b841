namespace C1.LightSwitch.FlexGrid.Presentation.Controls
{
    /// <summary>
    /// Indicates the type of contents the column holds.
    /// </summary>
    public enum ColumnType
    {
        /// <summary>
        /// Column holds text, default.
        /// </summary>
        Default,

        /// <summary>
        /// Column holds text.
        /// </summary>
        Text,

        /// <summary>
        /// Column holds text and allows editing via menu.
        /// </summary>
        Link,

        /// <summary>
        /// Column holds numeric values.
        /// </summary>
        Numeric,

        /// <summary>
        /// Column holds date and time objects.
        /// </summary>
        DateTime,

        /// <summary>
        /// Column holds boolean values.
        /// </summary>
        Boolean,

        /// <summary>
        /// Column allows editing via context menu.
        /// </summary>
        Choice,

        /// <summary>
        /// Column holds images.
        /// </summary>
        Image,

        /// <summary>
        /// Column holds phone numbers and allows dialing.
        /// </summary>
        Phone,

        /// <summary>
        /// Column holds text and allows editing in a rich text editor via menu.
        /// </summary>
        RichText,

        /// <summary>
        /// Column holds text and allows editing in a rich text editor via menu.
        /// <para>
        /// This option allow simple text editing via a checkbox.
        /// </para>
        /// </summary>
        StaticText,

        /// <summary>
        /// Column holds URLs and browses on click.
        /// </summary>
        Url,

        /// <summary>
        /// Column has a button and executes entity commands.
        /// </summary>
        Command,

        /// <summary>
        /// Column holds emails and sends emails on click.
        /// </summary>
        Email
    }
}
