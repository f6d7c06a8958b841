/*
 * Provides the web forms design-time behaviour for the grid. It registers verbs for About, Auto
 * Format, Property Builder and loading or saving a layout, and it renders design-time HTML by
 * briefly binding the grid to sample data. It also lets the designer edit the templates of
 * template columns. Sample data is cached in a table built from the selected data source, with a
 * dummy table as the fallback; a change to DataSource or DataMember drops that cache and rebuilds
 * the cached column schema. Template-editing verbs are rebuilt lazily whenever _templateVerbsDirty
 * is set. The designer-level DataSource property is kept as a data binding expression naming a
 * component in the site container, and GetSelectedDataSource resolves that name.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Reflection;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Collections;

using C1.Web.C1WebGrid.Data;
using C1.Web.C1WebGrid;
using C1.Win;
using C1.Util.Localization;
using C1.Web.C1WebGrid.Util.Serialization;

namespace C1.Web.C1WebGrid.Design
{
	internal class C1WebGridDesigner : TemplatedControlDesigner, IDataSourceProvider
	{	 
		/// <summary>
		/// Created once on first need and then reused whenever no sample table can be built from
		/// the selected data source.
		/// </summary>
		private DataTable _dummyDataTable;
		/// <summary>
		/// OnDataSourceChanged clears this, so the next render rebuilds it from the new source.
		/// </summary>
		private DataTable _designTimeDataTable;     // Sample Schema DataTable based on Data Source
		private TemplateEditingVerb[] _templateVerbs;
		/// <summary>
		/// While true, GetCachedTemplateEditingVerbs rebuilds the verb array. It is set at
		/// construction, after Property Builder closes, and on style changes.
		/// </summary>
		private bool _templateVerbsDirty;
		/// <summary>
		/// Holds the columns generated from the selected data source. It stays null until
		/// GetCurrentSchema or UpdateSchema fills it.
		/// </summary>
		private C1ColumnCollection _schema;

		private LayoutTypeFlags _layoutType = LayoutTypeFlags.None;

		//===========================================================
		// C-TOR
		public C1WebGridDesigner()
		{
			_templateVerbsDirty = true;
		}
		//===========================================================

		#region ** Load Layout designer verb
		
		// Save Layout designer verb
		private void SaveLayout(object sender, EventArgs e)
		{
			C1WebGrid w = (this.Component as C1WebGrid);
			if(w != null)
			{
				SaveFileDialog dlg = new SaveFileDialog();
				dlg.Filter = Localizer.GetString("Layout XML files (*.xml)|*.xml|All files (*.*)|*.*");
				dlg.RestoreDirectory = true;

				if(dlg.ShowDialog() == DialogResult.OK)
				{
					w.SaveLayout(dlg.FileName);
				}
			}
		}

		// Load Layout designer verb
		private void LoadLayout(object sender, EventArgs e)
		{
			C1WebGrid w = (this.Component as C1WebGrid);
			if(w != null)
			{
				OpenFileDialog dlg = new OpenFileDialog();
				dlg.Filter = Localizer.GetString("Layout XML files (*.xml)|*.xml|All files (*.*)|*.*");
				dlg.RestoreDirectory = true;
				dlg.ValidateNames = true;
				dlg.CheckFileExists = true;
				if(dlg.ShowDialog() == DialogResult.OK)
				{
					// LayoutType is reset to All before the dialog opens and read after it closes,
					// so loading uses whatever flags the dialog leaves in it.
					LayoutType = LayoutTypeFlags.All;
					LoadLayoutDialog loadLayouyDlg = new LoadLayoutDialog(this);
					if(loadLayouyDlg.ShowDialog() == DialogResult.OK)
					{
						// clear columns collection if user selected Columns layout type
						if((LayoutType & LayoutTypeFlags.Columns) != 0)
							w.Columns.Clear();

						w.LoadLayout(dlg.FileName, LayoutType);
						// The changing/changed pair with a null member reports a change to the
						// whole component after the layout has been loaded into it.
						IComponentChangeService srvCmpCh = 
							(IComponentChangeService)GetService(typeof(IComponentChangeService));
						if(srvCmpCh != null)
						{
							srvCmpCh.OnComponentChanging(w, null);
							srvCmpCh.OnComponentChanged(w, null, null, null);
						}
					} 
				}
			}
		}

		#endregion

		#region ** Properties Builder dialog const
		
		/// <summary>
		/// Non-null only while a Property Builder dialog is showing. BuilderDialogSetDirty relies
		/// on this to know whether a dialog is active.
		/// </summary>
		private PropertyBuilderDialog _propBuilderDialog = null;
		
		// Properties Builder designer verb
		private void PropertyBuilder(object sender, EventArgs e)
		{
			IComponentChangeService srvCmpCh = 
				(IComponentChangeService)GetService(typeof(IComponentChangeService));

			_propBuilderDialog = new PropertyBuilderDialog();
			try
			{
				_propBuilderDialog.SetDesigner(this, srvCmpCh);
				_propBuilderDialog.ShowDialog();
			}
			finally
			{
				_propBuilderDialog = null;				
			}	
			// The dialog may have added or removed template columns, so the cached verbs are
			// dropped and rebuilt on the next request.
			DisposeTemplateVerbs();
		} 
		
		/// <summary>
		/// Behaves like the verb handler, but when the dialog loads it selects entry 1 of the
		/// dialog's menu list.
		/// </summary>
		internal void PropertyBuilder()
		{
			IComponentChangeService srvCmpCh = 
				(IComponentChangeService) GetService(typeof(IComponentChangeService));
			
			_propBuilderDialog = new PropertyBuilderDialog();
			try
			{
				_propBuilderDialog.SetDesigner(this, srvCmpCh);
				_propBuilderDialog.Load += new EventHandler(ChangeMenuBarIndex);
				_propBuilderDialog.ShowDialog();
			}
			finally
			{
				_propBuilderDialog = null;				
			}	
			DisposeTemplateVerbs();
		}

		// following event method gets fired when the form is loaded
		private void ChangeMenuBarIndex(object sender, EventArgs e)
		{
			((System.Windows.Forms.ListControl)(sender as PropertyBuilderDialog).MenuList).SelectedIndex = 1;
		}

		/// <summary>
		/// While Property Builder is open, marks it changed and returns true; otherwise does
		/// nothing and returns false.
		/// </summary>
		internal bool BuilderDialogSetDirty()
		{
			if (_propBuilderDialog != null)
			{
				_propBuilderDialog.MarkChanged(null);
				return true;
			}
			return false;
		}

		#endregion

		//===========================================================
		#region ** Auto Format dialog Init

		// Auto Format designer verb
		private void AutoFormat(object sender, EventArgs e)
		{
			IComponentChangeService srvCmpCh = 
				(IComponentChangeService)GetService(typeof(IComponentChangeService));

			AutoFormatForm a = new AutoFormatForm();
			a.Initialize(this, srvCmpCh);
			a.ShowDialog();
		}

		#endregion
		//===========================================================

		//===========================================================

		#region ** Initialize

		//-------------------------------------------------------		
		public override void Initialize(IComponent component)
		{	
			// The base call must run first, because Verbs and Component depend on the designer
			// being initialized.
			base.Initialize(component);

			// Add About verb
			Verbs.Add(new DesignerVerb(Localizer.GetString("About ") +
				((AssemblyProductAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), 
					typeof(AssemblyProductAttribute))).Product + "...", new EventHandler(AboutBox)));
									
			// Add Auto Format verb
            DesignerVerb av = new DesignerVerb (
				Localizer.GetString("&Auto Format..."), 
				new EventHandler(AutoFormat) );
			Verbs.Add( av );

			// Add Properties Builder verb
            DesignerVerb pbv = new DesignerVerb(
				Localizer.GetString("Property &Builder..."),
				new EventHandler(PropertyBuilder));
			Verbs.Add(pbv);

			// Add Save, Load layout verbs
			Verbs.Add(new DesignerVerb(Localizer.GetString("Load layout..."), new EventHandler(LoadLayout)));
			Verbs.Add(new DesignerVerb(Localizer.GetString("Save layout..."), new EventHandler(SaveLayout)));
		}

		private void AboutBox(object sender, EventArgs e)
		{
			ProviderInfo.ShowAboutBox(this.Component);
		}

		#endregion		
		//===========================================================

		#region Properties

		public override bool AllowResize
		{
			get { return true; }
		}

		/// <summary>
		/// Kept as an expression in DataBindings, not on the control; reads as an empty string when
		/// there is no binding. A null or empty value removes the binding. Any other value creates
		/// the binding or updates it. In both cases the sample table and schema are then reset and
		/// the bindings change is announced.
		/// </summary>
		public string DataSource
		{
			get 
			{
				DataBinding db = DataBindings["DataSource"];
				if (db == null)
				{
					return string.Empty;
				}
				return db.Expression;
			}
			set 
			{				
				if ((value == null) || (value.Length == 0))
				{
					DataBindings.Remove("DataSource");
				}
				else
				{
				    DataBinding db = DataBindings["DataSource"];
					if (db == null)
					{
						db = new DataBinding("DataSource", typeof(IEnumerable), value);
					}
					else
					{
						db.Expression = value;
					}
					DataBindings.Add(db);
				}
				OnDataSourceChanged();
				OnBindingsCollectionChanged("DataSource");
			}
		}

		public override bool DesignTimeHtmlRequiresLoadComplete
		{
			get 
			{
				// The designer waits for load completion only when a data source is bound, because
				// only then does rendering need other page components.
				return (DataSource.Length != 0);
			}
		}

		internal C1.Web.C1WebGrid.Util.Serialization.LayoutTypeFlags LayoutType
		{
			get { return _layoutType; }
			set { _layoutType = value; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				DisposeTemplateVerbs();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Disposes each cached verb and sets the dirty flag, so the next
		/// GetCachedTemplateEditingVerbs call builds a fresh array.
		/// </summary>
		private void DisposeTemplateVerbs()
		{
			if (_templateVerbs != null)
			{
				for (int i = 0; i < _templateVerbs.Length; i++)
				{
					_templateVerbs[i].Dispose();
				}
				_templateVerbs = null;
			}
			_templateVerbsDirty = true;
		}

		protected void OnTemplateEditingVerbsChanged()
		{
			_templateVerbsDirty = true;
		}
		/// <summary>
		/// Counts the template columns in the grid; the result sizes the verb array.
		/// </summary>
		private int _numTemplates()
		{
			int numTemplates = 0;
			C1WebGrid grid = (C1WebGrid)Component;
			foreach (C1Column c in grid.Columns)
				if (c is C1TemplateColumn)
					numTemplates++;
			return numTemplates;
		}
		protected bool TemplateExists
		{
			get 
			{
				return (_numTemplates() > 0);
			}
		}
		/// <summary>
		/// Builds one verb per template column. The verb text carries the column's index in the
		/// full Columns collection (i), while the verb index is its position among template columns
		/// only (j). For example, columns [Bound, Template, Bound, Template] give "Columns[1]" with
		/// index 0 and "Columns[3]" with index 1. _getColFromVerb parses that bracketed number back
		/// out of the frame name.
		/// </summary>
		protected override TemplateEditingVerb[] GetCachedTemplateEditingVerbs()
		{
			if (_templateVerbsDirty)
			{
				DisposeTemplateVerbs();
				_templateVerbs = new TemplateEditingVerb[_numTemplates()];
				C1WebGrid grid = (C1WebGrid)Component;
				int j = 0;
				for (int i = 0; i < grid.Columns.Count; i++)
				{
					if (grid.Columns[i] is C1TemplateColumn)
					{
						_templateVerbs[j] = new TemplateEditingVerb(
							string.Format(Localizer.GetString("Columns[{0}]"), i), j, this);
						j++;
					}
				}

				_templateVerbsDirty = false;
			}
			return _templateVerbs;
		}

		protected override ITemplateEditingFrame CreateTemplateEditingFrame(TemplateEditingVerb verb)
		{
			ITemplateEditingService service = (ITemplateEditingService)GetService(typeof(ITemplateEditingService));
			// These names must match the case labels in GetTemplateContent and SetTemplateContent,
			// and the styles array lines up with them by position.
			string[] templateNames = { "Header Template", "Item Template", "EditItem Template", "Footer Template" };

			C1WebGrid grid = (C1WebGrid)Component;
			Style[] styles = new Style[4]
				{
					grid.HeaderStyle,
					grid.ItemStyle,
					grid.EditItemStyle,
					grid.FooterStyle
				};

			return service.CreateFrame(this, verb.Text, templateNames, grid.ControlStyle, styles);
		}


		// helper for Template editing
		C1TemplateColumn _getColFromVerb(string name)
		{
			// parse the name, 
			int start = name.IndexOf("[");
			int end = name.IndexOf("]");
			name = name.Substring(start + 1, end - start - 1);

			// get the column number
			int i = Convert.ToInt32(name);

			// return the column
			C1WebGrid grid = (C1WebGrid)Component;
			return grid.Columns[i] as C1TemplateColumn;
		}

		/// <summary>
		/// Returns the text of the named template of the column the frame refers to. An unset
		/// template or an unrecognised name gives an empty string.
		/// </summary>
		public override string GetTemplateContent(ITemplateEditingFrame editingFrame, string templateName, out bool allowEditing)
		{
			allowEditing = true;

			ITemplate template = null;
			string t = String.Empty;

			C1TemplateColumn c = _getColFromVerb(editingFrame.Name);

			switch (templateName)
			{
				case "Header Template":
					template = c.HeaderTemplate;
					break;
				case "Item Template":
					template = c.ItemTemplate;
					break;
				case "EditItem Template":
					template = c.EditItemTemplate;
					break;
				case "Footer Template":
					template = c.FooterTemplate;
					break;
			}

			if (template != null)
				t = GetTextFromTemplate(template);

			return t;
		}

		public override void SetTemplateContent(ITemplateEditingFrame editingFrame, string templateName, string templateContent) 
		{
			ITemplate template = null;
			
			C1TemplateColumn c = _getColFromVerb(editingFrame.Name);

			// Null or empty content leaves template null, which clears the chosen template.
			if ((templateContent != null) && (templateContent.Length != 0)) 
			{
				template = GetTemplateFromText(templateContent);
			}

			switch (templateName)
			{
				case "Header Template":
					c.HeaderTemplate = template;
					break;
				case "Item Template":
					c.ItemTemplate = template;
					break;
				case "EditItem Template":
					c.EditItemTemplate = template;
					break;
				case "Footer Template":
					c.FooterTemplate = template;
					break;
			}
		}
		
		/// <summary>
		/// Every template container binds against the component named by the DataSource expression;
		/// templateName does not affect the result.
		/// </summary>
		public override IEnumerable GetTemplateContainerDataSource(string templateName) 
		{
			return ((IDataSourceProvider)this).GetResolvedSelectedDataSource();
		}
		
		public override string GetTemplateContainerDataItemProperty(string templateName) 
		{
			return "DataItem";
		}

		/// <summary>
		/// Tries the cached sample table first, then builds and caches one from the selected
		/// source. If neither exists it uses the shared dummy table and sets dummyDataSource to
		/// true. The returned enumeration has rows shaped by the chosen table, sized from
		/// minimumRows.
		/// </summary>
		protected IEnumerable GetDesignTimeDataSource(int minimumRows, out bool dummyDataSource)
		{
			dummyDataSource = false;
			C1WebGrid grid = (this.Component as C1WebGrid);
			
			IEnumerable selDataSource = DesignTimeData.GetSelectedDataSource(grid, DataSource, grid.DataMember);

			DataTable dtab = _designTimeDataTable;
			if (dtab == null)
			{
				if (selDataSource != null)
				{
					_designTimeDataTable = DesignTimeData.CreateSampleDataTable(selDataSource);
					dtab = _designTimeDataTable;
				}
				if (dtab == null)
				{
					if (_dummyDataTable == null)
					{
						_dummyDataTable = DesignTimeData.CreateDummyDataTable();
					}
					dtab = _dummyDataTable;
					dummyDataSource = true;
				}
			}

			IEnumerable dataSource = DesignTimeData.GetDesignTimeDataSource(dtab, minimumRows);
			return dataSource;
		}

		public override string GetDesignTimeHtml()
		{
			C1WebGrid grid = (C1WebGrid)Component;

			string html = null;
			bool dummyDataSource;
			// With paging on, one page is shown, capped at 100 rows: PageSize 10 gives 10 rows and
			// PageSize 500 gives 100. Without paging, 5 rows are used.
			int minimumRows = grid.AllowPaging ? Math.Min(grid.PageSize, 100) : 5;

			IEnumerable dataSource = GetDesignTimeDataSource(minimumRows, out dummyDataSource);
			try
			{
				// The grid is bound to sample data only for this render; the finally block sets
				// DataSource back to null so the sample data does not stay on the component.
				grid.DataSource = dataSource;
				grid.DataBind();

				// fix problem with scroll bars. Only when grid is not scrollable.
				if((grid.HScrollBarStyle == C1ScrollBarStyle.None) && (grid.VScrollBarStyle == C1ScrollBarStyle.None))
				{
					html = base.GetDesignTimeHtml();
				}
				else // show scroll bars if grid is actually scrollable 
				{
					string hscroll = "";
					switch(grid.HScrollBarStyle)
					{
						case C1ScrollBarStyle.None:
							hscroll = "OVERFLOW-X:hidden;";
							break;
						case C1ScrollBarStyle.Always:
						case C1ScrollBarStyle.Automatic:
							hscroll = "OVERFLOW-X:scroll;";
							break;
					}
					string vscroll = "";
					switch(grid.VScrollBarStyle)
					{
						case C1ScrollBarStyle.None:
							vscroll = "OVERFLOW-Y:hidden;";
							break;
						case C1ScrollBarStyle.Always:
						case C1ScrollBarStyle.Automatic:
							vscroll = "OVERFLOW-Y:scroll;";
							break;
					}

					html = "<DIV style=\""+hscroll+vscroll+
						"POSITION:absolute; LEFT:"+grid.Style["LEFT"]+"; TOP:"+grid.Style["TOP"]+"; " +
						 "WIDTH:"+grid.Width +"; HEIGHT:"+grid.Height+";\">" +
						base.GetDesignTimeHtml()+"</DIV>";
				}
			}
			finally
			{
				grid.DataSource = null;
			}
			return html;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return CreatePlaceHolderDesignTimeHtml(Localizer.GetString("Sample data grid control"));
		}
		
		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return CreatePlaceHolderDesignTimeHtml(Localizer.GetString("There was an error rendering the control.<br>Check to make sure all properties are valid."));
		}

		#endregion
		//===========================================================

		#region ** event handling

		// IDesignerEventService modification listener
		public override void OnComponentChanged(object sender, ComponentChangedEventArgs e) 
		{
			// A null member, as LoadLayout raises, skips both refreshes and goes straight to the
			// base handler.
			if (e.Member != null) 
			{
				string memberName = e.Member.Name;
				if (memberName.Equals("DataSource") || memberName.Equals("DataMember")) 
				{
					this.OnDataSourceChanged();
				}
				else if (memberName.Equals("ItemStyle")) 
				{
					this.OnStylesChanged();
				}
			}
			base.OnComponentChanged(sender, e);
		}

		/// <summary>
		/// Clears the cached sample table and regenerates the schema, so rendering and the columns
		/// page both follow the new source.
		/// </summary>
		protected virtual void OnDataSourceChanged() 
		{
			this._designTimeDataTable = null;
			UpdateSchema();
		}

		protected void OnStylesChanged() 
		{
			OnTemplateEditingVerbsChanged();
		}


		/// <summary>
		/// Replaces the DataSource descriptor with a string property declared on this designer type
		/// and adds DataSourceConverter. The property grid then edits the designer's DataSource
		/// binding expression.
		/// </summary>
		protected override void PreFilterProperties(IDictionary properties)
		{
			base.PreFilterProperties(properties);
			PropertyDescriptor oldPropertyDescriptor = (PropertyDescriptor)properties["DataSource"];
			System.ComponentModel.AttributeCollection oldAttributes = oldPropertyDescriptor.Attributes;
			Attribute[] attributes = new Attribute[oldAttributes.Count + 1];
			
			oldAttributes.CopyTo(attributes, 0);
			attributes[oldAttributes.Count] = new TypeConverterAttribute(typeof(DataSourceConverter));
			
			oldPropertyDescriptor = TypeDescriptor.CreateProperty(
				this.GetType(), 
				"DataSource", 
				typeof(string), 
				attributes
				);

			properties["DataSource"] = oldPropertyDescriptor;
		}

		#endregion

		#region IDataSourceProvider implementation

		/// <summary>
		/// Builds the schema on first request and returns the cached collection after that.
		/// </summary>
		internal C1ColumnCollection GetCurrentSchema()
		{
			if(_schema == null) 
			{
				this.UpdateSchema();
			}
			return _schema;
		}

		/// <summary>
		/// Binds a GridDataBinder to the selected design-time source and lets it generate columns
		/// into a new collection tied to the grid. ColumnsPanel lists these columns under its data
		/// fields node.
		/// </summary>
		private void UpdateSchema()
		{
			this._schema = null;
			C1WebGrid grid = (this.Component as C1WebGrid);
			if(grid != null)
			{
				_schema = new C1ColumnCollection(grid);
				IEnumerable dataSource = DesignTimeData.GetSelectedDataSource(grid, DataSource, grid.DataMember);
				GridDataBinder s = new GridDataBinder();
				s.Bind(dataSource, "");
				s.GenerateColumns(_schema);
			}
		}

		/// <summary>
		/// An IListSource that is not also IEnumerable gives null here.
		/// </summary>
		IEnumerable IDataSourceProvider.GetResolvedSelectedDataSource()
		{
			IEnumerable ds = ((IDataSourceProvider)this).GetSelectedDataSource() as IEnumerable;
			return ds;
		}

		/// <summary>
		/// Looks up the component whose name equals the binding expression in the site's container.
		/// Returns it only when it is IEnumerable or IListSource; no binding, no site, no container
		/// or any other type gives null.
		/// </summary>
		object IDataSourceProvider.GetSelectedDataSource()
		{
			object ds = null;
			string dataSourceID = null;

			DataBinding dataBinding = DataBindings["DataSource"];
			if (dataBinding != null) 
			{
				dataSourceID = dataBinding.Expression;
			}
			if (dataSourceID != null)
			{
				ISite site = Component.Site;
				if (site != null)
				{
					IContainer container = (IContainer)site.GetService(typeof(IContainer));
					if (container != null)
					{
						IComponent component = container.Components[dataSourceID];
						if ((component is IEnumerable) || (component is IListSource))
						{
							ds = component;
						}
					}
				}
			}
			return ds;
		}

		#endregion
	}
}
