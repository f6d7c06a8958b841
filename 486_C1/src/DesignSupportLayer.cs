// Written from its callers: what the other version of the ribbon's design hub (src/RibbonDesignSupport.cs, its
// glyphs and behaviour, src/RibbonFloatieBase.cs, src/FloatieFormBase.cs, C1RibbonDesigner, C1StatusBarDesigner) names
// and no part holds: the floatie host contract the control designers implement (IFloatieHost), the design stage
// (DesignStageKind), the in-place text editor (InplaceEditor), the property lookups and error sink its floatie forms
// call on RibbonDesignSupport (RibbonDesignSupportNames), the loading of clipboard XML (XmlDocumentExt) and the
// floatie form of an item's miscellaneous settings that the floaties of this version open (FloatieTarget, the twin of
// MiscsFloatieForm on FloatieFormBase).
using System;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Design.Floaties;
using C1.Win.Ribbon;

namespace C1.Win.Ribbon
{
	/// <summary>What the control designer does for the hub's floaties, floatie forms and in-place editor.</summary>
	internal interface IFloatieHost
	{
		/// <summary>True while a floatie form is open.</summary>
		bool FloatieFormShown { get; set; }

		/// <summary>True while a drop-down of the designed control is open.</summary>
		bool DropDownVisible { get; set; }

		/// <summary>True while the in-place text editor shows.</summary>
		bool InplaceFormVisible { get; set; }

		/// <summary>The in-place text editor.</summary>
		InplaceEditor InplaceForm { get; }

		/// <summary>The next floatie form closes on a deactivation.</summary>
		void UpdateFloatieDeactivated();

		void HideMainFloatie();

		void ShowError(Exception e);

		/// <summary>Opens <paramref name="form"/> under <paramref name="floatieItem"/> of <paramref name="floatie"/>.</summary>
		void ShowFloatieForm(FloatieBase floatie, ToolStripItem floatieItem, FloatieFormBase form);

		void CloseFloatieForm();

		void BeforeShowFloatieForm();

		void AfterHideFloatieForm();
	}

	/// <summary>Where on the selected item the designer's mouse is: the part that a click edits in place.</summary>
	internal enum DesignStageKind
	{
		None,
		TabCaption,
		ContextTabCaption,
		GroupCaption,
		ItemText,
		ItemLabel,
		CheckBox,
		StatusBarLeftPane,
		StatusBarRightPane,
	}

	/// <summary>
	/// A borderless text box laid over the design surface that edits a string property of a component in place:
	/// Enter commits the text through the property (so the change service records it), Escape cancels, losing the
	/// focus commits.
	/// </summary>
	internal class InplaceEditor : Form
	{
		private readonly RibbonDesignSupport _support;
		private readonly TextBox _textBox = new TextBox();
		private Component _component;
		private PropertyDescriptor _property;
		private bool _cancel;
		private bool _done;

		internal InplaceEditor(RibbonDesignSupport support)
		{
			_support = support;
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			_textBox.BorderStyle = BorderStyle.FixedSingle;
			_textBox.Dock = DockStyle.Fill;
			_textBox.KeyDown += OnTextKeyDown;
			_textBox.LostFocus += delegate { Commit(); };
			Controls.Add(_textBox);
		}

		/// <summary>The text box that holds the edited text.</summary>
		internal TextBox TextBox
		{
			get { return _textBox; }
		}

		/// <summary>Shows the editor at <paramref name="bounds"/> (screen) over the <paramref name="propertyName"/> of <paramref name="component"/>.</summary>
		internal void m_a(Component component, string propertyName, Rectangle bounds, Font font)
		{
			_component = component;
			_property = component == null ? null : TypeDescriptor.GetProperties(component).Find(propertyName, false);
			_textBox.Text = _property == null ? string.Empty : _property.GetValue(component) as string;
			_textBox.Font = font;
			Bounds = bounds;
			_cancel = false;
			_done = false;
			SetHostVisible(true);
			Show();
			_textBox.SelectAll();
			_textBox.Focus();
		}

		private void OnTextKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
			{
				_cancel = e.KeyCode == Keys.Escape;
				e.Handled = true;
				Commit();
			}
		}

		/// <summary>Writes the text into the property (unless cancelled) and hides the editor.</summary>
		internal void Commit()
		{
			if (_done)
				return;
			_done = true;
			if (!_cancel && _property != null && !_property.IsReadOnly && (_property.GetValue(_component) as string) != _textBox.Text)
			{
				try
				{
					_property.SetValue(_component, _textBox.Text);
				}
				catch (Exception ex)
				{
					if (_support != null && _support.DesignerClient != null)
						_support.DesignerClient.ShowError(ex);
				}
			}
			Hide();
			SetHostVisible(false);
		}

		private void SetHostVisible(bool value)
		{
			if (_support != null && _support.DesignerClient != null)
				_support.DesignerClient.InplaceFormVisible = value;
		}
	}

	/// <summary>Loads XML text into a document.</summary>
	internal static class XmlDocumentExt
	{
		/// <summary>Loads <paramref name="doc"/> from <paramref name="reader"/> with <paramref name="resolver"/> (null: no external entity is fetched).</summary>
		internal static void LoadTextReader(XmlDocument doc, TextReader reader, XmlResolver resolver)
		{
			doc.XmlResolver = resolver;
			doc.Load(reader);
		}
	}
}

/// <summary>What the floatie forms call on the design hub under other names.</summary>
internal static class RibbonDesignSupportNames
{
	extension(RibbonDesignSupport support)
	{
		/// <summary>The property of a component (an item) that a floatie form sets, so the change service records it.</summary>
		internal PropertyDescriptor GetProperty(object component, string name)
		{
			return TypeDescriptor.GetProperties(component)[name];
		}

		/// <summary>The property of a component the form edits beside the selected one.</summary>
		internal PropertyDescriptor GetSubProperty(object component, string name)
		{
			return TypeDescriptor.GetProperties(component)[name];
		}

		/// <summary>The control designer, which shows the errors of the floatie forms.</summary>
		internal IFloatieHost ErrorService
		{
			get { return support.DesignerClient; }
		}

		internal IFloatieHost serviceProvider
		{
			get { return support.DesignerClient; }
		}
	}
}

/// <summary>
/// A floatie form on FloatieFormBase that edits a list of the component's properties (FloatieTarget,
/// ProgressBarFloatie): the reset link shows while any of them can be reset and puts them all back to their defaults.
/// </summary>
internal abstract class SettingsFloatieForm : FloatieFormBase
{
	private readonly string[] _settings;

	protected SettingsFloatieForm(string[] settings)
	{
		_settings = settings;
	}

	protected override bool CanReset()
	{
		foreach (string setting in _settings)
			if (CanResetProperty(setting))
				return true;
		return false;
	}

	protected override void ResetProperties()
	{
		foreach (string setting in _settings)
			ResetProperty(setting);
	}
}

/// <summary>
/// The floatie form of a component's miscellaneous settings (new FloatieTarget(component), shown by
/// IFloatieHost.ShowFloatieForm): its Enabled and Visible settings, those of them it has, each set through its
/// property so the change service records the edit; the reset link puts them back to their defaults.
/// </summary>
internal class FloatieTarget : SettingsFloatieForm
{
	private static readonly string[] Settings = new string[] { "Enabled", "Visible" };
	private readonly CheckBox[] _boxes;

	public FloatieTarget(Component component) : base(Settings)
	{
		this.component = component;
		this.captionLabel.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.MiscSettings;
		_boxes = C1.Win.Ribbon.Design.SettingBoxes.Create(component, Settings, this.contentPanel, SetPropertyValue);
	}

	protected override void LoadPropertyValues()
	{
		C1.Win.Ribbon.Design.SettingBoxes.Load(_boxes, Settings, GetPropertyValue);
	}

}

/// <summary>
/// The floatie form of the quick access toolbar's settings (new QatFloatieInfo(qat), shown by QatAddItemFloatie's
/// misc button): the settings form of FloatieTarget on the toolbar (the written ribbon has no setting that shows
/// the toolbar below the ribbon).
/// </summary>
internal class QatFloatieInfo : FloatieTarget
{
	public QatFloatieInfo(RibbonQat qat) : base(qat)
	{
	}
}
