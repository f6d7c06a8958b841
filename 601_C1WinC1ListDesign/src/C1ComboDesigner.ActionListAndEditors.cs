/*
 * Provides design-time editing for the combo and list controls: a smart-tag action list, a modal
 * column editor and a drop-down data-type picker. The action list reads values straight from the
 * combo but writes them through property descriptors, and its EditColumns item hands off to the
 * designer. The column editor finds the target list, either directly or through the combo's
 * drop-down list, and opens a dialog on it. The type editor fills a list box with TypeCode values
 * once and reuses it for every edit.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Design;
using System.Data;

namespace C1.Win.C1List.Design
{
	using System.Drawing.Design;
	using System.Windows.Forms.Design;
	using C1.Win.C1List;
	using C1.Util.Localization;

	#region ** action list
    internal class C1ComboActionList : DesignerActionList
    {
        /// <summary>
        /// Read directly by the property getters; SetProperty also writes to it.
        /// </summary>
        protected C1Combo	_c1Combo;
		protected internal C1ComboDesigner _designer;

		public C1ComboActionList( C1ComboDesigner designer, C1Combo combo ) : base(combo)
        {
			this._designer = designer;
			this._c1Combo = combo;
        }

		/// <summary>
		/// Unlike the other properties, both get and set go through the property descriptor.
		/// </summary>
		public VisualStyle VisualStyle
		{
			get
			{
				PropertyDescriptor pd = TypeDescriptor.GetProperties(this.Component)["VisualStyle"];
				return (VisualStyle)pd.GetValue(this.Component);
			}
			set
			{
				PropertyDescriptor pd = TypeDescriptor.GetProperties(this.Component)["VisualStyle"];
				pd.SetValue(this.Component, value);
			}
		}

		public bool AlternatingRows
		{
			get {return _c1Combo.AlternatingRows; }
			set {SetProperty("AlternatingRows", value);}
		}

		[AttributeProvider(typeof(IListSource))]
		public object DataSource
		{
			get {return _c1Combo.DataSource;}
			// Setters go through SetProperty so the value is assigned via a PropertyDescriptor
			// rather than the field, which lets the designer see the change.
			set {SetProperty("DataSource", value);}
		}

		public string Caption
		{
			get {return _c1Combo.Caption;}
			set {SetProperty("Caption", value);}
		}

		public FlatModeEnum FlatStyle
		{
			get {return _c1Combo.FlatStyle;}
			set {SetProperty("FlatStyle", value);}
		}

		public void EditColumns()
		{
			if (this._designer != null && this._c1Combo != null)
			{
				this._designer.EditColumns();
			}
		}
 
		/// <summary>
		/// Each property item's name must match a public property of this class, and the method
		/// item's name must match EditColumns. The last argument of each item groups it into a
		/// category.
		/// </summary>
		public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection items = new DesignerActionItemCollection();
			
			items.Add(new DesignerActionPropertyItem("DataSource", C1Localizer.GetString("Choose Data Source"), "Data" ));
			items.Add(new DesignerActionPropertyItem("Caption", C1Localizer.GetString("Caption"), "Presentation" ));
			items.Add(new DesignerActionPropertyItem("FlatStyle", C1Localizer.GetString("Appearance"), "Presentation" ));
			items.Add(new DesignerActionPropertyItem("VisualStyle", C1Localizer.GetString("VisualStyle"), "Presentation" ));
			items.Add(new DesignerActionPropertyItem("AlternatingRows",C1Localizer.GetString("Enable Alternating Rows"), "Enable" ));
			items.Add(new DesignerActionMethodItem(this, "EditColumns",C1Localizer.GetString("Designer..."),"Designer"));

			return items;
  		}

		internal PropertyDescriptor GetProperty(object obj, string propname)
		{
			return TypeDescriptor.GetProperties(obj)[propname];
		}
		/// <summary>
		/// The name must exist on the target. An unknown name makes GetProperty return null and the
		/// SetValue call throws.
		/// </summary>
		internal virtual void SetProperty(string propname, object val)
		{
			SetProperty(_c1Combo, propname, val);
		}
		internal void SetProperty(object obj, string propname, object val)
		{
			GetProperty(obj,propname).SetValue(obj, val);
		}
	 }
	#endregion

	internal class GridColumnEditor : UITypeEditor
	{
		public GridColumnEditor()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context == null || context.Instance == null)
				return base.GetEditStyle(context);

			return UITypeEditorEditStyle.Modal;
		}

		/// <summary>
		/// Always returns the value it was given. The edit acts on the list object itself, and the
		/// designer is told of the change only when the dialog returns OK.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context == null || context.Instance == null || provider == null) 
				return value;

			C1List list = context.Instance as C1List;
			if (list == null)
			{
				C1Combo c = context.Instance as C1Combo;
				if (c != null)
					list = c._dropDownList;
			}
			if (list == null)
				return value;

			IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof (IWindowsFormsEditorService));
			if (edSvc == null)
				return value;

			// Clears column and row selections so the dialog opens without any.
			list.SelectedCols.Clear();
			list.SelectedIndices.Clear();

			GridColumnEditorForm2 ed = new GridColumnEditorForm2(list);
			
			DialogResult dr = edSvc.ShowDialog(ed);
			if (dr == DialogResult.OK)
			{
				context.OnComponentChanged();
				((ListBase.C1ListBase)list).SynzentaToer();
			}
			return value;
		}
	}

	internal class GridDataTypeEditor : UITypeEditor
	{
		IWindowsFormsEditorService m_edSvc;
		ListBox m_lbTypes;
		bool m_picked;

		public GridDataTypeEditor()
		{
			m_lbTypes = new ListBox();
			m_lbTypes.BorderStyle = BorderStyle.None;
			m_lbTypes.Click += new EventHandler(lbTypes_Click);
			System.Array arrTypes = Enum.GetValues(typeof(TypeCode));
			foreach (TypeCode t in arrTypes)
				m_lbTypes.Items.Add(t);
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context == null || context.Instance == null)
				return base.GetEditStyle(context);

			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context == null || context.Instance == null || provider == null) 
				return value;
			
			m_edSvc = (IWindowsFormsEditorService)provider.GetService(typeof (IWindowsFormsEditorService));
			if (m_edSvc == null)
				return value;

			// Preselects the current type. For example, typeof(int) maps to TypeCode.Int32.
			m_lbTypes.SelectedItem = Type.GetTypeCode((Type)value);
			// DropDownControl returns on any close, including dismissal without a choice. Only the
			// click handler sets this flag, so only a click changes the value.
			m_picked = false;
			m_edSvc.DropDownControl(m_lbTypes);

			try
			{
				if (m_picked)
					value = System.Type.GetType("System." + m_lbTypes.Text);
			}
			catch{}

			return value;
		}

		private void lbTypes_Click(object sender, EventArgs e)
		{
			m_picked = true;
			if (m_edSvc != null)
				m_edSvc.CloseDropDown();
		}
	}
}
