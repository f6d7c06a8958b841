using System;

using System.ComponentModel.Design;
using System.ComponentModel;

using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;

using C1.Web.UI.Localization;


namespace C1.Web.UI.Controls.C1Menu
{
	/// <summary>
	/// Sets data binding member name, value, field and depth for each item included in each level of <see cref="C1MenuItem"/> binding.
	/// </summary>
	[DefaultProperty("TextField")]
	public sealed class C1MenuItemBinding : ICloneable, IDataSourceViewSchemaAccessor
	{
		#region ** properties

		/// <summary>
		/// Sets DataMember to bind to the current item
		/// </summary>
		[C1Description("C1MenuItemBinding.DataMember")]
		[DefaultValue("")]
		[C1Category("Category.Data")]
		public string DataMember
		{
			get { return _dataMember; }
			set { _dataMember = value; }
		}
		/// <summary>
		/// Every field defaults to String.Empty rather than null, matching the DefaultValue("")
		/// attributes, so an untouched binding never reports null; a caller can still assign null.
		/// </summary>
		private string _dataMember = String.Empty;

		/// <summary>
		/// Sets the items depth that this binding will bind rows to.
		/// </summary>
		[C1Description("C1MenuItemBinding.Depth")]
		[DefaultValue(-1)]
		[C1Category("Category.Data")]
		[TypeConverter(typeof(System.Web.UI.Design.WebControls.TreeNodeBindingDepthConverter))]
		public int Depth
		{
			get { return _depth; }
			set { _depth = value; }
		}
		/// <summary>
		/// -1 is the default depth and is kept until a depth is assigned; no value is range-checked
		/// here.
		/// </summary>
		private int _depth = -1;

		/// <summary>
		/// Sets the <see cref="C1MenuItem"/> header field to bind to the current <see cref="C1MenuItem"/>.
		/// </summary>
		[C1Description("C1MenuItemBinding.HeaderField")]
		[DefaultValue("")]
		[C1Category("Category.Databindings")]
		[TypeConverter(typeof(System.Web.UI.Design.DataSourceViewSchemaConverter))]
		public string HeaderField
		{
			get { return _headerField; }
			set { _headerField = value; }
		}
		private string _headerField = String.Empty;

		/// <summary>
		/// Gets or sets the <see cref="C1MenuItem"/> separator field to bind to the current <see cref="C1MenuItem"/>.
		/// </summary>
		[C1Description("C1MenuItemBinding.SeparatorField")]
		[DefaultValue("")]
		[C1Category("Category.Databindings")]
		[TypeConverter(typeof(System.Web.UI.Design.DataSourceViewSchemaConverter))]
		public string SeparatorField
		{
			get { return _separatorField; }
			set { _separatorField = value; }
		}
		private string _separatorField = String.Empty;
		
		/// <summary>
		/// Sets the item groups field to bind to current <see cref="C1MenuItem"/>.
		/// </summary>
		[C1Description("C1MenuItemBinding.GroupField")]
		[DefaultValue("")]
		[C1Category("Category.Databindings")]
		[TypeConverter(typeof(System.Web.UI.Design.DataSourceViewSchemaConverter))]
		public string GroupField
		{
			get { return _groupField; }
			set { _groupField = value; }
		}
		private string _groupField = String.Empty;

		/// <summary>
		/// Gets or sets the <see cref="C1MenuItem"/> text field to bind to the current <see cref="C1MenuItem"/>.
		/// </summary>
		[C1Description("C1MenuItemBinding.TextField")]
		[DefaultValue("")]
		[C1Category("Category.Databindings")]
		[TypeConverter(typeof(System.Web.UI.Design.DataSourceViewSchemaConverter))]
		public string TextField
		{
			get { return _textField; }
			set { _textField = value; }
		}
		private string _textField = String.Empty;

		/// <summary>
		/// Gets or sets the <see cref="C1MenuItem"/> Value field to bind to the current <see cref="C1MenuItem"/>.
		/// </summary>
		[C1Description("C1MenuItemBinding.ValueField")]
		[DefaultValue("")]
		[C1Category("Category.Databindings")]
		[TypeConverter(typeof(System.Web.UI.Design.DataSourceViewSchemaConverter))]
		public string ValueField
		{
			get { return _valueField; }
			set { _valueField = value; }
		}
		private string _valueField = String.Empty;

		/// <summary>
		/// Gets or sets the <see cref="C1MenuItem"/> navigate url field to bind to the current <see cref="C1MenuItem"/>.
		/// </summary>
		[C1Description("C1MenuItemBinding.NavigateUrlField")]
		[DefaultValue("")]
		[C1Category("Category.Databindings")]
		[TypeConverter(typeof(System.Web.UI.Design.DataSourceViewSchemaConverter))]
		public string NavigateUrlField
		{
			get { return _navigateUrlField; }
			set { _navigateUrlField = value; }
		}
		private string _navigateUrlField = String.Empty;

		/// <summary>
		/// Gets or sets the <see cref="C1MenuItem"/> FormatString.
		/// </summary>
		[C1Description("C1MenuItemBinding.FormatString")]
		[DefaultValue("")]
		[Localizable(true)]
		[C1Category("Category.Databindings")]
		public string FormatString
		{
			get { return _formatString; }
			set { _formatString = value; }
		}
		private string _formatString = String.Empty;

		#endregion

		#region ** methods

		/// <summary>
		///	Returns a new <see cref="C1MenuItemBinding"/>.
		/// </summary>
		/// <returns>A copy of this binding.</returns>
		public object Clone()
		{
			// All copied values are strings or an int, so the clone shares no mutable state with
			// this binding. The schema held for IDataSourceViewSchemaAccessor is not copied, so a
			// clone starts without one.
			return new C1MenuItemBinding()
			{
				DataMember = this.DataMember,
				Depth = this.Depth,
				HeaderField = this.HeaderField,
				SeparatorField = this.SeparatorField,
				GroupField = this.GroupField,
				ValueField = this.ValueField,
				TextField = this.TextField,
				NavigateUrlField = this.NavigateUrlField,
				FormatString = this.FormatString
			};
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1MenuItemBinding"/> class.
		/// </summary>
		public C1MenuItemBinding() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="C1MenuItemBinding"/> class.
		/// </summary>
		/// <param name="dataMember">The data member to bind to.</param>
		public C1MenuItemBinding(string dataMember)
		{
			this.DataMember = dataMember;
		}

		#endregion

		#region ** IDataSourceViewSchemaAccessor interface

		/// <summary>
		/// The schema is kept only to serve the designer's field pickers through
		/// DataSourceViewSchemaConverter; nothing in this class reads it.
		/// </summary>
		object IDataSourceViewSchemaAccessor.DataSourceViewSchema
		{
			get { return _dataSourceViewSchema; }
			set { _dataSourceViewSchema = value; }
		}
		private object _dataSourceViewSchema;

		#endregion

		/// <summary>
		/// Returns a string representing this object.
		/// </summary>
		/// <returns>string representing this object.</returns>
		public override string ToString()
		{
			// A null or empty DataMember shows as "Empty Binding", so bindings told apart only by
			// depth or field names look alike in lists.
			if (!String.IsNullOrEmpty(this.DataMember))
			{
				return this.DataMember;
			}

			return "Empty Binding";
		}
	}
}
