/*
 * Supplies the design-time smart-tag panel for a C1Combo, covering data source, caption, flat
 * style, visual style and alternating rows, plus an entry that opens the column designer. Getters
 * read the combo directly. Setters go through property descriptors on the combo instead of
 * assigning the property. EditColumns hands off to the owning combo designer.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using C1.Util.Localization;

namespace C1.Win.C1List.Design
{
	class C1ComboActionList : DesignerActionList
	{
		#region fields
		protected C1Combo _c1Combo;
		protected internal C1ComboDesigner _designer;
		#endregion
		public C1ComboActionList(C1ComboDesigner designer, C1Combo combo) : base (combo)
		{
			_designer = designer;
			_c1Combo = combo;
		}

		public VisualStyle VisualStyle
		{
			get
			{
				// VisualStyle is read and written through the descriptor on Component, the combo
				// passed to the base constructor, rather than through _c1Combo.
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
				return _c1Combo.AlternatingRows;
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
				return _c1Combo.DataSource;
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
				return _c1Combo.Caption;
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
				return _c1Combo.FlatStyle;
			}
			set
			{
				SetProperty("FlatStyle", value);
			}
		}

		public void EditColumns()
		{
			// Does nothing when either the designer or the combo is missing.
			if (_designer != null && _c1Combo != null)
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
			c.Add(new DesignerActionMethodItem(this, "EditColumns", C1Localizer.GetString("Designer..."), "Designer"));

			return c;
		}
		/// <summary>
		/// The name must match a property of obj; an unknown name yields null, and SetValue is then
		/// called on null.
		/// </summary>
		internal PropertyDescriptor GetProperty(object obj, string propname)
		{
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(obj);
			return props[propname];
		}

		/// <summary>
		/// By default it writes to the combo; being virtual, a derived class can point the
		/// one-argument form at another target.
		/// </summary>
		internal virtual void SetProperty(string propname, object val)
		{
			SetProperty(_c1Combo, propname, val);
		}

		internal void SetProperty(object obj, string propname, object val)
		{
			PropertyDescriptor prop = this.GetProperty(obj, propname);
			prop.SetValue(obj, val);
		}
	}
}
