using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Reflection;
using C1.Util.Localization;

#if GRANDNEW
using C1.Win.C1List;
#else
using C1.Win.C1Combo;
using C1.Win.C1List;
#endif
using C1.Util.Licensing;

namespace C1.Win.C1List.Design
{
	internal class C1ComboActionList : DesignerActionList 
	{
		private C1ComboDesigner _designer;
		private C1Combo _c1Combo;

		public C1ComboActionList(C1ComboDesigner designer, C1Combo combo) : base(combo)
		{
			_designer = designer;
			_c1Combo = combo;
		}

		public VisualStyle VisualStyle
		{
            get { return (VisualStyle)System.ComponentModel.TypeDescriptor.GetProperties(Component)["VisualStyle"].GetValue(Component); }
            set { System.ComponentModel.TypeDescriptor.GetProperties(Component)["VisualStyle"].SetValue(Component, value); }
		}

		public bool AlternatingRows
		{
            get { return _c1Combo.AlternatingRows; }
            set { SetProperty("AlternatingRows", value); }
		}

		[AttributeProvider(typeof(IListSource))]
		public object DataSource 
		{
			get { return _c1Combo.DataSource; }
			set { SetProperty("DataSource", value); }
		}

		public string Caption
		{
			get { return _c1Combo.Caption; }
			set { SetProperty("Caption", value); }
		}

		public FlatModeEnum FlatStyle 
		{
			get { return _c1Combo.FlatStyle; }
			set { SetProperty("FlatStyle", value); }
		}

		// Methods
		public void EditColumns() 
		{
			if(_designer != null && _c1Combo != null)
				_designer.EditColumns();
		}

		public void ShowAboutBox() 
		{
			ProviderInfo.ShowAboutBox(_c1Combo);
		}

		public override DesignerActionItemCollection GetSortedActionItems() 
		{
			return new DesignerActionItemCollection
			{
				new DesignerActionPropertyItem("DataSource", Localizer.GetString("ComboActionList", "Choose Data Source"), "Data"),
				new DesignerActionPropertyItem("Caption", Localizer.GetString("ComboActionList", "Caption"), "Presentation"),
				new DesignerActionPropertyItem("FlatStyle", Localizer.GetString("ComboActionList", "Appearance"), "Presentation"),
				new DesignerActionPropertyItem("VisualStyle", Localizer.GetString("ComboActionList", "VisualStyle"), "Presentation"),
				new DesignerActionPropertyItem("AlternatingRows", Localizer.GetString("ComboActionList", "Enable Alternating Rows"), "Enable"),	
				new DesignerActionMethodItem(this, "EditColumns", Localizer.GetString("ComboActionList", "Designer..."), "Designer"),
				new DesignerActionMethodItem(this, "ShowAboutBox", Localizer.GetString("ComboActionList", "About C1Combo"), "About", true),
			};
			
		}

		internal PropertyDescriptor GetProperty(object obj, string propname)
		{
			return System.ComponentModel.TypeDescriptor.GetProperties(obj)[propname];
		}

		internal virtual void SetProperty(string propname, object val)
		{
			SetProperty(_c1Combo, propname, val);
 		}

		internal void SetProperty(object obj, string propname, object val)
		{
			GetProperty(obj, propname).SetValue(obj, val);
		}
	}
}
