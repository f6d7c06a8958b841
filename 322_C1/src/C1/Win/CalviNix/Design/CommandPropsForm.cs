/*
 * Provides a design-time floating editor for one command's properties, whether the form is opened
 * on the command itself or on a link that points to it. The constructor resolves the command, and
 * InitFloatieForm looks up its designer. RefreshControlsValues then reads each property through
 * GetValue into the controls and rebuilds the shortcut, context menu and category lists. The event
 * handlers write each edited control back through SetValue. RefreshControlsState reports whether
 * any property differs from its default, and ResetValuesToDefault resets them all between one pair
 * of change notifications. The Visible setting lives on the command's designer, not on the
 * command.
 */
namespace C1.Win.CalviNix.Design
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using C1.Util.Design;
	using C1.Win.CalviNix;

	internal class CommandPropsForm : BaseFloatieForm
	{
		#region ** fields
		/// <summary>
		/// Designer of the edited command. It may be null; in that case Visible is shown as true
		/// and is neither tested nor reset.
		/// </summary>
		private CalviNixDesigner _commandDesigner;
		/// <summary>
		/// The command being edited. It stays null when the component is neither a command nor a
		/// link, and RefreshControlsValues then leaves every control untouched.
		/// </summary>
		private CalviNix _command;
		private System.ComponentModel.IContainer components;
		private CheckBox chkDropDown;
		private CheckBox chkShowShortcut;
		private CheckBox chkShowTextAsToolTip;
		private Label label8;
		private GroupBox groupBox1;
		private CheckBox chkCheckAutoToggle;
		private CheckBox chkPressed;
		private CheckBox chkChecked;
		private CheckBox chkEnabled;
		private CheckBox chkVisible;
		private GroupBox groupBox3;
		private ComboBox cmbShortcut;
		private Label label4;
		private Label label1;
		private EscTextBox txtToolTipText;
		private EscTextBox txtText;
		private Label label3;
		private Label label2;
		private GroupBox groupBox2;
		private IconPicker icpicIcon;
		private ImagePicker ipicImage;
		private Label label7;
		private Label label6;
		private Label label5;
		private ComboBox cmbContextMenu;
		private ComboBox cmbCategory;
		private ImageIndexPicker idxImageIndex;
		#endregion

		#region ** initializing

		public CommandPropsForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The localized tooltips set below replace the fixed English tooltips assigned in
		/// InitializeComponent, so they must come after it.
		/// </summary>
		public CommandPropsForm(object component) : base(component)
		{
			InitializeComponent();

			C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.CalviNix.Localization.DesignStrings), this, typeof(CommandPropsForm));
			// The raw component is kept, since for a link it differs from _command, and the fill
			// helpers use it to locate the command holder.
			_element = component;
			if(component is CalviNix)
			{
				_command = (CalviNix)component;
			}
			else if (component is CalviNixLink)
			{
				// For a link, the link's Command is what gets edited, not the link object.
				_command = ((CalviNixLink)component).Command;
			}
			toolTip1.SetToolTip(this.chkCheckAutoToggle, C1.Win.CalviNix.Localization.DesignStrings.Floaties.CommandProperties.CheckAutoToggleToolTip);
			toolTip1.SetToolTip(this.idxImageIndex, C1.Win.CalviNix.Localization.DesignStrings.Floaties.CommandProperties.ImageIndexToolTip);
			toolTip1.SetToolTip(this.icpicIcon, C1.Win.CalviNix.Localization.DesignStrings.Floaties.CommandProperties.IconToolTip);
			toolTip1.SetToolTip(this.ipicImage, C1.Win.CalviNix.Localization.DesignStrings.Floaties.CommandProperties.ImageToolTip);
			toolTip1.SetToolTip(this.cmbCategory, C1.Win.CalviNix.Localization.DesignStrings.Floaties.CommandProperties.CategoryToolTip);
			toolTip1.SetToolTip(this.cmbContextMenu, C1.Win.CalviNix.Localization.DesignStrings.Floaties.CommandProperties.ContextMenuToolTip);
			toolTip1.SetToolTip(this.cmbShortcut, C1.Win.CalviNix.Localization.DesignStrings.Floaties.CommandProperties.ShortcutToolTip);
			toolTip1.SetToolTip(this.txtText, C1.Win.CalviNix.Localization.DesignStrings.Floaties.CommandProperties.TextToolTip);
		}

		public override void InitFloatieForm(IBarDesignerHost floatieService)
		{
			// This is resolved before the base initialization, so the field is already set for
			// whatever that call runs.
			_commandDesigner = CalviNixDesigner.GetCalviNixDesigner(_command);
			base.InitFloatieForm(floatieService);
		}

		protected override void InitCaption()
		{
			if (_command != null && _command.Site != null)
			{
				// The caption is prefixed with the site name, for example "calviNix1 - Command
				// properties". An unsited command keeps the plain caption.
				labFormCaption.Text = String.Format("{0} - {1}", _command.Site.Name, labFormCaption.Text);
			}
		}

		#endregion

		#region ** helpers

		/// <summary>
		/// Wraps a context menu so the combo box shows its site name. A null menu stands for the
		/// "(none)" entry.
		/// </summary>
		class ExistingContextMenuItem
		{
			public C1ContextMenu Menu;

			public ExistingContextMenuItem(C1ContextMenu menu)
			{
				Menu = menu;
			}

			public override string ToString()
			{
				if(Menu == null)
					return "(none)";
				if(Menu.Site == null)
					return  "(unnamed)";
				return Menu.Site.Name;
			}
		}

		/// <summary>
		/// Rebuilds the list with "(none)" at index 0, followed by every context-menu command in
		/// the holder. The entry equal to the command's current menu is selected. When the command
		/// has no menu, nothing matches, so the selection stays at -1 after Clear.
		/// </summary>
		private void FillContextMenuBox()
		{
			cmbContextMenu.BeginUpdate();
			cmbContextMenu.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbContextMenu.Items.Clear();

			cmbContextMenu.Items.Add(new ExistingContextMenuItem(null));
			try
			{
				CalviNixHolder ch = DesignHelper.GetOrCreateCommandHolder(_element, true);
				if (ch != null) 
				{
					foreach (CalviNix c in ch.Commands)
					{
						if (c is C1ContextMenu)
						{
							cmbContextMenu.Items.Add(new ExistingContextMenuItem((C1ContextMenu)c));
							if(_command.C1ContextMenu == c)
								cmbContextMenu.SelectedIndex = cmbContextMenu.Items.Count-1;
						}
					}
				}
			}
			catch 
			{
				// On any failure while listing, a plain string is added as a marker, and the items
				// already added are kept.
				cmbContextMenu.Items.Add("<<error>>");
			}
			finally
			{
				// Runs in finally so the control resumes painting even after an exception.
				cmbContextMenu.EndUpdate();
			}
		}

		/// <summary>
		/// Display wrapper for one Shortcut value; Shortcut.None is shown as "(none)".
		/// </summary>
		class ShortcutItem
		{
			public Shortcut Shortcut;

			public ShortcutItem(Shortcut shortcut)
			{
				Shortcut = shortcut;
			}

			public override string ToString()
			{
				if(Shortcut == Shortcut.None)
					return "(none)";
				return ShortcutHelper.ToDisplayString(Shortcut);
			}
		}

		/// <summary>
		/// Adds one item per value returned by Enum.GetValues, in that order. Because of this, item
		/// position equals the array index i, and SelectedIndex = i selects the command's current
		/// shortcut.
		/// </summary>
		private void FillShortcutBox()
		{
			cmbShortcut.BeginUpdate();
			cmbShortcut.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbShortcut.Items.Clear();
			try
			{
				Array shortcuts = Enum.GetValues(typeof(Shortcut));
				for(int i = 0; i < shortcuts.Length; i++)
				{
					ShortcutItem item = new ShortcutItem((Shortcut)shortcuts.GetValue(i));
					cmbShortcut.Items.Add(item);
					if (item.Shortcut.Equals(_command.Shortcut))
						cmbShortcut.SelectedIndex = i;
				}
			}
			catch 
			{
				cmbShortcut.Items.Add("<<error>>");
			}
			finally
			{
				cmbShortcut.EndUpdate();
			}
		}

		/// <summary>
		/// The DropDown style lets the user type a new category as well as pick one. Only distinct,
		/// non-empty categories are listed, in order of first appearance. For example, commands
		/// with "File", "", "Edit" and "File" give the list File, Edit.
		/// </summary>
		private void FillCategoryBox()
		{
			cmbCategory.BeginUpdate();
			cmbCategory.DropDownStyle = ComboBoxStyle.DropDown;
			cmbCategory.Items.Clear();
			try
			{
				CalviNixHolder ch = DesignHelper.GetOrCreateCommandHolder(_element, true);
				if (ch != null) 
				{
					foreach (CalviNix c in ch.Commands)
					{
						string category = c.Category;
						if (category != null && category.Length > 0 && !cmbCategory.Items.Contains(category))
						{
							cmbCategory.Items.Add(category);
							if (_command.Category == category)
								cmbCategory.SelectedIndex = cmbCategory.Items.Count-1;
						}
					}
				}
			}
			catch 
			{
				cmbCategory.Items.Add("<<error>>");
			}
			finally
			{
				cmbCategory.EndUpdate();
			}
		}

		#endregion

		#region ** FloatieForm overrides

		/// <summary>
		/// Everything runs between BeginUpdate and EndUpdate. Without a designer, Visible shows as
		/// true.
		/// </summary>
		protected override void RefreshControlsValues()
		{
			if (_command != null)
			{
				BeginUpdate();
				
				if (_commandDesigner != null)
				{
					chkVisible.Checked = (bool)GetValue(_commandDesigner, "Visible");
				}
				else
				{
					chkVisible.Checked = true;
				}
				txtText.Text = (string)GetValue(_command, "Text");
				txtToolTipText.Text = (string)GetValue(_command, "ToolTipText");
				chkDropDown.Checked = (bool)GetValue(_command, "DropDown");
				chkShowShortcut.Checked = (bool)GetValue(_command, "ShowShortcut");
				chkShowTextAsToolTip.Checked = (bool)GetValue(_command, "ShowTextAsToolTip");
				chkCheckAutoToggle.Checked = (bool)GetValue(_command, "CheckAutoToggle");
				chkPressed.Checked = (bool)GetValue(_command, "Pressed");
				chkChecked.Checked = (bool)GetValue(_command, "Checked");
				chkEnabled.Checked = (bool)GetValue(_command, "Enabled");

				FillShortcutBox();
				icpicIcon.Value = (Icon)GetValue(_command, "Icon");
                // The owner's image list is assigned before the index so that the picker shows the
                // index against that list. With no owner list, the picker keeps whatever list it
                // had.
                if (_command.Owner != null && _command.Owner.ImageList != null)
                    idxImageIndex.ImageList = _command.Owner.ImageList;
                idxImageIndex.Value = (int)GetValue(_command, "ImageIndex");
				ipicImage.Value = (Image)GetValue(_command, "Image");

				FillContextMenuBox();
				FillCategoryBox();
				EndUpdate();
			}
		}

		/// <summary>
		/// Returns true when at least one property can be reset. The |= operator does not
		/// short-circuit, so every CanResetValue call runs. Visible is checked only when a designer
		/// exists.
		/// </summary>
		protected override bool RefreshControlsState()
		{
			bool default_changed = CanResetValue(_command, "Text");
			if (_commandDesigner != null)
			{
				default_changed |= CanResetValue(_commandDesigner, "Visible");
			}
			default_changed |= CanResetValue(_command, "ToolTipText");
			default_changed |= CanResetValue(_command, "DropDown");
			default_changed |= CanResetValue(_command, "ShowShortcut");
			default_changed |= CanResetValue(_command, "ShowTextAsToolTip");
			default_changed |= CanResetValue(_command, "CheckAutoToggle");
			default_changed |= CanResetValue(_command, "Pressed");
			default_changed |= CanResetValue(_command, "Checked");
			default_changed |= CanResetValue(_command, "Enabled");
			default_changed |= CanResetValue(_command, "Category");
			default_changed |= CanResetValue(_command, "Shortcut");
			default_changed |= CanResetValue(_command, "Icon");
			default_changed |= CanResetValue(_command, "ImageIndex");
			default_changed |= CanResetValue(_command, "Image");
			default_changed |= CanResetValue(_command, "C1ContextMenu");

			return default_changed;
		}

		/// <summary>
		/// If OnComponentChanging throws, its message is shown and nothing is reset.
		/// </summary>
		protected override void ResetValuesToDefault()
		{
			try
			{
				_componentChangeService.OnComponentChanging(_command, null);
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message);
				return;
			}

			if (_commandDesigner != null)
			{
				ResetValue(_commandDesigner, "Visible");
			}
			ResetValue(_command, "Text");
			ResetValue(_command, "ToolTipText");
			ResetValue(_command, "DropDown");
			ResetValue(_command, "ShowShortcut");
			ResetValue(_command, "ShowTextAsToolTip");
			ResetValue(_command, "CheckAutoToggle");
			ResetValue(_command, "Pressed");
			ResetValue(_command, "Checked");
			ResetValue(_command, "Enabled");
			ResetValue(_command, "Category");
			ResetValue(_command, "Shortcut");
			ResetValue(_command, "Icon");
			ResetValue(_command, "Image");
			ResetValue(_command, "ImageIndex");
			ResetValue(_command, "C1ContextMenu");

			// The whole batch of resets is reported with a single changed notification, and no
			// member is named.
			_componentChangeService.OnComponentChanged(_command, null, null, null);
		}
		#endregion

		#region  ** event handlers

		/// <summary>
		/// Writes the selected menu; the "(none)" entry writes null.
		/// </summary>
		private void cmbContextMenu_SelectedIndexChanged(object sender, EventArgs e)
		{
			ExistingContextMenuItem eContextMenu = cmbContextMenu.SelectedItem as ExistingContextMenuItem;
			SetValue(_command, "C1ContextMenu", eContextMenu.Menu);
		}

		private void tbText_Validated(object sender, System.EventArgs e)
		{
			SetValue(_command, "Text", txtText.Text);
		}

		/// <summary>
		/// Enter (character 13) commits the text at once. The Validated handler commits it when
		/// focus leaves the box.
		/// </summary>
		private void tbText_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == (char)13)
				SetValue(_command, "Text", txtText.Text);
		}

		private void tbToolTipText_Validated(object sender, System.EventArgs e)
		{
			SetValue(_command, "ToolTipText", txtToolTipText.Text);
		}

		/// <summary>
		/// Same Enter-to-commit behavior as the Text box, applied to the tooltip.
		/// </summary>
		private void tbToolTipText_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == (char)13)
				SetValue(_command, "ToolTipText", txtToolTipText.Text);
		}

		private void chkShowTextAsToolTip_CheckedChanged(object sender, System.EventArgs e)
		{
			SetValue(_command, "ShowTextAsToolTip", chkShowTextAsToolTip.Checked);
		}

		private void spShortcut_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ShortcutItem item = cmbShortcut.SelectedItem as ShortcutItem;
			SetValue(_command, "Shortcut", item.Shortcut);
		}

		private void chkShowShortcut_CheckedChanged(object sender, System.EventArgs e)
		{
			SetValue(_command, "ShowShortcut", chkShowShortcut.Checked);
		}

		private void impImage_ValueChanged(object sender, System.EventArgs e)
		{
			SetValue(_command, "Image", ipicImage.Value);
		}

		private void icpIcon_ValueChanged(object sender, System.EventArgs e)
		{
			SetValue(_command, "Icon", icpicIcon.Value);
		}

		/// <summary>
		/// Skipped while UpdateLocked is set. Visible belongs to the designer, so the command is
		/// reported changing and changed around the write.
		/// </summary>
		private void chkVisible_CheckedChanged(object sender, System.EventArgs e)
		{
			if (UpdateLocked)
				return;

			try
			{
				_componentChangeService.OnComponentChanging(_command, null);
				SetValue(_commandDesigner, "Visible", chkVisible.Checked);
				_componentChangeService.OnComponentChanged(_command, null, null, null);
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message);
			}
		}

		private void chkEnabled_CheckedChanged(object sender, System.EventArgs e)
		{
			SetValue(_command, "Enabled", chkEnabled.Checked);
		}

		private void chkChecked_CheckedChanged(object sender, System.EventArgs e)
		{
			SetValue(_command, "Checked", chkChecked.Checked);
		}

		private void chkPressed_CheckedChanged(object sender, System.EventArgs e)
		{
			SetValue(_command, "Pressed", chkPressed.Checked);
		}

		private void chkDropDown_CheckedChanged(object sender, System.EventArgs e)
		{
			SetValue(_command, "DropDown", chkDropDown.Checked);
		}

		private void chkCheckAutoToggle_CheckedChanged(object sender, System.EventArgs e)
		{
			SetValue(_command, "CheckAutoToggle", chkCheckAutoToggle.Checked);
		}

		#endregion

		#region ** Category event handlers 
		/// <summary>
		/// A pick from the list writes the selected item. Typed text is written by the Validated
		/// and KeyPress handlers below.
		/// </summary>
		private void cmbCategory_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetValue(_command, "Category", cmbCategory.SelectedItem);
		}

		private void cmbCategory_Validated(object sender, System.EventArgs e)
		{
			SetValue(_command, "Category", cmbCategory.Text);
		}

		private void cmbCategory_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == (char)13 && !cmbCategory.DroppedDown) // when DropDown is open and user presses 'Enter', SelectedIndexChanged handler is called
				SetValue(_command, "Category", cmbCategory.Text);
		}
		#endregion

		#region ** ImageIndex event handler 
		/// <summary>
		/// Writes the picked index, which refers to the owner's image list assigned during refresh.
		/// </summary>
		private void idxImageIndex_ValueChanged(object sender, System.EventArgs e)
		{
			SetValue(_command, "ImageIndex", idxImageIndex.Value);
		}
		#endregion

		#region ** Component Designer generated code
		/// <summary>
		/// Disposes the components container only when disposing is true, then lets the base form
		/// release its own resources.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)  
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Lays out the three groups and wires every event handler. Because the handlers are
		/// attached here, the values assigned later in RefreshControlsValues also raise them. The
		/// fixed tooltips set here are replaced by the constructor.
		/// </summary>
		private void InitializeComponent()
		{
            this.chkDropDown = new System.Windows.Forms.CheckBox();
            this.chkShowShortcut = new System.Windows.Forms.CheckBox();
            this.chkShowTextAsToolTip = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkCheckAutoToggle = new System.Windows.Forms.CheckBox();
            this.chkPressed = new System.Windows.Forms.CheckBox();
            this.chkChecked = new System.Windows.Forms.CheckBox();
            this.chkEnabled = new System.Windows.Forms.CheckBox();
            this.chkVisible = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.idxImageIndex = new C1.Win.CalviNix.Design.ImageIndexPicker();
            this.icpicIcon = new C1.Win.CalviNix.Design.IconPicker();
            this.ipicImage = new C1.Util.Design.ImagePicker();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.cmbCategory = new System.Windows.Forms.ComboBox();
            this.cmbContextMenu = new System.Windows.Forms.ComboBox();
            this.cmbShortcut = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtToolTipText = new C1.Util.Design.EscTextBox();
            this.txtText = new C1.Util.Design.EscTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.panelCaption.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCaption
            // 
            this.panelCaption.Size = new System.Drawing.Size(478, 19);
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.groupBox3);
            this.panelContent.Controls.Add(this.groupBox2);
            this.panelContent.Controls.Add(this.groupBox1);
            this.panelContent.Size = new System.Drawing.Size(478, 317);
            this.panelContent.TabIndex = 0;
            this.panelContent.Controls.SetChildIndex(this.linkResetToDefault, 0);
            this.panelContent.Controls.SetChildIndex(this.groupBox1, 0);
            this.panelContent.Controls.SetChildIndex(this.groupBox2, 0);
            this.panelContent.Controls.SetChildIndex(this.groupBox3, 0);
            // 
            // linkResetToDefault
            // 
            this.linkResetToDefault.Location = new System.Drawing.Point(9, 298);
            this.linkResetToDefault.TabIndex = 0;
            // 
            // labFormCaption
            // 
            this.labFormCaption.Size = new System.Drawing.Size(460, 15);
            this.labFormCaption.Text = "Command properties";
            // 
            // chkDropDown
            // 
            this.chkDropDown.AutoSize = true;
            this.chkDropDown.Location = new System.Drawing.Point(296, 20);
            this.chkDropDown.Name = "m_chkDropDown";
            this.chkDropDown.Size = new System.Drawing.Size(137, 17);
            this.chkDropDown.TabIndex = 4;
            this.chkDropDown.Text = "Show drop down arrow";
            this.chkDropDown.UseVisualStyleBackColor = true;
            this.chkDropDown.CheckedChanged += new System.EventHandler(this.chkDropDown_CheckedChanged);
            // 
            // chkShowShortcut
            // 
            this.chkShowShortcut.AutoSize = true;
            this.chkShowShortcut.Location = new System.Drawing.Point(296, 76);
            this.chkShowShortcut.Name = "m_chkShowShortcut";
            this.chkShowShortcut.Size = new System.Drawing.Size(95, 17);
            this.chkShowShortcut.TabIndex = 4;
            this.chkShowShortcut.Text = "Show shortcut";
            this.chkShowShortcut.UseVisualStyleBackColor = true;
            this.chkShowShortcut.CheckedChanged += new System.EventHandler(this.chkShowShortcut_CheckedChanged);
            // 
            // chkShowTextAsToolTip
            // 
            this.chkShowTextAsToolTip.AutoSize = true;
            this.chkShowTextAsToolTip.Location = new System.Drawing.Point(296, 22);
            this.chkShowTextAsToolTip.Name = "m_chkShowTextAsToolTip";
            this.chkShowTextAsToolTip.Size = new System.Drawing.Size(122, 17);
            this.chkShowTextAsToolTip.TabIndex = 1;
            this.chkShowTextAsToolTip.Text = "Show text as tooltip";
            this.chkShowTextAsToolTip.UseVisualStyleBackColor = true;
            this.chkShowTextAsToolTip.CheckedChanged += new System.EventHandler(this.chkShowTextAsToolTip_CheckedChanged);
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(222, 105);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(99, 13);
            this.label8.TabIndex = 24;
            this.label8.Text = "C1ContextMenu:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkCheckAutoToggle);
            this.groupBox1.Controls.Add(this.chkPressed);
            this.groupBox1.Controls.Add(this.chkChecked);
            this.groupBox1.Controls.Add(this.chkEnabled);
            this.groupBox1.Controls.Add(this.chkVisible);
            this.groupBox1.Controls.Add(this.chkDropDown);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Location = new System.Drawing.Point(12, 230);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(454, 65);
            this.groupBox1.TabIndex = 25;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Behavior";
            // 
            // chkCheckAutoToggle
            // 
            this.chkCheckAutoToggle.AutoSize = true;
            this.chkCheckAutoToggle.Location = new System.Drawing.Point(91, 43);
            this.chkCheckAutoToggle.Name = "m_chkCheckAutoToggle";
            this.chkCheckAutoToggle.Size = new System.Drawing.Size(153, 17);
            this.chkCheckAutoToggle.TabIndex = 5;
            this.chkCheckAutoToggle.Text = "Auto-toggle checked state";
            this.toolTip1.SetToolTip(this.chkCheckAutoToggle, "Indicates whether the value of the Checked property is toggled automatically when" +
        " this command is invoked");
            this.chkCheckAutoToggle.UseVisualStyleBackColor = true;
            this.chkCheckAutoToggle.CheckedChanged += new System.EventHandler(this.chkCheckAutoToggle_CheckedChanged);
            // 
            // chkPressed
            // 
            this.chkPressed.AutoSize = true;
            this.chkPressed.Location = new System.Drawing.Point(196, 20);
            this.chkPressed.Name = "m_chkPressed";
            this.chkPressed.Size = new System.Drawing.Size(64, 17);
            this.chkPressed.TabIndex = 3;
            this.chkPressed.Text = "Pressed";
            this.chkPressed.UseVisualStyleBackColor = true;
            this.chkPressed.CheckedChanged += new System.EventHandler(this.chkPressed_CheckedChanged);
            // 
            // chkChecked
            // 
            this.chkChecked.AutoSize = true;
            this.chkChecked.Location = new System.Drawing.Point(6, 43);
            this.chkChecked.Name = "m_chkChecked";
            this.chkChecked.Size = new System.Drawing.Size(67, 17);
            this.chkChecked.TabIndex = 2;
            this.chkChecked.Text = "Checked";
            this.chkChecked.UseVisualStyleBackColor = true;
            this.chkChecked.CheckedChanged += new System.EventHandler(this.chkChecked_CheckedChanged);
            // 
            // chkEnabled
            // 
            this.chkEnabled.AutoSize = true;
            this.chkEnabled.Location = new System.Drawing.Point(91, 20);
            this.chkEnabled.Name = "m_chkEnabled";
            this.chkEnabled.Size = new System.Drawing.Size(64, 17);
            this.chkEnabled.TabIndex = 1;
            this.chkEnabled.Text = "Enabled";
            this.chkEnabled.UseVisualStyleBackColor = true;
            this.chkEnabled.CheckedChanged += new System.EventHandler(this.chkEnabled_CheckedChanged);
            // 
            // chkVisible
            // 
            this.chkVisible.AutoSize = true;
            this.chkVisible.Location = new System.Drawing.Point(6, 20);
            this.chkVisible.Name = "m_chkVisible";
            this.chkVisible.Size = new System.Drawing.Size(55, 17);
            this.chkVisible.TabIndex = 0;
            this.chkVisible.Text = "Visible";
            this.chkVisible.UseVisualStyleBackColor = true;
            this.chkVisible.CheckedChanged += new System.EventHandler(this.chkVisible_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.idxImageIndex);
            this.groupBox2.Controls.Add(this.icpicIcon);
            this.groupBox2.Controls.Add(this.ipicImage);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox2.Location = new System.Drawing.Point(12, 146);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(454, 78);
            this.groupBox2.TabIndex = 31;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Image";
            // 
            // idxImageIndex
            // 
            this.idxImageIndex.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.idxImageIndex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.idxImageIndex.FormattingEnabled = true;
            this.idxImageIndex.ImageList = null;
            this.idxImageIndex.Location = new System.Drawing.Point(379, 48);
            this.idxImageIndex.Name = "m_idxImageIndex";
            this.idxImageIndex.Size = new System.Drawing.Size(69, 22);
            this.idxImageIndex.TabIndex = 34;
            this.toolTip1.SetToolTip(this.idxImageIndex, "The index of the command image in the command holder\'s image list");
            this.idxImageIndex.ValueChanged += new System.EventHandler(this.idxImageIndex_ValueChanged);
            // 
            // icpicIcon
            // 
            this.icpicIcon.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.icpicIcon.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.icpicIcon.FormattingEnabled = true;
            this.icpicIcon.Location = new System.Drawing.Point(80, 20);
            this.icpicIcon.Name = "m_icpicIcon";
            this.icpicIcon.Size = new System.Drawing.Size(121, 22);
            this.icpicIcon.TabIndex = 2;
            this.toolTip1.SetToolTip(this.icpicIcon, "The command icon");
            this.icpicIcon.ValueChanged += new System.EventHandler(this.icpIcon_ValueChanged);
            // 
            // ipicImage
            // 
            this.ipicImage.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.ipicImage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ipicImage.FormattingEnabled = true;
            this.ipicImage.Location = new System.Drawing.Point(79, 48);
            this.ipicImage.Name = "m_ipicImage";
            this.ipicImage.Size = new System.Drawing.Size(121, 22);
            this.ipicImage.TabIndex = 1;
            this.toolTip1.SetToolTip(this.ipicImage, "The command image");
            this.ipicImage.ValueChanged += new System.EventHandler(this.impImage_ValueChanged);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(272, 51);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(101, 13);
            this.label7.TabIndex = 33;
            this.label7.Text = "Image index:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 51);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(41, 13);
            this.label6.TabIndex = 32;
            this.label6.Text = "Image:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 23);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(32, 13);
            this.label5.TabIndex = 31;
            this.label5.Text = "Icon:";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.cmbCategory);
            this.groupBox3.Controls.Add(this.cmbContextMenu);
            this.groupBox3.Controls.Add(this.cmbShortcut);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.chkShowShortcut);
            this.groupBox3.Controls.Add(this.chkShowTextAsToolTip);
            this.groupBox3.Controls.Add(this.txtToolTipText);
            this.groupBox3.Controls.Add(this.txtText);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox3.Location = new System.Drawing.Point(12, 11);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(454, 129);
            this.groupBox3.TabIndex = 32;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "General";
            // 
            // cmbCategory
            // 
            this.cmbCategory.FormattingEnabled = true;
            this.cmbCategory.Location = new System.Drawing.Point(80, 101);
            this.cmbCategory.Name = "m_cmbCategory";
            this.cmbCategory.Size = new System.Drawing.Size(121, 21);
            this.cmbCategory.TabIndex = 35;
            this.toolTip1.SetToolTip(this.cmbCategory, "The command category (must be specified for the command to appear in the customiz" +
        "ation dialog\'s \"Commands\" tab)");
            this.cmbCategory.Validated += new System.EventHandler(this.cmbCategory_Validated);
            this.cmbCategory.SelectedIndexChanged += new System.EventHandler(this.cmbCategory_SelectedIndexChanged);
            this.cmbCategory.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbCategory_KeyPress);
            // 
            // cmbContextMenu
            // 
            this.cmbContextMenu.FormattingEnabled = true;
            this.cmbContextMenu.Location = new System.Drawing.Point(327, 102);
            this.cmbContextMenu.Name = "m_cmbContextMenu";
            this.cmbContextMenu.Size = new System.Drawing.Size(121, 21);
            this.cmbContextMenu.TabIndex = 6;
            this.toolTip1.SetToolTip(this.cmbContextMenu, "The C1ContextMenu component associated with this command");
            this.cmbContextMenu.SelectedIndexChanged += new System.EventHandler(this.cmbContextMenu_SelectedIndexChanged);
            // 
            // cmbShortcut
            // 
            this.cmbShortcut.FormattingEnabled = true;
            this.cmbShortcut.Location = new System.Drawing.Point(79, 74);
            this.cmbShortcut.Name = "m_cmbShortcut";
            this.cmbShortcut.Size = new System.Drawing.Size(144, 21);
            this.cmbShortcut.TabIndex = 3;
            this.toolTip1.SetToolTip(this.cmbShortcut, "The keyboard shortcut associated with this command");
            this.cmbShortcut.SelectedIndexChanged += new System.EventHandler(this.spShortcut_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 77);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(52, 13);
            this.label4.TabIndex = 34;
            this.label4.Text = "Shortcut:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 105);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 13);
            this.label1.TabIndex = 33;
            this.label1.Text = "Category:";
            // 
            // txtToolTipText
            // 
            this.txtToolTipText.Location = new System.Drawing.Point(80, 47);
            this.txtToolTipText.Name = "m_txtToolTipText";
            this.txtToolTipText.Size = new System.Drawing.Size(368, 21);
            this.txtToolTipText.TabIndex = 2;
            this.txtToolTipText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbToolTipText_KeyPress);
            this.txtToolTipText.Validated += new System.EventHandler(this.tbToolTipText_Validated);
            // 
            // txtText
            // 
            this.txtText.Location = new System.Drawing.Point(79, 20);
            this.txtText.Name = "m_txtText";
            this.txtText.Size = new System.Drawing.Size(160, 21);
            this.txtText.TabIndex = 0;
            this.toolTip1.SetToolTip(this.txtText, "The command text");
            this.txtText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbText_KeyPress);
            this.txtText.Validated += new System.EventHandler(this.tbText_Validated);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 50);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(43, 13);
            this.label3.TabIndex = 32;
            this.label3.Text = "Tooltip:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 23);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(33, 13);
            this.label2.TabIndex = 31;
            this.label2.Text = "Text:";
            // 
            // CommandPropsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(478, 336);
            this.Name = "CommandPropsForm";
            this.panelCaption.ResumeLayout(false);
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

		}
        #endregion
        
	}
}
