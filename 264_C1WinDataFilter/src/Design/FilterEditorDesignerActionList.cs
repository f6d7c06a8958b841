/*
 * Fills the smart-tag panel of a C1FilterEditor designer with a single Information item that opens
 * the component's About box. The item names ShowAboutBox as a string, so that private method is
 * found by name.
 */
using SmartAssembly.Attributes;
using System.ComponentModel.Design;
using System.Reflection;

namespace C1.Win.DataFilter.Design
{
	[Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType()]
	internal class FilterEditorDesignerActionList : DesignerActionList
	{
		#region Fields

		private C1FilterEditorDesigner _designer;
		private DesignerActionItemCollection _actions;
		private C1FilterEditor _filterEditor;

		#endregion Fields

		#region Constructor

		public FilterEditorDesignerActionList(C1FilterEditorDesigner designer) : base(designer.Component)
		{
			_designer = designer;
			_filterEditor = designer.Component as C1FilterEditor;
		}

		#endregion

		#region Override

		public override DesignerActionItemCollection GetSortedActionItems()
		{
			if (_actions == null)
			{
				// The caption comes from PriteVelDesigner's helper, which formats the same About
				// string as C1FilterEditorDesigner's own copy, with the editor's type name filled
				// in.
				_actions = new DesignerActionItemCollection
				{
					new DesignerActionMethodItem(this, "ShowAboutBox", PriteVelDesigner.GetAboutVerbCaption(_filterEditor.GetType().Name), "Information")
				};
			}
			return _actions;
		}

		#endregion

		#region Private Methods
		private void ShowAboutBox()
		{
			_filterEditor.ShowAboutBox();
		}

		#endregion
	}
}
