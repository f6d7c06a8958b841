/*
 * Offers three fixed format strings as a choice list; each one formats argument 0 as month and
 * year.
 */
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;

namespace C1.Web.UI.Design
{
	class MonthViewTitleConverter : StringListConverter
	{
		public MonthViewTitleConverter()
		{
			SetList(false, new string[] { "{0:MMMM yyyy}", "{0:MMM yyyy}", "{0:MM-yyyy}" });
		}
	}

}
