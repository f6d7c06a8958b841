/*
 * A design-time dialog that edits how the schedule's seven data storages are mapped, with one tab
 * per storage (appointment, category, label, contact, owner, resource, status), each holding a
 * mapping control. The schedule constructor binds every control to its storage, the shared
 * _floatieService and the schedule, and the service is handed over again on each activation. OK
 * first asks the service whether the schedule may change, then validates every control, and only
 * when all pass writes each control back to its storage and closes with OK. Cancel closes without
 * writing anything.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using C1.MisaVia;
using C1.Win.Localization;

namespace C1.Win.MisaVia.Design.Forms
{
	/// <summary>
	/// Summary description for DataForm.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class DataForm : BaseFloatieForm
	{
		/// <summary>
		/// The schedule being edited; only the public constructor sets it, so it stays null after
		/// the parameterless constructor.
		/// </summary>
		private MisaVia				_schedule;

		private System.ComponentModel.IContainer components;
        private TabControl tab;
        private TabPage tAppointment;
        private TabPage tCategory;
        private TabPage tContact;
        private TabPage tOwner;
        private TabPage tLabel;
        private TabPage tResource;
        private TabPage tStatus;
        private AppointmentMappingControl appointmentMapping;
        private CategoryMappingControl categoryMapping;
        private ResourceMappingControl resourceMapping;
        private LabelMappingControl labelMapping;
        private ContactMappingControl contactMapping;
        private ContactMappingControl ownerMapping;
        private StatusMappingControl statusMapping;
        private Button btnCancel;
        private Button btnOk;

		/// <summary>
		/// Builds and localizes the controls but binds none of the mapping controls to a storage,
		/// provider or schedule.
		/// </summary>
		internal DataForm() : base()
		{
			InitializeComponent();

			StringsManager.LocalizeControl(typeof(C1.Win.MisaVia.Localization.DesignStrings), this, this.GetType());
		}

		public DataForm(MisaVia schedule) : base()
		{
			_schedule = schedule;
			// Also stores the schedule in the inherited _component field.
			_component = schedule;

			InitializeComponent();

			StringsManager.LocalizeControl(typeof(C1.Win.MisaVia.Localization.DesignStrings), this, this.GetType());

            // Localization has already run, so these formatted titles replace whatever text it
            // gave the tab pages.
            tAppointment.Text = string.Format(C1.Win.MisaVia.Localization.DesignStrings.Misc.StorageProperties, "Appointment");
			tContact.Text = string.Format(C1.Win.MisaVia.Localization.DesignStrings.Misc.StorageProperties, "Contact");
			tOwner.Text = string.Format(C1.Win.MisaVia.Localization.DesignStrings.Misc.StorageProperties, "Owner");
			tLabel.Text = string.Format(C1.Win.MisaVia.Localization.DesignStrings.Misc.StorageProperties, "Label");
			tStatus.Text = string.Format(C1.Win.MisaVia.Localization.DesignStrings.Misc.StorageProperties, "Status");
			tResource.Text = string.Format(C1.Win.MisaVia.Localization.DesignStrings.Misc.StorageProperties, "Resource");
			tCategory.Text = string.Format(C1.Win.MisaVia.Localization.DesignStrings.Misc.StorageProperties, "Category");

			resourceMapping.Storage = _schedule.DataStorage.ResourceStorage;
			appointmentMapping.Storage = _schedule.DataStorage.AppointmentStorage;
			categoryMapping.Storage = _schedule.DataStorage.CategoryStorage;
			contactMapping.Storage = _schedule.DataStorage.ContactStorage;
			// The owner tab reuses the ContactMappingControl type; it edits whichever storage is
			// assigned to it here.
			ownerMapping.Storage = _schedule.DataStorage.OwnerStorage;
			labelMapping.Storage = _schedule.DataStorage.LabelStorage;
			statusMapping.Storage = _schedule.DataStorage.StatusStorage;

			resourceMapping.Provider = appointmentMapping.Provider = categoryMapping.Provider = contactMapping.Provider = ownerMapping.Provider
				= labelMapping.Provider = statusMapping.Provider = this._floatieService;	// values for TypeEditor

			resourceMapping.Schedule = appointmentMapping.Schedule = categoryMapping.Schedule = contactMapping.Schedule = ownerMapping.Schedule 
				= labelMapping.Schedule = statusMapping.Schedule = _schedule;
		}

		protected override void OnActivated(EventArgs e)
		{
			// Reassigned on every activation, so the controls see _floatieService as it is at that
			// moment and not only as it was at construction.
			resourceMapping.Provider = appointmentMapping.Provider = categoryMapping.Provider = contactMapping.Provider = ownerMapping.Provider
				= labelMapping.Provider = statusMapping.Provider = this._floatieService;	// values for TypeEditor

			base.OnActivated(e);
		}

		/// <summary>
		/// This method is called from OK button, signals that component data should be accepted.
		/// </summary>
		private void btnOk_Click(object sender, EventArgs e)
		{
			// With a service that refuses the change, the form closes without validating or
			// writing; with no service the check is skipped.
			if (this._floatieService != null && !this._floatieService.OnComponentChanging(_schedule))
			{
				this.Close();
				return;
			}

			// The || chain stops at the first control that fails, so the controls after it are not
			// validated on that click.
			if (!resourceMapping.Validate() || !appointmentMapping.Validate() || !categoryMapping.Validate()
				|| !contactMapping.Validate() || !ownerMapping.Validate()
				|| !labelMapping.Validate() || !statusMapping.Validate())
			{
				// The form stays open after the message, so the user can complete the mappings and
				// press OK again.
				this._inDropDown = true;
				MessageBox.Show(C1.Win.MisaVia.Localization.DesignStrings.Misc.NotAllMappings, "MisaVia", MessageBoxButtons.OK);
				this._inDropDown = false;
				return;
			}

			// Storages are written only after all seven controls have validated, so a failed check
			// leaves every storage unchanged.
			resourceMapping.UpdateStorage();
			appointmentMapping.UpdateStorage();
			categoryMapping.UpdateStorage();
			contactMapping.UpdateStorage();
			ownerMapping.UpdateStorage();
			labelMapping.UpdateStorage();
			statusMapping.UpdateStorage();

			// Set before Close so the caller receives OK.
			this.DialogResult = DialogResult.OK;

			Close();
		}

		/// <summary>
		/// This method is called from Cancel button, signals that component data should be rejected.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			// Nothing is written back; the button's DialogResult is Cancel and it is the form's
			// CancelButton, so Escape ends up here too.
			Close();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.tab = new System.Windows.Forms.TabControl();
            this.tAppointment = new System.Windows.Forms.TabPage();
            this.appointmentMapping = new C1.Win.MisaVia.Design.Forms.AppointmentMappingControl();
            this.tCategory = new System.Windows.Forms.TabPage();
            this.categoryMapping = new C1.Win.MisaVia.Design.Forms.CategoryMappingControl();
            this.tLabel = new System.Windows.Forms.TabPage();
            this.labelMapping = new C1.Win.MisaVia.Design.Forms.LabelMappingControl();
            this.tContact = new System.Windows.Forms.TabPage();
            this.contactMapping = new C1.Win.MisaVia.Design.Forms.ContactMappingControl();
            this.tOwner = new System.Windows.Forms.TabPage();
            this.ownerMapping = new C1.Win.MisaVia.Design.Forms.ContactMappingControl();
            this.tResource = new System.Windows.Forms.TabPage();
            this.resourceMapping = new C1.Win.MisaVia.Design.Forms.ResourceMappingControl();
            this.tStatus = new System.Windows.Forms.TabPage();
            this.statusMapping = new C1.Win.MisaVia.Design.Forms.StatusMappingControl();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.panelCaption.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.tab.SuspendLayout();
            this.tAppointment.SuspendLayout();
            this.tCategory.SuspendLayout();
            this.tLabel.SuspendLayout();
            this.tContact.SuspendLayout();
            this.tOwner.SuspendLayout();
            this.tResource.SuspendLayout();
            this.tStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCaption
            // 
            this.panelCaption.Size = new System.Drawing.Size(400, 18);
            // 
            // panelContent
            // 
            this.panelContent.AutoSize = true;
            this.panelContent.Controls.Add(this.btnCancel);
            this.panelContent.Controls.Add(this.btnOk);
            this.panelContent.Controls.Add(this.tab);
            this.panelContent.Location = new System.Drawing.Point(0, 18);
            this.panelContent.Size = new System.Drawing.Size(400, 466);
            this.panelContent.Controls.SetChildIndex(this.linkResetToDefault, 0);
            this.panelContent.Controls.SetChildIndex(this.tab, 0);
            this.panelContent.Controls.SetChildIndex(this.btnOk, 0);
            this.panelContent.Controls.SetChildIndex(this.btnCancel, 0);
            // 
            // linkResetToDefault
            // 
            this.linkResetToDefault.Location = new System.Drawing.Point(4, 532);
            this.linkResetToDefault.Visible = false;
            // 
            // labFormCaption
            // 
            this.labFormCaption.Size = new System.Drawing.Size(378, 14);
            this.labFormCaption.Text = "Data Source settings";
            // 
            // tab
            // 
            this.tab.Controls.Add(this.tAppointment);
            this.tab.Controls.Add(this.tCategory);
            this.tab.Controls.Add(this.tLabel);
            this.tab.Controls.Add(this.tContact);
            this.tab.Controls.Add(this.tOwner);
            this.tab.Controls.Add(this.tResource);
            this.tab.Controls.Add(this.tStatus);
            this.tab.Location = new System.Drawing.Point(3, 6);
            this.tab.Name = "tab";
            this.tab.SelectedIndex = 0;
            this.tab.Size = new System.Drawing.Size(389, 416);
            this.tab.SizeMode = System.Windows.Forms.TabSizeMode.FillToRight;
            this.tab.TabIndex = 3;
            // 
            // tAppointment
            // 
            this.tAppointment.Controls.Add(this.appointmentMapping);
            this.tAppointment.Location = new System.Drawing.Point(4, 22);
            this.tAppointment.Name = "tAppointment";
            this.tAppointment.Padding = new System.Windows.Forms.Padding(3);
            this.tAppointment.Size = new System.Drawing.Size(381, 390);
            this.tAppointment.TabIndex = 0;
            this.tAppointment.Text = "Appointment Storage";
            this.tAppointment.UseVisualStyleBackColor = true;
            // 
            // appointmentMapping
            // 
            this.appointmentMapping.Dock = System.Windows.Forms.DockStyle.Fill;
            this.appointmentMapping.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.appointmentMapping.Location = new System.Drawing.Point(3, 3);
            this.appointmentMapping.Margin = new System.Windows.Forms.Padding(2);
            this.appointmentMapping.Name = "appointmentMapping";
            this.appointmentMapping.Schedule = null;
            this.appointmentMapping.Size = new System.Drawing.Size(375, 384);
            this.appointmentMapping.Storage = null;
            this.appointmentMapping.TabIndex = 0;
            // 
            // tCategory
            // 
            this.tCategory.Controls.Add(this.categoryMapping);
            this.tCategory.Location = new System.Drawing.Point(4, 22);
            this.tCategory.Name = "tCategory";
            this.tCategory.Padding = new System.Windows.Forms.Padding(3);
            this.tCategory.Size = new System.Drawing.Size(381, 390);
            this.tCategory.TabIndex = 1;
            this.tCategory.Text = "Category Storage";
            this.tCategory.UseVisualStyleBackColor = true;
            // 
            // categoryMapping
            // 
            this.categoryMapping.Dock = System.Windows.Forms.DockStyle.Fill;
            this.categoryMapping.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.categoryMapping.Location = new System.Drawing.Point(3, 3);
            this.categoryMapping.Margin = new System.Windows.Forms.Padding(2);
            this.categoryMapping.Name = "categoryMapping";
            this.categoryMapping.Schedule = null;
            this.categoryMapping.Size = new System.Drawing.Size(375, 406);
            this.categoryMapping.Storage = null;
            this.categoryMapping.TabIndex = 0;
            // 
            // tLabel
            // 
            this.tLabel.Controls.Add(this.labelMapping);
            this.tLabel.Location = new System.Drawing.Point(4, 22);
            this.tLabel.Name = "tLabel";
            this.tLabel.Padding = new System.Windows.Forms.Padding(3);
            this.tLabel.Size = new System.Drawing.Size(381, 390);
            this.tLabel.TabIndex = 3;
            this.tLabel.Text = "Label Storage";
            this.tLabel.UseVisualStyleBackColor = true;
            // 
            // labelMapping
            // 
            this.labelMapping.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelMapping.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.labelMapping.Location = new System.Drawing.Point(3, 3);
            this.labelMapping.Margin = new System.Windows.Forms.Padding(2);
            this.labelMapping.Name = "labelMapping";
            this.labelMapping.Schedule = null;
            this.labelMapping.Size = new System.Drawing.Size(375, 406);
            this.labelMapping.Storage = null;
            this.labelMapping.TabIndex = 0;
            // 
            // tContact
            // 
            this.tContact.Controls.Add(this.contactMapping);
            this.tContact.Location = new System.Drawing.Point(4, 22);
            this.tContact.Name = "tContact";
            this.tContact.Padding = new System.Windows.Forms.Padding(3);
            this.tContact.Size = new System.Drawing.Size(381, 390);
            this.tContact.TabIndex = 2;
            this.tContact.Text = "Contact Storage";
            this.tContact.UseVisualStyleBackColor = true;
            // 
            // contactMapping
            // 
            this.contactMapping.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contactMapping.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.contactMapping.Location = new System.Drawing.Point(3, 3);
            this.contactMapping.Margin = new System.Windows.Forms.Padding(2);
            this.contactMapping.Name = "contactMapping";
            this.contactMapping.Schedule = null;
            this.contactMapping.Size = new System.Drawing.Size(375, 406);
            this.contactMapping.Storage = null;
            this.contactMapping.TabIndex = 1;
            // 
            // tOwner
            // 
            this.tOwner.Controls.Add(this.ownerMapping);
            this.tOwner.Location = new System.Drawing.Point(4, 22);
            this.tOwner.Name = "tOwner";
            this.tOwner.Padding = new System.Windows.Forms.Padding(3);
            this.tOwner.Size = new System.Drawing.Size(381, 390);
            this.tOwner.TabIndex = 2;
            this.tOwner.Text = "Owner Storage";
            this.tOwner.UseVisualStyleBackColor = true;
            // 
            // ownerMapping
            // 
            this.ownerMapping.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ownerMapping.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.ownerMapping.Location = new System.Drawing.Point(3, 3);
            this.ownerMapping.Margin = new System.Windows.Forms.Padding(2);
            this.ownerMapping.Name = "ownerMapping";
            this.ownerMapping.Schedule = null;
            this.ownerMapping.Size = new System.Drawing.Size(375, 406);
            this.ownerMapping.Storage = null;
            this.ownerMapping.TabIndex = 1;
            // 
            // tResource
            // 
            this.tResource.Controls.Add(this.resourceMapping);
            this.tResource.Location = new System.Drawing.Point(4, 22);
            this.tResource.Name = "tResource";
            this.tResource.Padding = new System.Windows.Forms.Padding(3);
            this.tResource.Size = new System.Drawing.Size(381, 390);
            this.tResource.TabIndex = 4;
            this.tResource.Text = "Resource Storage";
            this.tResource.UseVisualStyleBackColor = true;
            // 
            // resourceMapping
            // 
            this.resourceMapping.Dock = System.Windows.Forms.DockStyle.Fill;
            this.resourceMapping.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.resourceMapping.Location = new System.Drawing.Point(3, 3);
            this.resourceMapping.Margin = new System.Windows.Forms.Padding(2);
            this.resourceMapping.Name = "resourceMapping";
            this.resourceMapping.Schedule = null;
            this.resourceMapping.Size = new System.Drawing.Size(375, 406);
            this.resourceMapping.Storage = null;
            this.resourceMapping.TabIndex = 0;
            // 
            // tStatus
            // 
            this.tStatus.Controls.Add(this.statusMapping);
            this.tStatus.Location = new System.Drawing.Point(4, 22);
            this.tStatus.Name = "tStatus";
            this.tStatus.Padding = new System.Windows.Forms.Padding(3);
            this.tStatus.Size = new System.Drawing.Size(381, 390);
            this.tStatus.TabIndex = 5;
            this.tStatus.Text = "Status Storage";
            this.tStatus.UseVisualStyleBackColor = true;
            // 
            // statusMapping
            // 
            this.statusMapping.Dock = System.Windows.Forms.DockStyle.Fill;
            this.statusMapping.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.statusMapping.Location = new System.Drawing.Point(3, 3);
            this.statusMapping.Margin = new System.Windows.Forms.Padding(2);
            this.statusMapping.Name = "statusMapping";
            this.statusMapping.Schedule = null;
            this.statusMapping.Size = new System.Drawing.Size(375, 406);
            this.statusMapping.Storage = null;
            this.statusMapping.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.AutoSize = true;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(300, 429);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 25);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOk.Location = new System.Drawing.Point(192, 429);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(80, 25);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "&OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // DataForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(400, 484);
            this.Name = "DataForm";
            this.Text = "DataForm";
            this.panelCaption.ResumeLayout(false);
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.tab.ResumeLayout(false);
            this.tAppointment.ResumeLayout(false);
            this.tCategory.ResumeLayout(false);
            this.tLabel.ResumeLayout(false);
            this.tContact.ResumeLayout(false);
            this.tOwner.ResumeLayout(false);
            this.tResource.ResumeLayout(false);
            this.tStatus.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
