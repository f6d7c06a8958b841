/*
 * Holds the picker's DateElements in a ColumnPanel. All instances share one static style (vertical
 * padding, 2-pixel child spacing, window background, near alignment), and each keeps a reference
 * to its owning DateListPicker. GetElements returns a new ElementList built with null.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;

using C1.Framework;

namespace C1.Win.MisaVia.UI
{
	internal class DateListPickerDropDownPane : ColumnPanel
	{
		private DateListPicker _ownerDropDown;
		private static Style _st;

		static DateListPickerDropDownPane()
		{
			_st = new Style();
			_st.Padding = new Thickness(0, 3);
			_st.ChildSpacing = new System.Drawing.Size(2, 2);
			_st.BackBrush = SystemBrushes.Window;
			_st.HorizontalAlignment = Alignment.Near;
		}

		internal DateListPickerDropDownPane(DateListPicker ownerMonthPicker)
		{
			SetFlags(default(ElementFlags), true);
			this.Style = _st;
			this._ownerDropDown = ownerMonthPicker;
		}

		internal DateListPicker OwnerDropDown
		{
			get
			{
				return this._ownerDropDown;
			}
		}

		internal static ElementList GetElements()
		{
			return new ElementList(null);
		}
	}
}
