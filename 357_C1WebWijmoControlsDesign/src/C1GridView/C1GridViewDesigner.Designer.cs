namespace C1.Web.Wijmo.Controls.Design.C1GridView
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Security.Permissions;
	using System.Text;
	using System.Web.UI;
	using System.Web.UI.Design;
	using System.Web.UI.WebControls;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using C1.Web.Wijmo.Controls.Base;
	using C1.Web.Wijmo.Controls.Design.UITypeEditors;

	using C1.Web.Wijmo.Controls.C1GridView;
	using C1.Web.Wijmo.Controls.Design.Localization;


	[SupportsPreviewControl(true)]
	public class C1GridViewDesigner : C1DataBoundControlDesigner, IWindowsFormsEditorService, IServiceProvider
	{

		private C1GridViewActionList _actions;
		private bool _ignoreSchemaRefreshedEvent;
		private PropertyBuilderDialog _propBuilderDialog;
		private int _startPanel;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1GridViewDesigner"/> class.
		/// </summary>
		public C1GridViewDesigner()
			: base()
		{
		}

		#region design-time support

		/// <summary>
		/// Initializes the designer and enables template editing.
		/// </summary>
		/// <param name="component">The component being designed.</param>
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			SetViewFlags(ViewFlags.TemplateEditing, true);
		}

		/// <summary>
		/// Gets a value indicating whether [use preview control].
		/// </summary>
		/// <value><c>true</c> if [use preview control]; otherwise, <c>false</c>.</value>
		protected override bool UsePreviewControl
		{
			get { return true; }
		}

		/// <summary>
		/// Gets a <see cref="T:System.Web.UI.Design.TemplateGroupCollection"/> object containing all the <see cref="T:System.Web.UI.Design.TemplateGroup"/> objects for the control designer.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.Web.UI.Design.TemplateGroupCollection"/> object that contains all the template groups for the designer.
		/// </returns>
		public override TemplateGroupCollection TemplateGroups
		{
			get
			{
				C1BaseFieldCollection fields = C1GridView.Columns;
				C1GridView grid = C1GridView;
				TemplateGroupCollection templateGroups = base.TemplateGroups;

				// only if have fields
				if (fields.Count > 0)
				{
					// add TemplateFields
					for (int ii = 0; ii < fields.Count; ii++)
					{
						C1BaseField field = fields[ii] as C1BaseField;
						if (field is C1TemplateField)
						{
							string columnName = string.Format("Column[{0}]", ii);
							if (!String.IsNullOrEmpty(field.HeaderText))
							{
								columnName += " - " + field.HeaderText;
							}
							TemplateGroup columnGroups = new TemplateGroup(columnName);
							for (int jj = 0; jj < _templatesColumnInfo.Length; jj++)
							{
								TemplateInfo templateInfo = _templatesColumnInfo[jj];
								TemplateDefinition template = new TemplateDefinition(this, templateInfo.DisplayName, field,
									templateInfo.PropertyName, GetTemplateStyle(templateInfo.StyleIndex, grid, (C1TemplateField)field));
								template.SupportsDataBinding = templateInfo.Bindable;
								columnGroups.AddTemplateDefinition(template);
							}

							templateGroups.Add(columnGroups);
						}
					}

					// add GridView templates
					for (int ii = 0; ii < _templatesGridInfo.Length; ii++)
					{
						TemplateInfo templateInfo = _templatesGridInfo[ii];
						TemplateGroup templateGroup = new TemplateGroup(templateInfo.DisplayName);
						TemplateDefinition template = new TemplateDefinition(this, templateInfo.DisplayName, Component,
							templateInfo.PropertyName, GetTemplateStyle(templateInfo.StyleIndex, grid, null));
						template.SupportsDataBinding = templateInfo.Bindable;
						templateGroup.AddTemplateDefinition(template);

						templateGroups.Add(templateGroup);
					}
				}

				return templateGroups;
			}
		}

		private struct TemplateInfo
		{
			public string DisplayName;
			public string PropertyName;
			public bool Bindable;
			public int StyleIndex;

			public TemplateInfo(string displayName, string propertyName, bool bindable, int styleIndex)
			{
				DisplayName = displayName;
				PropertyName = propertyName;
				Bindable = bindable;
				StyleIndex = styleIndex;
			}
		}

		private static TemplateInfo[] _templatesColumnInfo = new TemplateInfo[] {
			new TemplateInfo("AlternatingItem Template", "AlternatingItemTemplate", true, 0),
			new TemplateInfo("Header Template", "HeaderTemplate", false, 1),
			new TemplateInfo("Item Template", "ItemTemplate", true, 2),
			new TemplateInfo("EditItem Template", "EditItemTemplate", true, 3),
			new TemplateInfo("Footer Template", "FooterTemplate", false, 4)
		};

		private static TemplateInfo[] _templatesGridInfo = new TemplateInfo[] {
			new TemplateInfo("EmptyData Template", "EmptyDataTemplate", true, 20),
			new TemplateInfo("Pager Template", "PagerTemplate", true, 21)
		};

		private Style GetTemplateStyle(int index, C1GridView grid, C1TemplateField container)
		{
			Style style = new Style();
			switch (index)
			{
				case 0: // alternating item style
					style.CopyFrom(container.ItemStyle);
					style.MergeWith(grid.AlternatingRowStyle);
					style.MergeWith(grid.RowStyle);
					break;
				case 1: // header style
					style.CopyFrom(container.HeaderStyle);
					style.MergeWith(grid.HeaderStyle);
					break;
				case 2: // item style
					style.CopyFrom(container.ItemStyle);
					style.MergeWith(grid.RowStyle);
					break;
				case 3: // edit item style
					style.CopyFrom(container.ItemStyle);
					style.MergeWith(grid.EditRowStyle);
					style.MergeWith(grid.RowStyle);
					break;
				case 4: // footer style
					style.CopyFrom(container.FooterStyle);
					style.MergeWith(grid.FooterStyle);
					break;
				case 20: // emptydata style
					style.CopyFrom(grid.EmptyDataRowStyle);
					break;
				case 21: // pager style
					break;
				default:
					throw new Exception(string.Format("Unknown style index: {0}", index));
			}
			style.MergeWith(grid.ControlStyle);
			return style;
		}

		/// <summary>
		/// called when the schema is refreshed
		/// </summary>
		protected override void OnSchemaRefreshed()
		{
			if (InTemplateMode || _ignoreSchemaRefreshedEvent)
			{
				return;
			}
			InvokeTransactedChange(Component, new TransactedChangeCallback(SchemaRefreshedCallback), null, "C1WG_SchemaRefreshedTransaction");
			UpdateDesignTimeHtml();
		}

		private bool SchemaRefreshedCallback(object context)
		{
			IDataSourceViewSchema schema = DataSourceSchema;
			C1GridView grid = C1GridView;
			if ((DataSourceID.Length > 0) && (schema != null))
			{
				if (grid.Columns.Count > 0)
				{
					if (MessageBox.Show(String.Format("{0}: {1}", grid.ID, C1Localizer.GetString("C1GridView.Warning.RecreateColumns"))
						, C1Localizer.GetString("C1GridView.Warning.DialogTitle"), MessageBoxButtons.YesNo) == DialogResult.Yes)
					{
						grid.SelectedIndex = -1;
						grid.DataKeyNames = null;
						grid.Columns.Clear();
						RefreshSchema(schema);
					}
				}
				else
				{
					RefreshSchema(schema);
				}
			}
			else
			{
				if (grid.Columns.Count > 0)
				{
					if (MessageBox.Show(String.Format("{0}: {1}", grid.ID, C1Localizer.GetString("C1GridView.Warning.RemoveColumns"))
						, C1Localizer.GetString("C1GridView.Warning.DialogTitle"), MessageBoxButtons.YesNo) == DialogResult.Yes)
					{
						grid.SelectedIndex = -1;
						grid.DataKeyNames = null;
						grid.Columns.Clear();
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Prefilters the properties.
		/// </summary>
		/// <param name="properties">Properties dictionary.</param>
		protected override void PreFilterProperties(IDictionary properties)
		{
			base.PreFilterProperties(properties);

			if (InTemplateMode)
			{
				// make Columns property non-browsable in the Template mode
				PropertyDescriptor columnsProp = properties["Columns"] as PropertyDescriptor;
				Attribute[] updatedAttributes = new Attribute[1];
				updatedAttributes[0] = BrowsableAttribute.No;
				properties["Columns"] = TypeDescriptor.CreateProperty(columnsProp.ComponentType, columnsProp, updatedAttributes);
			}
		}

		private bool PropertyBuilderCallback(object context)
		{
			if (this.DataSourceDesigner != null)
			{
				this.DataSourceDesigner.SuppressDataSourceEvents();
			}
			this._propBuilderDialog = new PropertyBuilderDialog();
			try
			{
				this._propBuilderDialog.Initialize(this);
				this._propBuilderDialog.Load += this.ChangeMenuBarIndex;
				((IWindowsFormsEditorService)this).ShowDialog(this._propBuilderDialog);
			}
			finally
			{
				this._propBuilderDialog.Dispose();
				this._propBuilderDialog = null;
			}
			if (this.DataSourceDesigner != null)
			{
				this.DataSourceDesigner.ResumeDataSourceEvents();
			}
			UpdateDesignTimeHtml();
			return true;
		}

		private void ChangeMenuBarIndex(object sender, EventArgs e)
		{
			(sender as PropertyBuilderDialog)._menuBar.SelectedIndex = _startPanel;
		}

		/// <summary>
		/// Remove or change any extraneous StyleProps in the designer html fragment
		/// </summary>
		/// <param name="text">The html fragment</param>
		/// <param name="lookfor">Text to search for as the start of the style</param>
		/// <param name="startIdx">Index in text to start looking</param>
		/// <param name="count">Character count to look at from startIdx. This value will be changed as replacements are done.</param>
		/// <param name="replacement">Text to replace found text. If String.Empty, remove instead.</param>
		private string RemoveOrChangeStyleProp(string text, string lookfor, int startIdx, ref int count, string replacement)
		{
			int indexFound = text.IndexOf(lookfor, startIdx, count, StringComparison.InvariantCultureIgnoreCase);
			if (indexFound >= 0)
			{
				int endFound = text.IndexOfAny(new char[] { ';', '"' }, indexFound + lookfor.Length, count);
				if (endFound >= 0)
				{
					text = text.Remove(indexFound, endFound - indexFound);
					count -= (endFound - indexFound);
					if (!String.IsNullOrEmpty(replacement))
					{
						string replacementText = lookfor + replacement;
						text = text.Insert(indexFound, replacementText);
						count += replacementText.Length;
					}
				}
			}
			return text;
		}

		internal bool BuilderDialogSetDirty()
		{
			if (_propBuilderDialog != null)
			{
				_propBuilderDialog.SetDirty(null);
				return true;
			}
			return false;
		}

		internal IDataSourceViewSchema DataSourceSchema
		{
			get
			{
				if (DesignerView != null)
				{
					return DesignerView.Schema;
				}
				return null;
			}
		}

		internal IDataSourceFieldSchema[] DataSourceSchemaFields
		{
			get
			{
				IDataSourceViewSchema schema = DataSourceSchema;
				if (schema == null)
				{
					return new IDataSourceFieldSchema[0];
				}
				return schema.GetFields();
			}
		}

		/// <summary>
		/// Called from the parent control's smart tag. Causes the C1GridView Property Builder dialog to
		/// open with the specified panel open.
		/// </summary>
		/// <param name="startPanel"></param>
		public void PropertyBuilder(int startPanel)
		{
			this._startPanel = startPanel;
			this._ignoreSchemaRefreshedEvent = true;
			PropertyBuilderCallback(null);
			this._ignoreSchemaRefreshedEvent = false;
		}

		private C1GridView C1GridView
		{
			get { return Component as C1GridView; }
		}

		/// <summary>
		/// Gets the sample row count.
		/// </summary>
		/// <value>The sample row count.</value>
		protected override int SampleRowCount
		{
			get
			{
				C1GridView gridView = C1GridView;
				if (!gridView.AllowPaging)
				{
					return 5;
				}
				return gridView.PageSize;
			}
		}

		internal void RaiseComponentChanges()
		{
			MemberDescriptor pdesc = TypeDescriptor.GetProperties(Component)["Columns"];
			RaiseComponentChanging(pdesc);
			RaiseComponentChanging(null);
			RaiseComponentChanged(pdesc, null, ((C1GridView)Component).Columns);
			RaiseComponentChanged(null, null, null);
		}

		internal void LoadLayout()
		{
			C1GridView grid = C1GridView;
			if (grid != null)
			{
				OpenFileDialog diag = new OpenFileDialog();
				diag.Filter = "Layout XML files (*.xml)|*.xml|All files (*.*)|*.*";
				diag.RestoreDirectory = true;
				diag.ValidateNames = true;
				diag.CheckFileExists = true;
				if (diag.ShowDialog() == DialogResult.OK)
				{
					using (C1GridViewLayoutDialog layoutTypeDialog = new C1GridViewLayoutDialog())
					{
						if (layoutTypeDialog.ShowDialog() == DialogResult.OK)
						{
							grid.LoadLayout(diag.FileName, (LayoutType)layoutTypeDialog.Tag);
							this.RaiseComponentChanges();
						}
					}
				}
			}
		}

		internal void SaveLayout()
		{
			C1GridView grid = C1GridView;
			if (grid != null)
			{
				SaveFileDialog diag = new SaveFileDialog();
				diag.Filter = "Layout XML files (*.xml)|*.xml|All files (*.*)|*.*";
				diag.RestoreDirectory = true;
				if (diag.ShowDialog() == DialogResult.OK)
				{
					grid.SaveLayout(diag.FileName);
				}
			}
		}

		/// <summary>
		/// Gets HTML markup for design-time.
		/// </summary>
		/// <returns></returns>
		public override string GetDesignTimeHtml()
		{
			if (((C1TargetCompositeDataBoundControlBase)C1GridView).WijmoControlMode == WijmoControlMode.Mobile)
			{
				return String.Format("<span style=\"color:white;background-color:gray;\">{0}</span>", "Design time is not supported in mobile mode.");
			}
			// call refresh to ensure designer caches are updated
			TypeDescriptor.Refresh(this.Component);

			C1GridView _gridView = (C1GridView)ViewControl;
			string text = String.Empty;
			try
			{
				text = base.GetDesignTimeHtml();

				string divstyle = String.Empty;

				// wrap the grid in one more div to keep all its structure but be bound to the placeholder.
				if (_gridView._InternalScrollMode() != ScrollMode.None)
				{
					int textLen = text.IndexOf('>');

					// remove extraneous style props
					text = RemoveOrChangeStyleProp(text, "left:", 0, ref textLen, String.Empty);
					text = RemoveOrChangeStyleProp(text, "top:", 0, ref textLen, String.Empty);
					text = RemoveOrChangeStyleProp(text, "position:", 0, ref textLen, String.Empty);

					// add styles for VS2008 only - no need for VS2010
					if (IsVS2008())
					{
						string safemargin = "overflow:scroll";
						text = RemoveOrChangeStyleProp(text, "height:", 0, ref textLen, "101%");
						text = RemoveOrChangeStyleProp(text, "width:", 0, ref textLen, "101%");
						string csswidth = _gridView.Width.ToString();
						if ((String.IsNullOrEmpty(csswidth)) && (_gridView.Style["width"] != null))
						{
							csswidth = _gridView.Style["width"];
						}
						string cssheight = _gridView.Height.ToString();
						if ((String.IsNullOrEmpty(cssheight)) && (_gridView.Style["height"] != null))
						{
							cssheight = _gridView.Style["height"];
						}
						divstyle = String.Format("height:{0};width:{1};{2};left:{3};top:{4};", cssheight, csswidth, safemargin, _gridView.Style["left"], _gridView.Style["top"]);
					}
					if (_gridView.Style["position"] != null)
					{
						divstyle = divstyle + "position:" + _gridView.Style["position"];
					}

					text = String.Format("<div style=\"{0}\">{1}</div>", divstyle, text);
				}
			}
			catch (Exception ex)
			{
				text = GetErrorDesignTimeHtml(ex);
			}

			return text;
		}

		/// <summary>
		/// Determines whether this is VS2008.
		/// </summary>
		private bool IsVS2008()
		{
			bool foundVS2008 = false;
			if (Component == null)
			{
				return false;
			}
			ISite site = Component.Site;
			if (site == null)
			{
				return false;
			}
			IDesignerHost host = (IDesignerHost)(site.GetService(typeof(IDesignerHost)));
			if (host == null)
			{
				return false;
			}
			IComponent rootComponent = host.RootComponent;
			if (rootComponent == null)
			{
				return false;
			}
			ISite rootSite = rootComponent.Site;
			if (rootSite == null)
			{
				return false;
			}
			IDictionaryService serv = (IDictionaryService)(rootSite.GetService(typeof(IDictionaryService)));
			if (serv == null)
			{
				return false;
			}
			object dictVal = serv.GetValue("ExtenderControlFeaturesPresent");
			if ((dictVal != null) && (dictVal is bool))
			{
				foundVS2008 = (bool)dictVal;
			}
			return foundVS2008;
		}

		private void RefreshSchema(IDataSourceViewSchema schema)
		{
			if (schema != null)
			{
				IDataSourceFieldSchema[] schemaFields = schema.GetFields();
				if (schemaFields != null && schemaFields.Length != 0)
				{
					C1GridView.AutogenerateColumns = false;

					List<string> primaryKeys = new List<string>();

					for (int i = 0; i < schemaFields.Length; i++)
					{
						IDataSourceFieldSchema field = schemaFields[i];
						C1BoundField column = (field.DataType == typeof(System.Boolean)) ? (C1BoundField)new C1CheckBoxField() : new C1BoundField();
						column.DataField = field.Name;
						column.HeaderText = field.Name;
						column.ReadOnly = field.IsReadOnly || field.PrimaryKey;
						column.SortExpression = field.Name;

						C1GridView.Columns.Add(column);

						// we can have multiple primary keys
						if (field.PrimaryKey)
						{
							primaryKeys.Add(field.Name);
						}
					}
					if (primaryKeys.Count > 0)
					{
						C1GridView.DataKeyNames = primaryKeys.ToArray();
					}
				}
			}
		}

		#endregion

		#region Tasks Menu

		/// <summary>
		/// Gets the action lists.
		/// </summary>
		/// <value>The action lists.</value>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				DesignerActionListCollection _designerActionListLists = new DesignerActionListCollection();
				_designerActionListLists.AddRange(base.ActionLists);
				if (_actions == null)
				{
					_actions = new C1GridViewActionList(this);
				}
				_designerActionListLists.Add(_actions);
				return _designerActionListLists;
			}
		}
		#endregion

		#region IServiceProvider Members

		/// <summary>
		/// Gets the service.
		/// </summary>
		/// <param name="serviceType">Type of the service.</param>
		/// <returns></returns>
		object IServiceProvider.GetService(Type serviceType)
		{
			if (serviceType == typeof(IWindowsFormsEditorService))
			{
				return this;
			}
			return GetService(serviceType);
		}
		#endregion

		#region IWindowsFormsEditorService Members

		void IWindowsFormsEditorService.CloseDropDown()
		{
		}

		void IWindowsFormsEditorService.DropDownControl(System.Windows.Forms.Control control)
		{
		}

		DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
		{
			IUIService uis = (IUIService)GetService(typeof(IUIService));
			if (uis == null)
			{
				return dialog.ShowDialog();
			}
			return uis.ShowDialog(dialog);
		}
		#endregion
	}
}
