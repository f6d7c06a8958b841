// Written from their callers (the item, group, group caption and tool bar floatie owners of the ServiceHolder hub,
// src/C1/Win/Ribbon/Design): what they name and no part of this assembly holds. The event data of an item made from
// XML on a paste (ItemDeserializedEventArgs, raised by the ribbon or status bar through RaiseItemDeserialized), the
// floatie forms of a progress bar's and a track bar's settings (the int settings of the item, each set through its
// property so that the change service records it, on the pattern of MiscsFloatieForm), and the model members the
// owners call under other names: the group's content and caption elements, the item's own group, whether the item
// takes an image (it has an IconSet), the control's root element. The written ribbon has no simplified mode, so no
// group hides items in it.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Ribbon
{
	/// <summary>The data of the ItemDeserialized event: the item just made from XML (a pasted one).</summary>
	public class ItemDeserializedEventArgs : EventArgs
	{
		private readonly RibbonItem _item;

		public ItemDeserializedEventArgs(RibbonItem item)
		{
			_item = item;
		}

		/// <summary>Gets the item.</summary>
		public RibbonItem Item
		{
			get { return _item; }
		}
	}
}

namespace C1.Win.Ribbon.Design
{
	/// <summary>The int settings of an item that the item has, each in an up-down box set through its property.</summary>
	internal abstract class NumericSettingsFloatieForm : BaseFloatieForm
	{
		private readonly string[] _settings;
		private readonly NumericUpDown[] _boxes;
		private readonly bool[] _has;

		protected NumericSettingsFloatieForm(Component component, string caption, string[] settings)
		{
			_component = component;
			_settings = settings;
			_boxes = new NumericUpDown[settings.Length];
			_has = new bool[settings.Length];
			labFormCaption.Text = caption;
			int y = 8;
			for (int i = 0; i < settings.Length; i++)
			{
				string name = settings[i];
				NumericUpDown box = new NumericUpDown();
				box.Minimum = int.MinValue;
				box.Maximum = int.MaxValue;
				box.Width = 70;
				box.Location = new Point(110, y);
				_has[i] = TypeDescriptor.GetProperties(component)[name] != null;
				box.Visible = _has[i];
				if (_has[i])
				{
					Label label = new Label();
					label.Text = name;
					label.AutoSize = true;
					label.Location = new Point(8, y + 3);
					panelContent.Controls.Add(label);
					y += 26;
				}
				box.ValueChanged += delegate { if (!UpdateLocked) SetValue(name, (int)box.Value); };
				_boxes[i] = box;
				panelContent.Controls.Add(box);
			}
		}

		/// <summary>The up-down box of a setting.</summary>
		internal NumericUpDown this[string setting]
		{
			get { return _boxes[Array.IndexOf(_settings, setting)]; }
		}

		protected override void RefreshControlsValues()
		{
			BeginUpdate();
			try
			{
				for (int i = 0; i < _settings.Length; i++)
				{
					object value = _has[i] ? GetValue(_settings[i]) : null;
					if (value is int)
						_boxes[i].Value = (int)value;
				}
			}
			finally
			{
				EndUpdate();
			}
		}

		protected override bool RefreshControlsState()
		{
			for (int i = 0; i < _settings.Length; i++)
				if (_has[i] && CanResetValue(_settings[i]))
					return true;
			return false;
		}

		protected override void ResetValuesToDefault()
		{
			for (int i = 0; i < _settings.Length; i++)
				if (_has[i])
					ResetValue(_settings[i]);
		}
	}

	/// <summary>The settings of a progress bar: its range, value and width.</summary>
	internal class ProgressBarFloatieForm : NumericSettingsFloatieForm
	{
		public ProgressBarFloatieForm(RibbonProgressBar progressBar)
			: base(progressBar, Localization.DesignStrings.MiscStrings.MiscSettings, new string[] { "Minimum", "Maximum", "Value", "Width" })
		{
		}
	}

	/// <summary>The settings of a track bar: its range, value, steps, ticks, width and the repeat of its buttons.</summary>
	internal class TrackBarFloatieForm : NumericSettingsFloatieForm
	{
		public TrackBarFloatieForm(RibbonTrackBar trackBar)
			: base(trackBar, Localization.DesignStrings.MiscStrings.MiscSettings,
				new string[] { "Minimum", "Maximum", "Value", "StepFrequency", "TickFrequency", "Width", "ButtonPressDelay", "ButtonPressInterval" })
		{
		}
	}

	/// <summary>The members the item and group floatie owners call on the model under other names.</summary>
	internal static class FloatieOwnerNames
	{
		extension(RibbonItem item)
		{
			/// <summary>The group that holds the item directly, or null.</summary>
			internal RibbonGroup GroupDirect
			{
				get { return item.Owner as RibbonGroup; }
			}
		}

		extension(XRibbonElement element)
		{
			/// <summary>True if the item shows an image the designer can change (it has an icon set).</summary>
			internal bool SupportsImageProperty()
			{
				return element.Item != null && TypeDescriptor.GetProperties(element.Item)["IconSet"] != null;
			}
		}

		extension(XRibbonGroup group)
		{
			/// <summary>The group's caption.</summary>
			internal Element LabelArea
			{
				get { return group.LabelElement; }
			}

			/// <summary>The area of the group's items, above its caption.</summary>
			internal Element ContentArea
			{
				get { return group.ContentElement; }
			}

			/// <summary>The written ribbon has no simplified mode: no group hides items in it.</summary>
			internal bool IsSimplifiedWithHiddenItems
			{
				get { return false; }
			}
		}

		extension(RibbonControlBase control)
		{
			/// <summary>The root of the control's element tree.</summary>
			internal Element Element
			{
				get
				{
					C1Ribbon ribbon = control as C1Ribbon;
					if (ribbon != null)
						return ribbon.RootElement;
					C1StatusBar bar = control as C1StatusBar;
					return bar == null ? null : bar.XStatusBar;
				}
			}
		}

		extension(IRibbonControl control)
		{
			/// <summary>Raises the ribbon's or the status bar's ItemDeserialized event.</summary>
			internal void RaiseItemDeserialized(ItemDeserializedEventArgs e)
			{
				C1Ribbon ribbon = control as C1Ribbon;
				if (ribbon != null)
					ribbon.OnItemDeserialized(e);
				C1StatusBar bar = control as C1StatusBar;
				if (bar != null)
					bar.OnItemDeserialized(e);
			}
		}
	}
}
