// Written from its callers: what the src/ hub's item, group, tab and application menu floaties
// (RibbonItemCollectionContextualDesigner.cs, RibbonGroupDesigner2.cs, C1.Win.Ribbon.StatusBarPaneAndTabDesigners.cs, ApplicationMenuFloatie.cs)
// open and name, and no part holds: the image floatie form ComponentImageForm (it hands the component's IconSet to the
// built icon set editor, 527's IconSetEditorForm), the progress bar's settings form ProgressBarFloatie, and the
// group element names they read (the group's items area; the written ribbon never collapses a group).
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Ribbon;
using C1.Win.Ribbon.Design;
using C1.Win.Ribbon.Localization;

/// <summary>
/// The floatie form of a component's image (new ComponentImageForm(component)): its button opens the icon set
/// editor on the component's IconSet in a designer transaction; the reset link puts the IconSet back to its default.
/// </summary>
internal class ComponentImageForm : FloatieFormBase
{
	private const string IconSetProperty = "IconSet";
	private readonly Button _editButton = new Button();

	public ComponentImageForm(IComponent component)
	{
		this.component = component;
		this.captionLabel.Text = DesignStrings.MiscStrings.ChangeImage;
		_editButton.Text = DesignStrings.MiscStrings.SelectImage;
		_editButton.AutoSize = true;
		_editButton.Location = new Point(8, 8);
		_editButton.Enabled = TypeDescriptor.GetProperties(component)[IconSetProperty] != null;
		_editButton.Click += delegate { EditIconSet(); };
		this.contentPanel.Controls.Add(_editButton);
	}

	/// <summary>Opens the icon set editor; OK commits its changes, Cancel undoes them.</summary>
	internal void EditIconSet()
	{
		PropertyDescriptor pd = TypeDescriptor.GetProperties(this.component)[IconSetProperty];
		IconSet iconSet = pd == null ? null : pd.GetValue(this.component) as IconSet;
		ISite site = this.component.Site;
		IDesignerHost designerHost = site == null ? null : (IDesignerHost)site.GetService(typeof(IDesignerHost));
		if (iconSet == null || designerHost == null)
			return;
		IComponentChangeService changeService = (IComponentChangeService)designerHost.GetService(typeof(IComponentChangeService));
		using (DesignerTransaction transaction = designerHost.CreateTransaction(DesignStrings.MiscStrings.ChangeImage))
		using (IconSetEditorForm dlg = new IconSetEditorForm((Component)this.component, changeService, iconSet, pd, site))
		{
			if (dlg.ShowDialog(this) == DialogResult.OK)
				transaction.Commit();
			else
				transaction.Cancel();
		}
		RefreshState();
	}

	protected override bool CanReset()
	{
		return CanResetProperty(IconSetProperty);
	}

	protected override void ResetProperties()
	{
		ResetProperty(IconSetProperty);
	}
}

/// <summary>
/// The floatie form of a progress bar's settings (new ProgressBarFloatie(progressBar)): its range, value and width,
/// each set through its property; the reset link puts them back to their defaults.
/// </summary>
internal class ProgressBarFloatie : SettingsFloatieForm
{
	private static readonly string[] Settings = new string[] { "Minimum", "Maximum", "Value", "Width" };
	private readonly NumericUpDown[] _boxes = new NumericUpDown[Settings.Length];

	public ProgressBarFloatie(RibbonProgressBar progressBar) : base(Settings)
	{
		this.component = progressBar;
		this.captionLabel.Text = DesignStrings.MiscStrings.MiscSettings;
		for (int i = 0; i < Settings.Length; i++)
		{
			Label label = new Label();
			label.Text = Settings[i];
			label.AutoSize = true;
			label.Location = new Point(8, 10 + i * 24);
			NumericUpDown box = new NumericUpDown();
			box.Minimum = int.MinValue;
			box.Maximum = int.MaxValue;
			box.Location = new Point(80, 8 + i * 24);
			box.Width = 70;
			string name = Settings[i];
			box.ValueChanged += delegate { SetPropertyValue(name, (int)box.Value); };
			_boxes[i] = box;
			this.contentPanel.Controls.Add(label);
			this.contentPanel.Controls.Add(box);
		}
	}

	protected override void LoadPropertyValues()
	{
		for (int i = 0; i < Settings.Length; i++)
		{
			object value = GetPropertyValue(Settings[i]);
			if (value is int)
				_boxes[i].Value = (int)value;
		}
	}

}

/// <summary>The group element members the src/ hub's group designers read under their own names.</summary>
internal static class GroupElementNames
{
	extension(XRibbonGroup group)
	{
		/// <summary>The area of the group's items (the drop target for a new item).</summary>
		internal Element _panelElement
		{
			get { return group.ContentElement; }
		}

		/// <summary>The element a collapsed group shows as: the written ribbon never collapses a group, so the group's own.</summary>
		internal Element _collapsedElement
		{
			get { return group; }
		}

		/// <summary>True if a visible item reaches past the items area.</summary>
		internal bool Overflow
		{
			get
			{
				foreach (RibbonItem item in ((RibbonGroup)group.Item).Items)
					if (item.Visible && item.XRibbonElement.Bounds.Right > group.ContentElement.Bounds.Width)
						return true;
				return false;
			}
		}
	}
}
