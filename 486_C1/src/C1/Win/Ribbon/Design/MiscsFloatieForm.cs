// Written from its callers (the floatie owners' "misc settings" button: new MiscsFloatieForm(component), shown by
// IRibbonDesigner.ShowFloatieForm): the floatie form of an item's miscellaneous settings stood in no part. It shows
// the component's Enabled and Visible settings, those of them it has, and sets each through its property, so the
// change service records the edit; the reset link puts them back to their defaults.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Ribbon.Design
{
	internal class MiscsFloatieForm : BaseFloatieForm
	{
		private static readonly string[] Settings = new string[] { "Enabled", "Visible" };
		private readonly CheckBox[] _boxes = new CheckBox[Settings.Length];

		public MiscsFloatieForm(Component component)
		{
			_component = component;
			labFormCaption.Text = Localization.DesignStrings.MiscStrings.MiscSettings;
			for (int i = 0; i < Settings.Length; i++)
			{
				CheckBox box = new CheckBox();
				box.Text = Settings[i];
				box.AutoSize = true;
				box.Location = new Point(8, 8 + i * 22);
				box.Visible = TypeDescriptor.GetProperties(component)[Settings[i]] != null;
				string name = Settings[i];
				box.CheckedChanged += delegate { SetValue(name, box.Checked); };
				_boxes[i] = box;
				panelContent.Controls.Add(box);
			}
		}

		/// <summary>The check box of a setting ("Enabled", "Visible").</summary>
		internal CheckBox this[string setting]
		{
			get { return _boxes[Array.IndexOf(Settings, setting)]; }
		}

		protected override void RefreshControlsValues()
		{
			for (int i = 0; i < Settings.Length; i++)
			{
				object value = GetValue(Settings[i]);
				if (value is bool)
					_boxes[i].Checked = (bool)value;
			}
		}

		protected override bool RefreshControlsState()
		{
			foreach (string setting in Settings)
				if (CanResetValue(setting))
					return true;
			return false;
		}

		protected override void ResetValuesToDefault()
		{
			foreach (string setting in Settings)
				ResetValue(setting);
		}
	}
}
