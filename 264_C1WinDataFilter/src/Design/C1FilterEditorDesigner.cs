/*
 * Provides design-time support for a C1FilterEditor control. Initialize checks the component type
 * and adds an About verb, and ActionLists builds one FilterEditorDesignerActionList that points
 * back to this designer; both routes end in the editor's ShowAboutBox.
 */
using System.ComponentModel;
using System.Windows.Forms.Design;
using C1.Win.DataFilter.Localization;
using System.ComponentModel.Design;

namespace C1.Win.DataFilter.Design
{
	public class C1FilterEditorDesigner : ControlDesigner
	{
		private C1FilterEditor _filterEditor = null;
		private DesignerActionListCollection _actions = null;

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			// A component that is not a C1FilterEditor leaves the field null and is rejected at
			// once, so AboutBox can rely on a non-null editor.
			_filterEditor = component as C1FilterEditor;
			if (_filterEditor == null)
			{
				throw new System.ArgumentException();
			}

			Verbs.Add(new DesignerVerb(GetAboutVerbCaption(_filterEditor.GetType().Name), (s, e) => { AboutBox(); }));
		}

		/// <summary>
		/// Retrieves the associated <see cref="DesignerActionListCollection"/> designer action lists.
		/// </summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// Built on first access and reused afterwards.
				if (_actions == null)
				{
					_actions = new DesignerActionListCollection
					{
						new FilterEditorDesignerActionList(this)
					};
				}
				return _actions;
			}
		}

		internal static string GetAboutVerbCaption(string name)
		{
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, Strings.DesignStrings.StrAboutVerbCaption, name);
		}

		#region Private members

		private void AboutBox()
		{
			_filterEditor.ShowAboutBox();
		}

		#endregion
	}
}
