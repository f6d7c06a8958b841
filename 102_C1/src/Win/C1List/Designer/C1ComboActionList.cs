/*
 * Supplies the smart-tag panel for a combo at design time: five properties and one designer
 * command, each with a localized label and a category. Property setters go through the type's
 * property descriptors, while most getters read the combo directly. The command forwards to the
 * owning designer's column editor.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Data;
using System.Windows.Forms;
using System.Reflection;
using C1.Util.Localization;
using C1.Win.C1List;

namespace C1.Win.C1List.Designer
{
	using System.Windows.Forms.Design;

	#region C1ComboActionList
	internal partial class C1ComboActionList : DesignerActionList
	{
		public C1ComboActionList(Design.C1ComboDesigner designer, C1Combo combo)
			:base(combo)
		{
			_designer = designer;
			_c1Combo = combo;
		}
		public VisualStyle VisualStyle
		{
			get
			{
				// VisualStyle is both read and written through its descriptor on Component, which
				// is the combo passed to the base constructor.
				PropertyDescriptor prop = TypeDescriptor.GetProperties(Component)["VisualStyle"];
				return (VisualStyle)prop.GetValue(Component);
			}
			set
			{
				PropertyDescriptor prop = TypeDescriptor.GetProperties(Component)["VisualStyle"];
				prop.SetValue(Component, value);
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
				// Setting through a property descriptor rather than the combo property itself lets
				// a sited component raise component-change notifications for undo and
				// serialization.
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
			// Does nothing unless both the designer and the combo were given to the constructor.
			if(_designer != null && _c1Combo != null) 
			{
				_designer.EditColumns();
			}

		}

		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection items = new DesignerActionItemCollection();

			// The first argument of each item must exactly match a public member name of this
			// class, because the panel binds to it by name.
			items.Add(new DesignerActionPropertyItem("DataSource", C1Localizer.GetString("Choose Data Source"),"Data"));
			items.Add(new DesignerActionPropertyItem("Caption", C1Localizer.GetString("Caption"),"Presentation"));
			items.Add(new DesignerActionPropertyItem("FlatStyle", C1Localizer.GetString("Appearance"),"Presentation"));
			items.Add(new DesignerActionPropertyItem("VisualStyle", C1Localizer.GetString("VisualStyle"),"Presentation"));
			items.Add(new DesignerActionPropertyItem("AlternatingRows", C1Localizer.GetString("Enable Alternating Rows"),"Enable"));
			items.Add(new DesignerActionMethodItem(this, "EditColumns", C1Localizer.GetString("Designer..."),"Designer"));

			return items;
		}

		internal System.ComponentModel.PropertyDescriptor GetProperty(object obj, string propname) 
		{
			return TypeDescriptor.GetProperties(obj)[propname];
		}
		internal virtual void SetProperty(string propname, object val) 
		{
			SetProperty(_c1Combo, propname, val);
		}
		internal void SetProperty(object obj, string propname, object val) 
		{
			// The name must match a property of obj, or the lookup yields null.
			PropertyDescriptor prop = GetProperty(obj, propname);
			prop.SetValue(obj, val);
		}
	}
	#endregion	 
}
