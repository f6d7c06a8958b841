/*
 * Builds a designer page that binds a storage component to a data source and maps each caption
 * entry of a GanttStorage to a field of that source. The constructor creates one label/combo pair
 * per caption, then copies the storage's current DataSource into the temporary binding source and
 * the picker. The data source, data member and field selections only change the temporary source
 * and refill or recolor the combos. Nothing reaches the storage until ApplyMappings writes through
 * SetValue with change notifications, so Provider must be set first to obtain the change service;
 * without it ApplyMappings returns false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Data;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using C1.MisaVia;
using C1.Win.MisaVia.Design;
using Label = System.Windows.Forms.Label;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin.Design.Forms
{
	// Base control that maps the storage of RenvaLin to a data source.
	internal partial class GanttViewBaseMappingControl : UserControl, IMappingPageControl
	{
		#region Fields ...........................................................

		protected C1BindingSource _storage;
		private IServiceProvider _provider;
		protected IComponentChangeService _changeService; // a service for notification the cahnges

		private List<DataSourceDescriptor> _sources;
		//
		protected C1BindingSource _tmpSource;				// temporary storage to store current datasource

		#endregion
		//------------------------------------------------------------
		#region .Ctor

		public GanttViewBaseMappingControl(C1BindingSource storage)
		{
			_storage = storage;
			// Holds the data source and member being edited so they can be changed freely and then
			// discarded; Dispose releases it.
			_tmpSource = new C1BindingSource();
			//
			InitializeComponent();
			//load localized string
			Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, "Forms.GanttViewBaseMappingControl");
			//
			_cmbDS.Text = Strings.DesignStrings.None;
			_sources = new List<DataSourceDescriptor>();
			//
			PopulateCombos();
			//
			_sources.Clear();
			//
			_tmpSource.DataSource = _storage.DataSource;
			_cmbDS.Value = _storage.DataSource;
			//
			UpdateControls();
		}

		#endregion
		//------------------------------------------------------------
		#region UserControl Overrides

		// Walks through the mapping info's of the storage object
		// and dynamically create the corresponding combos
		internal void PopulateCombos()
		{
			if (_storage != null)
			{
				// Only a GanttStorage supplies captions, so any other storage creates no extra
				// controls and leaves Labels and Combos unset.
				C1.GanttView.GanttStorage ganttStorage = _storage as C1.GanttView.GanttStorage;
				if (ganttStorage == null)
					return;
				//------------------------
				// Create combos
				bool start = false;
				//
				Dictionary<MappingInfo, string> mi = ganttStorage.Captions;
				List<ComboBox> cmbList = new List<ComboBox>((mi.Count));
				List<Label> lblList = new List<Label>(cmbList.Count);
				//
				Label lbl = _lbl1;
				// The first caption reuses the designer's _lbl1/_cmb1; each later caption gets new
				// controls.
				ComboBox cmb = _cmb1;
				foreach (var pair in mi)
				{
					if (start)
					{
						// Each new row starts 4 pixels below the previous combo: _cmb1 at top 3
						// with height 21 ends at 24, so the second row sits at 28 and the third at
						// 53.
						int top = cmb.Bottom + 4;
						lbl = new Label()
						{
							AutoSize = true,
						};
						cmb = new ComboBox()
						{
							DropDownStyle = ComboBoxStyle.DropDownList,
						};
						//
						panel1.Controls.Add(lbl);
						panel1.Controls.Add(cmb);
						//
						lbl.SetBounds(_lbl1.Left, top, _lbl1.Width, _lbl1.Height);
						cmb.SetBounds(_cmb1.Left, top, _cmb1.Width, _cmb1.Height);
					}
					else
						start = true;
					//
					MappingInfo info = pair.Key;
					lbl.Text = pair.Value;
					//
					cmb.SelectedIndexChanged += new EventHandler(_cmb_SelectedIndexChanged);
					// The MappingInfo in Tag is what FillCombo, UpdateCombo, UpdateLabels and
					// ApplyMappings read back from each combo.
					cmb.Tag = info;
					//
					lblList.Add(lbl);
					cmbList.Add(cmb);
				}

				// Both arrays are filled in the same loop, so Labels[i] is the caption for
				// Combos[i]; UpdateLabels depends on this pairing.
				Labels = lblList.ToArray();
				Combos = cmbList.ToArray();
			}
		}

		// Mappngs labels
		internal Label[] Labels { get; private set; }

		// Mapping combos
		internal ComboBox[] Combos { get; private set; }

		#endregion
		//------------------------------------------------------------
		#region IMappingPageControl interfase

		public C1BindingSource Storage
		{
			get { return _storage; }
		}

		public virtual bool HasRequiredMappingsSelected()
		{
			if (_tmpSource.DataSource != null)
			{
				foreach (ComboBox cmb in Combos)
				{
					if ((cmb.Tag as MappingInfo).Required)
					{
						// Index 0 is the None entry that FillCombo always puts first, so it means
						// the required mapping is unset; without a data source the check passes.
						if (cmb.SelectedIndex == 0)
							return false;
					}
				}
			}
			return true;

		}

		public virtual bool ApplyMappings()
		{
			try
			{
				_changeService.OnComponentChanging(_storage, null);
			}
			catch
			{
				return false;
			}
			if (_tmpSource.DataSource != null)
			{
				SetValue("DataSource", _tmpSource.DataSource);
				// Selecting None (index 0) stores an empty DataMember.
				SetValue("DataMember", _cmbDM.SelectedIndex > 0 ? _cmbDM.SelectedItem.ToString() : string.Empty);

				foreach (ComboBox cmb in Combos)
				{
					SetValue((MappingInfo)cmb.Tag, "MappingName", (cmb.SelectedIndex > 0) ? cmb.SelectedItem.ToString() : string.Empty);
				}
			}
			else
			{
				// Clearing the source writes only DataSource; the stored DataMember and mapping
				// names are left as they were.
				SetValue("DataSource", null);
			}
			return true;
		}

		// Updates this mapping control view
		protected virtual void UpdateControls()
		{
			// With a source, each combo is refilled from the temporary source's fields and
			// reselected from its current mapping; without one, combos just go back to their first
			// item.
			if (_storage != null && _tmpSource.DataSource != null)
			{
				foreach (ComboBox cmb in Combos)
				{
					FillCombo(cmb, (cmb.Tag as MappingInfo).DataType);
					UpdateCombo(cmb);
				}
			}
			else
			{
				foreach (ComboBox cmb in Combos)
				{
					// A combo that was never filled has no items, so it gets -1 (no selection)
					// instead of 0.
					cmb.SelectedIndex = cmb.Items.Count > 0 ? 0 : -1;
				}
			}
			UpdateLabels();
		}

		// Updates the combo selection based on it's MappingInfo 
		protected void UpdateCombo(ComboBox cmb)
		{
			MappingInfo info = cmb.Tag as MappingInfo;
			if (!info.IsMapped)
			{
				cmb.SelectedIndex = 0;
				return;
			}

			// FindStringExact returns -1 for a name that is not listed, for example a field
			// missing from the new source, so it falls back to None.
			int index = cmb.FindStringExact(info.MappingName);
			cmb.SelectedIndex = index > 0 ? index : 0;
		}

		// Updates the label's color for all mapping labels according to to it's
		// combo selection
		protected virtual void UpdateLabels()
		{
			if (_storage != null && _tmpSource.DataSource != null)
			{
				_lblStatus.Text = Strings.DesignStrings.Bound;

				// The status turns red if any required mapping is left at None, green otherwise;
				// optional mappings keep their label color.
				bool isComplete = true;
				for (int i = 0; i < Combos.Length; i++)
				{
					ComboBox cmb = Combos[i];
					if ((cmb.Tag as MappingInfo).Required)
					{
						Label lbl = Labels[i];
						if (cmb.SelectedIndex == 0)
						{
							lbl.ForeColor = Color.Red;
							isComplete = false;
						}
						else
						{
							lbl.ForeColor = Color.Green;
						}
					}
				}
				_lblStatus.ForeColor = isComplete ? Color.Green : Color.Red;
			}
			else
			{
				// Unbound mode resets every label to the default text color.
				_lblStatus.Text = Strings.DesignStrings.Unbound;
				//
				foreach (Label lbl in Labels)
				{
					lbl.ForeColor = SystemColors.ControlText;
				}
				_lblStatus.ForeColor = SystemColors.HotTrack;
			}
		}

		// Fills given combo from datasource using proto type.
		protected void FillCombo(ComboBox box, Type type)
		{
			box.Items.Clear();
			// None is always at index 0; the rest of the code treats index 0 as "not mapped".
			box.Items.Add(Strings.DesignStrings.None);
			//
			PropertyDescriptorCollection mis = _tmpSource.GetItemProperties(null);
			// Nullable DateTime mappings accept DateTime fields and enum mappings accept int
			// fields; any other type must match the field type exactly.
			if (type == typeof(DateTime?))
				type = typeof(DateTime);
			else if (type.IsEnum)
				type = typeof(int);
			//
			foreach (PropertyDescriptor pd in mis)
			{
				if (pd.PropertyType.Equals(type))
					box.Items.Add(pd.Name);
			}
		}

		#endregion
		//------------------------------------------------------------
		#region Event handlers ...................................................

		private void _cmbDM_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Changing the member changes the fields the temporary source exposes, so the mapping
			// combos are refilled afterwards.
			if (_cmbDM.SelectedIndex > 0)
				_tmpSource.DataMember = _cmbDM.SelectedItem.ToString();
			else
				_tmpSource.DataMember = string.Empty;
			//
			UpdateControls();
		}

		// DataSource combobox handler.Selecting null value of the datasource
		// will clear all combobox selections.
		private void _cmbDS_SelectedValueChanged(object sender, EventArgs e)
		{
			// The member list is rebuilt from scratch on every source change, with None first.
			_cmbDM.Items.Clear();
			_cmbDM.Items.Add(Strings.DesignStrings.None);

			if (_cmbDS.Value != null)
			{
				_tmpSource.DataSource = _cmbDS.Value;
				PropertyDescriptorCollection pdc = C1.GanttView.PropertyStorage<C1.GanttView.IKeyName>.GetPropertyDescriptors(_tmpSource.DataSource);
				foreach (PropertyDescriptor pd in pdc)
				{
					// A property counts as a member if it looks like a list or enumerable; string
					// is excluded even though it is enumerable.
					if (pd.PropertyType.Equals(typeof(IBindingList)) ||
						pd.PropertyType.GetInterface("System.ComponentModel.IBindingList") != null ||
						pd.PropertyType.GetInterface("System.ComponentModel.IListSource") != null ||
						pd.PropertyType.GetInterface("System.Collections.IList") != null ||
						(pd.PropertyType != typeof(string) && pd.PropertyType.GetInterface("System.Collections.IEnumerable") != null))
					{
						// For BindingSource sources, properties whose value is null or cannot be
						// read are skipped.
						if (_tmpSource.DataSource is BindingSource)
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

				// Restores the member already stored on the storage when the new source offers it.
				if (!string.IsNullOrEmpty(_storage.DataMember))
					_cmbDM.SelectedIndex = _cmbDM.FindStringExact(_storage.DataMember);
				else
					_cmbDM.SelectedIndex = 0;
			}
			else
			{
				// The member list is reset before the temporary source is cleared, so
				// UpdateControls then sees an unbound source.
				_cmbDM.SelectedIndex = 0;
				_tmpSource.DataSource = null;
			}
			//
			UpdateControls();
		}

		private void _cmbDS_DropDownClosed(object sender, EventArgs e)
		{
			// The picker is owner-drawn, so it is repainted after the list closes.
			_cmbDS.Invalidate();
		}

		private void _cmb_SelectedIndexChanged(object sender, EventArgs e)
		{
			// A field choice changes only label colors; the combos themselves need no refill.
			UpdateLabels();
		}

		#endregion
		//------------------------------------------------------------
		#region Internal Interfase ...............................................

		internal IServiceProvider Provider
		{
			get { return _provider; }
			set
			{
				// The picker gets the same provider; a null value keeps any change service fetched
				// earlier.
				_cmbDS.Provider = _provider = value;
				if (value != null)
				{
					_changeService = value.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
				}
			}
		}

		#endregion
		//------------------------------------------------------------
		#region IComponentChangeService helpers

		protected bool SetValue(string propertyName, object value)
		{
			return SetValue(_storage, propertyName, value);
		}

		/// <summary>
		/// Returns true only when the property exists and its value actually changed; a null
		/// component, a missing property, an equal value or any exception gives false.
		/// </summary>
		protected bool SetValue(IComponent component, string propertyName, object value)
		{
			bool changed = false;
			if (component != null)
			{
				try
				{
					// Changing is raised before the comparison, so it is announced even when the
					// value turns out unchanged.
					_changeService.OnComponentChanging(component, null);
					// Component has changed, update the value and raise the changed event
					PropertyDescriptor descriptor = TypeDescriptor.GetProperties(component)[propertyName];
					if (descriptor != null)
					{
						object oldValue = descriptor.GetValue(component);
						if ((oldValue == null && value == null) || (oldValue != null && oldValue.Equals(value)))
						{
							// Value has not changed, do nothing
							return false;
						}
						descriptor.SetValue(component, value);
						// Changed is raised without old or new values, only after the value is
						// set.
						_changeService.OnComponentChanged(component, descriptor, null, null);
						changed = true;
					}
				}
				catch
				{
				}
			}
			return changed;
		}

		#endregion
	}
}
