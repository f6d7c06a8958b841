/*
 * Supplies the smart-tag panel for a C1Combo. Each property item reads from the combo and writes
 * through SetProperty, which resolves the named property descriptor on the combo and sets the
 * value through it. VisualStyle goes through the descriptor of the component given to the base
 * constructor. The method items hand off to the combo designer for column editing and to the
 * licensing helper for the about box.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Design;
using System.Data;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design.Serialization;

using C1.Win.C1List;
using C1.Util.Licensing;
using D = C1.Win.C1List.Localization.DesignStrings;


namespace C1.Win.C1List.Design
{
    /// <summary>
	/// Class for defining the Designer Actionlist for C1Combo.
	/// </summary>
    internal class C1ComboActionList : DesignerActionList
	{
		protected C1Combo _c1Combo;
		/// <summary>
		/// Used only by EditColumns to open the designer's column editor.
		/// </summary>
		protected internal C1ComboDesigner _designer;


		public C1ComboActionList(C1ComboDesigner designer, C1Combo combo): base(combo)
		{
			_designer = designer;
			_c1Combo = combo;
		}

		/// <summary>
		/// Both get and set go through the descriptor on this.Component, which is the combo passed
		/// to the base constructor.
		/// </summary>
		public VisualStyle VisualStyle
		{
			get {return (VisualStyle)TypeDescriptor.GetProperties(this.Component)["VisualStyle"].GetValue(this.Component);}
			set {TypeDescriptor.GetProperties(this.Component)["VisualStyle"].SetValue(this.Component,value);}
		}

        public bool AlternatingRows
        {
            get { return (bool)_c1Combo.AlternatingRows; }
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
        
        /// <summary>
        /// Does nothing unless both the designer and the combo were supplied.
        /// </summary>
        public void EditColumns()
		{
			if(_designer!= null && _c1Combo != null)
			{
				_designer.EditColumns();
			}
		}

		public void ShowAboutBox()
		{
			ProviderInfo.ShowAboutBox(_c1Combo as object);
		}
        
        /// <summary>
        /// Items appear in the order added, grouped by the category string given as the last
        /// argument.
        /// </summary>
        public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection items = new DesignerActionItemCollection();

			items.Add(new DesignerActionPropertyItem("DataSource", D.ChooseDataSource, "Data"));
			items.Add(new DesignerActionPropertyItem("Caption", D.Caption, "Presentation"));
			items.Add(new DesignerActionPropertyItem("FlatStyle", D.Appearance, "Presentation"));
			items.Add(new DesignerActionPropertyItem("VisualStyle", D.VisualStyle, "Presentation"));
			items.Add(new DesignerActionPropertyItem("AlternatingRows", D.EnableAlternatingRows, "Enable"));
			items.Add(new DesignerActionMethodItem(this, "EditColumns", D.Designer, "Designer"));
			// The final true also exposes the about box as a designer verb, so it appears outside
			// the smart-tag panel too.
			items.Add(new DesignerActionMethodItem(this, "ShowAboutBox", D.AboutC1Combo, "About", true));
            
			return items;
		}

		/// <summary>
		/// Returns null when the object has no property with that name, so the callers below would
		/// then throw on SetValue.
		/// </summary>
		internal System.ComponentModel.PropertyDescriptor GetProperty(object obj, string propname)
		{
			return System.ComponentModel.TypeDescriptor.GetProperties(obj)[propname];
		}

		/// <summary>
		/// Routes every single-argument set from the property items to the combo itself.
		/// </summary>
		internal virtual void SetProperty(string propname, object val)
		{
			this.SetProperty(_c1Combo, propname, val);
		}

        internal void SetProperty(object obj, string propname, object val)
		{
			this.GetProperty(obj, propname).SetValue(obj, val);
		}

	}
}
