/*
 * Backs the designer smart-tag panel for a C1Combo: each panel entry is tied by name to one of the
 * public properties or methods here. Property getters mostly read the combo directly. Setters
 * write through the component's property descriptor instead of assigning to the combo.
 * GetSortedActionItems builds the panel list, naming each member as a string. Renaming a property
 * or method therefore requires changing the matching string.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Util.Localization;

namespace C1.Win.C1List.Design
{
	internal class C1ComboActionList : DesignerActionList
	{	
		private C1ComboDesigner _designer;
		private C1Combo _combo;

		/// <summary>
		/// Passing combo to the base makes it the Component that VisualStyle reads and writes; the
		/// designer is kept only for opening the column editor.
		/// </summary>
		public C1ComboActionList(C1ComboDesigner designer,  C1Combo combo) : base(combo)
		{
		    _designer = designer;
			_combo = combo;
		}
		
        public VisualStyle VisualStyle
        {
            // Both get and set look up the "VisualStyle" descriptor by name, so the string must
            // match the combo's property name exactly.
            get
            {
                return (VisualStyle) TypeDescriptor.GetProperties(Component)["VisualStyle"].GetValue(Component);
            }
            set
            {
				TypeDescriptor.GetProperties(Component)["VisualStyle"].SetValue(Component, value);
            }
        }

        public bool AlternatingRows
        {
            get
            {
                return _combo.AlternatingRows;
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
                return _combo.DataSource;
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
                return _combo.Caption;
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
                return _combo.FlatStyle;
            }
            set
            {
                SetProperty("FlatStyle", value);
            }
        }

		/// <summary>
		/// Does nothing when either the designer or the combo is null.
		/// </summary>
		public void EditColumns()
		{
			if (_designer != null && _combo != null)
				_designer.EditColumns();
		}
		
		public void ShowAboutBox()
		{
			C1.Util.Licensing.ProviderInfo.ShowAboutBox(_combo);
		}
		
		/// <summary>
		/// Each property item's first argument must name a public property of this class, and each
		/// method item's must name a public method here. The trailing true also lists the about box
		/// as a designer verb.
		/// </summary>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection items = new DesignerActionItemCollection
				()	{
							new DesignerActionPropertyItem("DataSource", Translator.GetString("Choose Data Source"), "Data"),	
							new DesignerActionPropertyItem("Caption", Translator.GetString("Caption"), "Presentation"),
							new DesignerActionPropertyItem("FlatStyle", Translator.GetString("Appearance"), "Presentation"),	
							new DesignerActionPropertyItem("VisualStyle", Translator.GetString("VisualStyle"), "Presentation"),
							new DesignerActionPropertyItem("AlternatingRows", Translator.GetString("Enable Alternating Rows"), "Enable"),
							new DesignerActionMethodItem(this, "EditColumns", Translator.GetString("Designer..."), "Designer"),
							new DesignerActionMethodItem(this, "ShowAboutBox", Translator.GetString("About C1Combo"), "About", true)
						};
			return items;
		}
		
		internal PropertyDescriptor GetProperty(object obj, string propname)
		{
			return TypeDescriptor.GetProperties(obj)[propname];
		}

		/// <summary>
		/// Virtual so a derived list can redirect writes; by default every setter targets the
		/// combo.
		/// </summary>
		internal virtual void SetProperty(string propname, object val)
		{
			SetProperty( _combo, propname, val );
		}
		
		/// <summary>
		/// propname must name a property of obj; otherwise the lookup returns null and SetValue
		/// throws.
		/// </summary>
		internal void SetProperty(object obj, string propname, object val)
		{
			PropertyDescriptor prop = GetProperty(obj, propname);
			prop.SetValue(obj, val);
		}
    }    
}
