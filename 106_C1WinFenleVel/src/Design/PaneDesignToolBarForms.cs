// Written from their caller (plan106.md P5, package dforms-a): 106's src/Design ToolStripItemGlyph opens these four
// property forms of a tool bar item (its text, image, misc and layout properties) as the glyph's floatie drop-down.
// They stand in no part; each follows 106's ToolBarItemColorForm over 418's ToolBarItemBaseForm: the caption names
// the item's preview action, each editor writes its property of the item through _setPropertyValue (one undoable
// change), the Reset link restores the form's properties, and the editors show the item's live values.
using System;
using System.Drawing;
using System.Windows.Forms;
using C1PrintPreviewControl = C1.Win.FenleVel.C1PrintPreviewControl;

namespace C1.Win.FenleVel.Design
{
	internal partial class DropDownFormBase
	{
		/// <summary>
		/// Fills a tool strip's combo box with an enumeration's values and selects the value of the component's property
		/// (418's ToolBarItemBaseForm.EnumValue_ComboInit for tool strip combos).
		/// </summary>
		public static void EnumValue_ComboInit(object component, ToolStripComboBox combo, Type enumType, string propName)
		{
			EnumValue_ComboInit(component, combo.ComboBox, enumType, propName);
		}
	}

	/// <summary>
	/// A tool bar item's form over a list of its properties: one row (label and editor) a property.
	/// </summary>
	internal abstract class ToolBarItemPropertiesForm : ToolBarItemBaseForm
	{
		private readonly TableLayoutPanel _table = new TableLayoutPanel();
		private readonly string[] _propNames;
		private readonly Control[] _editors;

		protected ToolBarItemPropertiesForm(C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo itemInfo, Image image, string captionFmt, string[] propNames, string[] labels)
		{
			_itemInfo = itemInfo;
			_propNames = propNames;
			_editors = new Control[propNames.Length];
			m_pbxImage.Image = image;
			m_lblFormCaption.Text = string.Format(captionFmt, itemInfo != null ? itemInfo.PreviewAction.ToString() : string.Empty);
			_table.ColumnCount = 2;
			_table.AutoSize = true;
			_table.Location = new Point(8, 6);
			for (int i = 0; i < propNames.Length; i++)
			{
				Label label = new Label();
				label.Text = labels[i];
				label.AutoSize = true;
				label.Anchor = AnchorStyles.Left;
				_editors[i] = CreateEditor(i);
				_table.Controls.Add(label, 0, i);
				_table.Controls.Add(_editors[i], 1, i);
			}
			m_pnlContent.Controls.Add(_table);
			m_lblResetToDefault.Location = new Point(12, _table.PreferredSize.Height + 12);
			ClientSize = new Size(Math.Max(280, _table.PreferredSize.Width + 20), m_pnlCaption.Height + m_lblResetToDefault.Bottom + 8);
		}

		private Type PropertyType(int i)
		{
			System.ComponentModel.PropertyDescriptor pd = _itemInfo != null && _itemInfo.Item != null ?
				System.ComponentModel.TypeDescriptor.GetProperties(_itemInfo.Item)[_propNames[i]] : null;
			return pd != null ? pd.PropertyType : typeof(string);
		}

		private object ItemValue(int i)
		{
			System.ComponentModel.PropertyDescriptor pd = _itemInfo != null && _itemInfo.Item != null ?
				System.ComponentModel.TypeDescriptor.GetProperties(_itemInfo.Item)[_propNames[i]] : null;
			return pd != null ? pd.GetValue(_itemInfo.Item) : null;
		}

		// the editor of a property: a check box (bool), a list (enum), a number box (int) or a text box
		private Control CreateEditor(int i)
		{
			string name = _propNames[i];
			Type t = PropertyType(i);
			if (t == typeof(bool))
			{
				CheckBox cb = new CheckBox();
				cb.CheckedChanged += delegate { _setPropertyValue(name, cb.Checked); };
				return cb;
			}
			if (t.IsEnum)
			{
				ComboBox combo = new ComboBox();
				combo.DropDownStyle = ComboBoxStyle.DropDownList;
				combo.Width = 160;
				combo.SelectedIndexChanged += delegate { if (combo.SelectedItem != null) _setPropertyValue(name, combo.SelectedItem); };
				return combo;
			}
			if (t == typeof(int))
			{
				NumericUpDown num = new NumericUpDown();
				num.Maximum = 10000;
				num.ValueChanged += delegate { _setPropertyValue(name, (int)num.Value); };
				return num;
			}
			if (t == typeof(Image))
			{
				Button btn = new Button();
				btn.Size = new Size(40, 40);
				btn.Click += delegate { PickImage(name); };
				return btn;
			}
			TextBox tb = new TextBox();
			tb.Width = 160;
			if (t == typeof(string))
				tb.TextChanged += delegate { _setPropertyValue(name, tb.Text); };
			else
				tb.Validated += delegate { SetFromText(i, tb); };
			return tb;
		}

		// a value typed as text (a Padding, a Color, a Size) goes through the property's converter; a wrong text is shown
		private void SetFromText(int i, TextBox tb)
		{
			if (UpdateLocked)
				return;
			try
			{
				object value = System.ComponentModel.TypeDescriptor.GetConverter(PropertyType(i)).ConvertFromString(tb.Text);
				_setPropertyValue(_propNames[i], value);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void PickImage(string name)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Filter = "Images|*.bmp;*.gif;*.png;*.jpg;*.jpeg;*.ico|All files|*.*";
				if (dlg.ShowDialog(this) == DialogResult.OK)
					_setPropertyValue(name, Image.FromFile(dlg.FileName));
			}
		}

		protected override void ResetToDefault()
		{
			foreach (string name in _propNames)
				_resetProperty(name);
		}

		protected override void RefreshControlsState()
		{
			base.RefreshControlsState();
			bool any = false;
			foreach (string name in _propNames)
				any |= _shouldSerializeProperty(name);
			m_lblResetToDefault.Enabled = any;
		}

		protected override void RefreshControlsValues()
		{
			base.RefreshControlsValues();
			if (_itemInfo == null || _itemInfo.Item == null)
				return;
			for (int i = 0; i < _editors.Length; i++)
			{
				object value = ItemValue(i);
				Control editor = _editors[i];
				if (editor is CheckBox)
					((CheckBox)editor).Checked = value is bool && (bool)value;
				else if (editor is ComboBox)
					EnumValue_ComboInit((ComboBox)editor, PropertyType(i), _propNames[i]);
				else if (editor is NumericUpDown)
					((NumericUpDown)editor).Value = Math.Max(0, Math.Min(10000, value is int ? (int)value : 0));
				else if (editor is Button)
					((Button)editor).Image = value as Image;
				else
					editor.Text = value is string ? (string)value :
						value != null ? System.ComponentModel.TypeDescriptor.GetConverter(value).ConvertToString(value) : string.Empty;
			}
		}
	}

	/// <summary>A tool bar item's text: its text, tool tip, and how text and image are shown.</summary>
	internal class ToolBarItemTextForm : ToolBarItemPropertiesForm
	{
		public ToolBarItemTextForm(C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo itemInfo)
			: base(itemInfo, FenleVelDesignerBase.s_imageText, "{0} - Text",
				new string[] { "Text", "ToolTipText", "DisplayStyle", "TextImageRelation", "TextAlign" },
				new string[] { "Text:", "Tool tip:", "Display style:", "Text and image:", "Text alignment:" })
		{
		}
	}

	/// <summary>A tool bar item's image: the image, its scaling, transparent colour and alignment.</summary>
	internal class ToolBarItemImageForm : ToolBarItemPropertiesForm
	{
		public ToolBarItemImageForm(C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo itemInfo)
			: base(itemInfo, FenleVelDesignerBase.s_imageSetImage, "{0} - Image",
				new string[] { "Image", "ImageScaling", "ImageTransparentColor", "ImageAlign" },
				new string[] { "Image:", "Scaling:", "Transparent color:", "Image alignment:" })
		{
		}
	}

	/// <summary>A tool bar item's other properties: enabled, font, right to left, auto tool tip.</summary>
	internal class ToolBarItemMiscForm : ToolBarItemPropertiesForm
	{
		public ToolBarItemMiscForm(C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo itemInfo)
			: base(itemInfo, FenleVelDesignerBase.s_imageProps, "{0} - Misc",
				new string[] { "Enabled", "AutoToolTip", "RightToLeft", "Font" },
				new string[] { "Enabled:", "Auto tool tip:", "Right to left:", "Font:" })
		{
		}
	}

	/// <summary>A tool bar item's layout: alignment, size, margin and padding.</summary>
	internal class ToolBarItemLayoutForm : ToolBarItemPropertiesForm
	{
		public ToolBarItemLayoutForm(C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo itemInfo)
			: base(itemInfo, FenleVelDesignerBase.s_imageLayout, "{0} - Layout",
				new string[] { "Alignment", "AutoSize", "Size", "Margin", "Padding" },
				new string[] { "Alignment:", "Auto size:", "Size:", "Margin:", "Padding:" })
		{
		}
	}
}
