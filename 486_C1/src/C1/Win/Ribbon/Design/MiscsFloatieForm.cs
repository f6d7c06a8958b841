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
		private readonly CheckBox[] _boxes;

		public MiscsFloatieForm(Component component)
		{
			_component = component;
			labFormCaption.Text = Localization.DesignStrings.MiscStrings.MiscSettings;
			_boxes = SettingBoxes.Create(component, Settings, panelContent, SetValue);
		}

		/// <summary>The check box of a setting ("Enabled", "Visible").</summary>
		internal CheckBox this[string setting]
		{
			get { return _boxes[Array.IndexOf(Settings, setting)]; }
		}

		protected override void RefreshControlsValues()
		{
			SettingBoxes.Load(_boxes, Settings, GetValue);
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

	/// <summary>
	/// The check boxes of a component's bool settings, one a setting, shown only where the component has the
	/// property; the floatie forms of both design hubs (MiscsFloatieForm, FloatieTarget) build and load them here.
	/// </summary>
	internal static class SettingBoxes
	{
		/// <summary>Adds a check box a setting to <paramref name="panel"/>; a change of one calls <paramref name="set"/>.</summary>
		internal static CheckBox[] Create(Component component, string[] settings, Control panel, Action<string, object> set)
		{
			CheckBox[] boxes = new CheckBox[settings.Length];
			for (int i = 0; i < settings.Length; i++)
			{
				CheckBox box = new CheckBox();
				box.Text = settings[i];
				box.AutoSize = true;
				box.Location = new Point(8, 8 + i * 22);
				box.Visible = TypeDescriptor.GetProperties(component)[settings[i]] != null;
				string name = settings[i];
				box.CheckedChanged += delegate { set(name, box.Checked); };
				boxes[i] = box;
				panel.Controls.Add(box);
			}
			return boxes;
		}

		/// <summary>Checks each box as its setting's value (read by <paramref name="get"/>) is.</summary>
		internal static void Load(CheckBox[] boxes, string[] settings, Func<string, object> get)
		{
			for (int i = 0; i < settings.Length; i++)
			{
				object value = get(settings[i]);
				if (value is bool)
					boxes[i].Checked = (bool)value;
			}
		}
	}
}
