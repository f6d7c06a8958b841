/*
 * Provides the shared base for C1List smart-tag panels and the list-level panel built on it. The
 * base keeps the list and its designer, and switches between list and column panels. To switch, it
 * hides the action UI, replaces the designer's action lists with one new list, and shows the UI
 * again, so only the new panel appears. Property edits go through TypeDescriptor descriptors on
 * the list.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using C1.Util.Localization;

namespace C1.Win.C1List.Design
{
	class C1ListActionListBase : DesignerActionList
	{
		#region fields
		protected C1List _c1List;
		protected internal C1ListDesigner _designer;
		#endregion
		public C1ListActionListBase(C1ListDesigner relatedDesigner, C1List grid) : base (grid)
		{
			_designer = relatedDesigner;
			_c1List = grid;
			// Lets the designer open this panel by itself once it is created.
			this.AutoShow = true;
		}

		public void EditColumns()
		{
			if (_designer != null && _c1List != null)
				_designer.EditColumns();
		}
		public void ColumnTasks()
		{
			_designer._designerActionUISvc.HideUI(_c1List);
			// Column tasks start on the display column at the list's current Col in the focused
			// split, so Col must be a valid index into that split's columns.
			C1DisplayColumn dispCol = _c1List.FocusedSplit.DisplayColumns[_c1List.Col];
			_designer.ActionLists.Clear();
			_designer.ActionLists.Add(new C1ColumnActionList(_designer, _c1List, dispCol));
			_designer._designerActionUISvc.ShowUI(_c1List);
		}
		public void GridTasks()
		{
			_designer._designerActionUISvc.HideUI(_c1List);
			_designer.ActionLists.Clear();
			_designer.ActionLists.Add(new C1ListActionList(_designer, _c1List));
			_designer._designerActionUISvc.ShowUI(_c1List);
		}
		internal PropertyDescriptor GetProperty(object obj, string propname)
		{
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(obj);
			return props[propname];
		}

		/// <summary>
		/// By default it writes to the list; being virtual, a derived class can point the
		/// one-argument form at another target.
		/// </summary>
		internal virtual void SetProperty(string propname, object val)
		{
			SetProperty(_c1List, propname, val);
		}

		internal void SetProperty(object obj, string propname, object val)
		{
			PropertyDescriptor prop = this.GetProperty(obj, propname);
			prop.SetValue(obj, val);
		}
	}
	/// <summary>
	/// List-level panel that GridTasks installs. It offers the same items as the combo panel, plus
	/// a route to column tasks.
	/// </summary>
	class C1ListActionList : C1ListActionListBase
	{
		public C1ListActionList(C1ListDesigner designer, C1List grid) : base (designer, grid)
		{}

		public VisualStyle VisualStyle
		{
			get
			{
				// The descriptor is taken from Component, the list passed to the base constructor.
				PropertyDescriptorCollection props = TypeDescriptor.GetProperties(this.Component);
				PropertyDescriptor prop = props["VisualStyle"];
				return (VisualStyle) prop.GetValue(this.Component);
			}
			set
			{
				PropertyDescriptorCollection props = TypeDescriptor.GetProperties(this.Component);
				PropertyDescriptor prop = props["VisualStyle"];
				prop.SetValue(this.Component, value);
			}
		}
		public bool AlternatingRows
		{
			get
			{
				return _c1List.AlternatingRows;
			}
			set
			{
				SetProperty("AlternatingRows", value);
			}
		}
		[AttributeProvider(typeof(IListSource))]
		public object DataSource
		{
			get
			{
				return _c1List.DataSource;
			}
			set
			{
				SetProperty("DataSource", value);
			}
		}
		public string Caption
		{
			get
			{
				return _c1List.Caption;
			}
			set
			{
				SetProperty("Caption", value);
			}
		}
		public FlatModeEnum FlatStyle
		{
			get
			{
				return _c1List.FlatStyle;
			}
			set
			{
				SetProperty("FlatStyle", value);
			}
		}

		public void EditColumns()
		{
			if (_designer != null && _c1List != null)
				_designer.EditColumns();
		}

		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection c = new DesignerActionItemCollection();
			c.Add(new DesignerActionPropertyItem("DataSource", C1Localizer.GetString("Choose Data Source"), "Data"));
			c.Add(new DesignerActionPropertyItem("Caption", C1Localizer.GetString("Caption"), "Presentation"));
			c.Add(new DesignerActionPropertyItem("FlatStyle", C1Localizer.GetString("Appearance"), "Presentation"));
			c.Add(new DesignerActionPropertyItem("VisualStyle", C1Localizer.GetString("VisualStyle"), "Presentation"));
			c.Add(new DesignerActionPropertyItem("AlternatingRows", C1Localizer.GetString("Enable Alternating Rows"), "Enable"));
			// Column Tasks is offered only when the list has at least one column, since
			// ColumnTasks indexes into the focused split's display columns.
			if (_c1List.Columns.Count > 0)
				c.Add(new DesignerActionMethodItem(this, "ColumnTasks", C1Localizer.GetString("Column Tasks"), "DesignTask"));
			c.Add(new DesignerActionMethodItem(this, "EditColumns", C1Localizer.GetString("Designer..."), "Designer"));

			return c;
		}
	}
}
