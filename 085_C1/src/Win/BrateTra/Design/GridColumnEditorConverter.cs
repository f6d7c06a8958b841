using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections;
using System.Globalization;
using System.ComponentModel.Design;

namespace C1.Win.BrateTra.Design
{
	// provide a list of Control-s from Container when editing GridEditor
	internal class GridColumnEditorConverter : TypeConverter
	{
		// implementation

		private const string _DEFAULT = "(default)";

		public override bool CanConvertFrom(ITypeDescriptorContext ctx, Type type)
		{
			if (type == typeof(string))
				return true;
			return base.CanConvertFrom(ctx, type);
		}

		public override object ConvertFrom(ITypeDescriptorContext ctx, CultureInfo ci, object value)
		{
			if (value is string)
			{
				// The "(default)" text stands for no custom editor, so it maps back to null rather
				// than to a control lookup.
				if ((string)value == _DEFAULT)
					return null;

				// Assumes the property is edited on a Column; any other instance throws an invalid
				// cast here.
				Column col = (Column)ctx.Instance;
				BrateTraBase flex = col.Grid;
				// An unknown name yields null, which the grid reads the same as "(default)".
				return GetControl(flex, (string)value);
			}

			return base.ConvertFrom(ctx, ci, value);
		}

		public override bool CanConvertTo(ITypeDescriptorContext ctx, Type type)
		{
			if (type == typeof(string))
				return true;
			return base.CanConvertTo(ctx, type);
		}
		public override object ConvertTo(ITypeDescriptorContext ctx, CultureInfo ci, object value, Type type)
		{
			if (type == typeof(string))
			{
				// A null editor shows as "(default)", matching the null entry added to the
				// standard values list.
				if (value == null)
					return _DEFAULT;
				if (value is Control)
					return ((Control)value).Name;
				if (value is string)
					return value;
			}

			return base.ConvertTo(ctx, ci, value, type);
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext ctx)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext ctx)
		{
			// Exclusive: the user can only pick from the list, so typed names never reach
			// ConvertFrom unchecked.
			return true;
		}

		public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext ctx)
		{
			Column col = ctx.Instance as Column;
			if (col == null)
			{
				// Returning null leaves the property grid with no drop-down list for this
				// instance.
				Trace.WriteLine("wrong/invalid instance: "+ ctx.Instance.ToString());
				return null;
			}

			BrateTraBase flex = col.Grid;
			return GetStandardValues(flex);
		}

		internal TypeConverter.StandardValuesCollection GetStandardValues(BrateTraBase host)
		{
			ArrayList list = new ArrayList();
			foreach (Control ctl in GetControls(host))
				list.Add(ctl);

			// add NULL value for default grid editor
			list.Add(null);

			// sort
			Array arr = list.ToArray();
			// The comparer names null "(default)", so null sorts by that text among the control
			// names.
			Array.Sort(arr, 0, arr.Length, ControlNameComparer.Instance);

			return new System.ComponentModel.TypeConverter.StandardValuesCollection(arr);
		}

		// sorts items by control name, null items are named (default)
		private class ControlNameComparer : IComparer
		{
			private static ControlNameComparer _instance = new ControlNameComparer();

			public static ControlNameComparer Instance
			{
				get { return _instance; }
			}

			public int Compare(object x, object y)
			{
				string s1 = (x is Control) ? ((Control)x).Name : _DEFAULT;
				string s2 = (y is Control) ? ((Control)y).Name : _DEFAULT;
				// Ordinal case-sensitive comparison under the invariant culture keeps the order
				// stable across locales.
				return string.Compare(s1, s2, false, CultureInfo.InvariantCulture);
			}
		}

		internal static Control GetControl(BrateTraBase flex, string ctlName)
		{
			if (ctlName == _DEFAULT)
				return null;
			foreach (Control ctl in GetControls(flex))
				if (ctl.Name == ctlName)
					return ctl;

			// look for control outside this container (can happen in runtime)
			if (flex.Site is ISite)
			{
				IReferenceService refSvc = (IReferenceService)flex.Site.GetService(typeof(IReferenceService));
				if (refSvc != null)
				{
					object o = refSvc.GetReference(ctlName);
					if (o is Control) return (Control)o;
				}
			}

			return null;
		}

		public static IList GetControls(BrateTraBase flex)
		{
			ArrayList list = new ArrayList();

			// host is sited: get controls from reference service
			if (flex.Site is ISite)
			{
				IReferenceService refSvc = (IReferenceService)flex.Site.GetService(typeof(IReferenceService));
				if (refSvc != null)
				{
					// get all controls in the container
					foreach(object o in refSvc.GetReferences())
						if (IsGridEditor(o, list))
							list.Add((Control)o);
					return list;
				}
			}

			// host is not sited: get all controls recursively
			flex = flex.Core.Owner;
			Control c = flex.Parent;

			// find the form and the container
			IContainer container = flex.Container;
			// Stops at the first Form ancestor; if none exists, c ends null and the container
			// branch is used instead.
			while (c != null && !(c is Form))
			{
				// get container
				if (c.Container != null)
					container = c.Container;

				// next control
				c = c.Parent;
			}

			// and collect all controls
			if (c != null)
			{
				AddControls(c, list);
			}
			else if (container != null)
			{
				AddControls(container, list);
			}

			return list;
		}

		// add grid editor candidates among the control and its children,
		// returns true if any control was added
		private static bool AddControls(Control ctl, ArrayList list)
		{
			bool found = false;
			// Children are visited first, so the deepest qualifying controls win over their
			// parents.
			if (ctl.Controls != null && ctl.Controls.Count > 0)
			{
				foreach (Control c in ctl.Controls)
					found |= AddControls(c, list);
			}
		
			// include control itself if none of its sub-controls was added.
			if (!found && IsGridEditor(ctl, list))
			{
				list.Add(ctl);
				found = true;
			}

			return found;
		}

		// add named controls from the container and from nested containers
		private static void AddControls(IContainer container, ArrayList list)
		{
			ArrayList check = new ArrayList();
			AddControls(container, list, check);
		}

		private static void AddControls(IContainer container, ArrayList list, ArrayList check)
		{
			// avoid potential loop
			if (check.Contains(container))
				return;
			check.Add(container);

			foreach (object o in container.Components)
			{
				Control ctl = o as Control;
				if (ctl != null)
				{
					// Do not check o.Site here, because sited containers loops are 
					// happening in runtime also, causing StackOverflow exception
					if ((ctl.Name != null) && (ctl.Name.Length > 0) && !(ctl is Form) && !list.Contains(ctl))
						list.Add(ctl);

					// also look in the control's container
					if (ctl.Container != null)
						AddControls(ctl.Container, list, check);
				}
			}
		}

		// filter controls: remove non-candidates for grid editors
		private static bool IsGridEditor(object obj, IList list)
		{
			// is a control?
			Control ctl = obj as Control;
			if (ctl == null)
				return false;

			// not a form/grid
			if (ctl is Form || ctl is BrateTraBase)
				return false;

			// not a containter
			if (ctl is Panel || ctl is TabControl || ctl is TabPage || ctl is GroupBox)
				return false;

			// not in the list already
			if (list.Contains(ctl))
				return false;

			// should have a name
			if (ctl.Name == null || ctl.Name.Length == 0)
				return false;

			// NOT if one of the child controls passes the test
			foreach(Control c in ctl.Controls)
				if (IsGridEditor(c, list))
					return false;

			return true;
		}
	}
}
