using C1.Win.DataFilter.Localization;
using System;
using System.ComponentModel.Design;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using static C1.Win.DataFilter.Localization.Strings;

namespace C1.Win.DataFilter.Design
{
	/// <summary>
	/// Represents the control designer for the <see cref="C1FilterEditor"/>.
	/// </summary>
	public class C1FilterEditorDesigner: ControlDesigner
	{
		private C1FilterEditor _filterEditor;
		private DesignerActionListCollection _actionLists;
		/// <summary>
		/// Initializes the designer with the specified component.
		/// </summary>
		/// <param name="component">The target component.</param>
		public override void Initialize(System.ComponentModel.IComponent component)
		{
			base.Initialize(component);
			_filterEditor = component as C1FilterEditor;
			// Anything other than a C1FilterEditor is rejected.
			if (_filterEditor == null)
			{
				throw new ArgumentException();
			}

			// The only verb is the About box; this control has no filter commands at design time.
			Verbs.Add(new DesignerVerb(GetAboutVerbCaption(_filterEditor.GetType().Name), (s, e) => ShowAboutBox()));
		}

		/// <summary>
		/// Gets the associated designer action list.
		/// </summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				if (_actionLists == null)
				{
					_actionLists = new DesignerActionListCollection();
					_actionLists.Add(new FilterEditorDesignerActionList(this));
				}
				return _actionLists;
			}

		}

		/// <summary>
		/// Same format as PriteVelDesigner.GetAboutVerbCaption, which the action list calls
		/// instead.
		/// </summary>
		internal static string GetAboutVerbCaption(string name)
		{
			return string.Format(CultureInfo.CurrentCulture, DesignStrings.StrAboutVerbCaption, name);
		}

		private void ShowAboutBox()
		{
			_filterEditor.ShowAboutBox();
		}
	}
}
