using System.ComponentModel.Design;
using C1.Win.DataFilter.Localization;

namespace C1.Win.DataFilter.Design
{
	/// <summary>
	/// Smart-tag panel with the About item only.
	/// </summary>
	internal class FilterEditorDesignerActionList : DesignerActionList
	{
		private C1FilterEditorDesigner _designer;
		private DesignerActionItemCollection _actions;
		private C1FilterEditor _filterEditor;

		/// <summary>
		/// Initializes a new instance of the <see cref="FilterEditorDesignerActionList"/> class.
		/// </summary>
		/// <param name="designer">The ControlDesigner.</param>
		public FilterEditorDesignerActionList(C1FilterEditorDesigner designer)
			: base(designer.Component)
		{
			_designer = designer;
			_filterEditor = designer.Component as C1FilterEditor;
		}

		/// <summary>
		/// Gets the collection of DesignerActionItem objects contained in the list.
		/// </summary>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			if (_actions == null)
			{
				_actions = new DesignerActionItemCollection();
				// The caption comes from PriteVelDesigner's helper with the editor's own type
				// name, and "ShowAboutBox" is matched by name to the private method below.
				_actions.Add(new DesignerActionMethodItem(this, "ShowAboutBox", PriteVelDesigner.GetAboutVerbCaption(_filterEditor.GetType().Name), "Information"));
			}
			return _actions;
		}

		private void ShowAboutBox()
		{
			_filterEditor.ShowAboutBox();
		}
	}
}
