/*
 * Currency flavour of the numeric input. It inherits all value, bounds, parsing and formatting
 * behaviour unchanged, and only switches NumericType. That makes the culture's currency symbol,
 * currency separators and currency patterns apply to both display and parsing.
 */
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using System.Drawing;
using C1.Web.UI.Localization;

namespace C1.Web.UI.Controls.GaldaZo
{
    /// <summary>
    /// The input control that allows to limit user input to a currency values.
    /// </summary>
    [LicenseProvider()]
	[ToolboxData("<{0}:C1CurrencyInput runat=server " + 
		" Height=\"22px\" Width=\"155px\"></{0}:C1CurrencyInput>")]
	[ToolboxBitmap(typeof(C1CurrencyInput), "C1NumericInput.C1CurrencyInput.png")]
	[DefaultEvent("ValueChanged")]
	[DefaultProperty("Value")]
	public class C1CurrencyInput : C1NumericInput
	{
		#region constructors
		public C1CurrencyInput()		: base()		
		{
		}

        internal C1CurrencyInput(string key)
            : base(key)
		{
		}
		#endregion

		#region private properties

        /// <summary>
        /// The Currency type also reaches the client text provider script, so client-side input
        /// uses the same currency rules as the server.
        /// </summary>
        internal override C1NumericControlType NumericType
        {
            get
            {
                return C1NumericControlType.Currency;
            }
        }

        #endregion
    }
}
