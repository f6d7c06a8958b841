using System;
using System.ComponentModel.Design;
using System.Text;
using System.ComponentModel;
using System.Web.UI.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Web.UI;
using System.Drawing.Design;
using C1.Web.UI.Interfaces;
using C1.Web.UI.Design.Localization;

namespace C1.Web.UI.Design
{
	/// <summary>
	/// Base abstract class of <see cref="System.ComponentModel.Design.DesignerActionList"/> which provides
	/// common functionality for C1 specific designer action lists.
	/// </summary>
	public abstract class BaseDesignerActionList : DesignerActionList
	{   
		/// <summary>
		/// Instance of <see cref="ControlDesigner"/> which provides
		/// important methods for working with rendering and API of controls during design-time.
		/// </summary>
		private ControlDesigner _designer;

		/// <summary>
		/// Method to show about box.
		/// </summary>
		private MethodInfo _about;

		/// <summary>
		/// Initializes new instance of <see cref="BaseDesignerActionList"/> class.
		/// </summary>
		/// <param name="designer">
		/// Instance of <see cref="ControlDesigner"/> which provides
		/// important methods for working with rendering and API of controls during design-time.
		/// </param>
		public BaseDesignerActionList(ControlDesigner designer)
			: base(designer.Component)
		{
			// The designer is kept because every property accessor below reads and writes through
			// its component rather than through the action list's own Component.
			this._designer = designer;
		}
		
		/// <summary>
		/// Gets instance of <see cref="ControlDesigner"/> which provides
		/// important methods for working with rendering and API of controls during design-time.
		/// </summary>
		protected ControlDesigner Designer
		{
			get
			{
				return this._designer;
			}
		}

		protected PropertyDescriptor GetProperty(object obj, string propname)
		{
			// Returns null for an unknown name, so SetProperty and the accessors then throw
			// NullReferenceException.
			return TypeDescriptor.GetProperties(obj)[propname];
		}

		/// <summary>
		/// Generic method sets property of component instance.
		/// </summary>
		/// <param name="propname">Property name.</param>
		/// <param name="val">Property value.</param>
		protected virtual void SetProperty(string propname, object val)
		{
			// Setting through the property descriptor, not by reflection, lets the designer record
			// the change for undo and mark the page as modified.
			this.SetProperty(this._designer.Component, propname, val);
		}
		
		/// <summary>
		/// Generic method sets object's property value.
		/// </summary>
		/// <param name="propname">Property name.</param>
		/// <param name="val">Property value.</param>
		protected void SetProperty(object obj, string propname, object val) {
			GetProperty(obj, propname).SetValue(obj, val);
		}
		
		#region Embedded Visual Style Properties
		/// <summary>
		/// A value that determines whether embedded visual styles
		/// will be used instead of dynamically loaded visual styles
		///  from files.
		/// </summary>
		public bool UseEmbeddedVisualStyles
		{
			get {
				// Throws if the component has no such property; the action items for it are added
				// only for IC1ThemeSupport components.
				return (bool)GetProperty(this._designer.Component, "UseEmbeddedVisualStyles").GetValue(
					this._designer.Component);
			}
			set { 
				SetProperty("UseEmbeddedVisualStyles", value);
			}
		}

		/// <summary>
		/// Gets or sets the directory or virtual URL path
		/// where visual style files are located.
		/// </summary>
		public string VisualStylePath
		{
			get
			{
				return (string)GetProperty(this._designer.Component, "VisualStylePath").GetValue(
					this._designer.Component);
			}
			set
			{
				SetProperty("VisualStylePath", value);
			}
		}
		
		/// <summary>
		/// Gets or sets the style sheet name to be used
		/// as visual style for a control.
		/// </summary>
		[Editor("C1.Web.UI.Design.UITypeEditors.C1VisualStyleUITypeEditor, C1.Web.UI.Design.2",
			typeof(UITypeEditor))]
		public string VisualStyle
		{
			get
			{
				return (string)GetProperty(this._designer.Component, "VisualStyle").GetValue(
					this._designer.Component);
			}
			set
			{
				// With embedded styles on, only names listed in EmbeddedVisualStyles are accepted.
				// Any other name shows an error box and leaves the value unchanged. With them off,
				// any name is stored as is.
				if (UseEmbeddedVisualStyles){
					if (VisualStyleExist(value)){
						SetProperty("VisualStyle", value);
					}else{
						MessageBox.Show(
							string.Format(C1Localizer.GetString("Base.DesignList.Exception.InvalidEmbeddedVisualStylePattern"),
							value), 
							C1Localizer.GetString("Base.DesignList.Exception.InvalidVisualStyle"), 
							MessageBoxButtons.OK, 
							MessageBoxIcon.Error
						);
					} 
				}
				else{
					SetProperty("VisualStyle", value);
				}
			}
		}
		
		/// <summary>
		/// Override and return false to hide the visual-style items even when the component
		/// supports themes.
		/// </summary>
		internal virtual bool DisplayThemeSupport()
		{
			return true;
		}
		#endregion
		
		protected virtual void About()
		{
			if (_about == null)
			{
				// The about box is found by reflection in the component's own assembly and cached
				// after the first call. If the type or method is missing, this throws.
				Type t = this.Component.GetType().Assembly.GetType("C1.Util.Licensing.ProviderInfo");
				_about = t.GetMethod(
                    "ShowAboutBox",
                    BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy,
                    null,
                    new[] { typeof(object) },
                    null);
			}
			// The invoke target is ignored for a static method; the component is passed as the
			// single argument.
			_about.Invoke(base.Component, new object[] {base.Component});
		}
		
		/// <summary>
		/// Generates a set of items used to create the smart tag action list's content.
		/// </summary>
		/// <returns>
		/// A <see cref="DesignerActionItemCollection"/> which contains <see cref="DesignerActionItem"/> objects
		/// which describes an item in the smart tag.
		/// </returns>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection items = new DesignerActionItemCollection();
			this.AddBaseSortedActionItems(items);
			return items;
		}
		
		protected void AddBaseSortedActionItems(DesignerActionItemCollection items){
			// Visual-style items appear only for theme-supporting components, while the About item
			// is always added last. Property names here must match the public properties of this
			// class.
			if (this._designer.Component is IC1ThemeSupport && DisplayThemeSupport()){

				items.Add(new DesignerActionPropertyItem("VisualStylePath", C1Localizer.GetString("Base.SmartTag.VisualStylePath"),
					"VisualStyle", C1Localizer.GetString("Base.SmartTag.VisualStylePathDescription")));
				items.Add(new DesignerActionPropertyItem("UseEmbeddedVisualStyles", C1Localizer.GetString("Base.SmartTag.UseEmbeddedVisualStyles"),
					"VisualStyle", C1Localizer.GetString("Base.SmartTag.UseEmbeddedVisualStyles")));
				items.Add(new DesignerActionPropertyItem("VisualStyle", C1Localizer.GetString("Base.SmartTag.VisualStyle"),
					"VisualStyle", C1Localizer.GetString("Base.SmartTag.VisualStyleDescription")));
			}
            items.Add(new DesignerActionMethodItem(this, "About",C1Localizer.GetString("Base.SmartTag.AboutBox"), "About"));
        }
		
		private bool VisualStyleExist(string visualStyle){
			// With embedded styles off, any name counts as existing. The comparison is an exact,
			// case-sensitive string match.
			if (this.UseEmbeddedVisualStyles){
				IC1ThemeSupport themeSupported = this._designer.Component as IC1ThemeSupport;
				
				if (themeSupported != null){
					for (int i = 0; i < themeSupported.EmbeddedVisualStyles.Length; i++){
						if (themeSupported.EmbeddedVisualStyles[i] == visualStyle){
							return true;
						}
					}
				}
				return false;
			}
			return true;
		}
	}
}
