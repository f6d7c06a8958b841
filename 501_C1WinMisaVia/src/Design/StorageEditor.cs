/*
 * Supplies design-time editors for MisaVia storages and for C1.Framework.Thickness values.
 * StorageEditor opens a modal dialog hosting the mapping control that matches the storage's type,
 * and it reports the change only when that dialog ends with OK. ThicknessEditorControl edits four
 * sides with spinners and an All check box that keeps them equal. ThicknessEditor shows one reused
 * instance of that control as a drop-down, and ThicknessPicker is a combo-style control that uses
 * ThicknessEditor and draws the value as text.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;
using C1.MisaVia;
using C1.Win.MisaVia;
using C1.Win.MisaVia.Design;
using C1.Win.MisaVia.Localization;
using C1.Win.MisaVia.Design.Forms;

namespace C1.Win.MisaVia.Design
{
	[Obfuscation(ApplyToMembers = true, Exclude = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class StorageEditor : UITypeEditor
	{
		/// <summary>
		/// This field is static, so it is shared by every StorageEditor; EditValue overwrites it on
		/// each call before using it.
		/// </summary>
		private static IWindowsFormsEditorService _edSvc;

		internal StorageEditor()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Modal editing needs a context with both an instance and a property descriptor. When
			// the context or either of these is missing, the base style applies.
			if (context != null && context.Instance != null && context.PropertyDescriptor != null)
				return UITypeEditorEditStyle.Modal;

			return base.GetEditStyle(context);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// The steps run in order. The change service must exist and OnComponentChanging must
			// succeed before any dialog opens, otherwise the result is null. OnComponentChanged is
			// raised only after an OK result, and then the same storage instance is returned.
			// Without an editor service, or when the value is none of the six storage types, the
			// result is null.
			_edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			IComponentChangeService changeSvc = provider.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			if (changeSvc == null)
				return null;
			// Any exception from OnComponentChanging, such as the designer refusing the change, is
			// swallowed and ends the edit with null.
			try
			{
				changeSvc.OnComponentChanging(value, null);
			}
			catch
			{
				return null;
			}
			if (_edSvc != null)
			{
				// Each branch hosts a mapping control in a new dialog. The schedule is taken from
				// the storage's ScheduleStorage site, so that owner must be sited on a MisaVia
				// component or the cast fails.
				if (value is AppointmentStorage)
				{
					AppointmentStorage appointmentStorage = (AppointmentStorage)value;
					StorageEditorForm pageDialog = new StorageEditorForm();
					AppointmentMappingControl appointmentPage = new AppointmentMappingControl();
					appointmentPage.Location = new Point(0, 0);
					appointmentPage.Storage = appointmentStorage;
					appointmentPage.Schedule = (MisaVia)appointmentStorage.ScheduleStorage.Site.Component;
					appointmentPage.Provider = provider;
					pageDialog.Controls.Add(appointmentPage);
					pageDialog.Name = pageDialog.Text = string.Format(DesignStrings.Misc.StorageProperties, "Appointment");
					_edSvc.ShowDialog(pageDialog);
					if (pageDialog.DialogResult == DialogResult.OK)
					{
						changeSvc.OnComponentChanged(value, null, null, null);
						return appointmentStorage;
					}
				}
				// The type tests are separate ifs rather than else-ifs. A dialog that ends without
				// OK skips the change notification, and the remaining tests still run before null
				// is returned.
				if (value is C1.MisaVia.CategoryStorage)
				{
					CategoryStorage categoryStorage = (CategoryStorage)value;
					StorageEditorForm pageDialog = new StorageEditorForm();
					CategoryMappingControl categoryPage = new CategoryMappingControl();
					categoryPage.Location = new Point(0, 0);
					categoryPage.Storage = categoryStorage;
					categoryPage.Schedule = (MisaVia)categoryStorage.ScheduleStorage.Site.Component;
					categoryPage.Provider = provider;
					pageDialog.Controls.Add(categoryPage);
					pageDialog.Name = pageDialog.Text = string.Format(DesignStrings.Misc.StorageProperties, "Category");
					_edSvc.ShowDialog(pageDialog);
					if (pageDialog.DialogResult == DialogResult.OK)
					{
						changeSvc.OnComponentChanged(value, null, null, null);
						return categoryStorage;
					}
				}
				if (value is ContactStorage)
				{
					ContactStorage contactStorage = (ContactStorage)value;
					StorageEditorForm pageDialog = new StorageEditorForm();
					ContactMappingControl contactPage = new ContactMappingControl();
					contactPage.Location = new Point(0, 0);
					contactPage.Storage = contactStorage;
					contactPage.Schedule = (MisaVia)contactStorage.ScheduleStorage.Site.Component;
					contactPage.Provider = provider;
					pageDialog.Controls.Add(contactPage);
					// The casts to object force a reference comparison. The title reads Owner when
					// this contact storage is the schedule's OwnerStorage, and Contact otherwise.
					// The cast to MisaViaStorage throws if ScheduleStorage is of another type.
					if ((object)((MisaViaStorage)contactStorage.ScheduleStorage).OwnerStorage == (object)contactStorage)
						pageDialog.Name = pageDialog.Text = string.Format(DesignStrings.Misc.StorageProperties, "Owner");
					else
						pageDialog.Name = pageDialog.Text = string.Format(DesignStrings.Misc.StorageProperties, "Contact");
					_edSvc.ShowDialog(pageDialog);
					if (pageDialog.DialogResult == DialogResult.OK)
					{
						changeSvc.OnComponentChanged(value, null, null, null);
						return contactStorage;
					}
				}
				if (value is LabelStorage)
				{
					LabelStorage labelStorage = (LabelStorage)value;
					StorageEditorForm pageDialog = new StorageEditorForm();
					LabelMappingControl labelPage = new LabelMappingControl();
					labelPage.Location = new Point(0, 0);
					labelPage.Storage = labelStorage;
					labelPage.Schedule = (MisaVia)labelStorage.ScheduleStorage.Site.Component;
					labelPage.Provider = provider;
					pageDialog.Controls.Add(labelPage);
					pageDialog.Name = pageDialog.Text = string.Format(DesignStrings.Misc.StorageProperties, "Label");
					_edSvc.ShowDialog(pageDialog);
					if (pageDialog.DialogResult == DialogResult.OK)
					{
						changeSvc.OnComponentChanged(value, null, null, null);
						return labelStorage;
					}
				}
				if (value is ResourceStorage)
				{
					ResourceStorage res = (ResourceStorage)value;
					StorageEditorForm pageDialog = new StorageEditorForm();
					ResourceMappingControl page = new ResourceMappingControl();
					page.Location = new Point(0, 0);
					page.Storage = res;
					page.Schedule = (MisaVia)res.ScheduleStorage.Site.Component;
					page.Provider = provider;
					pageDialog.Controls.Add(page);
					pageDialog.Name = pageDialog.Text = string.Format(DesignStrings.Misc.StorageProperties, "Resource");
					_edSvc.ShowDialog(pageDialog);
					if (pageDialog.DialogResult == DialogResult.OK)
					{
						changeSvc.OnComponentChanged(value, null, null, null);
						return res;
					}
				}
				if (value is StatusStorage)
				{
					StatusStorage stat = (StatusStorage)value;
					StorageEditorForm pageDialog = new StorageEditorForm();
					StatusMappingControl page = new StatusMappingControl();
					page.Location = new Point(0, 0);
					page.Storage = stat;
					page.Schedule = (MisaVia)stat.ScheduleStorage.Site.Component;
					page.Provider = provider;
					pageDialog.Controls.Add(page);
					pageDialog.Name = pageDialog.Text = string.Format(DesignStrings.Misc.StorageProperties, "Status");
					_edSvc.ShowDialog(pageDialog);
					if (pageDialog.DialogResult == DialogResult.OK)
					{
						changeSvc.OnComponentChanged(value, null, null, null);
						return stat;
					}
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Spinner editor for a Thickness. Value loads the four sides into the spinners, and each
	/// spinner's ValueChanged handler writes its side back into _value, or writes all four sides
	/// while All is on.
	/// </summary>
	[Obfuscation(ApplyToMembers = true, Exclude = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class ThicknessEditorControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.NumericUpDown _nLeft;
		private System.Windows.Forms.NumericUpDown _nTop;
		private System.Windows.Forms.NumericUpDown _nRight;
		private System.Windows.Forms.NumericUpDown _nBottom;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.CheckBox _chkAll;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Working copy that ThicknessEditor reads back after the drop-down closes; the spinner
		/// handlers update it as the user edits.
		/// </summary>
		private C1.Framework.Thickness _value;
		/// <summary>
		/// Mirrors _chkAll.Checked. While it is true, a change to any spinner is copied to the
		/// other three.
		/// </summary>
		private bool _all;

		public ThicknessEditorControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			C1.Win.Localization.StringsManager.LocalizeControl(typeof(DesignStrings), this, GetType());
		}		
	
		private void _chkAll_CheckedChanged(object sender, EventArgs e)
		{
			// _all is set first, so the copies below raise ValueChanged handlers that already see
			// All on and set every side of _value. Example: Left 3 with the others at 0 gives 3 on
			// every side. Unchecking All changes no values.
			_all = _chkAll.Checked;
			if (_all)
				_nTop.Value = _nRight.Value = _nBottom.Value = _nLeft.Value;
		}

		public C1.Framework.Thickness Value
		{
			get { return _value; }
			set
			{
				_value = value;
				// _all is cleared before the spinners are loaded, so each assignment's
				// ValueChanged writes only its own side back instead of copying one side over the
				// rest.
				_all = false;
				if (Value.IsEmpty)
				{
					_nLeft.Value = _nRight.Value = _nTop.Value = _nBottom.Value = 0;
				}
				else
				{
					// Each side must lie within the spinners' range, which InitializeComponent
					// leaves at the NumericUpDown defaults of 0 to 100. A side outside that range
					// makes the assignment throw ArgumentOutOfRangeException.
					_nLeft.Value = _value.Left;
					_nRight.Value = _value.Right;
					_nTop.Value = _value.Top;
					_nBottom.Value = _value.Bottom;
				}
				// All is checked exactly when the four sides match, and _all follows it (the
				// CheckedChanged handler runs only when the check changes).
				_chkAll.Checked = _nLeft.Value == _nRight.Value && _nRight.Value == _nTop.Value && _nTop.Value == _nBottom.Value;
				_all = _chkAll.Checked;
			}
		}

		private void _nLeft_ValueChanged(object sender, EventArgs e)
		{
			// With All on, the other spinners take this spinner's value. Their own handlers run
			// during those assignments, and the nested updates stop once every spinner holds the
			// same number, because NumericUpDown raises ValueChanged only on a change.
			if (_all)
			{
				_nTop.Value = _nRight.Value = _nBottom.Value = _nLeft.Value;
				// Reading _nLeft is correct here because the copy above has already made all four
				// spinners equal.
				_value.Top = _value.Right = _value.Bottom = _value.Left = (int)_nLeft.Value;
			}
			else
				_value.Left = (int)_nLeft.Value;
		}

		private void _nTop_ValueChanged(object sender, EventArgs e)
		{
			if (_all)
			{
				_nLeft.Value = _nRight.Value = _nBottom.Value = _nTop.Value;
				// As in the Left handler, _nLeft now holds the new value, so every side gets it.
				_value.Top = _value.Right = _value.Bottom = _value.Left = (int)_nLeft.Value;
			}
			else
				_value.Top = (int)_nTop.Value;		
		}

		private void _nRight_ValueChanged(object sender, EventArgs e)
		{
			if (_all)			{
				_nTop.Value = _nLeft.Value = _nBottom.Value = _nRight.Value;
				_value.Top = _value.Right = _value.Bottom = _value.Left = (int)_nLeft.Value;
			}
			else		
				_value.Right = (int)_nRight.Value;	
		}

		private void _nBottom_ValueChanged(object sender, EventArgs e)
		{
			if (_all)
			{
				_nTop.Value = _nRight.Value = _nLeft.Value = _nBottom.Value;
				_value.Top = _value.Right = _value.Bottom = _value.Left = (int)_nLeft.Value;
			}
			else
				_value.Bottom = (int)_nBottom.Value;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this._nLeft = new System.Windows.Forms.NumericUpDown();
            this._nTop = new System.Windows.Forms.NumericUpDown();
            this._nRight = new System.Windows.Forms.NumericUpDown();
            this._nBottom = new System.Windows.Forms.NumericUpDown();
            this._chkAll = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this._nLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._nTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._nRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._nBottom)).BeginInit();
            this.SuspendLayout();
            // 
            // _nLeft
            // 
            this._nLeft.Location = new System.Drawing.Point(91, 49);
            this._nLeft.Name = "_nLeft";
            this._nLeft.Size = new System.Drawing.Size(51, 24);
            this._nLeft.TabIndex = 1;
            this._nLeft.ValueChanged += new System.EventHandler(this._nLeft_ValueChanged);
            // 
            // _nTop
            // 
            this._nTop.Location = new System.Drawing.Point(233, 49);
            this._nTop.Name = "_nTop";
            this._nTop.Size = new System.Drawing.Size(51, 24);
            this._nTop.TabIndex = 3;
            this._nTop.ValueChanged += new System.EventHandler(this._nTop_ValueChanged);
            // 
            // _nRight
            // 
            this._nRight.Location = new System.Drawing.Point(91, 90);
            this._nRight.Name = "_nRight";
            this._nRight.Size = new System.Drawing.Size(51, 24);
            this._nRight.TabIndex = 5;
            this._nRight.ValueChanged += new System.EventHandler(this._nRight_ValueChanged);
            // 
            // _nBottom
            // 
            this._nBottom.Location = new System.Drawing.Point(233, 90);
            this._nBottom.Name = "_nBottom";
            this._nBottom.Size = new System.Drawing.Size(51, 24);
            this._nBottom.TabIndex = 7;
            this._nBottom.ValueChanged += new System.EventHandler(this._nBottom_ValueChanged);
            // 
            // _chkAll
            // 
            this._chkAll.AutoSize = true;
            this._chkAll.Location = new System.Drawing.Point(14, 15);
            this._chkAll.Name = "_chkAll";
            this._chkAll.Size = new System.Drawing.Size(39, 21);
            this._chkAll.TabIndex = 8;
            this._chkAll.Text = "&All";
            this._chkAll.UseVisualStyleBackColor = true;
            this._chkAll.CheckedChanged += new System.EventHandler(this._chkAll_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(17, 51);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(36, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "&Left:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(157, 93);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 17);
            this.label2.TabIndex = 6;
            this.label2.Text = "&Bottom:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(157, 51);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(37, 17);
            this.label3.TabIndex = 2;
            this.label3.Text = "&Top:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(17, 93);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(45, 17);
            this.label4.TabIndex = 4;
            this.label4.Text = "&Right:";
            // 
            // ThicknessEditorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSize = true;
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._chkAll);
            this.Controls.Add(this._nBottom);
            this.Controls.Add(this._nRight);
            this.Controls.Add(this._nTop);
            this.Controls.Add(this._nLeft);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ThicknessEditorControl";
            this.Size = new System.Drawing.Size(296, 128);
            ((System.ComponentModel.ISupportInitialize)(this._nLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._nTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._nRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._nBottom)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion Component Designer generated code
	}

	[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
	[Obfuscation(ApplyToMembers = true, Exclude = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class ThicknessEditor : System.Drawing.Design.UITypeEditor
	{
		/// <summary>
		/// Static, and overwritten on every EditValue call.
		/// </summary>
		private static IWindowsFormsEditorService _edSvc;
		/// <summary>
		/// Created once in the constructor and reused for every drop-down, so EditValue reloads its
		/// Value before each show.
		/// </summary>
		private ThicknessEditorControl _ctl;

		public ThicknessEditor()
		{	
			_ctl = new ThicknessEditorControl();
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
		{
			// A null value starts from a new Thickness. DropDownControl blocks until the drop-down
			// closes, and the result is then the control's Value as the spinners left it. Without
			// an editor service, the value passes through unchanged.
			_edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (_edSvc != null)
			{
				if (value == null)
					value = new C1.Framework.Thickness();
				_ctl.Value = (C1.Framework.Thickness)value;
				_edSvc.DropDownControl(_ctl);
				return _ctl.Value;
			}
			return value;
		}
	}

	[Obfuscation(ApplyToMembers = true, Exclude = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class ThicknessPicker : C1.Util.Design.UITypeEditorControl
	{
		static readonly StringFormat s_sf;

		static ThicknessPicker()
		{
			s_sf = new StringFormat();
			s_sf.Trimming = StringTrimming.EllipsisWord;
			s_sf.LineAlignment = StringAlignment.Center;
		}

		public ThicknessPicker():
			base(new ThicknessEditor(), true)
		{
			DropDownStyle = ComboBoxStyle.DropDownList;
		}

		/// <summary>
		/// Sides appear in the order Left, Top, Right, Bottom. For example, left 1, top 2, right 3,
		/// bottom 4 gives "1; 2; 3; 4".
		/// </summary>
		protected override string GetValueAsString()
		{
			return string.Format("{0}; {1}; {2}; {3}", Value.Left, Value.Top, Value.Right, Value.Bottom);
		}

		public new C1.Framework.Thickness Value
		{
			get
			{
				// A base value that is not a Thickness, including null, reads as Thickness.Empty.
				if (!(base.Value is C1.Framework.Thickness))
					return C1.Framework.Thickness.Empty;

				return (C1.Framework.Thickness)base.Value;
			}
			set
			{
				base.Value = value;
			}
		}

		/// <summary>
		/// Returns false for every value; ResetValue goes back to Thickness.Empty.
		/// </summary>
		public override bool ShouldSerializeValue()
		{
			return false;
		}

		public override void ResetValue()
		{
			this.Value = C1.Framework.Thickness.Empty;
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			// The formatted value is drawn in the item's fore color across the item bounds before
			// the base handler runs.
			using (SolidBrush b = new SolidBrush(e.ForeColor))
			{
				e.Graphics.DrawString(GetValueAsString(), e.Font, b, e.Bounds);
			}
			base.OnDrawItem(e);
		}
	}
}
