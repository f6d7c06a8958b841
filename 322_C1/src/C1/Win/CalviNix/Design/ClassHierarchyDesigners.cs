using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Design;



using C1.Win.CalviNix;
using C1.Win.CalviNix.Localization;
using C1.Win.CalviNix.Design;
using C1.Util.Design;
using C1.Util.Licensing;

namespace C1.Win.CalviNix.Design
{
	internal class ModifierKeysConverter : KeysConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				// The text for Keys.None is taken from the converter itself, so the trimming below
				// follows the culture's wording.
				string keyNone = base.ConvertTo(context, culture, Keys.None, destinationType) as string;
				string result = base.ConvertTo(context, culture, value, destinationType) as string;

				// Remove "+None" from modifier keys display.
				int idx = result.LastIndexOf(keyNone);
				// idx > 0 keeps a value that is just None intact; idx - 1 also drops the separator
				// before it. For example "Ctrl+None" becomes "Ctrl".
				if (idx > 0) result = result.Substring(0, idx - 1);

				// Must swap "+" to " | " to prevent the actual
				// plus keys from being identified as a modifier key.
				result = result.Replace("+", " | ");

				return result;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>
	/// Used for editing modifier keys combination.
	/// </summary>
	internal class ModifierKeysEditor : UITypeEditor
	{
		/// <summary>
		/// Gets the editor style used by the <see cref="EditValue"/> method.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		/// <summary>
		/// Indicates whether the value of the specified object can be
		/// modified using the object's value's user interface type editor.
		/// </summary>
		public override bool IsDropDownResizable
		{
			get { return false; }
		}

		/// <summary>
		/// Edits the specified value using the specified properties and
		/// user interface type editor.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="provider"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Missing context, provider or value returns the value unchanged, and so does a
			// non-Keys value below.
			if (context == null || provider == null || value == null)
				return value;

			// Get interface reference
			IWindowsFormsEditorService svc = provider.GetService(
				typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

			if (svc == null || value.GetType() != typeof(Keys))
				return value;

			// The control is disposed once the dropdown closes; its value is read before that.
			using (ModifierKeysEditorControl mkCtrl = new ModifierKeysEditorControl())
			{
				// Set control value
				mkCtrl.Modifiers = (Keys)value;

				// Show dropdown control
				svc.DropDownControl(mkCtrl);

				// Return control value
				return mkCtrl.Modifiers;
			}
		}
	}

	/// <summary>
	/// Defines a UI type editor control for use in a modifier keys UITypeEditor.
	/// Provides a simple interface for setting any key (except Menu) as modifier keys.
	/// </summary>
	internal class ModifierKeysEditorControl : Control
	{
		/// <summary>
		/// The control's variables.
		/// </summary>
		CheckBox _ctrl = new CheckBox();
		CheckBox _shift = new CheckBox();
		CheckBox _alt = new CheckBox();

		/// <summary>
		/// The constructor.  Initializes the control's subcontrols.
		/// </summary>
		public ModifierKeysEditorControl()
		{
			Padding padding = new Padding(4, 0, 0, 0);
			_ctrl.Text = Keys.Control.ToString();
			_ctrl.Dock = DockStyle.Top;
			_ctrl.Padding = padding;

			_shift.Text = Keys.Shift.ToString();
			_shift.Dock = DockStyle.Top;
			_shift.Padding = padding;

			_alt.Text = Keys.Alt.ToString();
			_alt.Dock = DockStyle.Top;
			_alt.Padding = padding;

			// With Dock Top the last control added sits highest, so this order shows Control,
			// Shift, Alt from top to bottom.
			Controls.Add(_alt);
			Controls.Add(_shift);
			Controls.Add(_ctrl);

			// Sized to the widest box and the three heights stacked, so the dropdown fits exactly;
			// it is not resizable.
			Size = new Size(Math.Max(_alt.Width, Math.Max(_shift.Width, _ctrl.Width)),
				_alt.Height + _shift.Height + _ctrl.Height);
		}

		/// <summary>
		/// Gets or sets the currently selected modifiers from the check boxes.
		/// </summary>
		public Keys Modifiers
		{
			get
			{
				Keys keys = Keys.None;

				if (_ctrl.Checked)
					keys |= Keys.Control;
				if (_shift.Checked)
					keys |= Keys.Shift;
				if (_alt.Checked)
					keys |= Keys.Alt;
				return keys;
			}
			set
			{
				// Only these three flags are read; any other bits in the value are dropped when
				// Modifiers is read back.
				_ctrl.Checked = (value & Keys.Control) != 0;
				_shift.Checked = (value & Keys.Shift) != 0;
				_alt.Checked = (value & Keys.Alt) != 0;
			}
		}
	}
	/// <summary>
	/// Designer for the C1NavBar Panels collection.  The collection 
	/// editor is attached to the Panels property of the C1NavBar.
	/// </summary>
	internal class NavBarPanelsEditor : CollectionEditor
	{
		//--------------------------------------------------------------
		#region Constructor

		public NavBarPanelsEditor(Type type) : base(type)
		{
		}
		#endregion
		//--------------------------------------------------------------
		#region Methods

		/// <summary>
		/// This is the only item that can be created in the
		/// collection editor, so no array is necessary.
		/// </summary>
		/// <returns></returns>
		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(C1NavBarPanel) };
		}

		protected override object SetItems(object editValue, object[] value)
		{
			C1NavBarPanel.PanelCollection epc = editValue as C1NavBarPanel.PanelCollection;
			if (epc != null)
			{
				// The update is batched so the collection sees one change for the whole set of
				// items instead of one per item.
				epc.BeginUpdate();
			}
			// If the base call throws, EndUpdate is not reached.
			object o = base.SetItems (editValue, value);
			if (epc != null)
			{
				epc.EndUpdate();
			}
			return o;
		}
		#endregion
	}
}
