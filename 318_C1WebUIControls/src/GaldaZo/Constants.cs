/*
 * Holds designer toolbox markup for five input controls, each sized 22px high and 155px wide.
 */
namespace C1.Web.UI.Controls.GaldaZo
{
	internal class Constants
	{
        /// <summary>
        /// {0} is a format placeholder for the tag prefix and appears in both the opening and
        /// closing tag.
        /// </summary>
        internal const string C1MaskedInputToolboxData = "<{0}:C1MaskedInput runat=server Height=\"22px\" Width=\"155px\"></{0}:C1MaskedInput>";
        internal const string C1DateInputToolboxData = "<{0}:C1DateInput runat=server  Height=\"22px\" Width=\"155px\"></{0}:C1DateInput>";
        internal const string C1NumericInputToolboxData = "<{0}:C1NumericInput runat=server  Height=\"22px\" Width=\"155px\"></{0}:C1NumericInput>";
        internal const string C1PercentInputToolboxData = "<{0}:C1PercentInput runat=server  Height=\"22px\" Width=\"155px\"></{0}:C1PercentInput>";
        internal const string C1CurrencyInputToolboxData = "<{0}:C1CurrencyInput runat=server  Height=\"22px\" Width=\"155px\"></{0}:C1CurrencyInput>";
	
	}
}
