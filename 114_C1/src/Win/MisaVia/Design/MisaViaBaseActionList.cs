/*
 * Gives the derived action lists a single write path: a property is set by name through
 * TypeDescriptor. The write happens only if designer.CheckForChange allows it, and
 * designer.PropertyChanged is then notified. The returned bool lets callers refresh only after an
 * applied change.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace C1.Win.MisaVia.Design
{
	internal class MisaViaBaseActionList : BaseDesignerActionList
	{
		protected Control _control;

		public MisaViaBaseActionList(BaseDesigner relatedDesigner, Control schedule) : base(relatedDesigner)
		{
			_control = schedule;
		}

		internal PropertyDescriptor GetProperty(object obj, string propname)
		{
			return TypeDescriptor.GetProperties(obj)[propname];
		}

		internal virtual bool SetProperty(string propname, object val)
		{
			return SetProperty(_control, propname, val);
		}

		internal bool SetProperty(object obj, string propname, object val)
		{
			// Asks about the owning Component even when obj is a sub-object such as a theme.
			bool res = designer.CheckForChange(Component);
			if (res)
			{
				PropertyDescriptor prop = GetProperty(obj, propname);
				prop.SetValue(obj, val);
				designer.PropertyChanged(obj, prop);
			}
			return res;
		}
	}
}
