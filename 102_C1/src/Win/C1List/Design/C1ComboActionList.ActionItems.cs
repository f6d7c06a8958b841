/*
 * Supplies the design-time smart-tag panel for a combo: five entries bound to properties of this
 * class and one bound to EditColumns. Most getters read the combo directly. All setters go through
 * TypeDescriptor property descriptors, so changes pass through the design-time property system
 * rather than a plain assignment. EditColumns forwards to the designer passed to the constructor.
 */
namespace C1.Win.C1List.Design
{
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.Windows.Forms.Design.Behavior;
	using System.ComponentModel.Design;
	using System.Reflection;
	using System.Data;
	using Microsoft.Win32;
	using DataColumnCollection = C1.Win.C1List.DataColumnCollection;

	/// <summary>
	/// Defines the smart tag actions for the <see cref="C1Combo"/> control.
	/// </summary>
	internal class C1ComboActionList : DesignerActionList
	{
		#region Class Fields

		/// <summary>
		/// Receives the EditColumns request; set once in the constructor.
		/// </summary>
		private C1ComboDesigner _designer;
		/// <summary>
		/// Target of reads and default target of SetProperty writes; the same object is also passed
		/// to the base class as Component.
		/// </summary>
		private C1Combo _c1Combo;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="C1ComboActionList"/> class.
		/// </summary>
		/// <param name="designer"></param>
		/// <param name="combo"></param>
		public C1ComboActionList(C1ComboDesigner designer, C1Combo combo)
			: base(combo)
		{
			this._designer = designer;
			this._c1Combo = combo;
		}

		#endregion

		#region Public Methods And Properties

		/// <include file='Designer.doc.xml' path='/doc/members/member[@name="VisualStyle"]/*'/>
		public VisualStyle VisualStyle
		{
			get 
			{
				// Unlike the other properties, VisualStyle is read through its descriptor as well
				// as written; the lookup is by name, so the string must match the combo's property
				// exactly.
				PropertyDescriptor _prop = TypeDescriptor.GetProperties(this.Component)["VisualStyle"];
				return (VisualStyle)_prop.GetValue(this.Component);
			}

			set 
			{
				PropertyDescriptor _prop = TypeDescriptor.GetProperties(this.Component)["VisualStyle"];
				_prop.SetValue(this.Component, value);
			}
		}

		/// <include file='Designer.doc.xml' path='/doc/members/member[@name="AlternatingRows"]/*'/>
		public bool AlternatingRows
		{
			get { return this._c1Combo.AlternatingRows; }
			set { this.SetProperty("AlternatingRows", value); }
		}

		/// <include file='Designer.doc.xml' path='/doc/members/member[@name="DataSource"]/*'/>
		/// <seealso cref="C1Combo"/>
		/// <returns>Returns the list of data sources.</returns>
		[AttributeProvider(typeof(IListSource))]
		public object DataSource
		{
			get { return this._c1Combo.DataSource; }
			set { this.SetProperty("DataSource", value); }
		}

		/// <include file='Designer.doc.xml' path='/doc/members/member[@name="Caption"]/*'/>
		public string Caption
		{
			get { return this._c1Combo.Caption;}
			set { this.SetProperty("Caption", value); }
		}

		/// <include file='Designer.doc.xml' path='/doc/members/member[@name="FlatStyle"]/*'/>
		public FlatModeEnum FlatStyle
		{
			get { return this._c1Combo.FlatStyle;}
			set { this.SetProperty("FlatStyle", value); }
		}

		/// <include file='Designer.doc.xml' path='/doc/members/member[@name="EditColumns"]/*'/>
		public void EditColumns()
		{            
			// Both references come from the constructor; if either is null, the click does
			// nothing.
			if (_designer != null && _c1Combo != null)
			{
				// call our designer method:
				_designer.EditColumns();
			}
		}

		#endregion

		#region Overrides Of DesignerActionList's Members

		/// <include file='Designer.doc.xml' path='/doc/members/member[@name="GetActionItems"]/*'/>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection actionItems = new DesignerActionItemCollection();
			// Each property item names a public property of this class, matched by name at run
			// time; the second argument is the localized display text and the third is the
			// category that groups entries in the panel.
			actionItems.Add(new DesignerActionPropertyItem("DataSource", C1Localizer.GetString("C1Combo.DesignTime.ActionList.Categories.Data", "Choose Data Source"), "Data"));
			actionItems.Add(new DesignerActionPropertyItem("Caption", C1Localizer.GetString("C1Combo.DesignTime.ActionList.Categories.Caption", "Caption"), "Presentation"));
			actionItems.Add(new DesignerActionPropertyItem("FlatStyle", C1Localizer.GetString("C1Combo.DesignTime.ActionList.Categories.FlatStyle", "Appearance"), "Presentation"));
			actionItems.Add(new DesignerActionPropertyItem("VisualStyle", C1Localizer.GetString("C1Combo.DesignTime.ActionList.Categories.VisualStyle", "VisualStyle"), "Presentation"));
			actionItems.Add(new DesignerActionPropertyItem("AlternatingRows", C1Localizer.GetString("C1Combo.DesignTime.ActionList.Categories.AlternatingRows", "Enable Alternating Rows"), "Enable"));
			// This item binds to EditColumns on this instance by name, so renaming that method
			// breaks the entry.
			actionItems.Add(new DesignerActionMethodItem(this, "EditColumns", C1Localizer.GetString("C1Combo.DesignTime.ActionList.Categories.EditColumns", "Designer..."), "Designer"));
			return actionItems;
		}
		#endregion

		#region Helpers

		internal PropertyDescriptor GetProperty(object obj, string propname)
		{
			return TypeDescriptor.GetProperties(obj)[propname];
		}
		
		/// <summary>
		/// Being virtual, this overload can be overridden to send writes elsewhere; by default it
		/// writes to the combo given to the constructor.
		/// </summary>
		internal virtual void SetProperty(string propname, object val)
		{
			this.SetProperty(this._c1Combo, propname, val);
		}
		
		internal void SetProperty(object obj, string propname, object val)
		{
			// The descriptor is looked up by name on each call; an unknown name yields no
			// descriptor, so names must match the target's properties exactly.
			this.GetProperty(obj, propname).SetValue(obj, val);
		}
		#endregion
	}
}
