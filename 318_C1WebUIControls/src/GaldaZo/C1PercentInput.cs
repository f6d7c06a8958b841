/*
 * Percent flavour of the numeric input. It only switches NumericType, so the culture's percent
 * symbol, separators and patterns apply to display and parsing. The value itself is shown
 * unscaled.
 */
using System.ComponentModel;
using System.Web.UI;
using System.Drawing;
using C1.Web.UI.Localization;

namespace C1.Web.UI.Controls.GaldaZo
{
    /// <summary>
    /// The input control that allows to limit user input to a percentage values.
    /// </summary>
    [LicenseProvider()]
	[ToolboxData("<{0}:C1PercentInput runat=server " + 
		" Height=\"22px\" Width=\"155px\"></{0}:C1PercentInput>")]
	[ToolboxBitmap(typeof(C1PercentInput), "C1NumericInput.C1PercentInput.png")]
	[DefaultEvent("ValueChanged")]
	[DefaultProperty("Value")]
	public class C1PercentInput : C1NumericInput
	{
		#region constructors

		public C1PercentInput()		: base()		
		{
		}

        internal C1PercentInput(string key)
            : base(key)
		{
		}
		#endregion

		#region private properties

        internal override C1NumericControlType NumericType
        {
            get
            {
                // Percent rules reach the client text provider as well, keeping client-side input
                // consistent with server formatting.
                return C1NumericControlType.Percent;
            }
        }

        #endregion

    }
}
