using System;
using C1.Blazor.Core;

namespace C1.Blazor.Input
{
    /// <summary>
    /// Specifies the type of the <see cref="C1TextBox" />.
    /// </summary>
    [Obsolete("The struct is going to be deleted in further releases. Use C1.Blazor.Core.C1HtmlInputType enum instead.")]
    public struct TextBoxType
    {
        /// <summary>
        /// A push button with no default behavior.
        /// Displays the value attribute, or an empty string if value is not specified, as the button label but has no click behavior by default.
        /// </summary>
        public static C1HtmlInputType Button { get; } = C1HtmlInputType.Button;

        /// <summary>
        /// A check box allowing single values to be selected/deselected.
        /// </summary>
        public static C1HtmlInputType Checkbox { get; } = C1HtmlInputType.Checkbox;

        /// <summary>
        /// A control for specifying a color; opening a color picker when active in supporting browsers.
        /// </summary>
        public static C1HtmlInputType Color { get; } = C1HtmlInputType.Color;

        /// <summary>
        /// A control for entering a date (year, month, and day, with no time).
        /// </summary>
        public static C1HtmlInputType Date { get; } = C1HtmlInputType.Date;

        /// <summary>
        /// A control for entering a date and time, with no time zone.
        /// </summary>
        public static C1HtmlInputType DateTimeLocal { get; } = C1HtmlInputType.DateTimeLocal;

        /// <summary>
        /// A field for editing an e-mail address.
        /// </summary>
        public static C1HtmlInputType Email { get; } = C1HtmlInputType.Email;

        /// <summary>
        /// A control that lets the user select a file.
        /// </summary>
        public static C1HtmlInputType File { get; } = C1HtmlInputType.File;

        /// <summary>
        /// A control that is not displayed but whose value is submitted to the server.
        /// </summary>
        public static C1HtmlInputType Hidden { get; } = C1HtmlInputType.Hidden;

        /// <summary>
        /// A graphical submit button.
        /// Displays an image defined by the src attribute.
        /// The alt attribute displays if the image src is missing.
        /// </summary>
        public static C1HtmlInputType Image { get; } = C1HtmlInputType.Image;

        /// <summary>
        /// A control for entering a month and year, with no time zone.
        /// </summary>
        public static C1HtmlInputType Month { get; } = C1HtmlInputType.Month;

        /// <summary>
        /// A control for entering a floating point number.
        /// </summary>
        public static C1HtmlInputType Number { get; } = C1HtmlInputType.Number;

        /// <summary>
        /// A single-line text field whose value is obscured.
        /// Will alert user if site is not secure.
        /// </summary>
        public static C1HtmlInputType Password { get; } = C1HtmlInputType.Password;

        /// <summary>
        /// Radio buttons, allowing a single value to be selected out of multiple choices.
        /// </summary>
        public static C1HtmlInputType Radio { get; } = C1HtmlInputType.Radio;

        /// <summary>
        /// A control for entering a number whose exact value is not important.
        /// </summary>
        public static C1HtmlInputType Range { get; } = C1HtmlInputType.Range;

        /// <summary>
        /// A button that resets the contents of the form to default values.
        /// </summary>
        public static C1HtmlInputType Reset { get; } = C1HtmlInputType.Reset;

        /// <summary>
        /// A single-line text field for entering search strings.
        /// Line-breaks are automatically removed from the input value.
        /// </summary>
        public static C1HtmlInputType Search { get; } = C1HtmlInputType.Search;

        /// <summary>
        /// A button that submits the form.
        /// </summary>
        public static C1HtmlInputType Submit { get; } = C1HtmlInputType.Submit;

        /// <summary>
        /// A control for entering a telephone number.
        /// Line-breaks are automatically removed from the input value, but no other syntax is enforced.
        /// You can use attributes such as <see cref="C1TextBox.Placeholder" /> to assist the user in entering the correct data.
        /// </summary>
        public static C1HtmlInputType Tel { get; } = C1HtmlInputType.Tel;

        /// <summary>
        /// A single-line text field.
        /// Line-breaks are automatically removed from the input value.
        /// </summary>
        public static C1HtmlInputType Text { get; } = C1HtmlInputType.Text;

        /// <summary>
        /// A control for entering a time value with no time zone.
        /// </summary>
        public static C1HtmlInputType Time { get; } = C1HtmlInputType.Time;

        /// <summary>
        /// A field for entering a URL.
        /// Line-breaks are automatically removed from the input value.
        /// </summary>
        public static C1HtmlInputType Url { get; } = C1HtmlInputType.Url;

        /// <summary>
        /// A control for entering a date consisting of a week-year number and a week number with no time zone.
        /// </summary>
        public static C1HtmlInputType Week { get; } = C1HtmlInputType.Week;
    }
}
