using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Web.UI.Design.UITypeEditors
{
	/// <summary>
	/// Written from its callers (the calendar's WebSchedule property and the calendar designer's action list): a
	/// drop-down of the IDs of the web schedules on the page, the first entry empty (no schedule). A web schedule is
	/// a control with the CalendarInfo that the calendar reads of it (C1Calendar.GetWebSchedule).
	/// </summary>
	public class MisaViaEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService editorService = provider == null ? null : (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (context == null || context.Container == null || editorService == null)
				return value;

			ListBox list = new ListBox();
			list.BorderStyle = BorderStyle.None;
			list.Items.Add(string.Empty);
			foreach (IComponent component in context.Container.Components)
			{
				System.Web.UI.Control control = component as System.Web.UI.Control;
				if (control != null && !string.IsNullOrEmpty(control.ID) && control.GetType().GetProperty("CalendarInfo") != null)
					list.Items.Add(control.ID);
			}
			list.SelectedItem = value as string ?? string.Empty;
			object picked = value;
			list.SelectedIndexChanged += delegate { picked = list.SelectedItem ?? value; editorService.CloseDropDown(); };
			editorService.DropDownControl(list);
			return picked;
		}
	}
}
