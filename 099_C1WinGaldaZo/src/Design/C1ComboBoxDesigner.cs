/*
 * Extends the text box designer for the combo box with an Edit Items command that opens an editor
 * on the component's Items property.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;

using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType()]
	internal class C1ComboBoxDesigner : C1TextBoxDesigner
	{
		private EditorServiceContext _editorServiceContext;

		public override void Initialize(IComponent c)
		{
			base.Initialize(c);

			// add a Edit ComboBox Items DesignerVerb
			Verbs.Insert(Verbs.Count - 1, new DesignerVerb(DesignStrings.StrEditItems, new EventHandler(EditItems)));
			// The context ties this designer to the change service and the Items descriptor;
			// EditItems relies on it, so it can only work after Initialize has finished.
			_editorServiceContext = new EditorServiceContext(this, (IComponentChangeService)GetService(typeof(IComponentChangeService)), TypeDescriptor.GetProperties(this.Component).Find("Items", false));
		}
		internal void EditItems(object sender, EventArgs e)
		{
			_editorServiceContext.ShowItemsEditor();
		}
	}
}
