using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.DorviRoBase
{
	// drop-down flag choice editor
	internal class FlagsEditor : UITypeEditor
	{
		/// <summary>
		/// Set on every EditValue call and read by the key handler to close the drop-down.
		/// </summary>
		private IWindowsFormsEditorService es;  // editor service
		private CheckedListBox lb;                         // checked item drop-down list
		/// <summary>
		/// Set by Escape while the drop-down is open; when true, EditValue leaves the property
		/// unchanged.
		/// </summary>
		private bool reject;   // flag: if user canceled dropdown

		// constructor creates drop-down and populates it
		public FlagsEditor()
		{
			// create drop-down
			lb = new CheckedListBox();
			lb.BorderStyle = BorderStyle.None;
			lb.CheckOnClick = true;
			lb.ThreeDCheckBoxes = false;
			lb.KeyPress += new KeyPressEventHandler(lb_KeyPress);
			lb.ItemCheck += new ItemCheckEventHandler(lb_ItemCheck);
			lb.Sorted = true;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
		{
			// return proper editor style
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext ctx,
			IServiceProvider provider, object value)
		{
			// get editor service
			this.es = (IWindowsFormsEditorService)provider.GetService
				(typeof(IWindowsFormsEditorService));
			if (this.es == null)
				// no service - edit value where it sits
				return value;

			// populate list
			lb.Items.Clear();
			ICollection enumVals;
			// Standard values from the converter take priority, so a converter can limit which
			// flags are offered.
			if (ctx.PropertyDescriptor.Converter.GetStandardValuesSupported())
				enumVals = ctx.PropertyDescriptor.Converter.GetStandardValues();
			else
				enumVals = Enum.GetValues(ctx.PropertyDescriptor.PropertyType);
			foreach(object val in enumVals) 
			{
				// A zero flag would always count as checked (value & 0 == 0), so it is left out of
				// the list.
				if (Convert.ToInt32(val) == 0)
					continue;
				CheckState cs = 
					((((int)value & ((int)val)) == (int)val) ? CheckState.Checked : CheckState.Unchecked);
				lb.Items.Add(val, cs);
			}

			// show drop-down control and wait till it closes
			reject = false;
			// Blocks until the drop-down closes, either from a key handler or from focus loss.
			es.DropDownControl(lb);

			// process results of selection, but only if user didn't cancel
			if (!reject) 
			{
				int flags = 0;
				foreach(object o in lb.CheckedItems)
				{
					flags |= (int)o;
				}
				// Flags are combined as int, so the enum type must fit in Int32.
				object newValue = Enum.ToObject(ctx.PropertyDescriptor.PropertyType, flags);
				// The value is written straight to the property here; the returned value is the
				// old one, so the grid does not assign it again.
				ctx.PropertyDescriptor.SetValue(ctx.Instance, newValue);
				if ((int)newValue != (int)value && ctx != null)
					if (ctx.OnComponentChanging())
						ctx.OnComponentChanged();
			}
			return value;
		}

		private void lb_KeyPress(object sender, KeyPressEventArgs e)
		{
			switch (e.KeyChar) 
			{
				// Escape marks the edit as rejected and then closes the drop-down just as Enter
				// does.
				case (char)(int)Keys.Escape:
					// reject change
					reject = true;
					// fall through to end editing
					goto case (char)(int)Keys.Enter;
				case (char)(int)Keys.Enter:
					// end editing
					if (es != null)
						es.CloseDropDown();
					break;
			}
		}

		// lock-out flag so that ItemCheck event won't fire recursively
		bool busy = false;
		/// <summary>
		/// A composite item (several bits) ends up checked only when all its bits are set. Checking
		/// B when A|B is present also checks the composite.
		/// </summary>
		private void lb_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (!busy) 
			{
				// SetItemChecked below raises ItemCheck again; this flag ignores those nested
				// calls.
				busy = true;

				// mask out impossible choices based on what's currently checked
				int flags = 0;
				// The item being changed is skipped because its check state is not yet updated
				// when ItemCheck fires.
				for (int i = 0; i < lb.Items.Count; ++i)
					if (i != e.Index && lb.GetItemChecked(i))
						flags |= (int)lb.Items[i];

				// set or clear flag that has changed
				if (e.NewValue == CheckState.Checked)
					flags |= (int)lb.Items[e.Index];
				else
					flags &= ~((int)lb.Items[e.Index]);

				// fix checks in rest of items
				for (int i = 0; i < lb.Items.Count; ++i)
				{
					bool check = ((flags & (int)lb.Items[i]) == (int)lb.Items[i]);
					lb.SetItemChecked(i, check);
				}

				busy = false;
			}
		}
	}
}
