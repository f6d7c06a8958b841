/*
 * Displays and edits modifier-key values. The converter reuses KeysConverter's text, cuts off the
 * trailing part produced for Keys.None and joins the modifiers with " | ". The editor drops down a
 * small control with Ctrl, Shift and Alt checkboxes; the checked boxes become the returned Keys
 * value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using C1.Util;
using C1.Win.CalviNix.Design.Design;
using C1.Win.CalviNix.Design.Forms;
using C1.Win.CalviNix;
using C1.Win.CalviNix.Localization.Design.Properties;

namespace C1.Win.CalviNix.Design
{
	#region ModifierKeysConverter
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
	internal class ModifierKeysConverter : KeysConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				// The text for Keys.None is looked up so the same ending can be cut off the
				// value's text. If the base gives "Ctrl+Shift+None", the cut at the last match
				// also drops the '+' before it, leaving "Ctrl+Shift", which is then shown as "Ctrl
				// | Shift".
				string noKeystring = base.ConvertTo(context, culture, Keys.None, destinationType) as string;
				string keystring = base.ConvertTo(context, culture, value, destinationType) as string;
				// remove the "None" part
				int lastindex = keystring.LastIndexOf(noKeystring);
				// A match at index 0 means the whole text is the None text, and that text is kept.
				if (lastindex > 0)
					keystring = keystring.Substring(0, lastindex - 1);
				// replace '+' with ' | ' to make things more readable
				keystring = keystring.Replace("+", " | ");
				return keystring;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
	#endregion

	#region ModifierKeysEditor
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
	internal class ModifierKeysEditor : UITypeEditor
	{
        /// <summary>
        /// Gets the editor style used by the EditValue method.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that can be used to gain additional context information. </param>
        /// <returns>
        /// A UITypeEditorEditStyle that indicates the mechanism this editor should use should be used to edit a value. 
        /// </returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Always a drop-down, whatever the context.
			return UITypeEditorEditStyle.DropDown;
		}

		public override bool IsDropDownResizable
		{
			get { return false; }
		}

        /// <summary>
        /// Edits the value.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="provider">The provider.</param>
        /// <param name="value">The value.</param>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Missing context, provider or value returns the value unchanged.
            if (context == null || provider == null || value == null)
                return value;

            System.Windows.Forms.Design.IWindowsFormsEditorService service = provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService)) as System.Windows.Forms.Design.IWindowsFormsEditorService;
            if (service == null)
                return value;

            // Only values whose exact type is Keys are edited; anything else passes through
            // untouched.
            if (value.GetType() != typeof(Keys))
                return value;

            // The result is read from the control before the using block disposes it.
            using (ModifierKeysEditorControl content = new ModifierKeysEditorControl())
            {
                content.Modifiers = (Keys)value;
                service.DropDownControl(content);
                return content.Modifiers;
            }
        }
    }

	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
	internal class ModifierKeysEditorControl : Control
	{
		private CheckBox _ctrl = new CheckBox();
		private CheckBox _shift = new CheckBox();
		private CheckBox _alt = new CheckBox();

		public ModifierKeysEditorControl()
		{
			Padding pad = new Padding(4, 0, 0, 0);
			_ctrl.Text = Keys.Control.ToString();
			_ctrl.Dock = DockStyle.Top;
			_ctrl.Padding = pad;
			_shift.Text = Keys.Shift.ToString();
			_shift.Dock = DockStyle.Top;
			_shift.Padding = pad;
			_alt.Text = Keys.Alt.ToString();
			_alt.Dock = DockStyle.Top;
			_alt.Padding = pad;

			// Added in reverse, so that with Dock Top the boxes appear as Ctrl, Shift, Alt from
			// the top.
			this.Controls.Add(_alt);
			this.Controls.Add(_shift);
			this.Controls.Add(_ctrl);

			// Width is the widest checkbox; height is the sum of all three heights.
			this.Size = new Size(Math.Max(_alt.Width, Math.Max(_shift.Width, _ctrl.Width)),
							_alt.Height + _shift.Height + _ctrl.Height);
		}

		public Keys Modifiers
		{
			get
			{
				// Built only from the three boxes, so any key code in the incoming value is
				// dropped. For example, Control|Alt|A comes back as Control|Alt.
				Keys mods = Keys.None;
				if (_ctrl.Checked) mods |= Keys.Control;
				if (_shift.Checked) mods |= Keys.Shift;
				if (_alt.Checked) mods |= Keys.Alt;
				return mods;
			}
			set
			{
				// Each box is checked when its modifier bit is set in the value; all other bits
				// are ignored.
				_ctrl.Checked = (value & Keys.Control) != 0;
				_shift.Checked = (value & Keys.Shift) != 0;
				_alt.Checked = (value & Keys.Alt) != 0;
			}
		}
	}
	#endregion
}
