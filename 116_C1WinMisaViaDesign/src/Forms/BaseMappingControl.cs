/*
 * A generic designer control that binds a storage object to a data source and picks which source
 * fields feed its Id and Index mappings. Choosing a source in the picker rebuilds the data member
 * list from the source's list-like properties. Choosing a member points a temporary binding source
 * at it, and each change calls UpdateControls to refill the mapping combos with fields of the
 * matching type. Nothing reaches the storage until UpdateStorage writes DataSource, DataMember and
 * mapping names through SetValue, which reports each change to the designer's change service.
 * Storage must be set before Schedule, and Provider before UpdateStorage, since each setter
 * supplies what the later call reads.
 */
#region usings

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Data;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.MisaVia.Localization;
using C1.Win.Localization;

using SmartAssembly.Attributes;

#endregion

namespace C1.Win.MisaVia.Design.Forms
{
	#region BaseMappingControl

	/// <summary>
	/// Derived controls override Validate, UpdateStorage, UpdateControls and UpdateLabels to drive
	/// the extra _cmb1 to _cmb8 rows; their combos share the data source picked here.
	/// </summary>
	[DoNotObfuscateType]
	class BaseMappingControl<T, TMappingCollection> : System.Windows.Forms.UserControl
		where T: C1.MisaVia.BasePersistableObject, new()
		where TMappingCollection: C1.MisaVia.MappingCollectionBase<T>, new()
	{
		protected C1.MisaVia.BaseStorage<T, TMappingCollection> _storage;
		
		private IServiceProvider _provider;
		
		protected IComponentChangeService _changeService;
		
		private List<DataSourceDescriptor> _sources;
		
		protected MisaVia _schedule;
		protected C1.MisaVia.C1BindingSource _tmpSource;
		
		
		#region NonPublic Properties
		/// <summary>
		/// Set the value of the given property on the a object
		/// </summary>
		/// <param name="propertyName">The name of the property to change</param>
		/// <param name="value">The new value for the property</param>
		/// <returns>True, if property value was set successfully, False - otherwise</returns>
		protected bool SetValue(string propertyName, object value)
		{
			// Targets the storage component itself, for example its DataSource or DataMember
			// property.
			return SetValue(_storage, propertyName, value);
		}

		/// <summary>
		/// Set the value of the given property on the component
		/// </summary>
		/// <param name="component">Component to set the property on</param>
		/// <param name="propertyName">The name of the property to change</param>
		/// <param name="value">The new value for the property</param>
		/// <returns>True, if property value was set successfully, False - otherwise</returns>
		protected bool SetValue(IComponent component, string propertyName, object value)
		{
			bool validSet = false;
			if (component != null)
			{
				// Any exception from notifying, looking up or setting is swallowed, so a failure
				// shows only as a false result.
				try
				{
					// Raised before the property lookup; when the property is missing or the value
					// is equal, no matching OnComponentChanged follows.
					_changeService.OnComponentChanging(component, null);
					PropertyDescriptor propDesc = TypeDescriptor.GetProperties(component)[propertyName];
					if (propDesc != null)
					{
                        object oldValue = propDesc.GetValue(component);
                        // Equal values are not written, e.g. setting MappingName to "Caption" when
                        // it already is "Caption" returns false and raises no changed
                        // notification.
                        if ((oldValue == null && value == null) || (oldValue != null && oldValue.Equals(value)))
                        {
                            return false;
                        }

						propDesc.SetValue(component, value);
						// Reporting the change after the set lets the designer record the new
						// value.
						_changeService.OnComponentChanged(component, propDesc, null, null);
						validSet = true;
					}
				}
				catch { }
			}
			else
			{
				return false;
			}
			return validSet;
		}
		#endregion

		#region Constructor
		public BaseMappingControl()
		{
			// Holds the user's pending choice of source and member; the storage itself changes
			// only in UpdateStorage.
			_tmpSource = new C1.MisaVia.C1BindingSource();
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			//localization code
			StringsManager.LocalizeControl(typeof(Strings), this, "Forms.BaseMappingControl");
			
			_cmbDS.Text = Strings.DesignStrings.None;

			_sources = new List<DataSourceDescriptor>();

			this.label1.Text = Strings.DesignStrings.IdMapping;
			this.label2.Text = Strings.DesignStrings.IndexMapping;

			// These combos only refresh the status label here; derived classes read their
			// selections.
			_cmb2.SelectedIndexChanged += new EventHandler(_cmb_SelectedIndexChanged);
			_cmb3.SelectedIndexChanged += new EventHandler(_cmb_SelectedIndexChanged);
			_cmb4.SelectedIndexChanged += new EventHandler(_cmb_SelectedIndexChanged);
			_cmb5.SelectedIndexChanged += new EventHandler(_cmb_SelectedIndexChanged);
			_cmb6.SelectedIndexChanged += new EventHandler(_cmb_SelectedIndexChanged);
			_cmb7.SelectedIndexChanged += new EventHandler(_cmb_SelectedIndexChanged);
			_cmb8.SelectedIndexChanged += new EventHandler(_cmb_SelectedIndexChanged);
		}
		#endregion

		#region Properties
		public C1.MisaVia.BaseStorage<T, TMappingCollection> Storage
		{
			get { return _storage; }
			set { _storage = value; }
		}

		public MisaVia Schedule
		{
			get { return _schedule; }
			set
			{
				if (_schedule != value)
				{
					_sources.Clear();

					_schedule = value;

					// Reads _storage, so Storage must already be set; the dialog then opens
					// showing the storage's existing binding.
					_tmpSource.DataSource = _storage.DataSource;
					_cmbDS.Value = _storage.DataSource;

					UpdateControls();
				}
			}
		}
		#endregion

		#region Public Methods

		public virtual bool Validate()
		{
			return true;
		}

		public virtual bool UpdateStorage()
		{
			try
			{
				// If the change service is missing or throws (for example when Provider was never
				// set), nothing is written and false is returned.
				_changeService.OnComponentChanging(_storage, null);
			}
			catch
			{
				return false;
			}
			// With no source picked, only DataSource is cleared; the member and mapping names keep
			// their values.
			if (_tmpSource.DataSource != null)
			{
				SetValue("DataSource", _tmpSource.DataSource);
				// Index 0 is the None entry and becomes an empty string; selecting "Orders" at
				// index 2 writes "Orders".
				SetValue("DataMember", _cmbDM.SelectedIndex > 0 ? _cmbDM.SelectedItem.ToString() : string.Empty);
				SetValue(_storage.Mappings.IdMapping, "MappingName", _cmbIdMapping.SelectedIndex > 0 ? _cmbIdMapping.SelectedItem.ToString() : string.Empty);
				SetValue(_storage.Mappings.IndexMapping, "MappingName", _cmbIndexMapping.SelectedIndex > 0 ? _cmbIndexMapping.SelectedItem.ToString() : string.Empty);
			}
			else
			{
				SetValue("DataSource", null);
			}

			// Returns true even when single SetValue calls return false because a value was
			// unchanged or failed.
			return true;
		}
		#endregion

		#region Protected Methods
		protected virtual void UpdateControls()
		{
			if (_storage != null && _tmpSource.DataSource != null)
			{
				// Id offers only Guid properties and Index only int properties of the current item
				// type.
				FillCombo(_cmbIdMapping, typeof(Guid));
				FillCombo(_cmbIndexMapping, typeof(int));

				UpdateCombo(_cmbIdMapping, "Id");
				UpdateCombo(_cmbIndexMapping, "Index");
			}
			else
			{
				// Without a source the old items stay but the first is shown; -1 covers an empty
				// list.
				_cmbIndexMapping.SelectedIndex = _cmbIndexMapping.Items.Count > 0 ? 0 : -1;
				_cmbIdMapping.SelectedIndex = _cmbIdMapping.Items.Count > 0 ? 0 : -1;
			}

			UpdateLabels();
		}

		protected void UpdateCombo(ComboBox cmb, string mappingName)
		{
			// Looks the mapping up by its name in the storage's mapping collection.
			C1.MisaVia.MappingInfo mi = _storage.Mappings[mappingName];
			if (!mi.IsMapped)
			{
				cmb.SelectedIndex = 0;
				return;
			}

			// FindStringExact returns -1 when the name is absent, and 0 is the None entry, so both
			// fall back to 0; e.g. a mapped name "Key" missing from the list selects None.
			int pos = cmb.FindStringExact(mi.MappingName);
			cmb.SelectedIndex = pos > 0 ? pos : 0;
		}

		protected virtual void UpdateLabels()
		{
			if (_storage != null && _tmpSource.DataSource != null)
			{	
				_lblStatus.Text = Strings.DesignStrings.Bound;
			}
			else
			{
				_lblStatus.Text = Strings.DesignStrings.Unbound;
			}
			// The base control shows both bound and unbound states in the same colour.
			_lblStatus.ForeColor = SystemColors.HotTrack;
		}

		protected void FillCombo(ComboBox box, Type type)
		{
			box.Items.Clear();
			// Position 0 is always None, which the callers treat as no mapping.
			box.Items.Add(Strings.DesignStrings.None);

			foreach (PropertyDescriptor pd in _tmpSource.GetItemProperties(null))
			{
				// Exact type match, so a Nullable<int> property is not offered for an int mapping.
				if (pd.PropertyType.Equals(type))
				{
					box.Items.Add(pd.Name);
				}
			}
		}
		#endregion

		#region DataLayout
		private void _cmbDM_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// None maps to an empty member, binding to the source's top-level list.
			if (_cmbDM.SelectedIndex > 0)
			{
				_tmpSource.DataMember = _cmbDM.SelectedItem.ToString();
			}
			else
			{
				_tmpSource.DataMember = string.Empty;
			}

			UpdateControls();
		}

		private void _cmbDS_SelectedValueChanged(object sender, System.EventArgs e)
		{
			_cmbDM.Items.Clear();
			_cmbDM.Items.Add(Strings.DesignStrings.None);

			if (_cmbDS.Value != null)
			{
				_tmpSource.DataSource = _cmbDS.Value;
				// Only properties whose type is a list, list source or non-string enumerable are
				// offered as members; string is excluded although it is enumerable.
				foreach (PropertyDescriptor pd in C1.MisaVia.C1BindingSource.GetListOrTypeItemProperties(_tmpSource.DataSource))
				{
					if (
						pd.PropertyType.Equals(typeof(IBindingList)) ||
						pd.PropertyType.GetInterface("System.ComponentModel.IBindingList") != null ||
						pd.PropertyType.GetInterface("System.ComponentModel.IListSource") != null ||
						pd.PropertyType.GetInterface("System.Collections.IList") != null || 
						(pd.PropertyType != typeof(string) && pd.PropertyType.GetInterface("System.Collections.IEnumerable") != null)
						)
					{
						// For BindingSource sources, members whose value is null or throws on read
						// are left out.
						if ((_tmpSource.DataSource is BindingSource))
						{
							try 
							{
								if (pd.GetValue(_tmpSource.DataSource) == null)
									continue;
							}
							catch
							{
								continue;
							}
						}

						_cmbDM.Items.Add(pd.Name);
					}
				}

				if (!string.IsNullOrEmpty(_storage.DataMember))
				{
					// If the stored member is not in the list, -1 leaves nothing selected; an
					// index change raises _cmbDM_SelectedIndexChanged, which pushes the member
					// into _tmpSource.
					_cmbDM.SelectedIndex = _cmbDM.FindStringExact(_storage.DataMember);
				}
				else
				{
					_cmbDM.SelectedIndex = 0;
				}
			}
			else
			{
				// This index change may refresh the controls against the old source before it is
				// cleared; the UpdateControls call below runs with the source gone.
				_cmbDM.SelectedIndex = 0;
				_tmpSource.DataSource = null;
			}

			UpdateControls();
		}
		#endregion

		private void _cmbDS_DropDownClosed(object sender, System.EventArgs e)
		{
			_cmbDS.Invalidate();
		}

		private void _cmb_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateLabels();
		}

		#region IDesignerControl members
		internal IServiceProvider Provider
		{
			get { return _provider; }
			set
			{
				// The picker shares the provider; a null value keeps the previously fetched change
				// service.
				_cmbDS.Provider = _provider = value;
				if (value != null)
				{
					_changeService = value.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
				}
			}
		}
		#endregion

		#region Dispose
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				// The temporary source is released together with the designer components.
				_tmpSource.Dispose();
				components.Dispose();
			}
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
			this._cmbIdMapping = new System.Windows.Forms.ComboBox();
			this._cmbIndexMapping = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this._cmbDM = new System.Windows.Forms.ComboBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this._lbl7 = new System.Windows.Forms.Label();
			this._lbl8 = new System.Windows.Forms.Label();
			this._cmb7 = new System.Windows.Forms.ComboBox();
			this._cmb8 = new System.Windows.Forms.ComboBox();
			this._lbl5 = new System.Windows.Forms.Label();
			this._lbl6 = new System.Windows.Forms.Label();
			this._cmb5 = new System.Windows.Forms.ComboBox();
			this._cmb6 = new System.Windows.Forms.ComboBox();
			this._lbl3 = new System.Windows.Forms.Label();
			this._lbl4 = new System.Windows.Forms.Label();
			this._cmb3 = new System.Windows.Forms.ComboBox();
			this._cmb4 = new System.Windows.Forms.ComboBox();
			this._lbl1 = new System.Windows.Forms.Label();
			this._lbl2 = new System.Windows.Forms.Label();
			this._cmb1 = new System.Windows.Forms.ComboBox();
			this._cmb2 = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this._lblStatus = new System.Windows.Forms.Label();
			this._cmbDS = new DataSourcePicker();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(0, 13);
			this.label1.TabIndex = 0;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(8, 47);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(0, 13);
			this.label2.TabIndex = 2;
			// 
			// _cmbIdMapping
			// 
			this._cmbIdMapping.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbIdMapping.FormattingEnabled = true;
			this._cmbIdMapping.Location = new System.Drawing.Point(124, 17);
			this._cmbIdMapping.Name = "_cmbIdMapping";
			this._cmbIdMapping.Size = new System.Drawing.Size(192, 21);
			this._cmbIdMapping.TabIndex = 1;
			// 
			// _cmbIndexMapping
			// 
			this._cmbIndexMapping.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbIndexMapping.FormattingEnabled = true;
			this._cmbIndexMapping.Location = new System.Drawing.Point(124, 44);
			this._cmbIndexMapping.Name = "_cmbIndexMapping";
			this._cmbIndexMapping.Size = new System.Drawing.Size(192, 21);
			this._cmbIndexMapping.TabIndex = 3;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(11, 12);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(70, 13);
			this.label3.TabIndex = 0;
			this.label3.Text = "Data &Source:";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(11, 40);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(75, 13);
			this.label4.TabIndex = 2;
			this.label4.Text = "Data &Member:";
			// 
			// _cmbDM
			// 
			this._cmbDM.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbDM.FormattingEnabled = true;
			this._cmbDM.Items.AddRange(new object[] {
            ""});
			this._cmbDM.Location = new System.Drawing.Point(112, 37);
			this._cmbDM.Name = "_cmbDM";
			this._cmbDM.Size = new System.Drawing.Size(163, 21);
			this._cmbDM.TabIndex = 3;
			this._cmbDM.SelectedIndexChanged += new System.EventHandler(this._cmbDM_SelectedIndexChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this._lbl7);
			this.groupBox1.Controls.Add(this._lbl8);
			this.groupBox1.Controls.Add(this._cmb7);
			this.groupBox1.Controls.Add(this._cmb8);
			this.groupBox1.Controls.Add(this._lbl5);
			this.groupBox1.Controls.Add(this._lbl6);
			this.groupBox1.Controls.Add(this._cmb5);
			this.groupBox1.Controls.Add(this._cmb6);
			this.groupBox1.Controls.Add(this._lbl3);
			this.groupBox1.Controls.Add(this._lbl4);
			this.groupBox1.Controls.Add(this._cmb3);
			this.groupBox1.Controls.Add(this._cmb4);
			this.groupBox1.Controls.Add(this._lbl1);
			this.groupBox1.Controls.Add(this._lbl2);
			this.groupBox1.Controls.Add(this._cmb1);
			this.groupBox1.Controls.Add(this._cmb2);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this._cmbIdMapping);
			this.groupBox1.Controls.Add(this._cmbIndexMapping);
			this.groupBox1.Location = new System.Drawing.Point(13, 62);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
			this.groupBox1.Size = new System.Drawing.Size(322, 306);
			this.groupBox1.TabIndex = 4;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Mappings";
			// 
			// _lbl7
			// 
			this._lbl7.AutoSize = true;
			this._lbl7.Location = new System.Drawing.Point(8, 237);
			this._lbl7.Name = "_lbl7";
			this._lbl7.Size = new System.Drawing.Size(33, 13);
			this._lbl7.TabIndex = 16;
			this._lbl7.Text = "_lbl7:";
			// 
			// _lbl8
			// 
			this._lbl8.AutoSize = true;
			this._lbl8.Location = new System.Drawing.Point(8, 264);
			this._lbl8.Name = "_lbl8";
			this._lbl8.Size = new System.Drawing.Size(33, 13);
			this._lbl8.TabIndex = 18;
			this._lbl8.Text = "_lbl8:";
			// 
			// _cmb7
			// 
			this._cmb7.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmb7.FormattingEnabled = true;
			this._cmb7.Location = new System.Drawing.Point(124, 234);
			this._cmb7.Name = "_cmb7";
			this._cmb7.Size = new System.Drawing.Size(192, 21);
			this._cmb7.TabIndex = 17;
			// 
			// _cmb8
			// 
			this._cmb8.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmb8.FormattingEnabled = true;
			this._cmb8.Location = new System.Drawing.Point(124, 261);
			this._cmb8.Name = "_cmb8";
			this._cmb8.Size = new System.Drawing.Size(192, 21);
			this._cmb8.TabIndex = 19;
			// 
			// _lbl5
			// 
			this._lbl5.AutoSize = true;
			this._lbl5.Location = new System.Drawing.Point(8, 182);
			this._lbl5.Name = "_lbl5";
			this._lbl5.Size = new System.Drawing.Size(33, 13);
			this._lbl5.TabIndex = 12;
			this._lbl5.Text = "_lbl5:";
			// 
			// _lbl6
			// 
			this._lbl6.AutoSize = true;
			this._lbl6.Location = new System.Drawing.Point(8, 209);
			this._lbl6.Name = "_lbl6";
			this._lbl6.Size = new System.Drawing.Size(33, 13);
			this._lbl6.TabIndex = 14;
			this._lbl6.Text = "_lbl6:";
			// 
			// _cmb5
			// 
			this._cmb5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmb5.FormattingEnabled = true;
			this._cmb5.Location = new System.Drawing.Point(124, 179);
			this._cmb5.Name = "_cmb5";
			this._cmb5.Size = new System.Drawing.Size(192, 21);
			this._cmb5.TabIndex = 13;
			// 
			// _cmb6
			// 
			this._cmb6.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmb6.FormattingEnabled = true;
			this._cmb6.Location = new System.Drawing.Point(124, 206);
			this._cmb6.Name = "_cmb6";
			this._cmb6.Size = new System.Drawing.Size(192, 21);
			this._cmb6.TabIndex = 15;
			// 
			// _lbl3
			// 
			this._lbl3.AutoSize = true;
			this._lbl3.Location = new System.Drawing.Point(8, 128);
			this._lbl3.Name = "_lbl3";
			this._lbl3.Size = new System.Drawing.Size(33, 13);
			this._lbl3.TabIndex = 8;
			this._lbl3.Text = "_lbl3:";
			// 
			// _lbl4
			// 
			this._lbl4.AutoSize = true;
			this._lbl4.Location = new System.Drawing.Point(8, 155);
			this._lbl4.Name = "_lbl4";
			this._lbl4.Size = new System.Drawing.Size(33, 13);
			this._lbl4.TabIndex = 10;
			this._lbl4.Text = "_lbl4:";
			// 
			// _cmb3
			// 
			this._cmb3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmb3.FormattingEnabled = true;
			this._cmb3.Location = new System.Drawing.Point(124, 125);
			this._cmb3.Name = "_cmb3";
			this._cmb3.Size = new System.Drawing.Size(192, 21);
			this._cmb3.TabIndex = 9;
			// 
			// _cmb4
			// 
			this._cmb4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmb4.FormattingEnabled = true;
			this._cmb4.Location = new System.Drawing.Point(124, 152);
			this._cmb4.Name = "_cmb4";
			this._cmb4.Size = new System.Drawing.Size(192, 21);
			this._cmb4.TabIndex = 11;
			// 
			// _lbl1
			// 
			this._lbl1.AutoSize = true;
			this._lbl1.Location = new System.Drawing.Point(8, 74);
			this._lbl1.Name = "_lbl1";
			this._lbl1.Size = new System.Drawing.Size(33, 13);
			this._lbl1.TabIndex = 4;
			this._lbl1.Text = "_lbl1:";
			// 
			// _lbl2
			// 
			this._lbl2.AutoSize = true;
			this._lbl2.Location = new System.Drawing.Point(8, 101);
			this._lbl2.Name = "_lbl2";
			this._lbl2.Size = new System.Drawing.Size(33, 13);
			this._lbl2.TabIndex = 6;
			this._lbl2.Text = "_lbl2:";
			// 
			// _cmb1
			// 
			this._cmb1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmb1.FormattingEnabled = true;
			this._cmb1.Location = new System.Drawing.Point(124, 71);
			this._cmb1.Name = "_cmb1";
			this._cmb1.Size = new System.Drawing.Size(192, 21);
			this._cmb1.TabIndex = 5;
			// 
			// _cmb2
			// 
			this._cmb2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmb2.FormattingEnabled = true;
			this._cmb2.Location = new System.Drawing.Point(124, 98);
			this._cmb2.Name = "_cmb2";
			this._cmb2.Size = new System.Drawing.Size(192, 21);
			this._cmb2.TabIndex = 7;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.label5.Location = new System.Drawing.Point(121, 285);
			this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(84, 13);
			this.label5.TabIndex = 100;
			this.label5.Text = "* Optional items";
			// 
			// _lblStatus
			// 
			this._lblStatus.AutoSize = true;
			this._lblStatus.ForeColor = System.Drawing.SystemColors.HotTrack;
			this._lblStatus.Location = new System.Drawing.Point(279, 40);
			this._lblStatus.Name = "_lblStatus";
			this._lblStatus.Size = new System.Drawing.Size(79, 13);
			this._lblStatus.TabIndex = 4;
			this._lblStatus.Text = "Unbound mode";
			// 
			// _cmbDS
			// 
			this._cmbDS.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this._cmbDS.DropDownHeight = 200;
			this._cmbDS.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbDS.DropDownWidth = 281;
			this._cmbDS.FormattingEnabled = true;
			this._cmbDS.IntegralHeight = false;
			this._cmbDS.Location = new System.Drawing.Point(112, 9);
			this._cmbDS.MaxDropDownItems = 18;
			this._cmbDS.Name = "_cmbDS";
			this._cmbDS.Size = new System.Drawing.Size(248, 22);
			this._cmbDS.TabIndex = 1;
			this._cmbDS.Text = "(없음)";
			this._cmbDS.ValueChanged += new System.EventHandler(this._cmbDS_SelectedValueChanged);
			this._cmbDS.DropDownClosed += new System.EventHandler(this._cmbDS_DropDownClosed);
			// 
			// BaseMappingControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._cmbDS);
			this.Controls.Add(this._lblStatus);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label4);
			this.Controls.Add(this._cmbDM);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.Margin = new System.Windows.Forms.Padding(2);
			this.Name = "BaseMappingControl";
			this.Size = new System.Drawing.Size(380, 376);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region ** fields

		private System.ComponentModel.IContainer components;
		protected System.Windows.Forms.Label label1;
		protected System.Windows.Forms.Label label2;
		protected System.Windows.Forms.ComboBox _cmbIdMapping;
		protected System.Windows.Forms.ComboBox _cmbIndexMapping;
		protected System.Windows.Forms.Label label3;
		protected System.Windows.Forms.Label label4;
		protected System.Windows.Forms.ComboBox _cmbDM;
		protected System.Windows.Forms.GroupBox groupBox1;
		protected System.Windows.Forms.ComboBox _cmb5;
		protected System.Windows.Forms.ComboBox _cmb6;
		protected System.Windows.Forms.ComboBox _cmb3;
		protected System.Windows.Forms.ComboBox _cmb4;
		protected System.Windows.Forms.ComboBox _cmb1;
		protected System.Windows.Forms.ComboBox _cmb2;
		protected System.Windows.Forms.Label _lbl5;
		protected System.Windows.Forms.Label _lbl6;
		protected System.Windows.Forms.Label _lbl3;
		protected System.Windows.Forms.Label _lbl4;
		protected System.Windows.Forms.Label _lbl1;
		protected System.Windows.Forms.Label _lbl2;
		protected System.Windows.Forms.Label _lblStatus;
		public DataSourcePicker _cmbDS;
		protected System.Windows.Forms.Label label5;
		protected System.Windows.Forms.Label _lbl7;
		protected System.Windows.Forms.Label _lbl8;
		protected System.Windows.Forms.ComboBox _cmb7;
		protected System.Windows.Forms.ComboBox _cmb8;

		#endregion
	}
	#endregion
}
