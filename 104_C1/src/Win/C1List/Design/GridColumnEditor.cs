/*
 * Provides design-time editing for the list and combo controls. GridColumnEditor opens a modal
 * column editor for a C1List or for a C1Combo's drop-down list. GridDataTypeEditor offers a
 * drop-down of TypeCode names and maps the pick to a System type. C1ComboDesigner adds menu verbs
 * and an action list, and reports edits through IComponentChangeService so that the designer saves
 * them.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Win.C1List;
using C1.Win.C1List.Localization;

namespace C1.Win.C1List.Design
{
	//
	// A dialog editor for the columns of the list.
	//
	internal class GridColumnEditor : UITypeEditor {
		public GridColumnEditor() {}
		/// <summary>
		/// Modal only when there is an instance to edit.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context) {
			if(context == null || context.Instance == null)
				return base.GetEditStyle(context);
			return UITypeEditorEditStyle.Modal;
		}
		/// <summary>
		/// Works on a C1List, or on a C1Combo's inner drop-down list; anything else returns
		/// unchanged. The form edits the list in place, so the original value is returned even
		/// after OK, and only the change notification and the SynzentaToer call mark the edit.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value) {
			if(context == null || context.Instance == null)
				return value;
			if(provider == null)
				return value;
			C1List tdbg = context.Instance as C1List;
			if(tdbg == null) {
				C1Combo combo = context.Instance as C1Combo;
				if(combo != null)
					tdbg = combo._dropDownList; }
			if(tdbg == null)
				return value;
			IWindowsFormsEditorService edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
			if(edSvc == null)
				return value;
			// Column and row selections are cleared before the form opens.
			tdbg.SelectedCols.Clear();
			tdbg.SelectedIndices.Clear();
			GridColumnEditorForm2 form = new GridColumnEditorForm2(tdbg);
			if( edSvc.ShowDialog(form) == DialogResult.OK ) {
				context.OnComponentChanged( );
				tdbg.SynzentaToer(); }
			return value;
		}
	}

	//
	// Allows choosing from a system.type drop-down list in the Property Grid.
	internal class GridDataTypeEditor : UITypeEditor 
	{
		IWindowsFormsEditorService _edSvc;
		ListBox _lbTypes;
		bool _picked;
		/// <summary>
		/// The list is filled once, with every TypeCode member.
		/// </summary>
		public GridDataTypeEditor()
		{
			_lbTypes = new ListBox();
			_lbTypes.BorderStyle = BorderStyle.None;
			_lbTypes.Click += new EventHandler(lbTypes_Click);
			foreach (TypeCode tc in Enum.GetValues(typeof(TypeCode)))
				_lbTypes.Items.Add(tc);
		}
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle (System.ComponentModel.ITypeDescriptorContext context)
		{
			if(context == null || context.Instance == null)
				return base.GetEditStyle(context);
			return UITypeEditorEditStyle.DropDown;
		}
		public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			if(context == null || context.Instance == null || provider == null)
				return value;
			_edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
			if(_edSvc == null)
				return value;
			// Preselects the TypeCode of the current Type.
			_lbTypes.SelectedItem = Type.GetTypeCode((Type)value);
			// Only a click sets _picked, so closing the drop-down any other way keeps the old
			// value.
			_picked = false;
			_edSvc.DropDownControl(_lbTypes);
			try {
				// Builds the name from the TypeCode; for example, Int32 gives System.Int32.
				if(_picked)
					value = Type.GetType("System." + _lbTypes.Text); }
			catch { }
			return value;
		}

		/// <summary>
		/// Marks a choice and closes the drop-down, returning control to EditValue.
		/// </summary>
		void lbTypes_Click(object sender, EventArgs e) {
			_picked = true;
			if(_edSvc != null)
				_edSvc.CloseDropDown();
		}
	}

	//
	// C1ComboDesigner
	// 
	// Extends the designer for C1Combo.  Includes a "Retrieve Fields" option so that
	// fields can be populated from the dropdown component. 
	// 
	internal class C1ComboDesigner : System.Windows.Forms.Design.ControlDesigner {
		private System.Reflection.Assembly _xasm;
		private Control _control;
		private DesignerVerb m_retrieveFields;
		private DesignerVerb m_clearFields;
		private DesignerVerb m_editColumns;
		private DesignerActionListCollection _actions;

		internal C1ComboDesigner() {}
		/// <summary>
		/// Creates four verbs, then SetStatus sets their enabled state.
		/// </summary>
		public override void Initialize(System.ComponentModel.IComponent component) {
			base.Initialize (component);
			_control = this.Control;
			_xasm = System.Reflection.Assembly.GetAssembly(component.GetType());

			//
			// Set up designer verbs.
			m_retrieveFields = new DesignerVerb(DesignStrings.RetrieveFields, new EventHandler(RetrieveFields));
			m_clearFields = new DesignerVerb(DesignStrings.ClearFields, new EventHandler(ClearFields));
			m_editColumns = new DesignerVerb(DesignStrings.Design, new EventHandler(EditColumns));

			Verbs.Add(m_retrieveFields);
			Verbs.Add(m_clearFields);
			Verbs.Add(m_editColumns);
			Verbs.Add(new DesignerVerb(DesignStrings.AboutC1Combo, new EventHandler(DisplayAboutBox)));
			SetStatus();
		}
		/// <summary>
		/// Retrieve Fields is enabled only when the drop-down is a DropDownList with data. Clear
		/// Fields is set only when a DropDownList is found; otherwise it keeps its earlier state.
		/// </summary>
		internal void SetStatus() {
			m_retrieveFields.Enabled = false;
			C1Combo c1combo = this.Control as C1Combo;
			if (c1combo != null) {
				DropDownList ddl = c1combo.DropDownControl as DropDownList;
				if (ddl != null) {
					m_retrieveFields.Enabled = ddl.m_data != null;
					m_clearFields.Enabled = true; } }
		}
		/// <summary>
		/// Built on first use and reused afterwards.
		/// </summary>
		public override DesignerActionListCollection ActionLists {
			get {
				if (_actions == null) {
					_actions = new DesignerActionListCollection();
					_actions.Add(new C1ComboActionList(this, (C1Combo)Control)); }
				return _actions; }
		}
		/// <summary>
		/// Refreshes the verb states before the context menu shows them.
		/// </summary>
		protected override void OnContextMenu(int x, int y) {
			this.SetStatus();
			base.OnContextMenu (x, y);
		}
		private void DisplayAboutBox(object sender, EventArgs e)
		{
			C1.Util.Licensing.ProviderInfo.ShowAboutBox(_control);
		}

		//
		// Derive the layout of the drop-down control from its data.
		private void RetrieveFields(object sender, EventArgs e)
		{
			C1Combo combo = this.Control as C1Combo;
			if (combo != null) {
				DropDownList ddl = combo.DropDownControl as DropDownList;
				if (ddl != null)
					ddl.deriveLayout();
				SetStatus();
				OnChanged(); }
		}

		// Clear the fields inside of the drop-down control.
		private void ClearFields(object sender, EventArgs e) {
			C1Combo combo = this.Control as C1Combo;
			if (combo != null) {
				DropDownList ddl = combo.DropDownControl as DropDownList;
				if (ddl != null)
					ddl.ClearFields();
				SetStatus();
				OnChanged(); }
		}

		//
		// Designer to create/configure the columns in the drop-down list.
		internal void EditColumns() {
			// Lets other design code run the Design verb without an event.
			this.EditColumns(this, EventArgs.Empty);
		}

		private void EditColumns(object sender, EventArgs e) {
			C1Combo c1combo = this.Control as C1Combo;
			if (c1combo == null)
				return;

			C1List tdbg = c1combo._dropDownList;
			if (tdbg == null)
				return;

			// Opens the form directly, not through the editor service, and does not clear
			// selections first.
			if (new GridColumnEditorForm2(tdbg).ShowDialog() == DialogResult.OK) {
				this.OnChanged();
			}
		}

		//
		// Private methods.
		//
		private void OnChanged() {
			// Reports a change to the PropBag property so that the designer marks the form dirty
			// and serializes it again; without the service, nothing is reported.
			System.ComponentModel.Design.IComponentChangeService svc = (System.ComponentModel.Design.IComponentChangeService)this.GetService(typeof(System.ComponentModel.Design.IComponentChangeService));
			if (svc != null) {
				System.ComponentModel.PropertyDescriptor member = System.ComponentModel.TypeDescriptor.GetProperties(typeof(C1Combo))["PropBag"];
				svc.OnComponentChanging(this.Control, member);
				svc.OnComponentChanged(this.Control, member, null, null);
			}
		}
	}
}
