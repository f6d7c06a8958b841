/*
 * Holds the data-binding settings of a tree view as properties that raise PropertyChanged. Every
 * setter goes through SetField, which compares the old and new values, stores the new value and
 * then notifies listeners. Assigning a value equal to the current one raises nothing. The
 * constructor starts in one-way mode with no data source and sets every string setting to an empty
 * string rather than null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Win.TreeView.Localization;

namespace C1.Win.TreeView
{
	/// <summary>
	/// Specifies the bind type of this instance of the C1TreeView class.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class BindingInfo : INotifyPropertyChanged
	{
		private object _dataSource;
		private string _dataMember;
		private string _parentKeyField;
		private string _keyField;
		private BindingMode _bindingMode;
		private bool _autoGenerateColumns;
		private string _checkedFieldName;
		private string _disabledFieldName;

		/// <summary>
		/// The constructor is internal, so only this assembly creates instances. These starting
		/// values match the DefaultValue attributes below, so the designer sees an untouched
		/// instance as holding its defaults and does not serialize them.
		/// </summary>
		internal BindingInfo()
		{
			_bindingMode = BindingMode.OneWay;
			_autoGenerateColumns = false;
			_dataSource = null;
			_dataMember = String.Empty;
			_checkedFieldName = String.Empty;
			_disabledFieldName = String.Empty;
			_keyField = String.Empty;
			_parentKeyField = String.Empty;
		}

		[C1Category("Data")]
		[C1Description("BindingInfo.BindingMode", "Gets or sets a value indicating type of the bound mode.")]
		[DefaultValue(BindingMode.OneWay)]
		public BindingMode BindingMode
		{
			get { return _bindingMode; }
			set { SetField(ref _bindingMode, value, "BindingMode");}
		}

		[C1Category("Data")]
		[C1Description("BindingInfo.AutoGenerateColumns", "Gets or sets a value indicating whether bound fields are automatically created for each field in the data source.")]
		[DefaultValue(false)]
		public bool AutoGenerateColumns
		{
			get { return _autoGenerateColumns; }
			set { SetField(ref _autoGenerateColumns, value, "AutoGenerateColumns"); }
		}

		/// <summary>
		/// The null in DefaultValue((string)null) is cast to string because a bare null would match
		/// several DefaultValue constructor overloads.
		/// </summary>
		[C1Category("Data")]
		[C1Description("BindingInfo.DataSource", "Gets or sets the object used as the data source for the current tree view control.")]
		[DefaultValue((string)null)]
		[AttributeProvider(typeof(IListSource))]
		public object DataSource
		{
			get { return _dataSource; }
			set { SetField(ref _dataSource, value, "DataSource"); }
		}

		[C1Description("BindingInfo.DataMember", "Gets or sets a name of a specific record set within the DataSource.")]
		[C1Category("Data")]
		[DefaultValue("")]
		public string DataMember
		{
			get { return _dataMember; }
			set { SetField(ref _dataMember, value, "DataMember"); }
		}


		[C1Description("BindingInfo.CheckedFieldName", "Gets or sets the list of fields to be used for binding with checkboxes depending on the level of the node.")]
		[C1Category("Data")]
		[DefaultValue("")]
		public string CheckedFieldName
		{
			get { return _checkedFieldName; }
			set { SetField(ref _checkedFieldName, value, "CheckedFieldName"); }
		}

		[C1Description("BindingInfo.DisabledFieldName", "Gets or sets the list of fields to be used for binding with enabled properties depending on the level of the node.")]
		[C1Category("Data")]
		[DefaultValue("")]
		public string DisabledFieldName
		{
			get { return _disabledFieldName; }
			set { SetField(ref _disabledFieldName, value, "DisabledFieldName"); }
		}

		[C1Description("BindingInfo.ParentKeyField", "Gets or sets a value representing the data source field identifying the parent record in this data source.")]
		[C1Category("Data")]
		[DefaultValue("")]
		public string ParentKeyField
		{
			get { return _parentKeyField; }
			set { SetField(ref _parentKeyField, value, "ParentKeyField"); }
		}

		[C1Description("BindingInfo.KeyField", "Gets or sets a value specifying the key field of the data source bound to the tree view control.")]
		[C1Category("Data")]
		[DefaultValue("")]
		public string KeyField
		{
			get { return _keyField; }
			set { SetField(ref _keyField, value, "KeyField"); }
		}
		// added support for INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName = null)
        {
            // The null-conditional call does nothing when there are no subscribers. A null
            // propertyName produces event args that, by the INotifyPropertyChanged convention,
            // mean all properties changed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Returns true only when the stored value changed. For example, setting BindingMode to
		/// OneWay while it is already OneWay returns false and raises no event. The field is
		/// written before the event fires, so handlers that read the property back see the new
		/// value.
		/// </summary>
		internal bool SetField<T>(ref T field, T value, string propertyName = null)
        {
            // The default comparer handles nulls. For strings it compares contents, so assigning
            // an equal string held in a different instance does not notify. For DataSource it uses
            // the stored object's Equals.
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
		}
	}
}
