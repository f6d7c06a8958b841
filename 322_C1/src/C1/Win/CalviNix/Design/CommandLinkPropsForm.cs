/*
 * A floating designer panel that shows and edits a command link's settings: its linked command,
 * text, tooltip, appearance flags and menu-merge behavior. RefreshControlsValues reads each
 * property by name through GetValue into its control, bracketed by BeginUpdate and EndUpdate. Each
 * control's change handler writes back through SetValue under the same name string.
 * RefreshControlsState and ResetValuesToDefault work over one shared list of eleven property
 * names, so any property added to the form has to be added to the refresh code, both lists and a
 * handler.
 */
#pragma warning disable 1591

using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Design;
using C1.Win.CalviNix.Localization;

namespace C1.Win.CalviNix.Design
{
	internal class CommandLinkPropsForm : BaseFloatieForm
	{
		/// <summary>
		/// Wraps a command so the command drop-down can show a readable entry through ToString; a
		/// null Command stands for the "no command" choice.
		/// </summary>
		private class ExistingCommandItem
		{
			public CalviNix Command;

			public ExistingCommandItem(CalviNix command)
			{
				this.Command = command;
			}

			/// <summary>
			/// The combo box displays whatever this returns: "(none)" for a null command,
			/// "(unnamed)" for a command without a Site, otherwise the site's name.
			/// </summary>
			public override string ToString()
			{
				if (null == this.Command)
				{
					return "(none)";
				}
				else if (null == this.Command.Site)
				{
					return "(unnamed)";
				}
				else
				{
					return this.Command.Site.Name;
				}
			}
		}

		#region ** fields
		
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox chkAlwaysRecent;
		private System.Windows.Forms.CheckBox chkNewColumn;
		private System.Windows.Forms.CheckBox chkDelimiter;
		private System.Windows.Forms.CheckBox chkOwnerDraw;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.NumericUpDown nudMergeOrder;
		private System.Windows.Forms.ComboBox cmbMergeType;
		private System.Windows.Forms.ComboBox cmbButtonLook;
		private EscTextBox txtToolTipText;
		private EscTextBox txtText;
		private System.Windows.Forms.ComboBox cmbCommand;
		private System.Windows.Forms.CheckBox chkDefaultItem;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.GroupBox groupBox2;

		#endregion

		//------------------------------------------------------------
		#region ** ctor
		
		public CommandLinkPropsForm()
		{
			// required for Windows.Forms Class Composition Designer support
			this.InitializeComponent();
		}

		/// <summary>
		/// Builds the form for the component being edited. The tooltips are set after
		/// InitializeComponent and localization, so the localized DesignStrings texts replace the
		/// English texts assigned in the designer code.
		/// </summary>
		public CommandLinkPropsForm(Object component)
			: base(component)
		{
			// required for Windows.Forms Class Composition Designer support
			this.InitializeComponent();
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(DesignStrings), this, typeof(CommandLinkPropsForm));
			this.toolTip1.SetToolTip(this.chkOwnerDraw, DesignStrings.Floaties.CommandLinkProperties.OwnerDrawToolTip);
			this.toolTip1.SetToolTip(this.chkDelimiter, DesignStrings.Floaties.CommandLinkProperties.DelimiterToolTip);
			this.toolTip1.SetToolTip(this.chkNewColumn, DesignStrings.Floaties.CommandLinkProperties.NewColumnToolTip);
			this.toolTip1.SetToolTip(this.chkAlwaysRecent, DesignStrings.Floaties.CommandLinkProperties.AlwaysRecentToolTip);
			this.toolTip1.SetToolTip(this.txtText, DesignStrings.Floaties.CommandLinkProperties.TextToolTip);
			this.toolTip1.SetToolTip(this.txtToolTipText, DesignStrings.Floaties.CommandLinkProperties.ToolTipTextToolTip);
			this.toolTip1.SetToolTip(this.cmbButtonLook, DesignStrings.Floaties.CommandLinkProperties.ButtonLookToolTip);
			this.toolTip1.SetToolTip(this.cmbMergeType, DesignStrings.Floaties.CommandLinkProperties.MergeTypeToolTip);
			this.toolTip1.SetToolTip(this.nudMergeOrder, DesignStrings.Floaties.CommandLinkProperties.MergeOrderToolTip);
			this.toolTip1.SetToolTip(this.cmbCommand, DesignStrings.Floaties.CommandLinkProperties.CommandToolTip);
			this.toolTip1.SetToolTip(this.chkDefaultItem, DesignStrings.Floaties.CommandLinkProperties.DefaultItemToolTip);
		}

		/// <summary>
		/// Rebuilds the command list on every refresh. DropDownList limits the choice to listed
		/// items. Entry 0 is the null item, followed by one entry per command in the holder. If no
		/// holder is returned, the box is left empty.
		/// </summary>
		private void FillCommandBox()
		{
			this.cmbCommand.BeginUpdate();
			this.cmbCommand.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbCommand.Items.Clear();
			try
			{
				CalviNixLink link = _element as CalviNixLink;
				CalviNixHolder holder = DesignHelper.GetOrCreateCommandHolder(link, true);
				if (null != holder)
				{
					this.cmbCommand.Items.Add( new ExistingCommandItem(null) );
					// A link whose Command equals CalviNix.Empty selects entry 0, "(none)".
					if (CalviNix.Empty == link.Command)
					{
						this.cmbCommand.SelectedIndex = 0;
					}
					foreach(CalviNix c in holder.Commands)
					{
						this.cmbCommand.Items.Add( new ExistingCommandItem(c) );
						if (link.Command == c)
						{
							// Count - 1 is the index of the entry just added. For example, with
							// three commands and the link bound to the second one, the selection
							// ends at index 2.
							this.cmbCommand.SelectedIndex = this.cmbCommand.Items.Count - 1;
						}
					}
				}
			}
			catch
			{
				// This fallback is a plain string rather than an ExistingCommandItem.
				this.cmbCommand.Items.Add("<<error>>");
			}
			finally
			{
				// EndUpdate sits in finally so the combo box resumes drawing even when filling it
				// throws.
				this.cmbCommand.EndUpdate();
			}
		}
		#endregion ** ctor

		//------------------------------------------------------------
		#region ** form implementation

		protected override void RefreshControlsValues()
		{
			// Loads every control from the edited link. The casts assume each named property holds
			// the type shown: string, bool or int.
			BeginUpdate();
			this.txtText.Text = (string)GetValue("Text");
			this.txtToolTipText.Text = (string)GetValue("ToolTipText");
			this.chkAlwaysRecent.Checked = (bool)GetValue("AlwaysRecent");
			this.chkDelimiter.Checked = (bool)GetValue("Delimiter");
			this.chkNewColumn.Checked = (bool)GetValue("NewColumn");
			this.chkOwnerDraw.Checked = (bool)GetValue("OwnerDraw");
			// The up-down's Minimum and Maximum span the whole int range, so any MergeOrder fits.
			this.nudMergeOrder.Value = (int)GetValue("MergeOrder");
			this.InitComboBox("MergeType", this.cmbMergeType);
			this.InitComboBox("ButtonLook", this.cmbButtonLook);
			// Setting SelectedIndex inside FillCommandBox raises cmbCommand_SelectedIndexChanged,
			// which writes the Command property back through SetValue.
			this.FillCommandBox();
			this.chkDefaultItem.Checked = (bool)GetValue("DefaultItem");
			EndUpdate();
		}

		/// <summary>
		/// Uses |= without short-circuiting, so every property is checked. The result is true when
		/// at least one of them differs from its default.
		/// </summary>
		protected override bool RefreshControlsState()
		{
			bool enabled = false;
			enabled |= CanResetValue("Command");
			enabled |= CanResetValue("Text");
			enabled |= CanResetValue("ToolTipText");
			enabled |= CanResetValue("AlwaysRecent");
			enabled |= CanResetValue("Delimiter");
			enabled |= CanResetValue("NewColumn");
			enabled |= CanResetValue("OwnerDraw");
			enabled |= CanResetValue("MergeOrder");
			enabled |= CanResetValue("MergeType");
			enabled |= CanResetValue("ButtonLook");
			enabled |= CanResetValue("DefaultItem");
			return enabled;
		}

		/// <summary>
		/// Resets the same property names that RefreshControlsState checks, so the two lists need
		/// to stay in step.
		/// </summary>
		protected override void ResetValuesToDefault()
		{
			ResetValue("Command");
			ResetValue("Text");
			ResetValue("ToolTipText");
			ResetValue("AlwaysRecent");
			ResetValue("Delimiter");
			ResetValue("NewColumn");
			ResetValue("OwnerDraw");
			ResetValue("MergeOrder");
			ResetValue("MergeType");
			ResetValue("ButtonLook");
			ResetValue("DefaultItem");
		}

		private void cmbCommand_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			var item = this.cmbCommand.SelectedItem as ExistingCommandItem;
			// Entry 0 wraps null, so choosing "(none)" passes null as the new Command.
			SetValue("Command", item.Command);
		}

		/// <summary>
		/// Text is committed when the box passes validation on losing focus.
		/// </summary>
		private void txtText_Validated(object sender, System.EventArgs e)
		{
			SetValue("Text", this.txtText.Text);
		}

		private void txtText_KeyPress(object sender, KeyPressEventArgs e)
		{
			// '\x0d' is the carriage return sent by Enter, so pressing Enter applies the text
			// without leaving the field.
			if (e.KeyChar == '\x0d')
			{
				SetValue("Text", this.txtText.Text);
			}
		}

		private void txtToolTipText_Validated(object sender, System.EventArgs e)
		{
			SetValue("ToolTipText", this.txtToolTipText.Text);
		}

		private void txtToolTipText_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\x0d')
			{
				SetValue("ToolTipText", this.txtToolTipText.Text);
			}
		}

		private void cmbButtonLook_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The selected item object itself is passed as the new value.
			SetValue("ButtonLook", this.cmbButtonLook.SelectedItem);
		}

		private void cmbMergeType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetValue("MergeType", this.cmbMergeType.SelectedItem);
		}

		private void nudMergeOrder_ValueChanged(object sender, System.EventArgs e)
		{
			// NumericUpDown holds a decimal, and its Minimum and Maximum are set to the int range,
			// so this cast always fits.
			SetValue("MergeOrder", (int)this.nudMergeOrder.Value);
		}

		private void chkDelimiter_CheckedChanged(object sender, System.EventArgs e)
		{
			SetValue("Delimiter", this.chkDelimiter.Checked);
		}

		private void chkNewColumn_CheckedChanged(object sender, System.EventArgs e)
		{
			SetValue("NewColumn", this.chkNewColumn.Checked);
		}

		private void chkAlwaysRecent_CheckedChanged(object sender, System.EventArgs e)
		{
			SetValue("AlwaysRecent", this.chkAlwaysRecent.Checked);
		}

		private void chkOwnerDraw_CheckedChanged(object sender, System.EventArgs e)
		{
			SetValue("OwnerDraw", this.chkOwnerDraw.Checked);
		}

		private void chkDefaultItem_CheckedChanged(object sender, System.EventArgs e)
		{
			SetValue("DefaultItem", this.chkDefaultItem.Checked);
		}
		#endregion ** form implementation

		#region ** Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Owned components are released only on an explicit dispose, not when called from a
			// finalizer.
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			// The base form is disposed in both cases.
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.chkOwnerDraw = new System.Windows.Forms.CheckBox();
			this.chkDelimiter = new System.Windows.Forms.CheckBox();
			this.chkNewColumn = new System.Windows.Forms.CheckBox();
			this.chkAlwaysRecent = new System.Windows.Forms.CheckBox();
			this.label6 = new System.Windows.Forms.Label();
			this.txtText = new C1.Util.Design.EscTextBox();
			this.txtToolTipText = new C1.Util.Design.EscTextBox();
			this.cmbButtonLook = new System.Windows.Forms.ComboBox();
			this.cmbMergeType = new System.Windows.Forms.ComboBox();
			this.nudMergeOrder = new System.Windows.Forms.NumericUpDown();
			this.cmbCommand = new System.Windows.Forms.ComboBox();
			this.chkDefaultItem = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.panelCaption.SuspendLayout();
			this.panelContent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudMergeOrder)).BeginInit();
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
			this.panelContent.Size = new System.Drawing.Size(478, 235);
			this.panelContent.Controls.SetChildIndex(this.linkResetToDefault, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox1, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox2, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox3, 0);
			// 
			// linkResetToDefault
			// 
			this.linkResetToDefault.Location = new System.Drawing.Point(9, 215);
			this.linkResetToDefault.TabIndex = 10;
			// 
			// labFormCaption
			// 
			this.labFormCaption.Size = new System.Drawing.Size(460, 15);
			this.labFormCaption.Text = "Command link properties";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 23);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(58, 13);
			this.label1.TabIndex = 3;
			this.label1.Text = "Command:";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(203, 23);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(80, 13);
			this.label2.TabIndex = 4;
			this.label2.Text = "Text:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 50);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(43, 13);
			this.label3.TabIndex = 5;
			this.label3.Text = "Tooltip:";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(10, 23);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(65, 13);
			this.label4.TabIndex = 6;
			this.label4.Text = "Button look:";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(6, 23);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(66, 13);
			this.label5.TabIndex = 8;
			this.label5.Text = "Merge type:";
			// 
			// chkOwnerDraw
			// 
			this.chkOwnerDraw.AutoSize = true;
			this.chkOwnerDraw.Location = new System.Drawing.Point(227, 22);
			this.chkOwnerDraw.Name = "m_chkOwnerDraw";
			this.chkOwnerDraw.Size = new System.Drawing.Size(85, 17);
			this.chkOwnerDraw.TabIndex = 9;
			this.chkOwnerDraw.Text = "Owner draw";
			this.toolTip1.SetToolTip(this.chkOwnerDraw, "Indicates whether this item is owner drawn");
			this.chkOwnerDraw.UseVisualStyleBackColor = true;
			this.chkOwnerDraw.CheckedChanged += new System.EventHandler(this.chkOwnerDraw_CheckedChanged);
			// 
			// chkDelimiter
			// 
			this.chkDelimiter.AutoSize = true;
			this.chkDelimiter.Location = new System.Drawing.Point(9, 48);
			this.chkDelimiter.Name = "m_chkDelimiter";
			this.chkDelimiter.Size = new System.Drawing.Size(67, 17);
			this.chkDelimiter.TabIndex = 6;
			this.chkDelimiter.Text = "Delimiter";
			this.toolTip1.SetToolTip(this.chkDelimiter, "Indicates whether a delimiter should be drawn before this item");
			this.chkDelimiter.UseVisualStyleBackColor = true;
			this.chkDelimiter.CheckedChanged += new System.EventHandler(this.chkDelimiter_CheckedChanged);
			// 
			// chkNewColumn
			// 
			this.chkNewColumn.AutoSize = true;
			this.chkNewColumn.Location = new System.Drawing.Point(118, 48);
			this.chkNewColumn.Name = "m_chkNewColumn";
			this.chkNewColumn.Size = new System.Drawing.Size(83, 17);
			this.chkNewColumn.TabIndex = 7;
			this.chkNewColumn.Text = "New column";
			this.toolTip1.SetToolTip(this.chkNewColumn, "Indicates whether this link should start a new column in the menu");
			this.chkNewColumn.UseVisualStyleBackColor = true;
			this.chkNewColumn.CheckedChanged += new System.EventHandler(this.chkNewColumn_CheckedChanged);
			// 
			// chkAlwaysRecent
			// 
			this.chkAlwaysRecent.AutoSize = true;
			this.chkAlwaysRecent.Location = new System.Drawing.Point(227, 48);
			this.chkAlwaysRecent.Name = "m_chkAlwaysRecent";
			this.chkAlwaysRecent.Size = new System.Drawing.Size(94, 17);
			this.chkAlwaysRecent.TabIndex = 8;
			this.chkAlwaysRecent.Text = "Always recent";
			this.toolTip1.SetToolTip(this.chkAlwaysRecent, "Indicates whether the item is always considered to be recently used (not hidden w" +
					"hen hiding non-recent links is on)");
			this.chkAlwaysRecent.UseVisualStyleBackColor = true;
			this.chkAlwaysRecent.CheckedChanged += new System.EventHandler(this.chkAlwaysRecent_CheckedChanged);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(209, 23);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(113, 13);
			this.label6.TabIndex = 14;
			this.label6.Text = "Merge order:";
			this.label6.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// txtText
			// 
			this.txtText.Location = new System.Drawing.Point(289, 20);
			this.txtText.Name = "m_txtText";
			this.txtText.Size = new System.Drawing.Size(160, 21);
			this.txtText.TabIndex = 1;
			this.toolTip1.SetToolTip(this.txtText, "The command link text (if set, overrides the text of the linked command)");
			this.txtText.KeyPress += new KeyPressEventHandler(this.txtText_KeyPress);
			this.txtText.Validated += new System.EventHandler(this.txtText_Validated);
			// 
			// txtToolTipText
			// 
			this.txtToolTipText.Location = new System.Drawing.Point(80, 47);
			this.txtToolTipText.Name = "m_txtToolTipText";
			this.txtToolTipText.Size = new System.Drawing.Size(368, 21);
			this.txtToolTipText.TabIndex = 2;
			this.toolTip1.SetToolTip(this.txtToolTipText, "The tooltip text (if set, overrides the tooltip of the linked command)");
			this.txtToolTipText.KeyPress += new KeyPressEventHandler(this.txtToolTipText_KeyPress);
			this.txtToolTipText.Validated += new System.EventHandler(this.txtToolTipText_Validated);
			// 
			// cmbButtonLook
			// 
			this.cmbButtonLook.FormattingEnabled = true;
			this.cmbButtonLook.Location = new System.Drawing.Point(80, 20);
			this.cmbButtonLook.Name = "m_cmbButtonLook";
			this.cmbButtonLook.Size = new System.Drawing.Size(121, 21);
			this.cmbButtonLook.TabIndex = 3;
			this.toolTip1.SetToolTip(this.cmbButtonLook, "Determines whether to show text, image, or both, in the command link");
			this.cmbButtonLook.SelectedIndexChanged += new System.EventHandler(this.cmbButtonLook_SelectedIndexChanged);
			// 
			// cmbMergeType
			// 
			this.cmbMergeType.FormattingEnabled = true;
			this.cmbMergeType.Location = new System.Drawing.Point(80, 20);
			this.cmbMergeType.Name = "m_cmbMergeType";
			this.cmbMergeType.Size = new System.Drawing.Size(121, 21);
			this.cmbMergeType.TabIndex = 4;
			this.toolTip1.SetToolTip(this.cmbMergeType, "Determines the behavior of this command link when the menu containing it is merge" +
					"d with another menu");
			this.cmbMergeType.SelectedIndexChanged += new System.EventHandler(this.cmbMergeType_SelectedIndexChanged);
			// 
			// nudMergeOrder
			// 
			this.nudMergeOrder.Location = new System.Drawing.Point(328, 20);
			this.nudMergeOrder.Minimum = int.MinValue;
			this.nudMergeOrder.Maximum = int.MaxValue;
			this.nudMergeOrder.Name = "m_nudMergeOrder";
			this.nudMergeOrder.Size = new System.Drawing.Size(60, 21);
			this.nudMergeOrder.TabIndex = 5;
			this.toolTip1.SetToolTip(this.nudMergeOrder, "Determines the relative position of this command link when the menu containing i" +
					"t is merged with another menu");
			this.nudMergeOrder.ValueChanged += new System.EventHandler(this.nudMergeOrder_ValueChanged);
			// 
			// cmbCommand
			// 
			this.cmbCommand.FormattingEnabled = true;
			this.cmbCommand.Location = new System.Drawing.Point(80, 20);
			this.cmbCommand.Name = "m_cmbCommand";
			this.cmbCommand.Size = new System.Drawing.Size(121, 21);
			this.cmbCommand.TabIndex = 0;
			this.toolTip1.SetToolTip(this.cmbCommand, "The command linked to this command link");
			this.cmbCommand.SelectedIndexChanged += new System.EventHandler(this.cmbCommand_SelectedIndexChanged);
			// 
			// chkDefaultItem
			// 
			this.chkDefaultItem.AutoSize = true;
			this.chkDefaultItem.Location = new System.Drawing.Point(328, 22);
			this.chkDefaultItem.Name = "m_chkDefaultItem";
			this.chkDefaultItem.Size = new System.Drawing.Size(84, 17);
			this.chkDefaultItem.TabIndex = 15;
			this.chkDefaultItem.Text = "Default item";
			this.toolTip1.SetToolTip(this.chkDefaultItem, "Indicates whether this item shows up as default (bold) in a dropdown or context m" +
					"enu");
			this.chkDefaultItem.UseVisualStyleBackColor = true;
			this.chkDefaultItem.CheckedChanged += new System.EventHandler(this.chkDefaultItem_CheckedChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.cmbCommand);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.txtText);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.txtToolTipText);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(12, 6);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(454, 76);
			this.groupBox1.TabIndex = 16;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Command";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.cmbButtonLook);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.chkDefaultItem);
			this.groupBox2.Controls.Add(this.chkOwnerDraw);
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox2.Location = new System.Drawing.Point(12, 88);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(454, 48);
			this.groupBox2.TabIndex = 17;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Appearance";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.label6);
			this.groupBox3.Controls.Add(this.label5);
			this.groupBox3.Controls.Add(this.chkAlwaysRecent);
			this.groupBox3.Controls.Add(this.chkDelimiter);
			this.groupBox3.Controls.Add(this.nudMergeOrder);
			this.groupBox3.Controls.Add(this.chkNewColumn);
			this.groupBox3.Controls.Add(this.cmbMergeType);
			this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox3.Location = new System.Drawing.Point(12, 142);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(454, 70);
			this.groupBox3.TabIndex = 18;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Behavior";
			// 
			// CommandLinkPropsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(478, 254);
			this.Name = "CommandLinkPropsForm";
			this.panelCaption.ResumeLayout(false);
			this.panelContent.ResumeLayout(false);
			this.panelContent.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudMergeOrder)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion ** Windows Form Designer generated code
	}
}
